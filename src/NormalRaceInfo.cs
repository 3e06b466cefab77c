/*
 * Holds the shared static state of one race and acts as an event hub between gameplay and UI code.
 * Gameplay calls methods such as AddScore, AddPowerUp, ShowThrilling or EndGame. Each one updates
 * counters kept here and raises a matching static event, checking for null first so nothing
 * happens when no handler is subscribed. Speed, distance, gas and counts are kept in
 * yyFloatCrypto, yyIntCrypto and yyLongCrypto values behind properties. The score total is summed
 * on demand from seven per-type slots. Init must run before each race to clear these values, and
 * startTime must be set for costTime to mean anything.
 */
using UnityEngine;

public static class NormalRaceInfo
{
    /// <summary>
    /// Shared by the three gas events; the single float carries whatever amount the caller passes,
    /// for example 0.4 from SkipGasStation.
    /// </summary>
    public delegate void AddGameNotifyHandler(float rate);
    public static event AddGameNotifyHandler NeedAddGas;
    public static event AddGameNotifyHandler NeedAddGasRacer;
    public delegate void NotifyHandler();
    public static event NotifyHandler NeedPauseGame;
    public static event NotifyHandler NeedContinueGame;
    public static event NotifyHandler NeedStartGame;
    public static event AddGameNotifyHandler NeedAddGasInStation;
    public static event NotifyHandler NeedEndGame;
    public static event NotifyHandler NeedRestartGame;
    public static event NotifyHandler NeedReturnHall;
    public static event NotifyHandler OnStartCountDown;
    public static event NotifyHandler EndGameReturnHallNotify;
    public static event NotifyHandler EndGameRePlayNotify;
    public static event NotifyHandler UseBigBoostNotify; 
    public static event NotifyHandler DieRelayNotify;

    public delegate void NotifyHandlerGrease(float time);
    public static event NotifyHandlerGrease NotifyCollideGrease;

    public delegate void NotifyHandlerPowerType(PowerType pt);
	public static event NotifyHandlerPowerType NotifyAddPowerType;

    public delegate void NotifyHandlerPowerTypePos(PowerType pt,Vector3 worldPos);
    public static event NotifyHandlerPowerTypePos NotifyAddPowerTypePos;

    public delegate void NotifyHandlerDestoryNpc(Vector3 screenPos,int score);
	public static event NotifyHandlerDestoryNpc NotifiyDestoryNpc;

    public delegate void NotifyHandlerShowScore(int score, Vector3 worldPos);
    public static event NotifyHandlerShowScore NotifyShowScoreText;

    public delegate void NotifyHandlerShowThirllingScore(int times, int score,Vector3 worldPos,Vector3 playerWorldPos);
    public static event NotifyHandlerShowThirllingScore NotifyShowThirllingScore;


    /// <summary>
    /// Set from outside; nothing in this class reads it, and Init does not clear it.
    /// </summary>
    public static Transform playerTransform;
    public static GameStatus gameStatus;
    /// <summary>
    /// Backs both currentSpeed and currentSpeedKM; the number is only reached through the wrapper's
    /// Value.
    /// </summary>
    private static yyFloatCrypto currentSpeedCry = new yyFloatCrypto() ;

    /// <summary>
    /// 计算当前所用速度单位m/s 米每秒
    /// 1m/s=3.6km/h
    /// </summary>
    /// <value>The current speed.</value>
    public static float currentSpeed
    {
        get
        {
            return currentSpeedCry == null ? 0 : currentSpeedCry.Value;
        }
        set
        {
            currentSpeedCry.Value = value;
        }
    }

    /// <summary>
    /// 获取 当前速度以公里为单位
    /// </summary>
    /// <value>The current speed k.</value>
    public static float currentSpeedKM
    {
        get
        {
            // Converts m/s to km/h and rounds to a whole number, so 12.5 m/s gives 45 and 12.6 m/s
            // gives 45.36, rounded to 45; the result is still returned as a float.
            return currentSpeedCry == null ? 0 : Mathf.RoundToInt(currentSpeedCry.Value * 3.6f);
        }
    }

    private static yyLongCrypto currentScoreCry = new yyLongCrypto();
    /// <summary>
    /// One running total per ScoreType, indexed by the enum's int value. A slot stays null until
    /// the first AddScore for that type, and a type value of 7 or more throws, which every caller
    /// here catches and logs.
    /// </summary>
    private static yyLongCrypto[] scores = new yyLongCrypto[7];


