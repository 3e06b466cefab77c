/*
 * Holds the garage scene's UI panels and dialog components and publishes itself through a static
 * instance that Awake and OnEnable set and OnDisable clears. The static loading and toast helpers
 * check both that instance and the component they need, and return silently when either is
 * missing. Navigation methods turn a PanelTo value or a numeric code into showing panels, or hand
 * off to click handlers on GarageButtons.instance. Two coroutines slide a reward row out of a
 * UIGrid and then refresh mail or achievement state; they run only when a caller starts them with
 * StartCoroutine.
 */
using System.Collections;
using UnityEngine;

public class GaragePanels : MonoBehaviour
{
    /// <summary>
    /// Other scripts reach every panel through this field, so a direct use such as
    /// instance.panelShop fails while this component is disabled and the field is null.
    /// </summary>
    public static GaragePanels instance = null;
    /// <summary>
    /// Parent object that ShowPanel instantiates prefabs under.
    /// </summary>
    public GameObject uiRoot = null;
    public PanelShop panelShop = null;
    public PanelMain panelMain = null;
    public PanelSetting panelSetting = null;
    public PanelSignIn panelSignIn = null;
    public PanelNavgator panelNavgator = null;
    public PanelGarage panelGarage = null;
    public PanelMail panelMail = null;
    public PanelTask panelTask = null;
    public PanelRacer panelRacer = null;
    public PanelLevel panelLevel = null;
    public PanelMore panelMore = null;
    public PanelNotice panelNotice = null;
    public PanelPowerUp panelPowerUp = null;
    public PanelAbout panelAbout = null;
    public PanelHelp panelHelp = null;
    public PanelFeedback panelFeedback = null;
    public PanelService panelService = null;
    public PanelLottery panelLottery = null;
    public PanelMonthCard panelMonthCard = null;
    public PanelFirstGift panelFirstGift = null;
    public PanelAboveGift panelAboveGift = null;
    public PanelAch panelAch = null;
    public PanelExchange panelExchange = null;
    public PanelLoad panelLoad = null;

    public MessageBox messageBox = null;
    public PayMessageBox payMessageBox = null;
    public ChangeMessageBox changeMessageBox = null;
    public ToastMessage toastMessage = null;
    public PanelCarView panelCarView = null;
    public PanelRank panelRank = null;
    public PanelNoticeTips panelNoticeTips = null;
    /// <summary>
    /// Mask object switched with SetActive by ShowDark, HideDark and the toGame route, rather than
    /// through Show and Hide like the panels.
    /// </summary>
    public GameObject panelDark = null;
    public PanelPlayerInfo panelPlayerInfo = null;

    void Awake()
    {
        // Set here as well as in OnEnable so the reference exists from the first Awake, before
        // other scripts' Start methods run.
        instance = this;
    }

    private void Start()
    {
        // Start runs once per component, so the background loop is started only the first time it
        // is enabled, not on later re-enables.
        UIAudioManager.StartLoopSoundEffect(UISoundEffectType.S_BACKGROUND);
    }

    /// <summary>
    /// 显示信息
    /// </summary>
    public void ShowMessageBox(string content)
    {
        // Content and button label are assigned before Show is called, and the Ok label always
        // comes from the localized "Sure" key.
        messageBox.content = content;
        messageBox.okButtonTxt = TextAssetRead.GetStringByKey("Sure");
        messageBox.Show();
    }

    /// <summary>
    /// 重载的信息提示，增加单击“确定”按钮的回调函数
    /// </summary>
    public void ShowMessageBox(string content, UIEventListener.VoidDelegate okClick)
    {
        messageBox.content = content;
        messageBox.okButtonTxt = TextAssetRead.GetStringByKey("Sure");
        messageBox.Show();
        // Unlike the one-argument overload, this one attaches an Ok handler, and it does so after
        // Show has been called.
        messageBox.SetOkClick(okClick);
    }

    /// <summary>
    /// 显示“加载”界面
    /// </summary>
    public static void ShowLoading()
    {
        // Returning early lets code outside an active garage call this without checks.
        if (instance == null)
        {
            return;
        }

        if (instance.panelLoad == null)
        {
            return;
        }

        instance.panelLoad.Show();
    }

    /// <summary>
    /// 隐藏“加载”界面
    /// </summary>
    public static void CloseLoading()
    {
        if (instance == null)
        {
            return;
        }

        if (instance.panelLoad == null)
        {
            return;
        }

        instance.panelLoad.Hide();
    }

