/*
 * Wires the garage screen's buttons to handlers that open panels, run currency exchanges, start
 * purchases and move the camera between garage views, and exposes a static instance that other
 * code calls into. Awake registers the click listeners once. OnEnable and OnDisable set or clear
 * the instance and the camera-animation subscription, while Start and OnDestroy install and remove
 * a global touch filter. Shortfalls in diamonds, gold or gas lead to the recharge, gold-exchange
 * or gas dialogs, whose result callbacks come back to handlers here. Two pending values, the
 * current exchange offer and the current diamond shop item, are set when a dialog opens and read
 * by its success handler, so each callback must follow the call that opened its dialog.
 */
using UnityEngine;
using System;

public class GarageButtons : MonoBehaviour {

	/// <summary>
	/// Set in Awake and OnEnable and cleared in OnDisable. Several methods, including the static
	/// MainMonthCardSuccess, call through it, so they need an enabled GarageButtons in the scene.
	/// </summary>
	public static GarageButtons instance;

	public UIButton settingButton;
	public UIButton signInButton;
	public UIButton noticeButton;
	public UIButton mailButton;
	public UIButton taskButton;
	public UIButton aboutButton;
	public UIButton helpButton;
	public UIButton backButton;
	
	public UIButton lotteryButton;// 抽奖
	public UIButton garageButton; // 车库
	public UIButton driverButton; // 车手
	public UIButton vipButton;	  // Vip
	public UIButton firstRechargeButton; // 首充
	public UIButton shopFirstRechargeButton;// 在商店里的首充，因为要隐藏商店。
	public UIButton giftButton;// 升级礼包
	public UIButton shopButton;// 商店
	public UIButton buyGoldButton;// 购买金币
	public UIButton buyDiamondButton;// 购买钻石
	public UIButton buyGasButton;// 购买汽油
	public UIButton monthCardButton;// 月卡
	public UIButton startGameButton;// 开始游戏按钮。

	public UIButton feedbackButton;
	public UIButton serviceButton;
	public UIButton exchangeButton;

	/// <summary>
	/// Offer shown by the last gold-exchange dialog. The single-exchange button reads it, so
	/// ShowChangeGoldDialog must run before ChangeGoldOneClick.
	/// </summary>
	private ChangeInfo curChangeInfo = null;
	/// <summary>
	/// Diamond item of the last opened recharge dialog. RechargeDiamondSucc credits from it, and it
	/// keeps that value until another recharge dialog replaces it.
	/// </summary>
	private ShopItem curShopItem = null;

	public delegate void NotifyHandler();
	/// <summary>
	/// Raised by the back button; with no subscribers a click does nothing.
	/// </summary>
	public static event NotifyHandler BackHandler;

	
	void Awake() {
		// Assigned before listener setup so that other components can already reach this object
		// during their own Awake.
		instance = this;
		InitButtonListener();
	}

	void Start() {
		SetMonthCardButtonState();
		// Installs ShouldProcessTouch as the filter for all FingerGestures input. OnDestroy resets
		// it to null so the filter does not outlive this object.
		FingerGestures.GlobalTouchFilter = ShouldProcessTouch;
	}

	void OnEnable(){
		instance = this;
		// Paired with the removal in OnDisable, so a disabled component is not called back by the
		// camera animation.
		GarageCameraAnim.PlayFinishNotify += GarageAnimFinish;
	}
	
	void OnDisable(){
		instance = null;
		GarageCameraAnim.PlayFinishNotify -= GarageAnimFinish;
	}

	void OnDestroy(){
		FingerGestures.GlobalTouchFilter = null;
	}
	
	/**
	 * 设置按钮的响应。
	 */
	private void InitButtonListener() {
		// One try block wraps all registrations. If a button field is null, the exception stops
		// every registration after it, the earlier ones stay wired, and only a warning is logged.
		try {
			// 设置
			UIEventListener.Get(settingButton.gameObject).onClick = SettingClick;
			// 签到
			UIEventListener.Get(signInButton.gameObject).onClick = SignInClick;
			// 公告
			UIEventListener.Get(noticeButton.gameObject).onClick =  NoticeClick;
			// 邮箱
			UIEventListener.Get(mailButton.gameObject).onClick = MailClick;
			// 任务
			UIEventListener.Get(taskButton.gameObject).onClick = taskClick;
			// 车库
			UIEventListener.Get(garageButton.gameObject).onClick = GarageClick;
			// 车手
			UIEventListener.Get(driverButton.gameObject).onClick = DriverClick;
			// Vip
			UIEventListener.Get(vipButton.gameObject).onClick = VipClick;
			// 购买金币
			UIEventListener.Get(buyGoldButton.gameObject).onClick = BuyGoldClick;
			// 购买钻石
			UIEventListener.Get(buyDiamondButton.gameObject).onClick = BuyDiamondClick;
			// 购买汽油
			UIEventListener.Get(buyGasButton.gameObject).onClick = BuyGasClick;
			// 月卡
			UIEventListener.Get(monthCardButton.gameObject).onClick = MonthCardClick;
			// 购买首充礼包
			UIEventListener.Get(firstRechargeButton.gameObject).onClick = FirstRechargeClick;
			// 进入商店
			UIEventListener.Get(shopButton.gameObject).onClick = ShopClick;
			// 开始游戏
			UIEventListener.Get(startGameButton.gameObject).onClick = StartGameClick;
			// 返回按钮
			UIEventListener.Get(backButton.gameObject).onClick = BackClick;
			// 商店首充
			UIEventListener.Get(shopFirstRechargeButton.gameObject).onClick = ShopFirstRechargeClick;
			// 升级大礼包
			UIEventListener.Get(giftButton.gameObject).onClick = GiftClick;
			// 抽奖
			UIEventListener.Get(lotteryButton.gameObject).onClick = LotteryClick;
			// 显示关于
			UIEventListener.Get(aboutButton.gameObject).onClick = AboutClick;
			// 显示帮助
			UIEventListener.Get(helpButton.gameObject).onClick = HelpClick;
			// 显示客服
			UIEventListener.Get(serviceButton.gameObject).onClick = ServiceClick;
			UIEventListener.Get(feedbackButton.gameObject).onClick = FeedbackClick;
			UIEventListener.Get(exchangeButton.gameObject).onClick = ExchangeClick;
		} catch(Exception e) {
			RaceDebug.LogWarning("Init Button listener error! " + e.StackTrace);
		}
	}