    public static long currentScore
    {
        get
        {
            // Sums every non-null slot on each read, so the total is always the per-type totals
            // added together, with untouched types counting as 0.
            long sum = 0;
            foreach (yyLongCrypto score in scores)
            {
                if (score != null)
                {
                    sum += score.Value;
                }
            }
            return sum;
        }
        set
        {
        }
    }
	/// <summary>
	/// 添加分数
	/// </summary>
	/// <param name="scoreType"></param>
	/// <param name="score"></param>
	public static void AddScore(ScoreType scoreType, long score)
    {
        // Adds score to its type's slot unchanged, without the per-type rules, NPC notification or
        // destoryNpcNum count of the three-argument overload. A missing slot is created first, and
        // on an out-of-range type the exception is logged and the score dropped.
        try
        {
            if (scores[(int)scoreType] == null)
            {
                scores[(int)scoreType] = new yyLongCrypto();
            }
            scores[(int)scoreType].Value = scores[(int)scoreType].Value + score;
        }
        catch (System.Exception e)
        {
            RaceDebug.LogWarning(e.Message + "\n" + e.StackTrace);
        }
    }

    /// <summary>
    /// This property and soundEffectVol read SettingDataManager.gameSetting on every access and
    /// only cast to float; nothing here clamps or caches the value.
    /// </summary>
    public static float backMusicVol
    {
        get
        {
            return (float)SettingDataManager.gameSetting.musicEffect;
        }
    }

    public static float soundEffectVol
    {
        get
        {
            return (float)SettingDataManager.gameSetting.soundEffect;
        }
    }

    /// <summary>
    /// Applies a per-type rule before adding to the slot. Normal doubles the score, GasStation
    /// ignores the argument and derives it from gasStationNumber, and Shock and Shoot scale it by
    /// the player's factor. DestroyNpc, Shock and Shoot also raise the NPC-destroyed notification
    /// and count it. worldPos is used only for that notification.
    /// </summary>
    public static void AddScore(ScoreType scoreType, long score, Vector3 worldPos)
    {
        try
        {
            if (scores[(int)scoreType] == null)
            {
                scores[(int)scoreType] = new yyLongCrypto();
            }
            switch (scoreType)
            {
                case ScoreType.Normal:
                    {
                		// Normal scores count double, so a score of 50 adds 100.
                		scores [(int)scoreType].Value = scores [(int)scoreType].Value + score * 2;
                    }
                    break;
                case ScoreType.GasStation:
                    {
                        // The passed score is replaced. With gasStationNumber at 2 this is
                        // (2*300+1200)*2*9 = 1800*18 = 32400. gasStationNumber is not incremented
                        // here, so its value at the moment of scoring decides the amount.
                        score = (gasStationNumber * 300 + 1200)*2*9;
                		scores [(int)scoreType].Value =  scores [(int)scoreType].Value + score;
                    }
                    break;
                case ScoreType.DestroyNpc:
                    {
                		scores [(int)scoreType].Value = scores [(int)scoreType].Value + score;
                        // The notification receives the score cast to int, after it has been
                        // added; this call also increments destoryNpcNum.
                        DestoryNPC(worldPos, (int)score);
                    }
                    break;
                case ScoreType.Thrilling:
                    {
                		scores [(int)scoreType].Value = scores [(int)scoreType].Value + score;
                    }
                                      
                    break;
                // The slot is created above but nothing is added, so this overload leaves the
                // GetGold total unchanged.
                case ScoreType.GetGold:
                    { }
                    break;
                case ScoreType.Shock:
                    {
                        // The cast truncates toward zero, so 33 with a factor of 1.5 adds 49, not
                        // 49.5; the notification below shows this scaled value.
                        score = (long)(score * RacerPlayerInfo.GetShockDex());
                		scores[(int)scoreType].Value = scores[(int)scoreType].Value + score;
                        DestoryNPC(worldPos, (int)score);
                    }
                    break;
                case ScoreType.Shoot:
                    {
                        score = (long)(score * RacerPlayerInfo.GetShootDex());
                		scores [(int)scoreType].Value = scores [(int)scoreType].Value + score;
                        DestoryNPC(worldPos, (int)score);
                    }
                    break;
                default:
                    {
                		scores [(int)scoreType].Value = scores [(int)scoreType].Value + score;
                        // Unhandled types still get their score added unchanged; the warning only
                        // reports that no rule exists for them.
                        RaceDebug.LogWarning(string.Format("No Process {0} Add Score", scoreType));
                    }
                    break;
            }            

        }
        catch (System.Exception e)
        {
            RaceDebug.LogWarning(e.Message + "\n" + e.StackTrace);
        }
    }



