/*
 * Runs the chain of pop-up dialogs shown when the garage opens. It starts with an update prompt
 * from DoUpdate; if there is none, it runs a sign-in, gift, month-card or notice sequence, chosen
 * by whether a new day has begun and by the count from UserTaskData.GetLandDayTimes. Each dialog
 * is opened through GarageButtons or GaragePanels, and the next step is hooked onto that panel's
 * close callback, so the chain moves on only as the player closes panels. showTypeTemp carries the
 * entry's ShowDialogType across those parameterless callbacks. The static isShowOver ends further
 * notice, gift and month-card pop-ups once the notice queue runs dry.
 */
using UnityEngine;
using System.Collections;
using System;
using PathologicalGames;
using RaceDll;

public class AutoDialogManager : MonoBehaviour
{
	/// <summary>
	/// Static, so it outlives a single instance and is never reset in this class. It is set once
	/// NoticeDataManager gives no item, or when the notice list is empty after a notice is shown.
	/// After that, ShowNoticeDialog, isShowGiftDialog and the ALL branch of ShowMonthCard return
	/// without opening anything.
	/// </summary>
	public static bool isShowOver = false;
	public static AutoDialogManager instance;
    /// <summary>
    /// The show type of the current chain, overwritten by each public Show method. ShowNoticeDialog
    /// and ShowMonthDialog take no argument, so they replay this value when fired as close
    /// callbacks.
    /// </summary>
    private ShowDialogType showTypeTemp;


	/// <summary>
	/// Set only on the count-3 path, where it makes ShowMonthCard chain the notices after the month
	/// card. AutoShowMonthCard clears it.
	/// </summary>
	public bool isShowNotice = false;
    /// <summary>
    /// True while an update prompt is up; Init then skips the login dialog chain entirely.
    /// </summary>
    public bool isUpdate = false;

    void Awake()
    {
        // Registered in Awake, so scripts whose Start runs in the same scene can already reach
        // instance.
        instance = this;
    }

    void Start()
    {
        // DoUpdate must run before Init, because Init reads isUpdate to decide whether to skip the
        // login chain.
        isUpdate = DoUpdate();
        Init();
    }

    public void Init() 
    {
        if (isUpdate) 
        {
            return;
        }
        ShowSignDialog(ShowDialogType.Login);
    }

    /// <summary>
    /// Entry of the dialog chain. On a new day it opens sign-in and queues notices behind it.
    /// Otherwise the count picks the path: 2 gives gift then notices; 3 gives month card then
    /// notices; any other count gives gift then month card, with notices only if no month card is
    /// shown.
    /// </summary>
    public void ShowSignDialog(ShowDialogType showType) 
    {

        // Runs on every entry, new day or not, before the switch below reads GetLandDayTimes.
        UserTaskData.AddLandDaTimes();
        showTypeTemp = showType;
        if (TaskDataManager.isNewDayInit())
        {
            
            if (SignInDataManager.isLoadOver)
            {
                GarageButtons.instance.SignInClick(null);
                // Assigned after SignInClick has opened the panel, so closing sign-in starts the
                // notice chain.
                PanelSignIn.instance.CloseNotify = ShowNoticeDialog;
            }
            else
            {
                // Sign-in data is not loaded yet, so sign-in is skipped and the chain goes
                // straight to notices.
                ShowNoticeDialog();
            }
            UserTaskData.AddLandDay();
            // The new-day path ends here, so no gift or month-card dialog follows on this call.
            return;
        }

        switch (UserTaskData.GetLandDayTimes())
        {
            case 2:
                ShowGiftDialog(true);
                break;
            case 3:
                isShowNotice = true;
                ShowMonthDialog();
                break;
            default:
                isShowNotice = false;
                ShowGiftDialog(false);
                break;
        }
    }

    #region 通知对话框

    /// <summary>
    /// Parameterless so it fits close callbacks; it does nothing once isShowOver is set.
    /// </summary>
    private void ShowNoticeDialog()
    {
        if (isShowOver) 
        {
            return;

        }
        RaceDebug.Log("Show Notice Dialog");
        ShowNoticed(showTypeTemp);
    }