    /// <summary>
    ///  根据目标类型，打开响应页面
    /// </summary>
    public void PanelConnect(PanelTo pt, GameObject go, string url)
    {
        // Values with no case, and the cases with no statements, fall through without doing
        // anything.
        switch (pt)
        {
            case PanelTo.toLand:
                //挑战关卡
                break;

            // Buying and upgrading a car both forward the same go to GarageClick, and the gold and
            // diamond wishes below likewise share LotteryClick.
            case PanelTo.toBuyCar:
                GarageButtons.instance.GarageClick(go);
                break;

            case PanelTo.toUpdateCar:
                GarageButtons.instance.GarageClick(go);
                break;

            case PanelTo.toPayRmb:
                GarageButtons.instance.ShopFirstRechargeClick(go);
                break;

            case PanelTo.toGoldWish:
                GarageButtons.instance.LotteryClick(go);
                break;

            case PanelTo.toDiamWish:
                GarageButtons.instance.LotteryClick(go);
                break;

            // Does the same as ShowPanels and also hides the dark mask.
            case PanelTo.toGame:
                GarageButtons.instance.settingButton.gameObject.SetActive(true);
                panelMore.Show();
                panelMain.Show();
                panelDark.gameObject.SetActive(false);
                break;
            case PanelTo.toGoldShop:
                panelShop.Show(AwardType.Gold);
                break;
            case PanelTo.toBuyRacer:
                break;
            case PanelTo.toSign:
                GarageButtons.instance.SignInClick(go);
                break;
            case PanelTo.toShop:
                GarageButtons.instance.ShopClick(go);
                break;
            // These two handlers receive null rather than the go that was passed in.
            case PanelTo.toMonth:
                GarageButtons.instance.MonthCardClick(null);
                break;
            case PanelTo.toGift:
                GarageButtons.instance.GiftClick(null);
                break;
            case PanelTo.toUpdate:
                // This is the only route that reads url.
                AutoDialogManager.instance.DownloadApk(url);
                break;
        }
    }

    /// <summary>
    /// 显示toast消息
    /// </summary>
    public void Toast(string content, float delayTime, ToastMessage.FinishNotify onFinish)
    {
        if (toastMessage != null)
        {
            toastMessage.Show(content, delayTime, onFinish);
        }
    }

    /// <summary>
    /// 显示toast消息
    /// </summary>
    public void Toast(string content)
    {
        if (toastMessage != null)
        {
            toastMessage.Show(content);
        }
    }

    /// <summary>
    /// 显示toast消息（支持本地化）
    /// </summary>
    public void ToastKey(string key, params object[] objects)
    {
        // A call such as ToastKey("Sure") gets an empty params array, takes this branch and shows
        // the plain localized string; any extra arguments are formatted into it instead.
        if (objects == null || objects.Length <= 0)
        {
            Toast(TextAssetRead.GetStringByKey(key));
        }
        else
        {
            Toast(TextAssetRead.GetStringByKey(key, objects));
        }
    }

    /// <summary>
    /// 显示toast消息（支持本地化）
    /// </summary>
    public static void ShowToastKey(string key, params object[] objects)
    {
        // Checks both the instance and the toast component, so a missing toast never reaches
        // ToastKey.
        if (instance == null)
        {
            return;
        }

        if (instance.toastMessage == null)
        {
            return;
        }

        instance.ToastKey(key, objects);
    }

    /// <summary>
    /// 显示toast消息
    /// </summary>
    public static void ShowToast(string msg)
    {
        if (instance == null)
        {
            return;
        }

        if (instance.toastMessage == null)
        {
            return;
        }

        instance.Toast(msg);
    }

    /// <summary>
    /// 道具飞入动画 tweenPos 通过tweenPosition来做的飞行动画效果
    /// </summary>
    /// <returns>The mail gift.</returns>
    /// <param name="tp">Tp.</param>
    /// <param name="trans">Trans.</param>
    /// <param name="award">Award.</param>
    /// <param name="tipStr">Tip string.</param>
    /// <param name="times">Times.</param>
    public static IEnumerator ShowGetMailGift(TweenPosition tp, Transform trans, AwardItem award, string tipStr, float times)
    {
        // The row slides horizontally from x 0 to x 950 and keeps its y and z; the wait below
        // equals duration, so the coroutine resumes when the tween ends.
        tp.duration = times;
        tp.from = new Vector3(0, trans.localPosition.y, trans.localPosition.z);
        tp.to = new Vector3(950, trans.localPosition.y, trans.localPosition.z);
        tp.Play(true);//UI动画组件
        //按时间等待
        yield return new WaitForSeconds(times);
        // The grid must be read before detaching, because trans.parent is null afterwards;
        // re-enabling the grid lets it lay out the remaining rows again.
        UIGrid grid = trans.parent.gameObject.GetComponent<UIGrid>();
        trans.parent = null;//UI动画物体从原始对象解除
        grid.enabled = true;
        // A short pause after the relayout, before the toast appears.
        yield return new WaitForSeconds(0.2f);
        if (award != null)
        {
            //Toast提示展示
            string msg = string.Format(TextAssetRead.GetStringByKey(tipStr), award.number + SpriteInfo.GetAwardName(award.type));
            instance.toastMessage.Show(msg, false);
        }
        // Unity's bool conversion skips this when no mail panel object exists.
        if (PanelMail.instance)
        {
            PanelMail.instance.isCharge = false;
            PanelMail.instance.RefreMailNum();
        }
        try
        {
            // A failed Destroy is caught and only logged, so the coroutine still ends normally.
            GameObject.Destroy(trans.gameObject);//删除飞行动画组件
        }
        catch (System.Exception err)
        {
            RaceDebug.LogWarning("No PanelMail instance error" + err.Message);
        }
    }