	void ExchangeClick(GameObject go) {
		// Settings is hidden while the exchange panel is open and is shown again through
		// CloseNotify when that panel closes.
		GaragePanels.instance.panelSetting.Hide();
		GameObject newPanel = GaragePanels.instance.ShowPanel(GaragePanels.instance.panelExchange.gameObject);
		PanelExchange panel = newPanel.GetComponent<PanelExchange>();
		if (panel != null) {
			panel.CloseNotify = GaragePanels.instance.panelSetting.Show;
		}
	}

	void ServiceClick(GameObject go) {
		GaragePanels.instance.ShowPanel(GaragePanels.instance.panelService.gameObject);
	}
	
	public void FeedbackClick(GameObject go) {
		GaragePanels.instance.panelSetting.Hide();
		GameObject newPanel = GaragePanels.instance.ShowPanel(GaragePanels.instance.panelFeedback.gameObject);
		PanelFeedback panel = newPanel.GetComponent<PanelFeedback>();
		// The return-to-settings hook is set only when a GameObject is passed. A call with null
		// opens feedback without restoring settings on close.
		if (panel != null && go != null) {
			panel.CloseNotify = GaragePanels.instance.panelSetting.Show;
		}
	}

	public void AboutClick(GameObject go) {
		UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
		
		// Each click instantiates a new copy of the about prefab under this object's parent. Local
		// position and scale are reset after reparenting so the copy sits centred at unit scale.
		GameObject newPanel = (GameObject)GameObject.Instantiate (GaragePanels.instance.panelAbout.gameObject);
		newPanel.transform.parent = transform.parent;
		newPanel.transform.localPosition = Vector3.zero;
		newPanel.transform.localScale = Vector3.one;
	}

	public void HelpClick(GameObject go) {
		UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
		// Only one help panel at a time: if PanelHelp.instance exists, the click just plays the
		// sound.
		if (PanelHelp.instance != null) {
			return;
		}
		GameObject newPanel = (GameObject)GameObject.Instantiate (GaragePanels.instance.panelHelp.gameObject);
		newPanel.transform.parent = transform.parent;
		newPanel.transform.localPosition = Vector3.zero;
		newPanel.transform.localScale = Vector3.one;
	}

	public void LotteryClick(GameObject go) {
		try {	
			UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
			UIPanelStateManager.ShowPanelLottery(true);
		} catch(Exception e) {
			RaceDebug.LogWarning("LotteryClick error!" + e.StackTrace);
		}
	}

	public void LotteryReturnClick(GameObject go){
		UIPanelStateManager.ShowPanelLottery(false);
	}


	/**
	 * 是否足够，如果不足够弹出框。
	 */
	public bool IsEnoughAndShow(int number, AwardType costType) {
		// Only checks the balance and deducts nothing. On a shortfall it opens the matching top-up
		// dialog; for types other than Diamond, Gold and Gas it just returns false with no dialog.
		if (!DataManager.IsEnough(number, costType)) {
			// show rechar page.
			if (costType == AwardType.Diamond) {
				ShowRechargeDiamond(number);
			} else if (costType == AwardType.Gold) {
				instance.ShowChangeGoldDialog(number);
			} else if (costType == AwardType.Gas) {
				instance.BuyGasClick(null);
			}
			return false;
		}
		return true;
	}

	/**
	 * 是否足够，如果不足够弹出框。
	 */
	public bool IsEnoughAndSubAndShow(int number, AwardType costType) {
		// Same branching as IsEnoughAndShow, but it deducts through DataManager.SubNumber and
		// treats a false result as a shortfall. A true result means the amount has already been
		// spent.
		if (!DataManager.SubNumber(number, costType)) {
			// show rechar page.
			if (costType == AwardType.Diamond) {
				ShowRechargeDiamond(number);
			} else if (costType == AwardType.Gold) {
				instance.ShowChangeGoldDialog(number);
			} else if (costType == AwardType.Gas) {
				instance.BuyGasClick(null);
			}
			return false;
		}
		return true;
	}

	public void ShopFirstRechargeClick(GameObject go) {
		// The shop is hidden and the pay point is set before the gift panel opens, so the purchase
		// is recorded against the shop entry.
		PayConstants.CurrentPoint = PayConstants.Point.Shop_Buy_Gift;
		GaragePanels.instance.panelShop.Hide();
		ShowGift();
	}

