/*
 * Shows the service number from OSHelper and passes the same number to the dialler on each tap.
 * While enabled, it pauses the UI state and hides all effects. Both are restored when the panel is
 * disabled or destroyed.
 */
using System;
using UnityEngine;

/// <summary>
/// Customer service: the service number, a button that dials it, and close (destroys the panel).
/// </summary>
public class PanelService : MonoBehaviour
{
    public UILabel serviceLabel;
    public GameObject dialButton;
    public GameObject closeButton;

    void Awake()
    {
        try
        {
            UIEventListener.Get(dialButton).onClick = DialClick;
            UIEventListener.Get(closeButton).onClick = CloseClick;
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("PanelService listener error!" + e.Message);
        }
    }

    void OnEnable()
    {
        UIStateManager.Pause();
        UIEffectManager.SetAllEffectState(false);
    }

    void Start()
    {
        serviceLabel.text = OSHelper.GetService();
    }

    void OnDisable()
    {
        UIEffectManager.SetAllEffectState(true);
        UIStateManager.Resume();
    }

    void DialClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        // Asks OSHelper for the number again instead of reading the label, so the dialler gets the
        // current value.
        OSHelper.ShowDial(OSHelper.GetService());
    }

    void CloseClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CANCEL);
        Destroy(gameObject);
    }
}
