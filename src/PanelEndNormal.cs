/*
 * Shows the normal end-of-race results. SetData computes the totals, fills the labels, awards
 * gold, consumes the experience and score cards, and updates daily tasks and records. It also sets
 * the level slider to the current experience fraction and starts a repeating animation that moves
 * it forward by the gained fraction. Only after that animation finishes does ShowLevelUp add the
 * experience and, if a level threshold is reached, play the level-up bar and open the level-up
 * panel.
 */
using UnityEngine;
using System;
public class PanelEndNormal: MonoBehaviour {
	public UILabel scoreLabel;
	public UILabel goldLabel;
	public UILabel scoreAddLabel;
	public UILabel stationNumber;
	public UILabel thriNum;
	
	public UISlider levelSlider;
	public UILabel curLevel;
	public UISprite racer;
	public GameObject returnHallBtn;
	public GameObject rePlayBtn;
	public GameObject shareBtn;
	public GameObject garageBtn;
	
	private bool isLevelUp;
	private float startExp;
	private float endExp;
	private int playCount;
	private int maxCount=30;
	
	void Awake(){
		InitEventListener();
	}
	public void Show(){
		gameObject.SetActive(true);
		SetButtonState();
		SetData();
	} 
	public void Hide(){
		gameObject.SetActive(false);
	}
	public bool IsShow(){
		return gameObject.activeSelf;
	}
	public void SetButtonState(){
		int curExp= ExpDataManager.GetExpByScore(NormalRaceInfo.currentScore);
		curExp = UserAddition.ExpAdd(curExp);
		int totalExp = ExpDataManager.GetTotalExp();
		int maxExp = ExpDataManager.GetNextExpInfo().minExp;
	}

	public void ShowLevelUpPanel(){
		InGamePanels.instance.panelLevelUp.Show();
	}
	public void ShowLevelUp(){
		int curExp= EndNormalInfo.getExp;
		int totalExp = ExpDataManager.GetTotalExp();
		int maxExp = ExpDataManager.GetNextExpInfo().minExp;
		RaceDebug.Log(String.Format("Get exp:{0},Cur Exp:{1},Next Exp:{2}",curExp,totalExp,maxExp));
		ExpDataManager.AddExp(curExp);
		// totalExp was read before AddExp, so this compares the old total plus the gain with the
		// next threshold. A total exactly equal to the threshold reaches the new level too.
		if(totalExp+curExp>=maxExp){
			NormalEndEffect.instance.PlayLevelUpBar();
			Invoke("ShowLevelUpPanel",0.45F);
		}
		curLevel.text = DataManager.GetAccountInfo().level;
		
	}

	private void PlaySliderAnim(){
		playCount = 0;
		// Invoke timing runs on scaled time, so a time scale left at 0 would stall the animation.
		Time.timeScale = 1F;
		InvokeRepeating("CallLevelAnim",1.6F,0.01f);
	}
	
	private void CallLevelAnim() {
		if(playCount>maxCount){
			CancelInvoke("CallLevelAnim");
			Invoke("ShowLevelUp",0);
			return;
		}
		
		// playCount runs from 0 to maxCount, giving 31 steps from startExp to startExp+endExp.
		// With startExp 0.2 and endExp 0.5, step 15 gives 0.45 and step 30 gives 0.7; the next
		// call stops the repeat and runs ShowLevelUp.
		float addValue = startExp+endExp*playCount/maxCount;
		levelSlider.value = addValue;
		playCount++;
	}
	private void SetData(){
		EndNormalInfo.CalcNormalEndInfo();
		if(stationNumber){
			stationNumber.text=NormalRaceInfo.gasStationNumber+"";
		}
		if(thriNum){
			thriNum.text=NormalRaceInfo.thrillingTimes+"";
		}
		int getGold=EndNormalInfo.getGold;
		goldLabel.text = TextAssetRead.GetStringByKey("InGame_GetGold",getGold);
		double scoreAdd;
		scoreAdd = UserAddition.GetScoreAdd();
		scoreAddLabel.text=TextAssetRead.GetStringByKey("InGame_ScoreAdd",scoreAdd*100)+"%";
		long highScore=EndNormalInfo.totalScore;
		scoreLabel.text = highScore.ToString("N0");
		
		int getExp=EndNormalInfo.getExp;
		//期望增长 = 获得经验值／等级升级需要的经验值
		float maxExp=ExpDataManager.GetNextExpInfo().minExp-(ExpDataManager.GetCurrentExpInfo()==null?0:ExpDataManager.GetCurrentExpInfo().minExp);
		
		// The span is the next level's minimum minus the current level's minimum, with no current
		// level counted as 0. Minimums of 100 and 300 give a span of 200, so a current experience
		// of 50 starts the bar at 0.25, and 100 gained adds 0.5.
		startExp = ExpDataManager.GetCurrentExp()/maxExp;
		levelSlider.value = startExp;
		curLevel.text = DataManager.GetAccountInfo().level;
		
		endExp = getExp/maxExp;
		// Gold is granted here, while the experience is added only later in ShowLevelUp, after the
		// bar animation.
		DataManager.AddGold(getGold, true);
		
		RaceDebug.Log(String.Format("maxExp:{0},startExp:{1},endExp:{2}",maxExp,startExp,endExp));
		// startExp and endExp must be set before this call, since every animation step reads them.
		PlaySliderAnim();
		
		if(racer!=null){
			racer.spriteName=RacerDataManager.GetCurrentRacer().imageName;
		}
		
		PowerUpDataManager.SubUserPowerNum(UserPowerUp.ExpCard,1);	
		PowerUpDataManager.SubUserPowerNum(UserPowerUp.ScoreCard,1);	
		
		//每日任务刷新
		//玩游戏计数
		UserTaskData.AddPlayGameDay();
		//小分达人冲刺
		UserTaskData.AddScoreMasterDay(highScore);
		//寻宝大哥
		UserTaskData.AddGetGoldDay(getGold);
		//超凡车技
		UserTaskData.AddJumpCarDay(NormalRaceInfo.jumpNpcTimes);
		//捣蛋达人
		UserTaskData.AddDesCarDay(NormalRaceInfo.destoryNpcNum);
		//劲超车神
		UserTaskData.AddOverTakeNum(NormalRaceInfo.thrillingTimes);
		
		
		//改变最高惊险次数
		LoadDataManager.AddMaxThrillingCount(NormalRaceInfo.thrillingTimes);
		//分数达人
		LoadDataManager.AddBestScore(NormalRaceInfo.currentScore);

		//清空场上道具
		PowerUpDataManager.ClearRandPowerUp();
	}
	
	void InitEventListener(){
		try{
			
			// If any of these lines throws, the warning is logged and the listeners after it are
			// left unassigned.
			UIEventListener.Get(returnHallBtn).onClick=InGameButtons.instance.ReturnHallClick;
			UIEventListener.Get(rePlayBtn).onClick=InGameButtons.instance.RePlayClick;
			UIEventListener.Get(shareBtn).onClick=InGameButtons.instance.ShareClick;
			UIEventListener.Get(garageBtn).onClick=InGameButtons.instance.ReturnHallClick;
		}catch(Exception e){
			RaceDebug.LogWarning(e.Message+"\n"+e.StackTrace);
		}
	}
}
