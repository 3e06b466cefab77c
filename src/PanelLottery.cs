#region Class doc comment
/**
 * 用途：抽奖界面
 */
#endregion

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the lottery panel: it shows the prices and free-draw state of four draw options (gold or
/// diamond, single or ten), runs a draw, and shows the result cards. A click handler records the
/// draw's count, currency and free flag in shared fields. It then either goes straight to
/// ShowLottery (free single draws) or passes through ProcGoldLottery or ProcDiamondLottery, which
/// go on only when GarageButtons.instance.IsEnoughAndShow approves the cost. ShowLottery picks
/// random awards, adds a card for each, and schedules LotteryFinish. LotteryFinish deducts the
/// cost, grants the awards, updates free-draw and task counters, and rebinds the result button to
/// LotteryAgain. Update refreshes the single-draw labels every frame and recomputes isLottery from
/// the open message boxes.
/// </summary>
public class PanelLottery : MonoBehaviour
{
    #region 是否发送过抽奖消息
    /// <summary>
    /// 是否发送过 "抽奖" 的消息
    /// </summary>
    public bool isLottery;
    #endregion

    #region 单抽界面-金币界面内容
    /// <summary>
    /// 用金单抽
    /// </summary>
    public GameObject goldLottery1;

    /// <summary>
    /// 用金10连抽
    /// </summary>
    public GameObject goldLottery10;

    /// <summary>
    /// 用钻单抽
    /// </summary>
    public GameObject diamondLottery1;

    /// <summary>
    /// 用钻10连抽
    /// </summary>
    public GameObject diamondLottery10;

    /// <summary>
    /// 用金单抽标志
    /// </summary>
    public GameObject goldLotLabel1;

    /// <summary>
    /// 用金10连抽标志
    /// </summary>
    public GameObject goldLotLabel10;

    /// <summary>
    /// 用金单抽消耗值
    /// </summary>
    public UILabel goldCostLabel1;

    /// <summary>
    /// 用金单抽矿石图标
    /// </summary>
    public GameObject goldCostSprite1;

    /// <summary>
    /// 用金10连抽消耗值
    /// </summary>
    public UILabel goldCostLabel10;

    /// <summary>
    /// 免费抽标记
    /// </summary>
    public UILabel goldFreeLabel;

    /// <summary>
    /// 免费抽次数
    /// </summary>
    public UILabel goldFreeTimesLabel;

    #region Diamond

    /// <summary>
    /// 用钻单抽标志
    /// </summary>
    public GameObject diaLotLabel1;

    /// <summary>
    /// 用钻10连抽标志
    /// </summary>
    public GameObject diaLotLabel10;

    /// <summary>
    /// 用钻单抽消耗值
    /// </summary>
    public UILabel diaCostLabel1;

    /// <summary>
    /// 用钻单抽钻石图标
    /// </summary>
    public GameObject diaCostSprite1;

    /// <summary>
    /// 用钻10连抽消耗值
    /// </summary>
    public UILabel diaCostLabel10;

    /// <summary>
    /// 免费抽标记
    /// </summary>
    public GameObject diaFreeLabel;

    /// <summary>
    /// 免费抽次数
    /// </summary>
    public UILabel diaFreeTimesLabel;
    #endregion
    /// <summary>
    /// 金币抽奖剩余时间
    /// </summary>
    public UILabel goldLeftTime;

    /// <summary>
    /// 钻石抽奖剩余时间
    /// </summary>
    public UILabel diaLeftTime;
    #endregion

    #region 抽奖信息

    /// <summary>
    /// Cached references to the four draw configurations, filled in Awake from LotteryDataManager;
    /// the panel's display and click handlers read their cost, costType and free-draw fields.
    /// </summary>
    private LotteryInfo goldInfo1;
    private LotteryInfo goldInfo10;
    private LotteryInfo diamondInfo1;
    private LotteryInfo diamondInfo10;
    /// <summary>
    /// The configuration of the draw in progress. It is set only when a draw actually proceeds, and
    /// ShowLottery, LotteryFinish and the result button all read it afterwards.
    /// </summary>
    private LotteryInfo lotteryInfo;

    #endregion

    #region 抽奖界面内容
    /// <summary>
    /// 抽奖界面按钮
    /// </summary>
    public UIButton lotteryButton;

    /// <summary>
    /// 抽奖界面按钮中的文本标签
    /// </summary>
    public UILabel lotteryBtnLabel;

    /// <summary>
    /// 抽奖界面Grid
    /// </summary>
    public GameObject lotteryGrid;

    /// <summary>
    /// 抽奖界面Grid子项目
    /// </summary>
    public GameObject lotteryGridItem;

    /// <summary>
    /// 抽奖界面游戏物件
    /// </summary>
    public GameObject lotteryObject;
    #endregion

    #region 按钮
    /// <summary>
    /// 返回按钮
    /// </summary>
    public GameObject returnButton;

    /// <summary>
    /// 抽奖结果界面关闭
    /// </summary>
    public GameObject resultCloseButton;
    #endregion 

    /// <summary>
    /// 动画
    /// </summary>
    public TweenAlpha alphaAnim;

    /// <summary>
    /// 抽奖次数
    /// </summary>
    private int ltTimes;

    /// <summary>
    /// 是否免费
    /// </summary>
    private bool isFree;

    /// <summary>
    /// 抽奖类型：金币或钻石
    /// </summary>
    private AwardType lotteryType;

    /// <summary>
    /// 连抽图标
    /// </summary>
    public UISprite lotConstType;

    /// <summary>
    /// 连抽数量
    /// </summary>
    public UILabel lotConstNum;

    /// <summary>
    /// 抽到的Awards
    /// </summary>
    List<AwardItem> lotteryAwards;

    # region Awake
    /// <summary>
	/// 唤醒函数
	/// </summary>
    void Awake()
    {
        // These must be assigned before InitEventListener and before OnEnable, because every Show
        // and Click method dereferences them.
        goldInfo1 = LotteryDataManager.goldLottery1;
        goldInfo10 = LotteryDataManager.goldLottery10;
        diamondInfo1 = LotteryDataManager.diamondLottery1;
        diamondInfo10 = LotteryDataManager.diamondLottery10;

        // This binds the lottery button to LotteryClick; LotteryFinish later swaps that binding to
        // LotteryAgain, and InitLotteryItem calls this again to restore it.
        InitEventListener();

        // 滑动停止后动态添加动画代码
        UIScrollView scrollView = lotteryGrid.GetComponentInParent<UIScrollView>();
        // Without an ancestor scroll view, no stop-moving callback is registered, and
        // SetAnimPosition also returns early.
        if (scrollView != null)
        {
            // Each time scrolling stops, the card tweens are retargeted to the new scroll offset,
            // so their destination follows the current view.
            scrollView.onStoppedMoving = SetAnimPosition;
        }

        // 获取组件
        alphaAnim = this.GetComponent<TweenAlpha>();
    }
    #endregion

    #region 显示
    /// <summary>
	/// 启用函数
	/// </summary>
    void OnEnable()
    {
        // All four price labels are refreshed on every enable. After that, Update keeps only the
        // two single-draw entries current, since only those have free-draw state that changes over
        // time.
        ShowGold1();
        ShowGold10();

        ShowDiamond1();
        ShowDiamond10();

        #region 显示时，先隐藏Lottery Object
        // The result area starts hidden; ShowLottery or InitLotteryItem turn it on, and
        // ReturnClick turns it off.
        lotteryObject.SetActive(false);
        #endregion

        // Registers Hide with the shop panel under the value 7, but only when both the singleton
        // and its shop panel exist; otherwise no close notification is set up.
        if (GaragePanels.instance != null && GaragePanels.instance.panelShop != null)
            GaragePanels.instance.panelShop.SetCloseNotify(7, new PanelShop.CloseHandler(Hide));

        // Resetting before PlayForward makes the alpha tween replay from its start value on every
        // enable, not just the first.
        alphaAnim.ResetToBeginning();
        alphaAnim.PlayForward();
    }
    #endregion

    #region Update
    /// <summary>
	/// 更新函数
	/// </summary>
    void Update()
    {
        // These run every frame so the free-draw labels and counts follow changes in isFree and
        // useFreeTimes, for example after LotteryFinish uses up a free draw.
        ShowGold1();
        ShowDiamond1();

        // 显示 或 关闭金币抽奖剩余描述
        if (!this.goldInfo1.isFree)
        {
            // The countdown is shown only while a free draw is still to come (hasFree) but not yet
            // available (isFree false). When a free draw is ready, or none is left, the label is
            // hidden.
            if (this.goldInfo1.hasFree)
            {
                this.goldLeftTime.gameObject.SetActive(true);

                // ShowGold1 has already set this text just above; here it is set again while the
                // label is made visible.
                this.goldLeftTime.text = TextAssetRead.GetStringByKey("Lottery_Free_Tip", this.goldInfo1.leftTimeFormat);
            }
            else
            {
                this.goldLeftTime.gameObject.SetActive(false);
            }
        }
        else
        {
            this.goldLeftTime.gameObject.SetActive(false);
        }

        // 显示 或 关闭钻石抽奖剩余描述
        if (!this.diamondInfo1.isFree)
        {
            // Follows the same rule as the gold countdown above: the label is visible only when a
            // free draw is pending but not yet ready.
            if (this.diamondInfo1.hasFree)
            {
                this.diaLeftTime.gameObject.SetActive(true);

                this.diaLeftTime.text = TextAssetRead.GetStringByKey("Lottery_Free_Tip", this.diamondInfo1.leftTimeFormat);
            }
            else
            {
                this.diaLeftTime.gameObject.SetActive(false);
            }
        }
        else
        {
            this.diaLeftTime.gameObject.SetActive(false);
        }

        // This runs last each frame, so it overwrites any isLottery value set by the click
        // handlers or by ShowLottery during the frame.
        SetEffectState();
    }
    #endregion

    #region Show / Hide
    /// <summary>
    /// 激活界面
    /// </summary>
    public void Show()
    {
        // Show and Hide are meant to be used as a pair, because each one balances the other's dark
        // overlay and UIStateManager pause.
        this.gameObject.SetActive(true);
        GaragePanels.instance.ShowDark();

        // 暂停 UIStateManager
        UIStateManager.Pause();
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void Hide()
    {
        // Hide is also the handler OnEnable registers with the shop panel, so closing the shop can
        // close this panel too.
        this.gameObject.SetActive(false);
        GaragePanels.instance.HideDark();

        // 恢复 UIStateManager
        UIStateManager.Resume();
    }
    #endregion

    #region 事件初始化
    /// <summary>
	/// 初始化事件监听函数
	/// </summary>
    void InitEventListener()
    {
        // All the bindings sit in one try block. If one referenced object is missing, the
        // exception is logged and the bindings after it are not attached.
        try
        {
            #region 金币抽奖
            //添加按钮监听
            UIEventListener.Get(goldLottery1).onClick = ClickGoldLottery1;

            //添加按钮监听
            UIEventListener.Get(goldLottery10).onClick = ClickGoldLottery10;
            #endregion

            #region 钻石抽奖
            //添加按钮监听
            UIEventListener.Get(diamondLottery1).onClick = ClickDiamondLottery1;

            //添加按钮监听
            UIEventListener.Get(diamondLottery10).onClick = ClickDiamondLottery10;
            #endregion

            #region 抽奖结果界面按钮监听
            //添加按钮监听
            UIEventListener.Get(lotteryButton.gameObject).onClick = LotteryClick;
            #endregion

            #region 返回按钮监听
            //添加按钮监听
            UIEventListener.Get(returnButton).onClick = ReturnClick;
            
            //结果界面关闭按钮
            UIEventListener.Get(resultCloseButton).onClick = ReturnClick;
            #endregion
        }
        catch (Exception ex)
        {
            // Only the stack trace is logged, not the exception message.
            RaceDebug.LogWarning("InitEventListener error!" + ex.StackTrace);
        }
    }
    #endregion

    #region 返回按钮回调
    /// <summary>
    /// 返回按钮回调
    /// </summary>
    /// <param name="go">返回按钮物件</param>
    void ReturnClick(GameObject go)
    {
        // 播放声音
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CANCEL);

        // The back action works in two levels: if the result view is open it only closes that view
        // and restores the navigation effect; otherwise the request goes to GarageButtons.
        if (this.lotteryObject.activeSelf)
        {
            // 关闭抽奖结果界面
            this.lotteryObject.SetActive(false);

            // 抽奖结果界面关闭时，回到车库时生效
            UIEffectManager.SetNavEffectState(true);

            // Returning here keeps the first press from also leaving the lottery panel.
            return;
        }

        // This is reached only when no result view is showing.
        GarageButtons.instance.LotteryReturnClick(go);
    }
    #endregion

    #region LotteryClick By Auto
    /// <summary>
	/// 抽奖界面按钮回调
	/// </summary>
    /// <param name="go">按钮物件</param>
    void LotteryClick(GameObject go)
    {
        // The button is disabled in two ways, through xlNGUITools and by forcing the NGUI Disabled
        // state, before the card tweens are retargeted.
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);

        xlNGUITools.DisableButton(this.lotteryButton);
        lotteryButton.SetState(UIButtonColor.State.Disabled, true);

        // Set Animation Position
        SetAnimPosition();
    }

    /// <summary>
    /// 自动执行
    /// </summary>
    public void LotteryAuto()
    {
    }
    #endregion

    #region SetParentPosition
    /// <summary>
    /// 设置动画父级位置
    /// </summary>
    void SetAnimPosition()
    {
        //Set Animation Position
        UIScrollView scrollView = lotteryGrid.GetComponentInParent<UIScrollView>();
        // With no enclosing scroll view there is no offset to aim at, so the tweens are left as
        // they are.
        if (scrollView == null) return;
        // This gathers every TweenPosition under the grid, so all cards present at the time are
        // retargeted together.
        TweenPosition[] anims = lotteryGrid.GetComponentsInChildren<TweenPosition>();

        // Each tween runs from where its card sits now to the negated scroll view position. For
        // example, with the view at (0, 120, 0), every card heads to (0, -120, 0).
        foreach (TweenPosition anim in anims)
        {
            anim.from = anim.transform.localPosition;
            anim.to = scrollView.transform.localPosition * -1;
        }
    }
    #endregion

    #region 十连钻石抽
    /// <summary>
    /// 十连钻石抽奖按钮回调
    /// </summary>
    /// <param name="go">按钮物件</param>
    void ClickDiamondLottery10(GameObject go)
    {
        // A ten-draw is never free, so isFree is cleared and the pay point is set before the cost
        // check.
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        PayConstants.CurrentPoint = PayConstants.Point.Lottery_Diamond10;

        isFree = false;

        // SetContinueLot runs after this whether or not the draw went ahead, so the result button
        // always shows the ten-draw price.
        ProcDiamondLottery(10, diamondInfo10);

        // 继续抽调回调
        SetContinueLot(diamondInfo10);
    }

    /// <summary>
    /// 钻石抽奖
    /// </summary>
    /// <param name="num">抽奖数量</param>
    /// <param name="info">信息</param>
    void ProcDiamondLottery(int num, LotteryInfo info)
    {
        // ltTimes and lotteryType are written before the cost check, so they change even when
        // IsEnoughAndShow refuses the draw.
        ltTimes = num;
        lotteryType = AwardType.Diamond;

        // 发送抽奖标志
        isLottery = true;

        // The cost is only checked here. Nothing is deducted until LotteryFinish runs, and only
        // when isFree is false.
        if (GarageButtons.instance.IsEnoughAndShow(info.cost, info.costType))
        {
            // lotteryInfo is replaced only on an approved draw, so a refused draw keeps the
            // previous configuration.
            lotteryInfo = info;

            ShowLottery();
        }
    }
    #endregion

    #region 单抽钻石抽
    /// <summary>
    /// 钻石单抽按钮回调
    /// </summary>
    /// <param name="go">按钮物件</param>
    void ClickDiamondLottery1(GameObject go)
    {
        // The result button's icon and price are set from the single-draw configuration before the
        // code decides between free and paid.
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);

        // 继续抽调回调
        SetContinueLot(diamondInfo1);

        //Event Lotterys
        if (diamondInfo1.isFree)
        {
            // A free draw skips the pay point and the cost check and goes straight to the result
            // view; LotteryFinish later counts the free use because isFree is true.
            ltTimes = 1;
            lotteryType = AwardType.Diamond;

            // 是否免费
            lotteryInfo = diamondInfo1;
            isFree = true;

            this.ShowLottery();

            return;
        }

        // 设置抽奖内购点
        PayConstants.CurrentPoint = PayConstants.Point.Lottery_Diamond1;

        // A paid single draw follows the same path as the ten-draw but passes a count of 1.
        isFree = false;

        ProcDiamondLottery(1, diamondInfo1);
    }

    /// <summary>
    /// 展示抽奖结果
    /// </summary>
    /// <param name="num">抽奖数量</param>
    /// <param name="info">信息</param>
    void ShowLotteryResult(int num, LotteryInfo info)
    {
        // For each award it adds the type name and count as one line, such as a name followed by "
        // X5", grants all awards, and shows them in a single toast.
        List<AwardItem> awards = LotteryDataManager.GetRandAwardTotal(info.awards, num);

        string toast = string.Empty;

        foreach (AwardItem award in awards)
        {
            toast += award.getTypeName + " X" + award.number + "\n";
        }

        //Add Awards
        DataManager.AddAwards(awards);

        GaragePanels.instance.Toast(toast);
    }
    #endregion

    #region 十连金币抽
    /// <summary>
    /// 十连金币抽奖按钮回调
    /// </summary>
    /// <param name="go">按钮物件</param>
    void ClickGoldLottery10(GameObject go)
    {
        // The gold ten-draw runs the same cost check as the single draw, through ProcGoldLottery.
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
        PayConstants.CurrentPoint = PayConstants.Point.Lottery_Gold10;

        isFree = false;

        ProcGoldLottery(10, goldInfo10);

        // SaveGold10 is called whether or not the cost check let the draw go ahead.
        LotteryDataManager.SaveGold10();

        // 继续抽调回调
        SetContinueLot(goldInfo10);
    }

    /// <summary>
    /// 金币抽
    /// </summary>
    /// <param name="num">抽奖数量</param>
    /// <param name="info">信息</param>
    void ProcGoldLottery(int num, LotteryInfo info)
    {
        // As in the diamond path, the count and currency are written before the cost check.
        ltTimes = num;
        lotteryType = AwardType.Gold;

        // 发送抽奖标志
        isLottery = true;

        // The "not enough" tip is set before the check, naming the cost currency, so it is ready
        // if IsEnoughAndShow refuses the draw.
        UIPayEvent.payFrontTip = TextAssetRead.GetStringByKey("NotEnough", AwardTypeName.GetNameByType(info.costType));

        if (GarageButtons.instance.IsEnoughAndShow(info.cost, info.costType))
        {
            lotteryInfo = info;

            // ShowLottery starts the card reveal; the cost is deducted later, in LotteryFinish.
            ShowLottery();
        }
    }
    #endregion

    #region 设置效果初始化状态
    /// <summary>
    /// 设置效果初始化状态
    /// </summary>
    void SetEffectState()
    {
        // All four dialogs come from the GaragePanels singleton, which must exist and hold
        // non-null references whenever Update runs.
        ChangeMessageBox change = GaragePanels.instance.changeMessageBox;
        ToastMessage toast = GaragePanels.instance.toastMessage;
        MessageBox message = GaragePanels.instance.messageBox;
        PayMessageBox pay = GaragePanels.instance.payMessageBox;

        // isLottery becomes true whenever any one of the four dialogs is showing, and false only
        // when all four are closed.
        if (change.IsShow() || toast.IsShow() || message.IsShow() || pay.IsShow())
        {
            isLottery = true;
        }
        else
        {
            isLottery = false;
        }
    }
    #endregion

    #region 单抽金币抽
    /// <summary>
    /// 金币单抽按钮回调
    /// </summary>
    /// <param name="go">按钮物件</param>
    void ClickGoldLottery1(GameObject go)
    {
        // The flow mirrors ClickDiamondLottery1: first the continue-draw display, then a free
        // shortcut or the paid path.
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);

        // 继续抽调回调
        SetContinueLot(goldInfo1);

        // When a free draw is available, the cost check, pay point and SaveGold1 call below are
        // all skipped.
        if (goldInfo1.isFree)
        {
            ltTimes = 1;
            lotteryType = AwardType.Gold;

            // 是否免费
            lotteryInfo = goldInfo1;
            isFree = true;

            this.ShowLottery();

            return;
        }

        // 设置抽奖内购点
        PayConstants.CurrentPoint = PayConstants.Point.Lottery_Gold1;

        isFree = false;

        // SaveGold1 runs after this call whether or not the draw was approved.
        ProcGoldLottery(1, goldInfo1);

        LotteryDataManager.SaveGold1();
    }
    #endregion

    #region 显示金币抽奖
    /// <summary>
	/// 显示金币抽奖
	/// </summary>
    void ShowGold1()
    {
        // Prepending string.Empty turns the numeric cost into the label text.
        goldCostLabel1.text = string.Empty + goldInfo1.cost;

        goldLeftTime.text = TextAssetRead.GetStringByKey("Lottery_Free_Tip", goldInfo1.leftTimeFormat);

        //显示免费
        if (goldInfo1.isFree)
        {
            // In free mode the price, price sprite and draw label are hidden, and the free tag and
            // remaining-count label are shown in their place.
            goldLotLabel1.SetActive(false);
            goldCostLabel1.gameObject.SetActive(false);
            goldCostSprite1.SetActive(false);

            xlNGUITools.SetActive(goldFreeLabel, true);
            xlNGUITools.SetActive(goldFreeTimesLabel, true);

            // The count shows remaining free draws out of the total. For example, freeTimes 3 and
            // useFreeTimes 1 give "2/3".
            goldFreeTimesLabel.text = (goldInfo1.freeTimes - goldInfo1.useFreeTimes) + "/" + goldInfo1.freeTimes;
        }
        else
        {
            // In paid mode everything is switched back the other way, so the display always
            // matches the current isFree value.
            goldLotLabel1.SetActive(true);
            goldCostLabel1.gameObject.SetActive(true);
            goldCostSprite1.SetActive(true);

            xlNGUITools.SetActive(goldFreeLabel, false);
            xlNGUITools.SetActive(goldFreeTimesLabel, false);
        }
    }

    /// <summary>
    /// 显示金币抽奖
    /// </summary>
    void ShowGold10()
    {
        // Only the price is shown here; the ten-draw has no free mode.
        goldCostLabel10.text = string.Empty + goldInfo10.cost;
    }

    void ShowDiamond1()
    {
        // Same layout logic as ShowGold1, except diaFreeLabel is a GameObject toggled directly
        // rather than through xlNGUITools.
        diaCostLabel1.text = string.Empty + diamondInfo1.cost;

        diaLeftTime.text = TextAssetRead.GetStringByKey("Lottery_Free_Tip", diamondInfo1.leftTimeFormat);
        
        //显示免费
        if (diamondInfo1.isFree)
        {
            diaLotLabel1.SetActive(false);
            diaCostLabel1.gameObject.SetActive(false);
            diaCostSprite1.SetActive(false);

            diaFreeLabel.SetActive(true);
            xlNGUITools.SetActive(diaFreeTimesLabel, true);

            // Remaining free diamond draws out of the total, computed the same way as the gold
            // count.
            diaFreeTimesLabel.text = (diamondInfo1.freeTimes - diamondInfo1.useFreeTimes) + "/" + diamondInfo1.freeTimes;
        }
        else
        {
            diaLotLabel1.SetActive(true);
            diaCostLabel1.gameObject.SetActive(true);
            diaCostSprite1.SetActive(true);

            diaFreeLabel.SetActive(false);
            xlNGUITools.SetActive(diaFreeTimesLabel, false);
        }
    }

    /// <summary>
    /// Only the price is shown, the same as ShowGold10.
    /// </summary>
    void ShowDiamond10()
    {
        diaCostLabel10.text = string.Empty + diamondInfo10.cost;
    }
    
    void ShowDiamondFree()
    {
    }
    #endregion

    #region 展示抽奖
    /// <summary>
    /// 初始化抽奖Grid
    /// </summary>
    public void InitLotteryItem()
    {
        // This builds preview cards from the configuration's full award list (isFinish false),
        // while ShowLottery builds cards from the randomly drawn awards.
        try
        {
            // 抽奖按钮不可用
            this.lotteryButton.SetState(UIButtonColor.State.Disabled, true);

            //Active Lottery Object
            lotteryObject.SetActive(true);

            // NGUI bug
            lotteryGrid.transform.localPosition = Vector3.zero;

            //Reset Listener
            InitEventListener();

            //Remvoe Nomal Items
            RemoveGridChilds();

            //Add Animation Items
            if (ltTimes == 1)
            {
                // Both counts, 1 and 10, add one card per entry in lotteryInfo.awards, numbered in
                // order from 0; any other ltTimes adds no cards.
                int index = 0;
                foreach (AwardItem a in lotteryInfo.awards)
                {
                    AddLotteryCard(a, false, index);
                    index++;
                }
            }
            else if (ltTimes == 10)
            {
                int index = 0;
                foreach (AwardItem a in lotteryInfo.awards)
                {
                    AddLotteryCard(a, false, index);
                    index++;
                }
            }

            // RepositionNow only sets a flag, so the grid lays out the new cards on its next
            // update.
            RepositionNow();
            SetResultButtonState(false);

            // This calls LotteryAuto by name half a second later, and it runs only if this method
            // reaches this line without throwing.
            Invoke("LotteryAuto", 0.5f);
        }
        catch (Exception ex)
        {
            // If this fails, the lottery object may already be active with only part of the grid
            // built.
            RaceDebug.LogWarning("ShowGoldLottery error!" + ex.StackTrace);
        }
    }

    /// <summary>
    /// 设置返回按钮状态
    /// </summary>
    /// <param name="state">状态</param>
    void SetResultButtonState(bool state)
    {
    }

    /// <summary>
    /// 移除Grid子项目
    /// </summary>
    void RemoveGridChilds()
    {
        // Destroy only removes objects at the end of the current frame, so cards added in the same
        // frame sit alongside the old children until then.
        Transform parent = lotteryGrid.transform;
        UIGrid grid = lotteryGrid.GetComponent<UIGrid>();

        //遍历平移动画Grid
        foreach (Transform child in parent)
        {
            // When the grid has a UIGrid, Reposition is called once for every child destroyed.
            Destroy(child.gameObject);

            // Grids without a UIGrid component still have their children destroyed.
            if (grid != null)
                grid.Reposition();
        }
    }

    /// <summary>
    /// 动态添加抽奖Grid子项目
    /// </summary>
    /// <param name="ai">物品</param>
    /// <param name="isFinish">抽奖结束标志</param>
    /// <param name="index">索引</param>
    /// <returns>Grid子项目</returns>
    GameObject AddLotteryCard(AwardItem ai, bool isFinish, int index)
    {
        // Every card is a copy of lotteryGridItem placed under lotteryGrid, and the prefab must
        // carry a LotteryGridItem component, or the lines below throw.
        GameObject card = NGUITools.AddChild(lotteryGrid, lotteryGridItem);

        //Set Card Awards
        LotteryGridItem lg = card.GetComponent<LotteryGridItem>();
        // The award, the card's position in the sequence and the finished flag are handed to the
        // card, which controls how it displays.
        lg.award = ai;
        lg.index = index;
        lg.isFinish = isFinish;

        return card;
    }

    /// <summary>
    /// 立即重新定位
    /// </summary>
    void RepositionNow()
    {
        // This is a deferred relayout and is skipped when the grid has no UIGrid.
        UIGrid grid = lotteryGrid.GetComponent<UIGrid>();

        if (grid != null)
        {
            grid.repositionNow = true;
        }
    }

    /// <summary>
    /// 动态添加抽奖结果Grid子项目
    /// </summary>
    public void ShowLottery()
    {
        // From here the draw is committed on screen; LotteryFinish, scheduled at the end, does the
        // deduction and the granting.
        try
        {
            #region 发送抽奖标记
            // This clears the flag set by ProcGoldLottery or ProcDiamondLottery, although
            // SetEffectState overwrites it again on the next Update.
            isLottery = false;
            #endregion

            RaceDebug.Log("Show Lottery Result");

            //Active Lottery Object
            lotteryObject.SetActive(true);

            // The navigation effect stays off while results are showing; ReturnClick turns it back
            // on when the result view closes.
            UIEffectManager.SetNavEffectState(false);

            //Remvoe Nomal Items And Animation
            RemoveGridChilds();

            // Both result buttons stay hidden during the reveal, so no second draw or close can
            // start before LotteryFinish shows them again.
            NGUITools.SetActive(resultCloseButton, false);

            NGUITools.SetActive(lotteryButton.gameObject, false);

            # region 打印输出抽中奖励
            // This logs the configured award pool, not the awards that were drawn.
            foreach (AwardItem a in lotteryInfo.awards)
                RaceDebug.Log(string.Format("Lottery Items Type:{0},Number:{1}", a.type.ToString(), a.number));
            #endregion

            //Get Result Rand Awards
            lotteryAwards = LotteryDataManager.GetRandAward(lotteryInfo.awards, ltTimes);

            // The grid is moved to the negated scroll view offset so the cards appear at the
            // visible origin regardless of where the view was scrolled; without a scroll view it
            // stays where it is.
            UIScrollView scrollView = lotteryGrid.GetComponentInParent<UIScrollView>();

            //Add Plus Items
            int index = 0;
            // Each drawn award becomes a card with isFinish true, numbered from 0 in the order
            // GetRandAward returned them.
            foreach (AwardItem a in lotteryAwards)
            {
                GameObject card = AddLotteryCard(a, true, index);

                RaceDebug.Log(string.Format("Lottery Result Type:{0},Number:{1}", a.type.ToString(), a.number));

                index++;
            }

            // The relayout is requested before the grid is moved, so the cards keep their grid
            // order at the new origin.
            RepositionNow();

            // 动态设置动画回归位置
            if (scrollView != null)
                lotteryGrid.transform.localPosition = scrollView.transform.localPosition * -1;

            //Invoke Lottery Finish
            Invoke("LotteryFinish", 0.36f * ltTimes);
        }
        catch (Exception ex)
        {
            // If an exception happens here, LotteryFinish is never scheduled, so nothing is
            // deducted or granted and the result buttons stay hidden.
            RaceDebug.LogWarning("ShowGoldLottery error!" + ex.StackTrace);
        }
    }

    /// <summary>
    /// 抽奖完成
    /// </summary>
    public void LotteryFinish()
    {
        // The order matters: deduct the cost, grant the awards, show the buttons, then update the
        // counters.
        try
        {
            RaceDebug.Log("Invoke LotteryFinish");

            // Paid draws are charged only here, after the reveal delay of 0.36 seconds per draw
            // (3.6 seconds for ten); free draws are never charged.
            if (!isFree)
            {
                //抽取奖励成功以后再扣除钻石
                DataManager.SubNumber(lotteryInfo.cost, lotteryInfo.costType);
            }

            //Set Result Button State
            lotteryBtnLabel.text = TextAssetRead.GetStringByKey("Lottery_again");
            // From now on the same button repeats the last draw type, until InitEventListener puts
            // LotteryClick back.
            UIEventListener.Get(lotteryButton.gameObject).onClick = LotteryAgain;

            //Give Awards To Person
            DataManager.AddAwards(lotteryAwards);

            //Bind Return Button Event
            NGUITools.SetActive(resultCloseButton, true);

            // These are shown again only after the awards have been granted.
            NGUITools.SetActive(lotteryButton.gameObject, true);

            SetResultButtonState(true);

            //Set Lottery Initiate
            if (isFree && ltTimes == 1)
            {
                // Only a free single draw uses up a free draw. It raises useFreeTimes by 1, sets
                // the timestamp for the next countdown, and saves that currency's single-draw
                // data.
                if (lotteryType == AwardType.Gold)
                {
                    goldInfo1.useFreeTimes += 1;
                    goldInfo1.SetTimestamp();
                    LotteryDataManager.SaveGold1();
                }
                else if (lotteryType == AwardType.Diamond)
                {
                    diamondInfo1.useFreeTimes += 1;
                    diamondInfo1.SetTimestamp();
                    LotteryDataManager.SaveDiamond1();
                }
            }

            #region 成就系统更新
            // Task counts go up by the number of draws, so a ten-draw adds 10 to the matching
            // counter.
            if (lotteryType == AwardType.Gold)
            {
                UserTaskData.AddLotGoldNum(ltTimes);
            }
            else if (lotteryType == AwardType.Diamond)
            {
                UserTaskData.AddLotDiamNum(ltTimes);
            }

            #region 许愿系统信息
            if (lotteryType == AwardType.Diamond)
            {
                // Only diamond draws add to the wish-day count, again by the number of draws.
                UserTaskData.AddWishDay(ltTimes);
            }
            #endregion
            #endregion
        }
        catch (Exception ex)
        {
            // This handler logs both the message and the stack trace; if a step throws, the steps
            // after it in the try block are skipped.
            RaceDebug.LogWarning(ex.Message + "\n" + ex.StackTrace);
        }
    }

    /// <summary>
    /// 再抽一次
    /// </summary>
    /// <param name="go">按钮物件</param>
    void LotteryAgain(GameObject go)
    {
        // This repeats the last draw by calling its original click handler, which runs the free
        // check or cost check again. Any other ltTimes or lotteryType value does nothing.
        if (lotteryType == AwardType.Gold)
        {
            if (ltTimes == 1)
            {
                ClickGoldLottery1(go);
            }
            else if (ltTimes == 10)
            {
                ClickGoldLottery10(go);
            }
        }
        else if (lotteryType == AwardType.Diamond)
        {
            if (ltTimes == 1)
            {
                ClickDiamondLottery1(go);
            }
            else if (ltTimes == 10)
            {
                ClickDiamondLottery10(go);
            }
        }
    }
    #endregion

    #region 继续抽回调
    /// <summary>
	/// 继续抽调回调
	/// </summary>
    /// <param name="lott">抽奖信息</param>
    public void SetContinueLot(LotteryInfo lott)
    {
        // The result button's icon is chosen by the configuration's cost type, and its text is the
        // cost as a string, for example "100" for a cost of 100.
        lotConstType.spriteName = SpriteInfo.Garage.GetIconByType(lott.costType);
        lotConstNum.text = lott.cost + string.Empty;
    }
    #endregion
}
