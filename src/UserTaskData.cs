/*
 * Keeps task and achievement counters in DataStore under fixed string keys, behind static add and
 * get calls. Counters named with _DAY go through AddDataDay and GetDataDay as longs read back as
 * ints; the others are ints that keep growing across days. isNewday compares the saved day-of-year
 * with today. SetDay saves today and deletes the daily keys, so calling it when isNewday is true
 * starts a fresh day. Start and Update are empty; all work is done by the static methods.
 */
using UnityEngine;
using System;

public class UserTaskData : MonoBehaviour {

    /// <summary>
    /// Holds today's day-of-year as a string; SetDay writes it and isNewday compares against it.
    /// </summary>
    private static string TOTAL_DAY = "TOTAL_DAY";

	private static string LAND_TOTAL = "LAND_TOTAL";  //累积登陆2
	private static string ACH_NUM = "ACH_NUM"; //完成成就9
	private static string UPDATE_NUM = "UPDATE_NUM"; //升级技能22
	private static string S_CAR_NUM = "S_CAR_NUM"; //获得特定跑车16
	/// <summary>
	/// The stored key text differs from the field name; AddRacerNum and GetRacerNum also use this
	/// key.
	/// </summary>
	private static string PAY_TIMES = "PAY+TIME"; //充值次数15
	private static string RACER_NUM = "RACER_NUM"; // 比赛次数7
	private static string LOT_GOLD_NUM = "LOT_GOLD_NUM"; //金币抽奖8
	private static string LOT_DIAM_NUM = "LOT_DIAM_NUM"; //钻石抽奖8
	private static string PROP_NUM = "PROP_NUM"; //使用道具18
	private static string OVER_TAKE_NUM = "OVER_TAKE_NUM"; //超车数14
    private static string DES_CAR = "DES_CAR";  //拆解跑车19
    private static string PLAY_GAME = "PLAY_GAME"; //玩游戏5

    private static string USER_TITLE = "USER_TITLE";  //称号3
	private static string LAND_CONTINUE_NUM = "LAND_CONTINUE_NUM";   //连续登陆3
	/// <summary>
	/// Day-of-year of the last counted login, which AddLand uses to decide whether the consecutive
	/// streak continues.
	/// </summary>
	private static string LAST_DATA = "LAST_DATA";


    private static string LAND_DAY_TIMES = "LAND_DAY_TIMES";  //累计登陆3
    private static string LAND_DAY = "LAND_DAY";
    private static string PLAY_GAME_DAY = "PLAY_GAME_DAY";	//玩游戏5
    private static string WISH_DAY = "WISH_DAY";	//许愿10
	private static string JET_DAY = "JET_DAY";  //飞机竞速11
	private static string DES_CAR_DAY = "DES_CAR_DAY"; //拆解跑车19
	
	private static string CONST_MASTER_DAY = "CONST_GOLD_DAY"; //金币大师20
	private static string GET_GENTRY_DAY = "GET_GENTRY"; //贵族15
	private static string JUMP_CAR_DAY = "JUMP_CAR_DAY"; //跳车
	private static string SCORE_MASTER_DAY = "GET_SCORE_DAY"; //做贡献23
	
   
	private static string GET_GOLD_DAY = "GET_GOLD_DAY";  //累计金币21
	private static string USE_GAS_DAY = "USE_GAS_DAY";  //累计体力34
	private static string CROS_GAS_DAY = "CROS_GAS_DAY"; //累计耐力35

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
    public static void AddLandDay()
    {
        // The daily counter is raised first; AddLand then updates the lifetime total and the
        // consecutive streak.
        AddDataDay(1, LAND_DAY);
		AddLand();
    }
    public static int GetLandDay()
    {
        return GetDataDay(LAND_DAY);
    }

    public static void AddLandDaTimes()
    {
        AddDataDay(1, LAND_DAY_TIMES);
    }
    public static int GetLandDayTimes()
    {
        return GetDataDay(LAND_DAY_TIMES);
    }

    public static void AddPlayGameDay()
    {
        AddDataDay(1, PLAY_GAME_DAY);
		// Also raises the lifetime PLAY_GAME count that GetGameTimes returns.
		AddData(1,PLAY_GAME);
    }
    public static int GetPlayGameDay()
    {
        return GetDataDay(PLAY_GAME_DAY);
    }