    /// <summary>
    /// Returns 0 for a type never scored, and also, after logging, when the type index is out of
    /// range.
    /// </summary>
    public static long GetScore(ScoreType scoreType)
    {
        try
        {
            if (scores[(int)scoreType] == null)
            {
                return 0;
            }

            return scores[(int)scoreType].Value;
        }

        catch (System.Exception e)
        {
            RaceDebug.LogWarning(e.Message + "\n" + e.StackTrace);
        }
        return 0;
    }

    private static yyFloatCrypto currentDistanceCry = new yyFloatCrypto();
    /// <summary>
    /// 距离 以m为单位
    /// </summary>
    /// <value>The current distance.</value>
    public static float currentDistance
    {
        get
        {
            return currentDistanceCry == null ? 0 : currentDistanceCry.Value;
        }
        set
        {
            currentDistanceCry.Value = value;
        }
    }


    private static yyFloatCrypto currentGasCry = new yyFloatCrypto();
    /// <summary>
    /// 当前油表
    /// </summary>
    /// <value>The current gas.</value>
    public static float currentGas
    {
        get
        {
            // Falls back to 1 rather than 0, matching the value Init sets at the start of a race.
            return currentGasCry == null ? 1 : currentGasCry.Value;
        }
        set
        {
            currentGasCry.Value = value;
        }
    }


    private static yyFloatCrypto nextGasStationDistanceCry = new yyFloatCrypto();
    /// <summary>
    /// 下一个加油站距离
    /// </summary>
    /// <value>The next gas station distance.</value>
    public static float nextGasStationDistance
    {
        get
        {
            return nextGasStationDistanceCry == null ? 0 : nextGasStationDistanceCry.Value;
        }
        set
        {
            nextGasStationDistanceCry.Value = value;
        }
    }

    /// <summary>
    /// Read by the GasStation score formula in AddScore; nothing in this class increments it, so
    /// callers decide when it rises.
    /// </summary>
    private static yyIntCrypto gasStationNumberCry = new yyIntCrypto();
    /// <summary>
    /// 加油站的加油次数
    /// </summary>
    /// <value>The gas station number.</value>
    public static int gasStationNumber
    {
        get
        {
            return gasStationNumberCry == null ? 0 : gasStationNumberCry.Value;
        }
        set
        {
            gasStationNumberCry.Value = value;
        }
    }

    /// <summary>
    /// Kept apart from the GetGold score slot; this class only resets it, in Init.
    /// </summary>
    private static yyIntCrypto getGoldNumberCry = new yyIntCrypto();
    /// <summary>
    /// 获取的金币数量
    /// </summary>
    /// <value>The get gold number.</value>
    public static int getGoldNumber
    {
        get
        {
            return getGoldNumberCry == null ? 0 : getGoldNumberCry.Value;
        }
        set
        {
            getGoldNumberCry.Value = value;
        }
    }

    /// <summary>
    /// Resets per-race state before a race: counters, flags, the wrapped values, and the scores and
    /// powerUps arrays, then EndNormalInfo. It leaves isLogin, startTime, addScoreCoeff, debugText,
    /// playerTransform, gameStatus and all event subscriptions as they are.
    /// </summary>
    public static void Init()
    {
        thrillingTimes = 0;
        currentSpeed = 0;
        currentScore = 0;
        currentGas = 1;
        nextGasStationDistance = 0;
        gasStationNumber = 0;
        currentDistance = 0;
        getGoldNumber = 0;
        isLockGas = false;
        isShowAddGas = false;
        addGasTimes = 0;
        jumpNpcTimes = 0;
        destoryNpcNum = 0;
        isMaxSpeed = false;
        // This is what zeroes currentScore, because its getter sums these seven slots and all of
        // them now start null; the earlier assignment to currentScore goes to an empty setter.
        scores = new yyLongCrypto[7];
        isEndGame = false;
        isUsedDieRelay = false;
        maxContinueThriTimes = 0;
        // Fresh six-slot counters, one for each PowerType index used by AddPowerUp(PowerType).
        powerUps = new int[6];
        EndNormalInfo.Init();
    }

    //*********************游戏内数据汇总*************************
    public static bool isShowAddGas = false;
    public static bool isLogin = false;
    /// <summary>
    /// Set by ShowDieRelay; once it is true, SkipGasStation still adds the score but no longer
    /// raises the refuel event.
    /// </summary>
    public static bool isUsedDieRelay = false;
    public static bool isLockGas = false;
    /// <summary>
    /// Incremented by both AddGasInGameEnd and AddGasInRacer.
    /// </summary>
    public static int addGasTimes = 0;

    /// <summary>
    /// 无敌状态遇到npc跨越的次数
    /// </summary>
    public static int jumpNpcTimes = 0;