	public void GiftClick(GameObject go) {
		PayConstants.CurrentPoint = PayConstants.Point.Main_Buy_Gift;
		ShowGift();
	}
	
	private void BackClick(GameObject go){
		if(null != BackHandler){
			BackHandler();
		}
	}
	
	public void taskClick(GameObject go) {
		try {
			UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
			// A new task panel is instantiated on every click, with no check for an existing one.
			GameObject newPanel = (GameObject)GameObject.Instantiate (GaragePanels.instance.panelTask.gameObject);
			newPanel.transform.parent = transform.parent;
			newPanel.transform.localPosition = Vector3.zero;
			newPanel.transform.localScale = Vector3.one;
		} catch(Exception e) {
			RaceDebug.LogWarning("TaskClick Error! " + e.Message);
		}
	}
	
	public void MailClick(GameObject go) {
		try {
			UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
			// A mail panel is created only when none exists.
			if (PanelMail.instance == null) {
				GameObject newPanel = (GameObject)GameObject.Instantiate (GaragePanels.instance.panelMail.gameObject);
				newPanel.transform.parent = transform.parent;
				newPanel.transform.localPosition = Vector3.zero;
				newPanel.transform.localScale = Vector3.one;
			}
		} catch(Exception e) {
			RaceDebug.LogWarning("MailClick Error! " + e.Message);
		}
	}

	public void SettingClick(GameObject go) {
		try {
			UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
			GaragePanels.instance.panelSetting.Show();
		} catch(Exception e) {
			RaceDebug.LogWarning("SettingClick Error! " + e.Message);
		}
	}
	
	public void SignInClick(GameObject go) {
		try {
			UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
			if (PanelSignIn.instance == null) {
				GameObject newPanel = (GameObject)GameObject.Instantiate (GaragePanels.instance.panelSignIn.gameObject);
				newPanel.transform.parent = transform.parent;
				newPanel.transform.localPosition = new Vector3(0,0,0);
				newPanel.transform.localScale = new Vector3(1,1,1);
			}
		} catch(Exception e) {
			RaceDebug.LogWarning("SignInClick Error! " + e.Message);
		}
	}
	
	public void NoticeClick(GameObject go) {
		try {
			UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
			if (PanelNotice.instance == null) {
				// With no notices loaded (a null or empty list), a toast is shown instead of the
				// panel.
				if (NoticeDataManager.noticeList == null || NoticeDataManager.noticeList.Count <= 0) {
					GaragePanels.instance.ToastKey("Notice_none");
					return;
				}
				GameObject newPanel = (GameObject)GameObject.Instantiate (GaragePanels.instance.panelNotice.gameObject);
				newPanel.transform.parent = transform.parent;
				newPanel.transform.localPosition = new Vector3(0,0,0);
				newPanel.transform.localScale = new Vector3(1,1,1);
			}
		} catch(Exception e) {
			RaceDebug.LogWarning("NoticeClick Error! " + e.Message);
		}
	}

	private void VipClick(GameObject go) {
		try{
			GaragePanels.instance. panelShop. Show (AwardType. VIP);
		}
		catch(Exception e){
			RaceDebug.LogWarning ("VipClick Error! " + e.Message);
		}
	}
	
	private void GarageAnimFinish(AnimationOrTween.Direction dir){
		// Only the reverse run of the camera animation re-enables orbiting; forward runs leave
		// orbit as GarageClick set it.
		if(dir == AnimationOrTween.Direction.Reverse){
			instance.SetOrbit(true);
		}
	}
	
	public void SetOrbit(bool state){
		// Does nothing when the main camera has no TBOrbit.
		TBOrbit orbit = Camera.main.GetComponent<TBOrbit>();
		if(orbit){
			orbit.enabled = state;
		}
	}
	
	/**
	 * 进入车库。
	 */
	public void GarageClick(GameObject go) {
		try {
			// Plays the camera and navigator animations and turns orbit off before the panel
			// opens. Orbit returns when the same animation later plays in reverse (see
			// GarageAnimFinish).
			GarageCameraAnim.Play("Camera_donghua",AnimationOrTween.Direction.Forward);
			PanelNavgator.instance.PlayPosAnim();
			SetOrbit(false);
			
				// A non-null sender (a button, or the tapped car from GoToGarage) opens the garage
				// with ShowUseCar and a click sound; a null sender uses plain Show.
				if (go != null) {
					UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
					GaragePanels.instance.panelGarage.ShowUseCar();
				}
				else{
					GaragePanels.instance.panelGarage.Show();
				}
				UIPanelStateManager.ShowGarage(true);
		} catch(Exception e) {
			RaceDebug.LogWarning(e.Message+"\n"+e.StackTrace);
		}
	}

