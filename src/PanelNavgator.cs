/*
 * Keeps a navigation bar's gold, diamond, gas, level, VIP and portrait displays in step with the
 * shared user and account data by polling from Update every fifteenth frame. Each counter caches
 * the last value it showed and rewrites its label only when the data differs. The label's scale
 * tween plays on a change unless the cached value is still zero. A static instance refers to this
 * component while it is enabled, and other code uses the public methods to show or hide the bar,
 * the user info block and the back button.
 */
using UnityEngine;

public class PanelNavgator : MonoBehaviour {

	public UILabel goldNumberLabel;
	public UILabel diamondNumberLabel;
	public UIButton backButton;

	public UILabel levelLabel;
	public UILabel gasLabel;
	public UILabel vipLabel;

	public UISlider gasSlider;

	public UISprite vipSprite;
	public UILabel nickNameLabel;

	public GameObject userInfo;

	public TipIcon mailTipIcon;

	public UISprite headPic;

	/// <summary>
	/// Last values written to the labels; zero means nothing has been shown yet, so the first fill
	/// does not pulse.
	/// </summary>
	private int tempGas;
	private int tempGold;
	private int tempDia;
	private int tempRacerId;

	public GameObject userInfoBtn;

	public TweenPosition posAnim;

	private UserData userData;

	public static PanelNavgator instance
	{
		get;
		private set;
	}

	/// <summary>
	/// Runs before OnEnable; userInfoBtn must be assigned, since its gameObject is read to register
	/// the click handler.
	/// </summary>
	void Awake () {
		InitEventListener ();
		userData = DataManager.getUserData();
		posAnim = gameObject.GetComponent<TweenPosition> ();
        instance = this;
	}
	
	// Update is called once per frame
	void Update () {
        // Refreshes only on frames 15, 30, 45 and so on, which is four times a second at 60 fps.
        if (Time.frameCount % 15 != 0) return;
		SetGoldNum();
		SetDiamondNum();
		SetLevelText();
		SetGasText();
		SetVipIcon();
		SetHeadPic ();
        GasAutoAdd.Refresh();
	}
    void OnDisable()
    {
        // Cleared so callers reaching the bar through instance find null while it is disabled.
        instance = null;
    }

    void OnEnable()
    {
        instance = this;
    }

	public void PlayPosAnim(){
		posAnim.ResetToBeginning ();
		posAnim.PlayForward ();
	}

	void SetHeadPic(){
		if (headPic != null) {
			// The portrait changes only when the current racer's id differs from the cached one;
			// an id of 3 gives the sprite name Icon_3.
			if(tempRacerId != RacerDataManager.GetCurrentRacer().id){
				headPic.spriteName = "Icon_"+RacerDataManager.GetCurrentRacer().id;
				tempRacerId = RacerDataManager.GetCurrentRacer().id;
			}
		}
	}
	void SetVipIcon(){
		// Any exception is logged with its stack trace, so the polling in Update carries on.
		try{
		if(DataManager.GetAccountInfo().vipLevelInt > 0){
            vipSprite.gameObject.SetActive(true);
			if(vipLabel!=null){
				vipLabel.gameObject.SetActive(true);
                vipLabel.text = VipDataManager.GetCurrentVipItem().level.ToString();
			}
		}else{
			vipSprite.gameObject.SetActive(false);
			vipLabel.gameObject.SetActive(false);
		}
		}catch(System.Exception ex){
			RaceDebug.LogWarning("SetVip error! "+ex.StackTrace);
		}

	}

	void InitEventListener(){
		UIEventListener.Get (userInfoBtn.gameObject).onClick = ShowPlayInfo;
	}
	void ShowPlayInfo(GameObject go){
		UIAudioManager.PlaySoundEffect (UISoundEffectType.S_BUTTON_CLICK);
		GaragePanels.instance.ShowPanel (GaragePanels.instance.panelPlayerInfo.gameObject);
	}

	public void HideUserInfo(){
		if (userInfo != null) {
			userInfo.SetActive (false);
		}
	}
	public void ShowUserInfo(){
		if (userInfo != null) {
			userInfo.SetActive (true);
		}
	}
	public void SetDiamondNum(){
		// With 500 cached and 450 in the data, the label pulses; going from 0 to 500 only sets the
		// text.
		if (tempDia != 0 && tempDia != userData.DiamondNumber) {
			TweenScale mScale = diamondNumberLabel.gameObject.GetComponent<TweenScale>();
			mScale.enabled = true;
			mScale.ResetToBeginning();
			mScale.PlayForward();
		}

		if (tempDia != userData.DiamondNumber) {
			tempDia = userData.DiamondNumber;
			diamondNumberLabel.text = userData.DiamondNumber + string.Empty;
		}
	}
	
	public void ShowBackButton(UIEventListener.VoidDelegate returnClick)
	{
		backButton.gameObject.SetActive(true);
        // A null delegate shows the button but keeps whichever click handler was registered
        // before.
        if (returnClick != null)
		{
			UIEventListener.Get(backButton.gameObject).onClick = returnClick;
		}
	}
	
	public void HideBackReturn()
	{
		backButton.gameObject.SetActive(false);
	}
	
	public void ShowHomeSprite()
	{
	}
	
	public void SetLevelText()
	{
		if(levelLabel == null){
			RaceDebug.LogWarning("levelLabel no instance!");
			return;
		}

		levelLabel.text = DataManager.GetAccountInfo().level;
		if(nickNameLabel != null){
			nickNameLabel.text = DataManager.GetAccountInfo().NickName;
		}
	}
	
	public void SetGasText()
	{
		try{
			if (tempGas != 0 && tempGas != userData.gasNumber) {
				
				TweenScale mScale = gasLabel.gameObject.GetComponent<TweenScale>();
				mScale.enabled = true;
				mScale.ResetToBeginning();
				mScale.PlayForward();
			}
			
			if (tempGas != userData.gasNumber) {
				int maxGas = userData.maxGas;
				tempGas = userData.gasNumber;
				gasLabel.text = userData.gasNumber.ToString()+"/"+maxGas;
				if(gasSlider){
					
					// The cast makes this a float division, so 30 of 60 gas sets the slider to 0.5
					// rather than 0.
					gasSlider.value = (float)userData.gasNumber/maxGas;
				}
			}
		}catch(System.Exception ex){
			RaceDebug.LogWarning("SetGasText error! "+ex.StackTrace);
		}
	}
	
	public void SetGoldNum()
	{
		// Same rule as diamonds: a pulse only when a non-zero cached value changes.
		if (tempGold != 0 && tempGold != userData.GoldNumber) {
			TweenScale mScale = goldNumberLabel.gameObject.GetComponent<TweenScale>();
			mScale.enabled = true;
			mScale.ResetToBeginning();
			mScale.PlayForward();
		}
		
		if (tempGold != userData.GoldNumber) {
			tempGold = userData.GoldNumber;
			goldNumberLabel.text = userData.GoldNumber + string.Empty;
		}
	}

	public void Show(){
        gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