    /// <summary>
    /// Counts collected power-ups by (int)PowerType; a type of 6 or more throws inside AddPowerUp
    /// and is only logged.
    /// </summary>
    public static int[] powerUps = new int[6];

	/// <summary>
	/// Rises by one for each ShowThrilling call, whatever the combo count.
	/// </summary>
	public static int thrillingTimes =0;

    /// <summary>
    /// 最大超速
    /// </summary>
    public static bool isMaxSpeed = false;

    /// <summary>
    /// 添加分数系数
    /// </summary>
    public static bool addScoreCoeff;

    /// <summary>
    /// 消除的npc数量
    /// </summary>
    public static int destoryNpcNum = 0;

	/// <summary>
	/// 连续过弯最大次数
	/// </summary>
	public static int maxContinueThriTimes = 0;
    /// <summary>
    /// 游戏是否结束
    /// </summary>
    public static bool isEndGame = false;

	/// <summary>
	/// Raises only NeedAddGas, then counts the refill and clears isShowAddGas; unlike
	/// AddGasInRacer, it does not raise NeedAddGasRacer.
	/// </summary>
	public static void AddGasInGameEnd(float gas)
    {
        if (NeedAddGas!=null)
        {
            NeedAddGas(gas);
        }

        addGasTimes ++;
        isShowAddGas = false;
    }

    /// <summary>
    /// Raises NeedAddGasRacer before NeedAddGas, so racer handlers run first, then counts the
    /// refill without touching isShowAddGas.
    /// </summary>
    public static void AddGasInRacer(float gas)
    {
        if (NeedAddGasRacer != null)
        {
            NeedAddGasRacer(gas);
        }
        if (NeedAddGas != null)
        {
            NeedAddGas(gas);
        }

        addGasTimes++;
    }

    /// <summary>
    /// Returns the result of AddCarSpeedNotify, or false when nothing is assigned. If several
    /// handlers are combined into the delegate, only the last one's return value comes back.
    /// </summary>
    public static bool UseCarSpeedPowerUp ()
    {
        if (AddCarSpeedNotify != null)
        {
            return AddCarSpeedNotify();
        }        
        return false;
    }

    public delegate bool BoolNotifyHandler();

    /// <summary>
    /// A plain public field, not an event, so any code can replace or clear it by assignment.
    /// </summary>
    public static BoolNotifyHandler AddCarSpeedNotify;

    public static void StartBigBoost()
    {
        if(UseBigBoostNotify != null)
        {
            UseBigBoostNotify();
        }
    }

    /// <summary>
    /// Notifies first and then sets isUsedDieRelay, so DieRelayNotify handlers still see it as
    /// false.
    /// </summary>
    public static void ShowDieRelay()
    {
        if(DieRelayNotify != null)
        {
            DieRelayNotify();
        }

        isUsedDieRelay = true;
    }

    public static void CollideGrease(float time)
    { 
        if(NotifyCollideGrease != null)
        {
            NotifyCollideGrease(time);
        }
    }

    public static string debugText = string.Empty;

    

    public static void JumpNpc()
    {
        jumpNpcTimes++;
    }

    /// <summary>
    /// Scores the station from the current gasStationNumber, then refuels by 0.4 through
    /// NeedAddGasInStation unless the die relay has been used; the score is added in both cases.
    /// </summary>
    public static void SkipGasStation()
    {
        AddScore(ScoreType.GasStation,0,Vector3.zero);

        if(isUsedDieRelay)
        {
            return;
        }

        if(NeedAddGasInStation != null)
        {
            NeedAddGasInStation(0.4f);
        }
    }

    /// <summary>
    /// Only forwards the power-up and its position to subscribers; unlike the other overload, it
    /// neither counts it in powerUps nor records BigBoost.
    /// </summary>
    public static void AddPowerUp(PowerType pt,Vector3 screenPos)
    {
        if (NotifyAddPowerTypePos != null)
        {
            NotifyAddPowerTypePos(pt,screenPos);
        }
    }

    public static void AddPowerUp(PowerType pt)
    {
		if(NotifyAddPowerType!=null)
		{
			NotifyAddPowerType(pt);
		}

		if(pt == PowerType.BigBoost)
		{
			// Each BigBoost pickup adds one to the user task data, on top of the count below.
			UserTaskData.AddJetDay (1);
		}
        try
        {
            powerUps[(int)pt]++;
        }
        catch (System.Exception e)
        {
            RaceDebug.LogWarning(e.Message + "\n" + e.StackTrace);
        }
        
    }

    