	/**
	 * 弹出兑换金币的对话框。
	 */
	public void ShowChangeGoldDialog(int cost) {
		try {
			ShopItem shopItem = null;
			// 在服务器拉取数量一致时使用配置的数量，否则需要自动计算
			if (!ServerConfigDataManager.serverConfig.useChangeCfg && cost > 0) {
				shopItem = ShopDataManager.GetAdapterGoldItem(cost);
			}
			ChangeInfo changeInfo = null;
			if (shopItem == null) {
				changeInfo = ShopDataManager.changeGold;
			} else {
				// Builds an exchange from the matched item: costNumber diamonds, taken from the
				// item's rmb field, buy number gold plus giveNumber bonus gold.
				changeInfo = new ChangeInfo();
				changeInfo.addNumber = shopItem.number;
				changeInfo.giveNumber = shopItem.giveNumber;
				changeInfo.costNumber = shopItem.rmb; // 购买1RMB的钻石数量。
				changeInfo.costType = AwardType.Diamond;
				changeInfo.addType = AwardType.Gold;
			}
			curChangeInfo = changeInfo;

			// If the balance cannot cover even one exchange, the recharge dialog opens for that
			// diamond amount instead of the exchange box.
			bool enoughDia = DataManager.IsEnough(changeInfo.costNumber, changeInfo.costType);
			if (!enoughDia) {
				// 弹出充值页面。
				ShowRechargeDiamond(changeInfo.costNumber);
				return;
			}
			
			string key = "Shop_Change_Gold";
			string content = TextAssetRead.GetStringByKey(key, changeInfo.costNumber, changeInfo.totalNumber);
			// The extra tip line is appended only when the dialog was opened for a specific
			// shortfall.
			if (cost > 0) {
				content = content + "\n" + StringHelper.DefaultBlank(ChangeMessageBox.changeForTip);
			}
			ChangeMessageBox msger = GaragePanels.instance.changeMessageBox;
			msger.changeInfo = changeInfo;
			msger.content = content;
			msger.Show();
			
			// The one-time button uses curChangeInfo set above. The ten-time button always uses
			// ShopDataManager.changeGold, whichever offer the dialog shows.
			msger.SetOneClick(ChangeGoldOneClick);
			msger.SetTenClick(ChangeGoldTenClick);
		} catch(Exception e) {
			RaceDebug.LogWarning("BuyGoldClick Error! " + e.Message);
		}
	}
	
	public void BuyGoldClick(GameObject go) {
		UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
		PayConstants.CurrentPoint = PayConstants.Point.Main_Buy_Gold;
		
		ShowChangeGoldDialog(-1);
	}

	public void ChangeGoldOneClick(GameObject go) {
		ChangeClick(1, curChangeInfo);
	}

	public void ChangeGoldTenClick(GameObject go) {
		ChangeClick(10, ShopDataManager.changeGold);
	}
	
	public void ChangeGasOneClick(GameObject go) {
		ChangeClick(1, ShopDataManager.changeGas);
	}
	
	public void ChangeGasTenClick(GameObject go) {
		ChangeClick(10, ShopDataManager.changeGas);
	}

	private void ChangeClick(int times, ChangeInfo changeInfo) { 
		UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
		RaceDebug.Log(string.Format("Change {0},{1},cost {2},{3}", changeInfo.addType, changeInfo.addNumber, changeInfo.costType, changeInfo.costNumber));
		// Bonus is paid per exchange, e.g. addNumber 100, giveNumber 10, times 10 gives add =
		// 1100.
		int add = (changeInfo.addNumber + changeInfo.giveNumber) * times; 
		int cost = 0;
		// A positive scale applies only to the ten-time exchange, and the scaled cost is divided
		// by 10, e.g. costNumber 20, scale 9 gives (int)(20*10*9)/10 = 180 instead of 200. Integer
		// division drops any fraction.
		if(changeInfo.scale > 0 && times == 10) {
			cost = (int)(changeInfo.costNumber * times * changeInfo.scale) / 10;
		} else {
			cost = changeInfo.costNumber * times;
		}
		// Checks the full batch cost. On a shortfall the exchange box closes and the go-to-shop
		// prompt opens, with nothing added or deducted.
		if (!DataManager.IsEnough(cost, changeInfo.costType)) {
			GaragePanels.instance.changeMessageBox.Close();
			ShowGotoShop("Pay_Not_Enough_Diamond"); 
			return;
		}
		
		// The reward is added before the cost is deducted; this relies on the IsEnough test above
		// for the deduction to succeed.
		DataManager.AddAward(changeInfo.addType, add);
		DataManager.SubNumber(cost, changeInfo.costType);
		string costStr = add + AwardTypeName.GetNameByType (changeInfo.addType);
		GaragePanels.instance.ToastKey("Lottery_Tip", costStr);
		
		// 主界面需要刷新数量。
		if (ChangeMessageBox.ChangeSuccessNotify != null) {
			ChangeMessageBox.ChangeSuccessNotify();
		}
		GaragePanels.instance.changeMessageBox.Close();
	}

	/**
	 * 显示去商城购买钻石的弹出框。
	 */
	public void ShowGotoShop(string key) {
		MessageBox msger = GaragePanels.instance.messageBox;
		// Replaces the OK text before showing the box. OK leads to ShowShop, which closes this box
		// and opens the shop on diamonds.
		msger.okButtonTxt = TextAssetRead.GetStringByKey("Pay_Goto_Shop");
		msger.Show(true);
		msger.SetContent(key);
		msger.SetOkClick(ShowShop);
	}
	
	public void ShowShop(GameObject go) {
		GaragePanels.instance.messageBox.Close();
		GaragePanels.instance.panelShop.Show(AwardType.Diamond);
	}
	