    /// <summary>
    /// Shows one notice per call. If noticeListT still has entries after this one, the new panel's
    /// close callback re-enters ShowNoticeDialog for the next. When the count is 0, isShowOver is
    /// set instead and the chain ends at this panel.
    /// </summary>
    public void ShowNoticed(ShowDialogType showType) 
    {
        showTypeTemp = showType;
        NoticeItem noticeItem = NoticeDataManager.GetItem();
        if (noticeItem == null)
        {
            isShowOver = true;
            return;
        }
        GameObject panelTips = (GameObject)Instantiate(GaragePanels.instance.panelNoticeTips.gameObject);
        // Setting transform.parent keeps the world transform, so local position and scale are
        // reset just after, placing the copy at the parent's origin at unit scale.
        panelTips.transform.parent = transform.parent;
        panelTips.transform.localPosition = new Vector3(0, 0, 0);
        panelTips.transform.localScale = new Vector3(1,1,1);
        PanelNoticeTips.instance.noticeLabel.text = noticeItem.exp;
        if (NoticeDataManager.noticeListT.Count > 0)
        {
            PanelNoticeTips.instance.CloseNotify = ShowNoticeDialog;
        }
        else 
        {
            isShowOver = true;
        }
    }

    #endregion

	/// <summary>
	/// On-demand month card. Clearing isShowNotice keeps the notice chain from starting on close,
	/// and when no card panel opens, the diamond shop opens instead.
	/// </summary>
	public void AutoShowMonthCard(ShowDialogType showType)
	{
		isShowNotice = false;
        bool isShow = ShowMonthCard(showType);
        if (!isShow) 
        {
            ShowShop();
        }
	}

    public void ShowShop() 
    {
        GaragePanels.instance.panelShop.Show(AwardType.Diamond);
    }

	#region 月卡对话框

	/// <summary>
	/// Chain step: if no month card is shown, it moves on to notices so the chain does not stall.
	/// </summary>
	private void ShowMonthDialog()
	{
		RaceDebug.Log("Show Month Dialog");
        bool isShow = ShowMonthCard(showTypeTemp);
        if (!isShow)
        {
            ShowNoticeDialog();
        }
	}

    /// <summary>
    /// Returns true only when the month-card panel was opened. It returns false when there is no
    /// card info, or when ShopDataManager.giftCard exists and is not over. An exact showType match
    /// opens the panel even if isShowOver is set, and closing it opens the shop. Otherwise an ALL
    /// card opens the panel unless isShowOver is set.
    /// </summary>
    public bool ShowMonthCard(ShowDialogType showType)
    {
        showTypeTemp = showType;
        GiftCardInfo giftCardInfo = ShopDataManager.GetMonGiftCard();
        if (giftCardInfo == null)
        {
            RaceDebug.Log("BuyMonthCardClick error GiftCardInfo is null!");

            return false;
        }
        if (ShopDataManager.giftCard != null && !ShopDataManager.giftCard.isOver)
        {
            return false;
        }
        if (showTypeTemp == giftCardInfo.showType)
        {
            GarageButtons.instance.MonthCardClick(null);

            GaragePanels.instance.panelMonthCard.CloseNotify = ShowShop;

            return true;
        }
        else if (giftCardInfo.showType == ShowDialogType.ALL
            || giftCardInfo.showType == showType)
        {
            if (isShowOver)
            {
                return false;
            }
            GarageButtons.instance.MonthCardClick(null);

            // Without isShowNotice, this method leaves the panel's CloseNotify as it was.
            if (isShowNotice)
            {
                GaragePanels.instance.panelMonthCard.CloseNotify = ShowNoticeDialog;
            }

			return true;
        }
        return false;
        
    }

	#endregion

    #region 新手礼包