    public static void AddWishDay(int num)
    {
        AddDataDay(num, WISH_DAY);
    }
    public static int GetWishDay()
    {
        return GetDataDay(WISH_DAY);
    }

	public static void AddJetDay(int num)
	{
		AddDataDay(num, JET_DAY);
	}
	public static int GetJetDay()
	{
		return GetDataDay(JET_DAY);
	}

	public static void AddDesCarDay(int num)
	{
        AddDataDay(num, DES_CAR_DAY);
		// Also raises the lifetime DES_CAR count that GetDesCarNum returns.
		AddData(num,DES_CAR);
	}
	public static int GetDesCarDay()
	{
		return GetDataDay(DES_CAR_DAY);
	}

	public static void AddConstGoldDay(int num)
	{
		AddDataDay(num,CONST_MASTER_DAY);
	}
	public static int GetConstGoldDay()
	{
		return GetDataDay(CONST_MASTER_DAY);
	}

	public static void AddGetGoldDay(int num)
	{
        // Writes under GET_GENTRY_DAY, the same key GetGetGoldDay reads.
        AddDataDay(num,GET_GENTRY_DAY);
	}
	public static int GetGetGoldDay()
	{
		return GetDataDay(GET_GENTRY_DAY);
	}

	public static void AddJumpCarDay(int num)
	{
		AddDataDay(num,JUMP_CAR_DAY);
	}
	public static int GetJumpCarDay()
	{
		return GetDataDay(JUMP_CAR_DAY);
	}

	public static void AddScoreMasterDay(long num)
	{
		AddDataDay(num,SCORE_MASTER_DAY);
	}
	public static int GetScoreMasterDay()
	{
		return GetDataDay(SCORE_MASTER_DAY);
	}


    //free data------------------
	public static string GetUserTitle()
	{
        // With no title stored, the default 1 is used, so the lookup key becomes UserTitle_1.
        return TextAssetRead.GetStringByKey( "UserTitle_" + GetData( USER_TITLE, 1 ) );
	}
	
	public static void SetUserTitle(int id)
	{
        // Only raises the stored title. On an empty store GetData gives 0, so any positive id is
        // saved, and a later lower id is ignored.
        if ( id > GetData( USER_TITLE ) )
        {
            SetData( id, USER_TITLE );
        }
	}

	public static int GetLandContinue()
	{
		return GetData(LAND_CONTINUE_NUM);
	}
	 
	public static void AddLandContinue()
	{
		SetData(int.Parse(DateTime.Now.DayOfYear.ToString()),LAST_DATA);
		AddData(1,LAND_CONTINUE_NUM);
	}

	private static void AddLand()
	{
		AddData(1,LAND_TOTAL);
		// Example: with LAST_DATA 44 on day 45, the streak grows and LAST_DATA becomes 45. A
		// second call on day 45 sees 46, not 45, so the streak resets to 1.
		if(GetData(LAST_DATA)+1 == int.Parse(DateTime.Now.DayOfYear.ToString()))
		{
			AddLandContinue();
		}
		else
		{
			SetData(1,LAND_CONTINUE_NUM);
			SetData(int.Parse(DateTime.Now.DayOfYear.ToString()),LAST_DATA);
		}
	}

	public static int GetLand()
	{
		// Defaults to 1 when nothing is stored.
		return GetData(LAND_TOTAL,1);
	}

	public static int GetCarNum()
	{
		return CarDataManager.GetOwnCarList().Count;
	}

	public static void AddAchNum()
	{
		AddData(1,ACH_NUM);
	}
    
	public static int GetAchNum()
	{
		return GetData(ACH_NUM);
	}

	public static void AddUpdateNum()
	{
		AddData(1,UPDATE_NUM);
	}
    
	public static int GetUpdateNum()
	{
		return GetData(UPDATE_NUM);
	}

	public static int GetSignCarNum(string level)
	{
		return CarDataManager.GetUnlockByLevel(level);
	}

	public static int GetPayTimes()
	{
		return DataManager.getUserData().rechargeRmbNum;
	}