	/**
	 * 显示充值钻石的页面。
	 */
	public void ShowRechargeDiamond(ShopItem shopItem) {
		// Without a matching item, the generic go-to-shop prompt is shown instead of a payment
		// dialog.
		if (shopItem == null) {
			ShowGotoShop("Pay_Diamond");
			return;
		}
		curShopItem = shopItem;
		PayMessageBox msger = GaragePanels.instance.payMessageBox;
		msger.rmb = curShopItem.rmb;
		// The plain text is the default. When PayMessageBox.forTip is set, the other key is used
		// and the tip is appended on a new line; a non-blank UIPayEvent.payFrontTip is then put in
		// front.
		string body = TextAssetRead.GetStringByKey("Shop_Buy_Diamond_NoFor", shopItem.rmbYuan, shopItem.totalNumber);
		if (!StringHelper.IsBlank(PayMessageBox.forTip)) {
			body = TextAssetRead.GetStringByKey("Shop_Buy_Diamond", shopItem.rmbYuan, shopItem.totalNumber) + "\n" + PayMessageBox.forTip;
		}
		
		if (!StringHelper.IsBlank(UIPayEvent.payFrontTip)) {
			body = UIPayEvent.payFrontTip + body;
		}
		
		msger.content = body;
		msger.Show();
		msger.SetPaySuccess(RechargeDiamondSucc);
		msger.SetPayCancel(RechargeDiamondCancel);
		// Cancel, failure and no-service share one handler, so any unsuccessful payment clears the
		// pending UIPayEvent callbacks.
		msger.SetPayFail(RechargeDiamondCancel);
		msger.SetPayNoService(RechargeDiamondCancel);
	}
	
	private void RechargeDiamondCancel(PayMessager.PayResult payResult) {
		UIPayEvent.ClearEvent();
	}
	
	private void RechargeDiamondSucc(PayMessager.PayResult payResult) {
		// With no recorded item, a success changes nothing and leaves the pending callbacks in
		// place.
		if (curShopItem != null) {
			DataManager.getUserData().AddRechargeDiamondNum(curShopItem.number);
			DataManager.getUserData().AddRechargeRmbNum(curShopItem.rmb);
			// The item's number and rmb go into the recharge statistics, but the credited amount
			// is totalNumber. Diamonds are added and the VIP level recalculated before the pending
			// purchase callbacks run, so those callbacks see the new balance.
			DataManager.AddDiamond(curShopItem.totalNumber, true);
			VipDataManager.CalcVipLevel();
			if (UIPayEvent.BuyCarNotify != null) {
				UIPayEvent.BuyCarNotify();
			}
			if (UIPayEvent.BuyRacerNotify != null) {
				UIPayEvent.BuyRacerNotify();
			}
			UIPayEvent.ClearEvent();
		}
	}

	/**
	 * 弹出兑换钻石的对话框。
	 */
	public void ShowRechargeDiamond(int cost) {
		try {
			// 自动匹配一个对应于金币的钻石的直充档位。
			ShopItem shopItem = null;
			// Uses the same matching rule as the gold dialog: a cost-fitted diamond item only for
			// a positive cost when useChangeCfg is off.
			if (!ServerConfigDataManager.serverConfig.useChangeCfg && cost > 0) {
				shopItem = ShopDataManager.GetAdapterDiaItem(cost);
			}
			// Falls back to the configured recharge item and the main diamond pay point. If that
			// item is also missing, the null item leads to the go-to-shop prompt.
			if (shopItem == null && ShopDataManager.rechargeDiamond != null) {
				PayConstants.CurrentPoint = PayConstants.Point.Main_Buy_Diamond;
				ShowRechargeDiamond(ShopDataManager.rechargeDiamond);
				return;
			}
			ShowRechargeDiamond(shopItem);
		} catch(Exception e) {
			RaceDebug.LogWarning("BuyDiamondClick Error! \n" + e.Message + "\n" + e.StackTrace);
		}
	}
	
	
	
	public void BuyDiamondClick(GameObject go) {
		UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
		PayConstants.CurrentPoint = PayConstants.Point.Main_Buy_Diamond;
		ShowRechargeDiamond(-1);
	}
	
	
	public void BuyGasClick(GameObject go) {
		UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
		try{
			// A full gas tank ends the click with a toast before any exchange offer is read.
			if(DataManager.getUserData().gasIsMax)
			{
				GaragePanels.instance.ToastKey("Shop_Gas_Max");
				return;
			}
			
			// 兑换汽油
			ChangeInfo changeInfo = ShopDataManager.changeGas;
			bool enough = DataManager.IsEnough(changeInfo.costNumber, changeInfo.costType);
			// Set before the balance check, so the go-to-shop route also carries the gas pay
			// point.
			PayConstants.CurrentPoint = PayConstants.Point.Main_Buy_Gas;
			if (!enough) {
				ShowGotoShop("Pay_Not_Enough_Diamond"); // 显示去购买钻石界面。
				return;
			}
			ChangeMessageBox msger = GaragePanels.instance.changeMessageBox;
			msger.changeInfo = changeInfo;
			msger.content = TextAssetRead.GetStringByKey("Shop_Change_Gas", changeInfo.costNumber, changeInfo.addNumber, changeInfo.giveNumber);
			msger.Show();
			
			msger.SetOneClick(ChangeGasOneClick);
			msger.SetTenClick(ChangeGasTenClick);
		} catch(Exception e) {
			RaceDebug.LogWarning("BuyGasClick Error! " + e.Message);
		}
	}
	
	
	public void MonthCardClick(GameObject go) {
		GiftCardInfo shopItem = ShopDataManager.GetMonGiftCard();
		
		if (shopItem == null) {
			RaceDebug.LogWarning("BuyMonthCardClick error GiftCardInfo is null!");
			return;
		}
		
		// A click from the main screen clears CloseNotify, so closing the month-card panel leads
		// nowhere. A null sender keeps whatever hook another panel set.
		if (go != null) {
			// 首页点击，不需要返回界面。
			GaragePanels.instance.panelMonthCard.CloseNotify = null;
		}

		string body = TextAssetRead.GetStringByKey("Shop_Buy_GiftCard");
		body = string.Format(body, shopItem.rmbYuan, shopItem.name);
		
		PayConstants.CurrentPoint = PayConstants.Point.Main_Buy_MonthCard;
		GaragePanels.instance.panelMonthCard.Show();
	}

