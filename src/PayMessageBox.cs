/// <summary>
/// Shows a payment confirmation dialog and hands the charge to the PayMessager singleton. Awake
/// wires the close and cancel buttons to a handler that reports a cancel, the OK button to
/// PayClick, and the optional phone label to a dialer. Show sets the Alipay option, the phone text,
/// the button layout from the server dialogType and the texts, then activates the box, records the
/// recharge and pauses effects and UI state; Close undoes the activation and the pause. The result
/// callbacks live on PayMessager, not on this box, so every setter here overwrites the handlers any
/// other caller stored there.
/// </summary>
public class PayMessageBox : UnityEngine.MonoBehaviour {
    public string         content;
    public string         title;

    public UILabel        contentLabel;
    public UILabel        titleLabel;
    public UILabel        okBtnLabel;
    public UILabel        telLabel;

    public UIButton       okButton;
    public UIButton       cancelButton;
    public UIButton       closeButton;

    //充值宝箱时支付宝选项选中，木有用
    public UIToggle       alipayCheckbox;

    // for newbie message box ,to save last tip content
    public static string  forTip;


    /// <summary>
    /// Unity does not serialize this field, so callers must set it before Show; it goes to
    /// RechargeRecord, CallFee and the cancel result.
    /// </summary>
    [System.NonSerialized]
	[UnityEngine.HideInInspector]
    public int      rmb;
    public object   obj; // for tel pay

    private void Awake() {
        InitEventListener();
    }

    /// <summary>
    /// Inits the event listener.
    /// </summary>
    private void InitEventListener() {
        // If a button reference is missing, the exception stops the remaining assignments, so
        // later listeners such as the phone label stay unwired; the error is only logged.
        try {
            UIEventListener.Get(cancelButton.gameObject).onClick  = Close;
            UIEventListener.Get(closeButton.gameObject).onClick   = Close;
            UIEventListener.Get(okButton.gameObject).onClick      = PayClick;
            if (telLabel) {
                UIEventListener.Get(telLabel.gameObject).onClick = TelClick;
            }
        } catch (System.Exception e) {
            RaceDebug.LogWarning("Init event listener error! " + e.Message);
        }
    }

    private void OnEnable() {
        // Blank values leave the label's existing text in place.
        if (contentLabel != null && ! StringHelper.IsBlank(content)) {
            contentLabel.text = content;
        }

        if (titleLabel != null && ! StringHelper.IsBlank(title)) {
            titleLabel.text = title;
        }
    }

    public bool IsShow() {
        return gameObject.activeSelf;
    }

    private void TelClick(UnityEngine.GameObject go) {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);

        var tel = OSHelper.GetService();