    #region 充值
	public static void AddRacerNum()
	{
		// Counts on the PAY_TIMES key with default 1, so the first call on an empty store saves 2.
		AddData(1,PAY_TIMES,1);
	}
	public static int GetRacerNum()
	{
		return GetData(PAY_TIMES,1);
	}
    #endregion

    #region 彩票
	public static void AddLotGoldNum(int num)
	{
		AddData(num,LOT_GOLD_NUM);
	}
    
	public static int GetLotGoldNum()
	{
		return GetData(LOT_GOLD_NUM);
	}

	public static void AddLotDiamNum(int num)
	{
		AddData(num,LOT_DIAM_NUM);
	}
    
	public static int GetLotDiamNum()
	{
		return GetData(LOT_DIAM_NUM);
	}
    #endregion
	
	public static void AddUsePropNum(int num)
	{
		// Adds 1 per call, whatever num is.
		AddData(1,PROP_NUM);
	}

	public static int GetUsePropNum()
	{
		return GetData(PROP_NUM);
	}

	public static void AddOverTakeNum(int num)
	{
        RaceDebug.Log( "voerTake" + num );
		AddData(num,OVER_TAKE_NUM);
	}
	public static int GetOverTaskNum()
	{
		return GetData(OVER_TAKE_NUM);
	}

	public static int GetDesCarNum()
	{
		return GetData(DES_CAR);
	}

    public static int GetGameTimes()
    {
        return GetData(PLAY_GAME);
    }

    private static void AddDataDay(long num,string key)
    {
        // The old value is read back through the int cast; num is then added and saved as a long.
        long value = GetDataDay(key) + num;
        DataStore.SetLong(key,value);

    }
    private static int GetDataDay(string key)
    {
        long value = 0;
        value = DataStore.GetLong(key,0);
        // The cast keeps only the low 32 bits, so stored values outside the int range come back
        // changed.
        return (int)value;
    }
    private static int GetDataDay(string key,long defaultValue)
    {
        long value = 0;
        value = DataStore.GetLong( key,defaultValue );
        return (int)value;
    }

    private static void AddData(int num,string key)
	{
		int value = GetData(key) + num;
		DataStore.SetInt(key,value);
	}
	
	private static void AddData(int num,string key,int defaultValue)
	{
		// With no key stored, the count starts from defaultValue, so the first add gives
		// defaultValue + num.
		int value = GetData(key,defaultValue) + num;
		DataStore.SetInt(key,value);
	}

	private static void SetData(int num,string key)
	{
		DataStore.SetInt(key,num);
	}

	private static int GetData(string key)
	{
		int value = 0;
		value = DataStore.GetInt(key,0);
		return value;
	}

	private static int GetData(string key,int defaultValue)
	{
		int value = 0;
		value = DataStore.GetInt(key,defaultValue);
		return value;
	}

	public static bool isNewday()
	{
		if(!DataStore.HasKey(TOTAL_DAY))
		{
			return true;
		}

		// Only the day-of-year number is compared, so a saved value such as 45 counts as today on
		// day 45 of any year.
		if(DataStore.GetString(TOTAL_DAY) == DateTime.Now.DayOfYear.ToString())
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Records today and clears the daily counters. USE_GAS_DAY, GET_GOLD_DAY and CROS_GAS_DAY are
	/// not cleared here.
	/// </summary>
	public static void SetDay()
	{
		// Saving today's string makes isNewday return false for the rest of that day.
		DataStore.SetString(TOTAL_DAY,DateTime.Now.DayOfYear.ToString());
		DataStore.DeleteKey(LAND_DAY);		
		DataStore.DeleteKey(LAND_DAY_TIMES);
		DataStore.DeleteKey(PLAY_GAME_DAY);
		DataStore.DeleteKey(WISH_DAY);
		DataStore.DeleteKey(JET_DAY);
		DataStore.DeleteKey(DES_CAR_DAY);		
		DataStore.DeleteKey(CONST_MASTER_DAY);
		DataStore.DeleteKey(GET_GENTRY_DAY);
		DataStore.DeleteKey(JUMP_CAR_DAY);		
		DataStore.DeleteKey(SCORE_MASTER_DAY);
	}
}