	/**
	 * 月卡购买成功。
	 */
	public void PayGiftCardSuccess(PayMessager.PayResult result) {
		GiftCardInfo shopItem = ShopDataManager.GetMonGiftCard();
		if (shopItem == null) {
			RaceDebug.LogWarning("BuyMonthCardClick error GiftCardInfo is null!");
			return;
		}
		MainMonthCardSuccess(shopItem, result);
	}

	/**
	 * 主界面的月卡购买成功。
	 */
	public static void MainMonthCardSuccess(GiftCardInfo shopItem, PayMessager.PayResult result) {
		// 购买月卡功能
		int day = shopItem.days;
		// Static, but it reaches the panels and the month-card button through both singleton
		// instances. It grants the card's immediate reward, stores a new card as yyyy-MM-dd
		// strings, marks today's claim as taken, then mails one item per award.
		DataManager.AddAward(shopItem.giveType, shopItem.number);
		
		System.DateTime time = System.DateTime.Now;
		ShopDataManager.giftCard = new ShopDataManager.GiftCard();
		ShopDataManager.giftCard.startDate = time.ToString("yyyy-MM-dd");
		// The end date is the start date plus days calendar days, e.g. days 30 ends 30 days after
		// today.
		ShopDataManager.giftCard.endDate = time.AddDays(day).ToString("yyyy-MM-dd");
		ShopDataManager.giftCard.shopItem = shopItem; 
		ShopDataManager.giftCard = ShopDataManager.giftCard; // the setter saves the filled card
		ShopDataManager.giftCard.todayIsGet = true;
		
		GaragePanels.instance.panelMonthCard.Hide();
		instance.SetMonthCardButtonState();
		GaragePanels.instance.ToastKey("Shop_Gift_Card_Success", shopItem.name);
		// Each mail is titled with the card name read back from the stored card.
		foreach (AwardItem award in shopItem.awards) {
			MailDataManager.AddMail(award, TextAssetRead.GetStringByKey("Mail_GiftCard", ShopDataManager.giftCard.shopItem.name));
		}
	}
	
	public void SetMonthCardButtonState() {
		// With no card owned, the button shows only if a month card is configured and enabled.
		if (ShopDataManager.giftCard == null) {
			if (ShopDataManager.GetMonGiftCard() != null && ShopDataManager.GetMonGiftCard().enable) {
				xlNGUITools.SetActive(monthCardButton, true);
			} else {
				xlNGUITools.SetActive(monthCardButton, false);
			}
			return;
		}
		// An owned card hides the button until it is over; then the button shows again under the
		// same configured-and-enabled condition.
		if (ShopDataManager.giftCard.isOver && ShopDataManager.GetMonGiftCard()!=null && ShopDataManager.GetMonGiftCard().enable) {
			xlNGUITools.SetActive(monthCardButton, true);
			return;
		}
		xlNGUITools.SetActive(monthCardButton, false);
	}
	
	/**
	 * 购买首充礼包。
	 */
	public void FirstRechargeClick(GameObject go) {
		PayConstants.CurrentPoint = PayConstants.Point.Main_Buy_Gift;
		ShowGift();
	}

	public void ShowGift(){
		try {
			GiftInfo giftInfo = GiftDataManager.GetCurrentGift();
			if (giftInfo == null) {
				RaceDebug.LogWarning("GiftInfo is null! ");
				return;
			}
			// BuyGiftSuccess hides the panel by the same id rule, so the two methods must stay in
			// step.
			if (giftInfo.id == 1) {// 首充
				GaragePanels.instance.panelFirstGift.Show();
			} else {
				GaragePanels.instance.panelAboveGift.Show();
			}
		} catch(Exception e) {
			RaceDebug.LogWarning("FirstRechargeClick Error! " + e.Message);
		}
	}