        OSHelper.ShowDial(tel);
    }

    public void PayClick(UnityEngine.GameObject go) {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CLICK);

        // When this returns true the dialog stays open while the fee call runs; the parameterless
        // Close never fires payCancel.
        if (!PayMessager.IsShowFeeOnCancel()) {
            Close();
        }

        int point = PayConstants.CurrentPoint;
        // The checkbox shifts the charge point by 100, for example CurrentPoint 5 becomes 105; the
        // cancel path reports the point without this offset.
        if (IsAlipay()) {
            point += 100;
        }

        PayMessager.instance.CallFee(point, rmb);

        RaceDebug.Log("PayClick,point=" + point + ",rmb=" + rmb);
    }

    public void SetPaySuccess(PayMessager.PayNotify paySuccess) {
        PayMessager.instance.paySuccess = paySuccess;
    }

    public void SetPayCancel(PayMessager.PayNotify payCancel) {
        PayMessager.instance.payCancel = payCancel;
    }

    public void SetPayFail(PayMessager.PayNotify payFail) {
        PayMessager.instance.payFail = payFail;
    }

    public void SetPayNoService(PayMessager.PayNotify payNoService) {
        PayMessager.instance.payNoService = payNoService;
    }

    public void SetPayResult(PayMessager.IPayResultMessage payResult) {
        PayMessager.instance.payResultMessage = payResult;
    }

    // for newbie task to end
    public void SetCancelClick(UIEventListener.VoidDelegate cancelClick) {
        // A null delegate keeps the default handler. A replacement bypasses Close(GameObject), so
        // payCancel is not reported and the box is not closed unless the new delegate does so.
        if (cancelClick == null) return;

        UIEventListener.Get(cancelButton.gameObject).onClick   = cancelClick;
        UIEventListener.Get(closeButton.gameObject).onClick    = cancelClick;
    }

    public bool IsAlipay() {
        return alipayCheckbox.value;
    }

    public void Show() {
        // The checkbox appears if either PayMessager or the server config enables it.
        if(PayMessager.IsShowAlipay() || ServerConfigDataManager.serverConfig.alipay) { //采集点支付宝就显示
            alipayCheckbox.gameObject.SetActive(true);
        } else {
            alipayCheckbox.gameObject.SetActive(false);
        }
        
        if (telLabel != null) {
            telLabel.text = OSHelper.GetService();
        }
        
        // Layouts 1 and 4 move buttons on every call, so with type 1 a second Show swaps OK and
        // Cancel back again.
        SetButtonType();

        okBtnLabel.text   = ServerConfigDataManager.serverConfig.buyBtnTxt;
        contentLabel.text = content;
        // Activation comes after the texts are set, so OnEnable, if it runs here, sees the new
        // content.
        gameObject.SetActive(true);

        RechargeRecord.AddRecord(rmb, 1);
        //计费界面打开，停止特效
        UIEffectManager.SetAllEffectState(false);
        //pause all animations
        UIStateManager.Pause();
    }

    private void SetButtonType() {
        //右边 随意, 左边电话  没X有no
        if (ServerConfigDataManager.serverConfig.dialogType == 0)
        {
            NGUITools.SetActive(closeButton.gameObject, true);
            cancelButton.gameObject.SetActive(false);
            var okBtnLocalPostion = okButton.transform.localPosition;
            okButton.transform.localPosition = new UnityEngine.Vector3(0, okBtnLocalPostion.y, 0);

        }
        else if (ServerConfigDataManager.serverConfig.dialogType == 1)//随意 随意 有X有电话
        {
            NGUITools.SetActive(closeButton.gameObject, true);
            var okBtnLocalPostion = okButton.transform.localPosition;
            okButton.transform.localPosition = cancelButton.transform.localPosition;
            cancelButton.transform.localPosition = okBtnLocalPostion;

        }
        else if (ServerConfigDataManager.serverConfig.dialogType == 2)
        {
            NGUITools.SetActive(closeButton.gameObject, true);
        }
        else if (ServerConfigDataManager.serverConfig.dialogType == 3)
        {
            NGUITools.SetActive(closeButton.gameObject, false);
        }
        else if (ServerConfigDataManager.serverConfig.dialogType == 4)
        {
            var okBtnLocalPostion = okButton.transform.localPosition;
            okButton.transform.localPosition = new UnityEngine.Vector3(0, okBtnLocalPostion.y, 0);
            // Cancel takes OK's old position after OK is centred.
            cancelButton.transform.localPosition = okBtnLocalPostion;
        }
    }

    /// <summary>
    /// Click handler for close and cancel: reports a cancel with rmb and the unadjusted current
    /// point, then hides the box.
    /// </summary>
    private void Close(UnityEngine.GameObject button) {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_BUTTON_CANCEL);

        RaceDebug.Log("Pay Close!");
        if (PayMessager.instance.payCancel != null) {
            PayMessager.instance.payCancel(new PayMessager.PayResult(rmb, PayConstants.CurrentPoint));
        }

        Close();
    }

	public void Close() {
		// Both static tips are cleared, and effects and UI state resume even if Show never ran.
		forTip = string.Empty;
        ChangeMessageBox.changeForTip = string.Empty;
        gameObject.SetActive(false);

        UIEffectManager.SetAllEffectState(true);
        UIStateManager.Resume();
    }

    /// <summary>
    /// Call this after Show, because activation runs Awake, which would put PayClick back on the OK
    /// button.
    /// </summary>
    public void SetOkClick(UIEventListener.VoidDelegate okClick) {
        if (okClick == null) return;
        UIEventListener.Get(okButton.gameObject).onClick = okClick;
    }

    // event for open gold shop
    public void OpenGoldPanelShop(UnityEngine.GameObject go) {
        try {
        } catch (System.Exception e) {
            RaceDebug.LogWarning("No PanelShop instance in PayMessageBox!" + e.Message);
        }

        Close();
    }

    public void NoDiamondHint() {
        var diamond = Localization.Get("diamond");
        content = Localization.Format("moneyNotEnough", diamond);

        // Show runs first, so the OK button override below is not replaced by Awake.
        Show();

        SetOkClick(new  UIEventListener.VoidDelegate(OpenDiamondPanelShop));
    }

    // event for open diamond shop
    public void OpenDiamondPanelShop(UnityEngine.GameObject go) {
        try {
        } catch (System.Exception e) {
            RaceDebug.LogWarning("No PanelShop instance in PayMessageBox!" + e.Message);
        }
        
        Close();
    }
}