	/// <summary>
	/// 展示连击效果
	/// </summary>
	/// <param name="times">Times.</param>
	public static void ShowThrilling(int times,int score,Vector3 npcWorldPos,Vector3 playerWorldPos)
    {

        // After logging and notifying, it tracks totals. thrillingTimes rises by one per call and
        // maxContinueThriTimes keeps the largest times seen, so calls with 3, 5 and 2 after Init
        // leave thrillingTimes at 3 and maxContinueThriTimes at 5.
        RaceDebug.Log(string.Format("Show Combo Times:{0},Score:{1}", times, score));
        if (NotifyShowThirllingScore != null)
        {
            NotifyShowThirllingScore(times,score, npcWorldPos,playerWorldPos);
        }
		thrillingTimes++;
		if(times>maxContinueThriTimes)
		{
			maxContinueThriTimes = times;
		}
		LoadDataManager.AddConThrillingCount(times);
    }

	[System.Obsolete("Will delete!Use ShowThrilling(int times,int score,Vector3 screenPos)")]
	public static void ShowThrilling(int times)
	{

	}

	public static void DestoryNPC(Vector3 worldPos,int score)
    {
		// Shared by AddScore for DestroyNpc, Shock and Shoot; the counter below rises even when
		// there is no subscriber.
		if(NotifiyDestoryNpc!=null)
		{
			NotifiyDestoryNpc(worldPos,score);
		}
        destoryNpcNum++;
    }

    public static void ShowScoreText(int score, Vector3 worldPos)
    {
        if (NotifyShowScoreText != null)
        {
            NotifyShowScoreText(score,worldPos);
        }
    }
    /// <summary>
    /// 游戏暂停
    /// </summary>
    public static void PauseGame ()
    {
        if (NeedPauseGame != null)
        {
            NeedPauseGame();
        }
    }


    /// <summary>
    ///   游戏继续   
    /// </summary>
    public static void ContinueGame()
    {
        if (NeedContinueGame != null)
        {
            NeedContinueGame();
        }
    }

    /// <summary>
    /// 游戏开始
    /// </summary>
    public static void StartGame()
    {
        if(NeedStartGame != null)
        {
            NeedStartGame();
        } 
    }

	/// <summary>
	/// Never set or reset by this class; costTime measures from whatever value a caller stores
	/// here.
	/// </summary>
	public static float startTime =0;

    public static void NotifyStartCountDown()
    {
        if (OnStartCountDown != null)
        {
            OnStartCountDown();
        }
    }


    /// <summary>
    /// 游戏结束
    /// </summary>
    public static void EndGame()
    {
        // Set before handlers run, so NeedEndGame handlers already see isEndGame as true.
        isEndGame = true;
        if (NeedEndGame != null)
        {
            NeedEndGame();
        }
    }


    public static float costTime
    {
        // Seconds since startTime on Unity's scaled game clock, so with startTime 10 and Time.time
        // 95.5 it returns 85.5.
        get { return Time.time - startTime; }
    }

    /// <summary>
    /// 重新游戏
    /// </summary>
    public static void RePlay()
    {
        if (NeedRestartGame != null)
        {
            NeedRestartGame();
        }
    }

    /// <summary>
    /// 返回大厅
    /// </summary>
    public static void ReturnHall()
    {
        if (NeedReturnHall != null)
        {
            NeedReturnHall();
        }
    }

    /// <summary>
    /// 在结束游戏UI上返回大厅
    /// </summary>
    public static void EndGameReturnHall()
    {
        if (EndGameReturnHallNotify != null)
        {
            EndGameReturnHallNotify();
        }
    }

    /// <summary>
    /// 在结束游戏UI上重新开始游戏
    /// </summary>
    public static void EndGameRePlay()
    {
        if (EndGameRePlayNotify != null)
        {
            EndGameRePlayNotify();
        }
    }

    public static void ChangeCamera(CameraType cameraType)
    {
        // NeedChangeCamera and its delegate are declared at the end of the class, which C# allows
        // regardless of member order.
        if (NeedChangeCamera != null)
        {
            NeedChangeCamera(cameraType);
        }
    }

	public static bool IsEnoughAndSub(UserPowerUp powerUp)
	{
		// This method and IsEnough forward straight to PowerUpDataManager; whether anything is
		// subtracted, and how much, is decided there.
		return 	PowerUpDataManager.IsEnoughAndSub (powerUp);
	}

	public static bool IsEnough (UserPowerUp powerUp)
	{
		return 	PowerUpDataManager.IsEnough (powerUp);
	}

    public delegate void ChangeCameraHandler(CameraType cameraType);
    public static event ChangeCameraHandler NeedChangeCamera;
}