	public void BuyGiftSuccess(PayMessager.PayResult payResult) {
		GiftInfo giftInfo = GiftDataManager.GetCurrentGift();
		if (giftInfo == null) {
			RaceDebug.LogWarning("GiftInfo is null! ");
			return;
		}
		if (giftInfo.id == 1) {
			GaragePanels.instance.panelFirstGift.Hide();
		} else {
			GaragePanels.instance.panelAboveGift.Hide();
		}
		
		// The purchase count is incremented and saved before the awards are granted.
		giftInfo.buyTimes ++;
		GiftDataManager.SaveGiftInfos();
		DataManager.AddAwards(giftInfo.awards);
		// Formats the tip with an empty argument, then appends each award's number and type name
		// followed by a space.
		string getTip = string.Format(TextAssetRead.GetStringByKey("Lottery_Tip"),string.Empty);
		foreach (AwardItem award in giftInfo.awards) {
			getTip += award.number + award.getTypeName + " ";
		}
		GaragePanels.instance.toastMessage.Show(getTip,false);
	}
	
	
	public void DriverClick(GameObject go) {
		try {
			// Unlike the parameterless overload, a click also plays the navigator animation and
			// sound. Both overloads instantiate a new racer panel on every call.
			PanelNavgator.instance.PlayPosAnim();
			UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
				GameObject newPanel = (GameObject)GameObject.Instantiate (GaragePanels.instance.panelRacer.gameObject);
				newPanel.transform.parent = transform.parent;
				newPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
				newPanel.transform.localScale = new Vector3(1f, 1f, 1f);
		} catch(Exception e) {
			RaceDebug.LogWarning("DriverClick Error! " + e.Message);
		}
	}

	public void DriverClick(){
		try {
			GameObject newPanel = (GameObject)GameObject.Instantiate (GaragePanels.instance.panelRacer.gameObject);
			newPanel.transform.parent = transform.parent;
			newPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
			newPanel.transform.localScale = new Vector3(1f, 1f, 1f);
		} catch(Exception e) {
			RaceDebug.LogWarning("DriverClick Error! " + e.Message);
		}
	}
	