    /// <summary>
    /// isNotice picks the step after the gift: notices (count 2) or the month card (other counts).
    /// The same step runs directly when no gift panel opens, and through closeNotify when one does.
    /// </summary>
    private void ShowGiftDialog(bool isNotice)
    {
        RaceDebug.Log("Show GiftDialog");
        bool isShow = isShowGiftDialog(showTypeTemp, isNotice);
        if (!isShow) 
        {
            if (isNotice)
            {
                ShowNoticeDialog();
            }
            else
            {
                ShowMonthDialog();
            }
        }
    }

    /// <summary>
    /// Returns true only when the gift panel was opened: the current gift's showType must be ALL or
    /// equal showType, and isShowOver must be unset. Any exception is logged and treated as not
    /// shown, so the caller moves on to the next step.
    /// </summary>
    public bool isShowGiftDialog(ShowDialogType showType, bool isNotice) 
    {
        try
        {
            showTypeTemp = showType;
            GiftInfo giftInfo = GiftDataManager.GetCurrentGift();
            if (giftInfo == null)
            {
                RaceDebug.Log("GiftInfo is null! ");
                return false;
            }
            else if (giftInfo.showType == ShowDialogType.ALL
                || giftInfo.showType == showType)
            {
                if (isShowOver)
                {
                    return false;
                }


                GarageButtons.instance.ShowGift();
                
                if (isNotice)
                {
                    GaragePanels.instance.panelFirstGift.closeNotify = ShowNoticeDialog;
                }
                else
                {
                    GaragePanels.instance.panelFirstGift.closeNotify = ShowMonthDialog;
                }
                return true;
            }
            return false;
        }
        catch (System.Exception e)
        {
            RaceDebug.LogWarning("ShowGiftDialog error!" + e.StackTrace);
            return false;
        }
        
    }

    /// <summary>
    /// Links gift panels so that closing one opens the panel for the next gift. Gift id 1 uses
    /// panelFirstGift; any other id uses panelAboveGift. For example, with gifts 1 then 2 (the
    /// last): panelFirstGift.closeNotify becomes panelAboveGift.Show, then the recursive call for 2
    /// finds no next gift and sets panelAboveGift.closeNotify to null.
    /// </summary>
    public void ShowGiftNext(GiftInfo info) 
    {
        GiftInfo nextGiftInfo = GiftDataManager.GetNextGift(info);
        if (nextGiftInfo == null)
        {
			// Only the last gift's own panel is left with nothing to show next; the links set
			// for the gifts before it stay.
			if (info.id == 1)
				GaragePanels.instance.panelFirstGift.closeNotify = null ;
			else
				GaragePanels.instance.panelAboveGift.closeNotify = null;
            RaceDebug.Log("Not found next gift");
            return;
        }

        if (nextGiftInfo.id == 1)
        {
            if (info.id == 1)
            {
                GaragePanels.instance.panelFirstGift.closeNotify = GaragePanels.instance.panelFirstGift.Show;
            }
            else
            {
                GaragePanels.instance.panelAboveGift.closeNotify = GaragePanels.instance.panelFirstGift.Show;
            }
        }
        else 
        {
            if (info.id == 1)
            {
                GaragePanels.instance.panelFirstGift.closeNotify = GaragePanels.instance.panelAboveGift.Show;
            }
            else
            {
                GaragePanels.instance.panelAboveGift.closeNotify =
                    GaragePanels.instance.panelAboveGift.Show;
            }
        }
        // Recurses once per remaining gift until GetNextGift returns null.
        ShowGiftNext(nextGiftInfo);
    }
    #endregion

    #region 热更新

