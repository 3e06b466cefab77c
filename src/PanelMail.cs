/*
 * Shows the player's mail as a grid and lets them claim every attachment at once. Awake wires the
 * close and claim-all buttons. While enabled, the panel pauses UIStateManager and publishes itself
 * through the static instance. Start builds the grid from MailDataManager.mailList, turns off UI
 * effects and writes the count. Claiming all grants each award, records server mail ids, empties
 * and saves the list, then shows the hint and springs the scroll view back. Hide turns effects
 * back on and destroys the panel, so OnDisable resumes the paused state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PanelMail : MonoBehaviour
{
    public GameObject mailList;
    public GameObject hint;
    public UIButton closeButton;
    public UIButton allChargeButton;

    public UILabel mailNum;
    public List<MailGridItem> mailItemList;

    /// <summary>
    /// Set in OnEnable and cleared in OnDisable, so it is non-null only while this panel is
    /// enabled.
    /// </summary>
    public static PanelMail instance;

    public SpringPanel springPanel;
    /// <summary>
    /// Re-entry guard for claim-all: true from the click until ChargeGift finishes, and while it is
    /// true the close button does nothing.
    /// </summary>
    public bool isCharge = false;

#region Mono

    void Awake()
    {
        InitEventListener();
    }

    void OnEnable()
    {
        UIStateManager.Pause();
        instance = this;
        
    }

    void Start()
    {
        SetMailList();
        UIEffectManager.SetAllEffectState(false);
        RefreMailNum();
    }

    void OnDisable()
    {
        UIStateManager.Resume();
        instance = null;
    }

#endregion

    /// <summary>
    /// 打开
    /// </summary>
    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void Hide()
    {
        UIEffectManager.SetAllEffectState(true);

        // Destroying the object runs OnDisable, which resumes UIStateManager and clears instance.
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    public void ShowHint()
    {
        try
        {
            // The hint and the claim-all button are toggled together, so the button is hidden
            // whenever the hint says there is nothing to claim.
            hint.SetActive(true);
            allChargeButton.gameObject.SetActive(false);
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("No Hint instance error in PanelMail!" + e.Message);
        }
    }

    /// <summary>
    /// 隐藏提示
    /// </summary>
    public void HideHint()
    {
        try
        {
            hint.SetActive(false);
            allChargeButton.gameObject.SetActive(true);
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("No Hint instance error in PanelMail!" + e.Message);
        }
    }

    /// <summary>
    /// 显示mail列表
    /// </summary>
    public void ShowMailList()
    {
        try
        {
            mailList.SetActive(true);
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("No MailList instance error in PanelMail!" + e.Message);
        }
    }

    /// <summary>
    /// 隐藏ma列表
    /// </summary>
    public void HideMailList()
    {
        try
        {
            mailList.SetActive(false);
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("No MailList instance error!" + e.Message);
        }
    }


    /// <summary>
    /// 设置邮件列表
    /// </summary>
    public void SetMailList()
    {
        try {
            if (mailList == null) {
                RaceDebug.LogWarning("No MailList instance error in PanelMail!");
                return;
            }

            UIGrid grid = mailList.GetComponentInChildren<UIGrid>();
            var prefab = Resources.Load<GameObject>("Prefab/UI/MailItem");
            // Null or empty data shows the hint in place of the grid.
            if (MailDataManager.mailList == null || MailDataManager.mailList.Count <= 0) {
                ShowHint();
                HideMailList();
            }
            else {
                HideHint();
                ShowMailList();
                //第二次以后，全部清空，再遍历一次
                for (int i = 0; i < grid.transform.childCount; i++) {
                    // Unity defers Destroy to the end of the frame, so childCount does not shrink
                    // during this loop and every old row is reached.
                    GameObject.Destroy(grid.transform.GetChild(i).gameObject);
                }
            }

            // Newest first: a copy is reversed, so the order MailDataManager holds and saves stays.
            List<MailItem> newestFirst = new List<MailItem>(MailDataManager.mailList);
            newestFirst.Reverse();
            // For data held as [A, B, C], rows are added to the grid as C, B, A.
            foreach (var mailInfo in newestFirst) {
                var go = NGUITools.AddChild(grid.gameObject, prefab);
                var mailGridItem = go.GetComponent<MailGridItem>();
                mailItemList.Add(mailGridItem);
                mailGridItem.mailItem = mailInfo;
                go.SetActive(true);
            }
            //计算item大小和布局
            grid.repositionNow = true;
        }
        catch (Exception e) {
            // Any exception inside, such as a null grid reaching grid.transform, ends the build
            // with only a warning.
            RaceDebug.LogWarning("SetMailList error!" + e.Message);
        }
    }

    /// <summary>
    /// 刷新数量
    /// </summary>
    public void RefreMailNum()
    {
        if (MailDataManager.mailList != null)
        {
            // For example, 7 mails show "7/100". This method only ever shows the hint; hiding it
            // happens in SetMailList.
            mailNum.text = MailDataManager.mailList.Count + "/100";
            if (MailDataManager.mailList.Count <= 0)
            {
                ShowHint();
            }
        }
        else
        {
            ShowHint();
        }
        
    }

    /// <summary>
    /// 初始化事件侦听
    /// </summary>
    private void InitEventListener()
    {
        try
        {
            UIEventListener.Get(closeButton.gameObject).onClick = CloseBtnClick;
            UIEventListener.Get(allChargeButton.gameObject).onClick = AllChargeClick;
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning("Init listener error!" + e.Message);
        }
    }

    private void CloseBtnClick(GameObject go)
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CANCEL);
        // Closing is blocked while a claim-all is in progress.
        if (!isCharge)
        {
            Hide();
        }
    }

    private void ChargeGift()
    {
        // The grid rows are hidden, not destroyed; only the mailItemList references are cleared
        // below.
        HideMailList();

        string isAllMsg = TextAssetRead.GetStringByKey("Mail_GetAll");
        GaragePanels.instance.toastMessage.Show(isAllMsg, false);

        mailItemList.Clear();
        foreach (MailItem mailItem in MailDataManager.mailList)
        {
            // A mail without an award, or with id 0, is still removed; only the grant or the
            // server record is skipped.
            if (mailItem.award != null)
                DataManager.AddAward(mailItem.award);
            if (mailItem.id != 0)
                MailDataManager.SaveServeMail(mailItem.id);
        }
        // Cleared after the loop, since removing items inside the foreach would throw.
        MailDataManager.mailList.Clear();

        // Resetting the flag here lets the close button work again.
        isCharge = false;
        MailDataManager.SaveLocalMail();
        // With the list now empty this shows "0/100" and the hint, which also hides the claim-all
        // button.
        RefreMailNum();
        ReferMailView();
    }

    /// <summary>
    /// 全部收下
    /// </summary>
    /// <param name="go"></param>
    private void AllChargeClick(GameObject go)
    {
        // The empty check comes before the click sound, so an empty list only toasts the
        // NoMailHint key.
        if (MailDataManager.mailList.Count <= 0)
        {
            GaragePanels.instance.ToastKey("NoMailHint");
            return;
        }
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        // A second click while a claim is running is ignored.
        if (isCharge)
            return;
        isCharge = true;
        ChargeGift();
    }

    public void ReferMailView()
    {
        // Springs the scroll panel back to its origin after the list has changed.
        springPanel.target = new Vector3(0f, 0f, 0f);
        springPanel.enabled = true;
    }
}
