using UnityEngine;
public class InitAll : MonoBehaviour {
	/// <summary>
	/// Managers load before the new-user grant below and the VIP mail in Start, since both read
	/// the user, VIP and mail data they set up.
	/// </summary>
	void Awake () {
		// 防止在Load其它场景，在 Awake方法调用的时候被销毁
		DontDestroyOnLoad (transform.gameObject);
		Localization.language = "Chinese";
		RaceDebug.developerConsoleVisible = false;
		Application.targetFrameRate = 30;
        OSHelper.init();
        DataManager.init();
        RacerPlayerInfo.Init();
        ShopDataManager.Init();
        VipDataManager.Init();
        ServerConfigDataManager.Init();
        AchDataManager.Init();
        SettingDataManager.Init();
        UserPrefsDataManager.Init();
        GasAutoAdd.Init();
        SignInDataManager.Init();
        NoticeDataManager.Init();
        MailDataManager.Init();

        // Runs on first launch only. It grants fuel, diamonds and gold, clears the flag and saves,
        // then adds the first car and racer. carList and racerList must each hold at least one
        // entry.
        if (DataManager.getUserData().isNewUser)
        {
            RaceDebug.Log("New user add award!");
            DataManager.AddGas(PayConstants.Gas.USER_MAX_GAS, false);
            DataManager.AddDiamond(PayConstants.Diamond.NEW_USER_DIAMOND, false);
            DataManager.AddGold(PayConstants.Gold.NEW_USER_GOLD, false);
            DataManager.getUserData().isNewUser = false;
            DataManager.SaveUserData();
            CarDataManager.AddMyCar(CarDataManager.carList[0]);
            CarDataManager.RefreshCarList();
            CarDataManager.Save();
            RacerDataManager.AddAndUpdateOwnRacerList(RacerDataManager.racerList[0].id, 0);
        }

        // A running month card mails its awards once a day; the day is then recorded.
        if (ShopDataManager.giftCard != null && ShopDataManager.giftCard.todayIsGet)
        {
            AddGiftCard();
            ShopDataManager.giftCard.todayIsGet = true;
        }

        //如果设置是没有声音，则关闭所有声音
        if (!OSHelper.GetMusicVolume())
        {
            // Pauses and mutes together so nothing plays when sound is off.
            AudioListener.pause = true;
            AudioListener.volume = 0;
        }else{
			AudioListener.pause = false;
		}
	}

    // Runs on every launch, after DateChange.Awake has cleared a new day's VIP counters. While
    // isGiveGas stays set, no second VIP fuel mail is sent.
    void Start()
    {
        AddGasForVip();
    }

    void AddGiftCard()
    {
        foreach (var item in ShopDataManager.giftCard.shopItem.awards)
        {
            MailDataManager.AddMail(item, TextAssetRead.GetStringByKey("Mail_GiftCard", ShopDataManager.giftCard.shopItem.name));
        }
    }

    void AddGasForVip()
    {
        var userVipInfo = VipDataManager.userVipInfo;
        var vipItem = VipDataManager.GetCurrentVipItem();

        if (userVipInfo != null && !userVipInfo.isGiveGas && vipItem.loginGiveGas > 0)
        {
            MailDataManager.AddMail(new AwardItem { type = AwardType.Gas, number = vipItem.loginGiveGas }, TextAssetRead.GetStringByKey("vipTipAward"));
            userVipInfo.isGiveGas = true;
            userVipInfo.date = DateHelper.getCurrentDate();
            VipDataManager.SaveUserVipInfo();
        }
    }
}