	/**
	 * 进入商店。
	 */
	public void ShopClick(GameObject go) {
		try {
			UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);

			// Opening the shop is handed to AutoDialogManager with the Shop dialog type; the pay
			// point is set afterwards.
			AutoDialogManager.instance.AutoShowMonthCard(ShowDialogType.Shop);
			PayConstants.CurrentPoint = PayConstants.Point.Shop_Buy_Diamond;
		} catch(Exception e) {
			RaceDebug.LogWarning("ShopClick Error! " + e.Message);
		}
	}
	

	/**
	 * 开始游戏。
	 */
	public void StartGameClick(GameObject go) {
		try {
			UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);
			// 车查看界面
			if (!ShowBuyCar("Garage_Buy_Car")) {
				return;
			}
			// 军备页
			if(!GaragePanels.instance.panelPowerUp.gameObject.activeSelf) {
				PlayStartGameAnim(true);
				UIPanelStateManager.ShowStartGame(true);
				SetCarTapRecognizer(false);
				UITweener panleTween = GaragePanels.instance.panelPowerUp.gameObject.GetComponentInChildren<UITweener>();
				if (panleTween != null) {
					if (!panleTween.enabled) {
						panleTween.enabled = true;
					}
					// Clearing onFinished drops the PowerUpToMainFinish hook left by an earlier
					// PanelPowerUpToMain, which would otherwise hide the panel when this forward
					// play ends.
					panleTween.onFinished.Clear();
					panleTween.PlayForward();
				}
				return;
			}
			
			// Gas is deducted here. On a shortfall, IsEnoughAndSubAndShow opens the gas dialog and
			// the level is not loaded.
			if (!IsEnoughAndSubAndShow(ServerConfigDataManager.serverConfig.startGameCostGas, AwardType.Gas)) {
				return;
			}
			GasAutoAdd.StartAutoAddGas();

			Application.LoadLevel(2);
		} catch(Exception e) {
			RaceDebug.LogWarning("StartGameClick Error! " + e.Message);
		}
	}
	
	private void PlayStartGameAnim(bool forward) {
		// forward = true turns orbit off and hides the garage, driver and setting buttons and the
		// more panel. false undoes each of these and also sets the shop's close hook to
		// GaragePanels.HidePanels.
		SetOrbit(forward ? false : true);
		GarageCameraAnim.Play("ChangeCamera", forward ? AnimationOrTween.Direction.Forward : AnimationOrTween.Direction.Reverse);
		NGUITools.SetActive(garageButton.gameObject, forward ? false : true);
		NGUITools.SetActive(driverButton.gameObject, forward ? false : true);
		NGUITools.SetActive(settingButton.gameObject, forward ? false : true);

		if (forward) {
			GaragePanels.instance.panelMore.Hide();
		} else {
			GaragePanels.instance.panelMore.Show();
			GaragePanels.instance.panelShop.SetCloseNotify(1, GaragePanels.instance.HidePanels);
		}
		GaragePanels.instance.panelMain.SetStartGameState(forward ? false : true);
	}
	
	public void PanelPowerUpToMain(GameObject go) {
		UIEffectManager.instance.carLine.SetActive(true);
		PlayStartGameAnim(false);
		UITweener panleTween = GaragePanels.instance.panelPowerUp.gameObject.GetComponentInChildren<UITweener>();
		if (panleTween != null) {
			if (!panleTween.enabled) {
				panleTween.enabled = true;
			}
			panleTween.PlayReverse();
			// The panel is hidden only when the reverse tween finishes, so it stays visible while
			// the tween plays.
			panleTween.AddOnFinished(PowerUpToMainFinish);
		}
		UIPanelStateManager.ShowStartGame(false);
		SetCarTapRecognizer(true);
	}

	private void PowerUpToMainFinish() {
		GaragePanels.instance.panelPowerUp.Hide();
	}
	
	/**
	 * 隐藏车库
	 */
	public void ShowCarView(bool hide) {
		try{
			// hide = true turns orbit on, plays the camera animation in reverse and disables car
			// taps. false restores the garage panel and plays it forward. In both cases the final
			// orbit state equals hide.
			if (hide) {
				SetOrbit(true);
				GarageCameraAnim.Play("Camera_donghua",AnimationOrTween.Direction.Reverse);
				GaragePanels.instance.panelGarage.Hide();
				GaragePanels.instance.panelCarView.Show(); 
				SetCarTapRecognizer(false);
			} else {
				GaragePanels.instance.panelGarage.Show();
				GaragePanels.instance.panelCarView.Hide();
				SetOrbit(false);
				GarageCameraAnim.Play("Camera_donghua",AnimationOrTween.Direction.Forward);
				SetCarTapRecognizer(true);
			}
			TBOrbit orbit = Camera.main.GetComponent<TBOrbit>();
			if(orbit){
				orbit.enabled = hide;
			}
		}catch(Exception e){
			RaceDebug.LogWarning(e.Message+"\n"+e.StackTrace);
		}
	}
	
	public void SetCarTapRecognizer(bool state){
		// Needs ChangeCar3D.instance and its car object to exist; does nothing when the car has no
		// TapRecognizer.
		TapRecognizer recognizer = ChangeCar3D.instance.carOject.GetComponent<TapRecognizer>();
		if(recognizer){
			recognizer.enabled = state;
		}
	}

	public void GoToGarage(TapGesture gesture){
		// Taps are ignored while the car view is open. When the garage panel is already showing,
		// the tap is only logged.
		if (PanelCarView.instance != null) {
			return;
		}
		if (gesture.Selection) {
			if(GaragePanels.instance.panelGarage.IsShow()){
				RaceDebug.Log("Tap Object："+gesture.Selection);
				return;
			}
			// Passing the car object rather than null makes GarageClick take the ShowUseCar path.
			GarageClick(ChangeCar3D.instance.carOject);
		}
	}
	
	private bool ShouldProcessTouch(int fingerIndex, Vector2 position){
		// Returns true only when the ray from the current UI camera hits no collider, so touches
		// over collider-backed objects are filtered out of gesture processing.
		Ray ray = UICamera.currentCamera.ScreenPointToRay(position);
		bool isTap = Physics.Raycast(ray, Mathf.Infinity);
		return !isTap;
	}

	/**
	 * 显示购买车的对话框
	 */
	public bool ShowBuyCar(string key) {
		// Returns true only for an unlocked car. A locked car always returns false after one of
		// three actions.
		CarItem item = DataManager.GetLookCarItem();
		if (!item.isUnlock) {
			GaragePanels.instance.panelGarage.AddEndTip(item);
			// If showFee is positive and the balance is short, opens a recharge for the diamond
			// item priced at that fee. It then registers UnlockClick and UnlockCar so a later
			// exchange or payment completes the unlock.
			if (item.showFee>0 && !DataManager.IsEnough(item.buyCost, item.buyType)) {
				ShopItem shopItem = ShopDataManager.GetDiaItemByRmb(item.showFee);
				ShowRechargeDiamond(shopItem);
				ChangeMessageBox.ChangeSuccessNotify = UnlockClick;
				UIPayEvent.BuyCarNotify = UnlockCar;
			}else if(instance.IsEnoughAndShow(item.buyCost, item.buyType)) {
				MessageBox msger = GaragePanels.instance.messageBox;
				msger.okButtonTxt = TextAssetRead.GetStringByKey("Sure");
				msger.Show(true); 
				msger.SetContent(key, item.name, item.buyCost, AwardTypeName.GetNameByType(item.buyType));
				msger.SetSureNotify(UnlockClick);
			} else {
				// In the shortfall case only the completion callbacks are registered, since the
				// top-up dialog is already open.
				ChangeMessageBox.ChangeSuccessNotify = UnlockClick;
				UIPayEvent.BuyCarNotify = UnlockCar;
			}
			return false;
		}
		return true;
	}

	/**
	 * 支付购买成功。
	 */
	public void UnlockCar() {
		CarItem item = DataManager.GetLookCarItem();

		GaragePanels.instance.messageBox.Close();
		if (item.buyType == AwardType.Gold) {
			// For a gold price, ShopDataManager.ChangeGoldByCost runs before the deduction.
			ShopDataManager.ChangeGoldByCost(item.buyCost);
		}
		if (DataManager.SubNumber(item.buyCost, item.buyType)) {
			item.isUnlock = true;
			CarDataManager.SetLookCar(item);
			CarDataManager.AddMyCar(item);
			PanelMain.isRefresh = true;
			GaragePanels.instance.ToastKey("Pay_Buy_Car_Succ", item.name);
		}
		// Cleared whether or not the deduction succeeded, so one payment completes at most one
		// pending unlock.
		UIPayEvent.BuyCarNotify = null;
	}
	private void UnlockClick() {
		CarItem item = DataManager.GetLookCarItem();

		GaragePanels.instance.messageBox.Close();
		// Deducts through IsEnoughAndSubAndShow, so a shortfall at confirm time opens the top-up
		// dialog again instead of unlocking.
		if (instance.IsEnoughAndSubAndShow(item.buyCost, item.buyType)) {
			item.isUnlock = true;
			CarDataManager.SetLookCar(item);
			CarDataManager.AddMyCar(item);
			PanelMain.isRefresh = true;
			GaragePanels.instance.ToastKey("Pay_Buy_Car_Succ", item.name);
		}
	}
}
