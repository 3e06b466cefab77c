/*
 * Gives the player a timed chance to keep driving, at a price chosen by
 * NormalRaceInfo.addGasTimes: first an owned gas power-up or gold, later diamonds. Show picks the
 * tier and fills the labels, Update drains the slider, and a click either adds gas at once or
 * pauses the countdown while a payment box is open for the Pay callbacks. When the slider empties,
 * the panel hands over to the die relay or to the end-game panel.
 */
using UnityEngine;
using System;

public class PanelAddGas :MonoBehaviour{
	public UISlider waitSlider;
	public UIButton addGasButton;
	public UISprite costIcon;
	public UISprite costBtnIcon;
	public UILabel costNumber;
	public UILabel curNumber;
	
	//等待时间
	private bool isPause;
	private float waitTime=3F;
	private float startTime=3F;
	private float curValue=1F;
	
	
	private void Awake(){
		try{
			UIEventListener.Get(addGasButton.gameObject).onClick=AddGasClick;
			
		}catch(Exception e){
			RaceDebug.LogWarning(e.Message+"\n"+e.StackTrace);
		}
	}
	
	void Update(){
		RefreshSlider();
	}
	public void Hide(){
		gameObject.SetActive(false);
	}
	public bool IsShow(){
		return gameObject.activeSelf;
	}
	public void Show(){
		gameObject.SetActive(true);
		
		// Each showing restarts the countdown from a full slider and the whole waitTime.
		curValue=1F;
		startTime=waitTime;
		
		isPause = false;
		if(NormalRaceInfo.addGasTimes==0){
			if(PowerUpDataManager.GetUserPowerNum(UserPowerUp.Gas)>0){
				SetData(AwardType.Gas,PowerUpDataManager.GetUserPowerNum(UserPowerUp.Gas),1);
			}else if(DataManager.IsEnoughGold(PayConstants.Cost.ADD_GAS_1)){
				SetData(AwardType.Gold,DataManager.getUserData().GoldNumber,PayConstants.Cost.ADD_GAS_1);
			}else{
				// Without gas or enough gold, the first tier is skipped: the counter moves on and
				// the recursive call shows the diamond price of the second tier.
				NormalRaceInfo.addGasTimes ++ ;
				Show();
			}
			
		}else if(NormalRaceInfo.addGasTimes==1){
			SetData(AwardType.Diamond,DataManager.getUserData().DiamondNumber,PayConstants.Cost.ADD_GAS_2);
			
		}else if(NormalRaceInfo.addGasTimes==2){
			SetData(AwardType.Diamond,DataManager.getUserData().DiamondNumber,PayConstants.Cost.ADD_GAS_3);
		}
	}
	
	private void SetData(AwardType awardType,int number,int costNum){
		costIcon.spriteName=SpriteInfo.Garage.GetIconByType(awardType);
		curNumber.text=number.ToString();
		costNumber.text="继续行驶\n"+costNum;
		costBtnIcon.spriteName = SpriteInfo.Garage.GetIconByType(awardType);
	}
	private void RefreshSlider(){
		// Once the trailing value reaches zero the offer expires; an unused die relay is consumed
		// if one is available, otherwise the race ends.
		if(curValue <= 0){
			Hide();
			if(!NormalRaceInfo.isUsedDieRelay&&RacerPlayerInfo.IsEnoughAndSub(UserPowerUp.DieRelay)){
				NormalRaceInfo.ShowDieRelay();
			}else{
				InGamePanels.instance.ShowEndGame();
			}
			return;
		}
		if(isPause){
			return;
		}
		// startTime counts down from waitTime, so the target falls from 1 to 0 and then below it,
		// and curValue trails that target. With waitTime 3, after 1.5 s the target is 0.5.
		curValue = Mathf.Lerp(curValue,startTime/waitTime,Time.deltaTime);
		startTime -=Time.deltaTime;
		waitSlider.value = curValue;
		
	}
	public void PaySuccess(PayMessager.PayResult result){
		ShopItem shopItem = (ShopItem)(InGamePanels.instance.payMessageBox.obj);
		DataManager.AddDiamond(shopItem.totalNumber,true);
		if(NormalRaceInfo.addGasTimes==0){
			DataManager.SubDiamond(PayConstants.Cost.ADD_GAS_1/100);
		}else if(NormalRaceInfo.addGasTimes==1){
			DataManager.SubDiamond(PayConstants.Cost.ADD_GAS_2,true);
		}else if(NormalRaceInfo.addGasTimes==2){
			DataManager.SubDiamond(PayConstants.Cost.ADD_GAS_3,true);
		}
		AddGas();
	}
	public void PayCancel(PayMessager.PayResult result)
	{
		RaceDebug.Log("Pay Cancel add gas");
		isPause = false;
	}
	
	public void PayFail(PayMessager.PayResult result)
	{
		return;
	}
	
	public void PayNoService(PayMessager.PayResult result)
	{
		return;
	}

	public void AddGas(){
		Hide();
		NormalRaceInfo.AddGasInGameEnd(0.4F);
	}
	public void AddGasClick(GameObject go){
		if(NormalRaceInfo.addGasTimes==0){
			if(PowerUpDataManager.GetUserPowerNum(UserPowerUp.Gas)>0){
				PowerUpDataManager.SubUserPowerNum(UserPowerUp.Gas,1);
				AddGas();
		}else if(InGamePanels.instance.IsEnoughAndSubAndShow(PayConstants.Cost.ADD_GAS_1,AwardType.Gold,PaySuccess,PayCancel,PayFail,PayNoService)){
				AddGas();
			}else{
				isPause = true;
			}
		}else if(NormalRaceInfo.addGasTimes==1){
			if(InGamePanels.instance.IsEnoughAndSubAndShow(PayConstants.Cost.ADD_GAS_2,AwardType.Diamond,PaySuccess,PayCancel,PayFail,PayNoService)){
				AddGas();
			}else{
				isPause = true;
			}
		}else if(NormalRaceInfo.addGasTimes==2){
			if(InGamePanels.instance.IsEnoughAndSubAndShow(PayConstants.Cost.ADD_GAS_3,AwardType.Diamond,PaySuccess,PayCancel,PayFail,PayNoService)){
				AddGas();
			}else{
				isPause = true;
			}
		}
		
		
		
	}
}
