/*
 * Shows the account's nickname, level and id and the user's title, filled once in Start. While
 * enabled, it pauses the UI state and turns all effects off. OnDisable undoes both, so each open
 * and close stays paired.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's name, level, id and title, opened from the navigation bar; close destroys the panel.
/// </summary>
public class PanelPlayerInfo : MonoBehaviour
{
    public UILabel nickNameLabel;
    public UILabel levelLabel;
    public UILabel userIdLabel;
    public UILabel titleLabel;
    public GameObject closeButton;

    void Awake()
    {
        try
        {
            UIEventListener.Get(closeButton).onClick = CloseClick;
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("PanelPlayerInfo listener error!" + e.Message);
        }
    }

    void OnEnable()
    {
        // Paired with Resume in OnDisable. Destroying the panel disables it first, so closing
        // lifts the pause.
        UIStateManager.Pause();
        UIEffectManager.SetAllEffectState(false);
    }

    void Start()
    {
        AccountInfo account = DataManager.GetAccountInfo();
        nickNameLabel.text = account.NickName;
        levelLabel.text = account.level;
        userIdLabel.text = account.UserId;
        titleLabel.text = UserTaskData.GetUserTitle();
    }

    void OnDisable()
    {
        UIEffectManager.SetAllEffectState(true);
        UIStateManager.Resume();
    }

    void CloseClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CANCEL);
        Destroy(gameObject);
    }
}