    /// <summary>
    /// Returns true only when an update prompt is shown. In order, it needs stored info, a
    /// non-blank title, content and URL, network access, and a server versionCodeInt above the
    /// installed code. For example, server 13 with installed 12 shows the prompt; server 12 with
    /// installed 12 and status 1 reports success and returns false.
    /// </summary>
    public bool DoUpdate()
    {
        UpdateInfo info = DataManager.getUpdateInfo();
        if (info == null)
        {
            return false;
        }
        DataManager.setUpdateInfo(info, true);

        if (!info.IsUpdate())
        {
            return false;
        }
        if (!OSHelper.HasNetWork())
        {
            return false;
        }
        if (info.versionCodeInt <= OSHelper.GetVersionCode())
        {
            // status 1 is set by DownloadGame, so this reports that a started update has now
            // landed.
            if (info.status == 1)
            {
                // The report resets status to 0 only on a "success" reply. If it fails, status
                // stays 1 and the report is sent again on the next DoUpdate.
                StartCoroutine(UploadUpdate("2,Update Success")); 
            }
            return false;
        }

        MessageBox msgbox = GaragePanels.instance.messageBox;
        // UpdateType 1 makes Cancel quit the application; any other type lets Cancel just close
        // the box.
        if (info.UpdateType == 1)
        {
            msgbox.content = info.Content;
            msgbox.Show();
            msgbox.SetOkClick(DownloadGame);
            msgbox.SetCancelClick(QuitGame);
        }
        else
        {
            msgbox.content = info.Content;
            msgbox.Show();
            msgbox.SetOkClick(DownloadGame);
            msgbox.SetCancelClick(CanelMessageBox);
        }
        return true;
    }

    private void CanelMessageBox(GameObject go)
    {
        GaragePanels.instance.messageBox.Close();
    }

    private void QuitGame(GameObject go)
    {
        RaceDebug.Log("quit");
        Application.Quit();
    }

    /// <summary>
    /// status is set to 1 and saved before the download starts, so the next launch on a newer
    /// version can report success. Afterwards it quits for UpdateType 1 or closes the box
    /// otherwise.
    /// </summary>
    public void DownloadGame(GameObject go)
    {
        UpdateInfo info = DataManager.getUpdateInfo();
        info.status = 1;
        DataManager.setUpdateInfo(info,true);
        StartCoroutine(UploadUpdate("1,Update Start"));
        OSHelper.Download(info.Url,string.Empty);
        GaragePanels.instance.Toast("开始下载新版本");
        if (info.UpdateType == 1)
        {
            QuitGame(null);
        }
        else
        {
            CanelMessageBox(null);
        }
    }

    /// <summary>
    /// Downloads any URL without touching status or sending a report.
    /// </summary>
    public void DownloadApk(string url) 
    {
        GaragePanels.instance.Toast("开始下载");
        OSHelper.Download(url, string.Empty);
    }

    /// <summary>
    /// Posts data under upload type "4"; callers send "1,…" when the update starts and "2,…" on
    /// success. The reply passes through StringHelper.SwapChar(…, 0, 1) and StringCrypto.getValue.
    /// Only a "success" reply to a "2" message clears status to 0; every error is only logged.
    /// </summary>
    private static IEnumerator UploadUpdate(string data)
    {
        if (!StringHelper.IsBlank(data))
        {
            WWW www = HttpHelper.WWWPost(URLs.GetUploadDataUrl(), ProtocolParameter.GetUploadData("4", data));

            yield return www;

            if (StringHelper.IsBlank(www.error))
            {
                if (!StringHelper.IsBlank(www.text))
                {
                    try
                    {
                        string result = StringCrypto.getValue(StringHelper.SwapChar(www.text, 0, 1));

                        RaceDebug.Log("Upload Update Info Response:\n" + result);

                        if (StringHelper.DefaultBlank(result).StartsWith("success"))
                        {
                            if (StringHelper.DefaultBlank(data).StartsWith("2"))
                            {
                                UpdateInfo updateInfo = DataManager.getUpdateInfo();
                                updateInfo.status = 0;
                                DataManager.setUpdateInfo(updateInfo, true);
                            }

                        }
                    }
                    catch (Exception exc)
                    {
                        RaceDebug.LogWarning(string.Format("Upload Update Info Error:{0}", exc.Message));
                    }
                }
                else
                {
                    RaceDebug.LogWarning("Upload Update Info Response Is Null!");
                }
            }
            else
            {
                RaceDebug.LogWarning(string.Format("Upload Update Info Error:{0}", www.error));
            }
            
        }
        
    }
    #endregion
}
