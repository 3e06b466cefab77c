using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>The boot scene's jobs: start-up and first-launch grant (J1), VIP login gas and daily power-up (J2), offline start (J7).</summary>
public class StartTests : GameTest
{
    [Fact]
    public void FirstLaunchGrantsTheStarterKitOnceAndASecondLaunchKeepsWhatWasSaved()
    {
        Boot();
        UserData user = DataManager.getUserData();
        Assert.False(user.isNewUser);
        Assert.Equal(PayConstants.Gas.USER_MAX_GAS, user.gasNumber);
        Assert.Equal(PayConstants.Diamond.NEW_USER_DIAMOND, user.DiamondNumber);
        Assert.Equal(PayConstants.Gold.NEW_USER_GOLD, user.GoldNumber);
        Assert.Equal(new[] { CarDataManager.carList[0].id }, CarDataManager.GetOwnCarList().Select(c => c.id));
        Assert.Equal(new[] { RacerDataManager.racerList[0].id }, RacerDataManager.ownRacerList.Select(r => r.id));
        DataManager.SubGold(100, true);

        Relaunch();
        Boot();
        user = DataManager.getUserData();
        Assert.Equal(PayConstants.Gold.NEW_USER_GOLD - 100, user.GoldNumber);
        Assert.Equal(PayConstants.Diamond.NEW_USER_DIAMOND, user.DiamondNumber);
        Assert.Single(CarDataManager.GetOwnCarList());
        Assert.Single(RacerDataManager.ownRacerList);
    }

    [Fact]
    public void VipGasMailComesOncePerDayAndTheFreePowerUpIsRolledOncePerDate()
    {
        Boot();
        Frames();
        Assert.Empty(MailDataManager.mailList);
        VipDataManager.SetVip(1);

        Relaunch();
        Boot();
        Frames();
        MailItem mail = Assert.Single(MailDataManager.mailList);
        Assert.Equal(AwardType.Gas, mail.award.type);
        Assert.Equal(VipDataManager.GetVipByLevel(1).loginGiveGas, mail.award.number);
        Assert.Equal(UserPowerUp.None, PowerUpDataManager.vipFreePowerUp);   // rolled at the day's first start, at level 0

        // The next day (the date log no longer holds today): the free power-up is rolled afresh and
        // the day's first launch gets the mail, the second none.
        DataStore.SetString("dateStore", "19990101");
        Relaunch();
        Boot();
        Frames();
        Assert.NotEqual(UserPowerUp.None, PowerUpDataManager.vipFreePowerUp);
        Assert.Equal(2, MailDataManager.mailList.Count);
        VipDataManager.userVipInfo.usePowerUp = 1;
        VipDataManager.SaveUserVipInfo();

        Relaunch();
        Boot();
        Frames();
        Assert.Equal(1, VipDataManager.userVipInfo.usePowerUp);
        Assert.Equal(2, MailDataManager.mailList.Count);

        // A used-up free power-up comes back the day after.
        DataStore.SetString("dateStore", "19990102");
        Relaunch();
        Boot();
        Assert.Equal(0, VipDataManager.userVipInfo.usePowerUp);
    }

    [Fact]
    public void WithNoServerReachableTheStartCompletesFromLocalData()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string closed = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", closed);
        // Each loader logs the failure of its requests: wait for all of them, then check that nothing threw.
        string[] failures = { "Load Server Error:", "Login Error:", "Login Award Error:", "Check Update Error:", "Get Car List:",
            "Get Racer List:", "Get Shop Gfit Card List:", "Get Lottery List:", "Get Ach List:", "Get Notice List 2:",
            "Get Mail List Error:", "Upload Data Error:" };
        var log = new StringWriter();
        TextWriter stderr = Console.Error;
        Console.SetError(log);
        try
        {
            Boot(typeof(GetSignList), typeof(LoadServerConfig), typeof(CheckLogin), typeof(CheckUpdate), typeof(GetCarConfig),
                typeof(GetRacerConfig), typeof(GetShopList), typeof(GetLotteryList), typeof(GetTaskList), typeof(GetNoticeList),
                typeof(GetMailList), typeof(UploadData));
            RunUntil(() => failures.All(f => log.ToString().Contains(f)));
            Frames(2);
        }
        finally
        {
            Console.SetError(stderr);
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        }
        // Off a device only the native calls fail (the game catches and logs those); nothing else may throw.
        Assert.DoesNotContain(log.ToString().Split('\n'), line => line.StartsWith("Exception: ") && !line.Contains("AndroidJavaClass"));
        Assert.False(NormalRaceInfo.isLogin);
        Assert.False(SignInDataManager.isLoadOver);
        Assert.Equal(PayConstants.Gold.NEW_USER_GOLD, DataManager.getUserData().GoldNumber);
        Assert.Equal(TextAssetRead.ReadJsonText<List<CarItem>>("CarItem").Count, CarDataManager.carList.Count);
        Assert.NotEmpty(ShopDataManager.GetGoldList());
        Assert.NotEmpty(NoticeDataManager.GetNoticeList());
        Assert.NotNull(MailDataManager.mailList);
    }
}