    public static IEnumerator ShowReciveAch(TweenPosition tp, Transform trans, AwardItem award)
    {
        // Same slide as the mail version, with a fixed half-second duration and wait.
        tp.duration = 0.5f;
        tp.from = new Vector3(0, trans.localPosition.y, trans.localPosition.z);
        tp.to = new Vector3(950, trans.localPosition.y, trans.localPosition.z);
        tp.Play(true);
        yield return new WaitForSeconds(0.5f);
        // The toast appears straight after the slide, before the grid is reordered.
        instance.Toast(string.Format(TextAssetRead.GetStringByKey("Racer_BuySucess"), award.number + SpriteInfo.GetAwardName(award.type)));

        UIGrid grid = trans.parent.gameObject.GetComponent<UIGrid>();
        // Setting the parent to null and then back to the grid makes the row the grid's last
        // child, while keeping its world position.
        trans.parent = null;
        trans.parent = grid.transform;
        grid.enabled = true;
        // Achievement data is checked again before the panel rebuilds its task list from it.
        AchDataManager.CheckTask();
        PanelAch.instance.SetTaskList();
    }

    /// <summary>
    /// The static instance is cleared when the object is disabled, so the null-checked static
    /// helpers become no-ops while the garage is inactive; it is set again when it is enabled.
    /// </summary>
    void OnDisable()
    {
        instance = null;
    }

    void OnEnable()
    {
        instance = this;
    }

    /// <summary>
    /// 设置父节点创建子节点
    /// </summary>
    public GameObject ShowPanel(GameObject go)
    {
        // NGUITools.AddChild instantiates the prefab under uiRoot and returns the new copy, not
        // the prefab passed in.
        return NGUITools.AddChild(uiRoot, go);
    }

    /// <summary>
    /// 隐藏面板
    /// </summary>
    public void HidePanels()
    {
        // Exact inverse of ShowPanels: the main panel, the more panel and the settings button.
        panelMain.Hide();
        panelMore.Hide();
        GarageButtons.instance.settingButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示面板
    /// </summary>
    public void ShowPanels()
    {
        panelMain.Show();
        panelMore.Show();
        GarageButtons.instance.settingButton.gameObject.SetActive(true);
    }

    public void ShowPanelByShop(int i)
    {
        // Code 1 restores the main view like ShowPanels, 2 to 4 show single panels, 5 and 6 go
        // through GarageButtons, and 8 shows the power-up panel over the main panel.
        switch (i)
        {
            case 1:
                panelMain.Show();
                panelMore.Show();
                GarageButtons.instance.settingButton.gameObject.SetActive(true);
                break;

            case 2:
                panelGarage.Show();
                break;

            case 3:
                panelCarView.Show();
                break;

            case 4:
                panelSetting.Show();
                break;

            case 5:
                GarageButtons.instance.DriverClick(null);
                break;

            case 6:
                GarageButtons.instance.taskClick(null);
                break;

            case 7:
                GaragePanels.instance.panelLottery.Show();
                break;

            case 8:
                panelMain.Show();
                GaragePanels.instance.panelPowerUp.Show();
                break;

            // Codes 9 to 11, and any unlisted code, change nothing.
            case 9:
                break;

            case 10:
                break;

            case 11:
                break;
        }
    }

    /// <summary>
    /// 显示遮罩
    /// </summary>
    public void ShowDark()
    {
        panelDark.SetActive(true);
    }

    /// <summary>
    /// 关闭遮罩
    /// </summary>
    public void HideDark()
    {
        panelDark.SetActive(false);
    }
}
