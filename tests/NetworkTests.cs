using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// The network jobs (J3-J6, J23) against the server stand-in on a loopback port, reached through
/// the game's URL setting. The server answers from a copy of its data/ that a test may change.
/// </summary>
public class NetworkTests : GameTest
{
    readonly IDisposable server;
    readonly string serverData;

    public NetworkTests()
    {
        serverData = dataDir + "-server";
        Directory.CreateDirectory(serverData);
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data")))
            File.Copy(file, Path.Combine(serverData, Path.GetFileName(file)));
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = GameServerHost.Start(port, serverData);
        Environment.SetEnvironmentVariable(GameServerHost.UrlSetting, GameServerHost.Address);
    }

    public override void Dispose()
    {
        Environment.SetEnvironmentVariable(GameServerHost.UrlSetting, null);
        server.Dispose();
        base.Dispose();
        try { Directory.Delete(serverData, true); } catch (IOException) { }
    }

    /// <summary>Replaces a file of the server's data; the server reads it at the next request.</summary>
    void ServerData(string name, string json) => File.WriteAllText(Path.Combine(serverData, name), json);

    /// <summary>The hall's GaragePanels with the toast and loading panel that the network panels use.</summary>
    static GaragePanels Hall()
    {
        var panels = new GameObject("GaragePanels").AddComponent<GaragePanels>();
        var toast = new GameObject("Toast");
        toast.SetActive(false);
        panels.toastMessage = toast.AddComponent<ToastMessage>();
        panels.toastMessage.contentLabel = new GameObject("Label").AddComponent<UILabel>();
        var load = new GameObject("PanelLoad");
        load.SetActive(false);
        panels.panelLoad = load.AddComponent<PanelLoad>();
        panels.panelLoad.roateSprite = new GameObject("Sprite");
        return panels;
    }

    static UIButton Button(string name)
    {
        return new GameObject(name).AddComponent<UIButton>();
    }

    [Fact]
    public void LoginStoresServerAccountAndFetchesSignInList()
    {
        Boot(typeof(CheckLogin), typeof(GetSignList));
        RunUntil(() => SignInDataManager.isLoadOver);

        AccountInfo account = DataManager.GetAccountInfo();
        Assert.Equal("100001", account.UserId);
        Assert.Equal("Racer100001", account.NickName);
        Assert.False(string.IsNullOrEmpty(account.SessionId));
        Assert.True(NormalRaceInfo.isLogin);
        // The server's month, not the bundled one (its first day gives 500 gold).
        Assert.Equal(600, SignInDataManager.signAwardList[0].number);
        Assert.Equal(new[] { 7, 14, 21, 28 }, SignInDataManager.otherAwardDayList);   // the bundled month's gift days are gone

        Relaunch();
        Assert.Equal("100001", DataManager.GetAccountInfo().UserId);
    }

    /// <summary>The sign-in panel as its prefab holds it: the day grid (a day item to clone) and the buttons.</summary>
    static PanelSignIn SignInPanel()
    {
        var go = new GameObject("PanelSignIn");
        go.SetActive(false);
        var panel = go.AddComponent<PanelSignIn>();
        panel.signInGrid = new GameObject("Grid").AddComponent<SignInGrid>();
        panel.signInGrid.gameObject.AddComponent<UIGrid>();
        var day = new GameObject("SignInGridItem").AddComponent<SignInGridItem>();
        day.signInIcon = new GameObject("Icon").AddComponent<UISprite>();
        day.signInNum = new GameObject("Number").AddComponent<UILabel>();
        day.check = new GameObject("Check");
        panel.signInGrid.perfab = day.gameObject;
        panel.signButton = new GameObject("Sign");
        panel.closeButton = new GameObject("Close");
        panel.remindPanel = new GameObject("Remind");
        panel.expPanel = new GameObject("Exp");
        go.SetActive(true);
        Frames(1);
        return panel;
    }

    [Fact]
    public void ASignInClaimIsKeptByTheServerAtTheNextLogin()
    {
        Boot(typeof(CheckLogin), typeof(GetSignList));
        RunUntil(() => SignInDataManager.isLoadOver);
        Hall();
        int gold = DataManager.getUserData().GoldNumber;

        // Today's claim (the server month's first day: 600 gold) is reported to the server.
        Click(SignInPanel().signButton);
        Assert.Equal(gold + 600, DataManager.getUserData().GoldNumber);
        RunUntil(() => GameServerHost.SignIns.Count == 1);

        // The next login's month keeps it: one day signed, today's sign-in taken.
        Relaunch();
        Boot(typeof(CheckLogin), typeof(GetSignList));
        RunUntil(() => SignInDataManager.isLoadOver);
        Assert.Equal(1, SignInDataManager.signInDays);
        Assert.Equal(1, SignInDataManager.signInIState);
        Assert.Equal(int.Parse(DateHelper.getCurrentDateStr()), SignInDataManager.signInLastDays);
    }

    static MessageBox UpdateDialog(GaragePanels panels)
    {
        var box = new GameObject("MessageBox");
        box.SetActive(false);
        panels.messageBox = box.AddComponent<MessageBox>();
        panels.messageBox.contentLabel = new GameObject("Content").AddComponent<UILabel>();
        panels.messageBox.okButton = Button("Ok");
        panels.messageBox.cancelButton = Button("Cancel");
        panels.messageBox.closeButton = Button("Close");
        return panels.messageBox;
    }

    [Fact]
    public void NewerUpdateIsStoredAndShown()
    {
        Boot(typeof(CheckUpdate));
        RunUntil(() => PlayerPrefs.GetString("UpdateInfo") != "");
        Assert.Equal("10001", DataManager.getUpdateInfo().VersionCode);

        // The hall: its AutoDialogManager shows the stored update, newer than the game's 10000.
        MessageBox box = UpdateDialog(Hall());
        var dialogs = new GameObject("AutoDialogManager").AddComponent<AutoDialogManager>();
        Frames(1);
        Assert.True(dialogs.isUpdate);
        Assert.True(box.IsShow());
        Assert.Equal("新版本 1.0.1 已经发布，是否更新？", box.contentLabel.text);

        // The update is optional: cancel only closes the dialog; the next check offers it again.
        Click(box.cancelButton.gameObject);
        Assert.False(box.IsShow());
        Assert.True(dialogs.DoUpdate());

        // OK starts the download: the status is saved and the start is reported to the server.
        Click(box.okButton.gameObject);
        RunUntil(() => GameServerHost.Uploads.Count > 0);
        Assert.Equal("4", GameServerHost.Uploads[0]["tag"].ToString());
        Assert.Equal("1,Update Start", GameServerHost.Uploads[0]["data"].ToString());
        Assert.False(box.IsShow());
        Relaunch();
        Assert.Equal(1, DataManager.getUpdateInfo().status);
    }

    [Fact]
    public void NoDialogWithoutNewerUpdate()
    {
        // The server has no newer update: it answers the version the game already has.
        ServerData("update.json", "{\"Title\":\"t\",\"Content\":\"c\",\"VersionCode\":\"10000\",\"Url\":\"http://127.0.0.1/a.apk\"}");
        Boot(typeof(CheckUpdate));
        RunUntil(() => PlayerPrefs.GetString("UpdateInfo") != "");
        Assert.Equal("10000", DataManager.getUpdateInfo().VersionCode);

        MessageBox box = UpdateDialog(Hall());
        var dialogs = new GameObject("AutoDialogManager").AddComponent<AutoDialogManager>();
        Frames(1);
        Assert.False(dialogs.isUpdate);
        Assert.False(box.IsShow());
    }

    [Fact]
    public void CatalogueListsReachTheirManagers()
    {
        // A launch after the hall has rolled the day's tasks (AutoDialogManager), which saves the task pool the server updates.
        Boot();
        TaskDataManager.isNewDayInit();
        Relaunch();
        Boot(typeof(LoadServerConfig), typeof(GetCarConfig), typeof(GetRacerConfig), typeof(GetShopList), typeof(GetLotteryList),
            typeof(GetTaskList), typeof(GetNoticeList), typeof(GetMailList));
        RunUntil(() => CarDataManager.GetCarByID(10020).buyCost == 18000
            && PlayerPrefs.GetString("serverConfig") != ""
            && RacerDataManager.GetRacerItemInfoById(2).price.number == 12000
            && ShopDataManager.GetGoldList().Count == 3
            && ShopDataManager.GetDiamondList().Count == 3
            && ShopDataManager.GetGasList().Count == 3
            && ShopDataManager.GetMonGiftCard().rmb == 3000
            && GiftDataManager.giftInfos[0].awards[1].number == 10000
            && ShopDataManager.changeGold.giveNumber == 1500
            && LotteryDataManager.diamondLottery10.cost == 270
            && TaskDataManager.taskListLocal.Any(t => t.id == 1 && t.award.number == 300)
            && AchDataManager.achList.Count == 4
            && NoticeDataManager.noticeListT != null
            && NoticeDataManager.noticeList.Count == 4
            && MailDataManager.mailList.Any(m => m.id == 9002));

        Assert.Equal(1200, ShopDataManager.GetGoldList()[0].number);
        Assert.Equal("每日签到", NoticeDataManager.noticeListT.Single().name);
        Assert.Contains(NoticeDataManager.noticeList, n => n.name == "新赛季开启");
        Assert.Contains(NoticeDataManager.noticeList, n => n.name == "充值有礼");

        // Saved: the next launch reads the server's values where the garage and the race start read them.
        Relaunch();
        Boot();
        Assert.Equal(6, ServerConfigDataManager.serverConfig.startGameCostGas);
        Assert.Equal(12000, RacerDataManager.GetRacerItemInfoById(2).price.number);
        Assert.Equal(18000, CarDataManager.GetCarByID(10020).buyCost);
        Assert.Equal(new[] { 130, 70, 3000, 10000 }, new[] { ShopDataManager.GetDiamondList()[2].totalNumber,
            ShopDataManager.GetGasList()[1].totalNumber, ShopDataManager.GetMonGiftCard().rmb, GiftDataManager.giftInfos[0].awards[1].number });
        Assert.Equal(1500, AchDataManager.achList.Single(a => a.id == 1).award.number);
        List<TaskItem> pool = LitJson.JsonMapper.ToObject<List<TaskItem>>(DataStore.GetString(TaskDataManager.TASKDATE));
        Assert.Equal(400, pool.Single(t => t.id == 2).award.number);
        Assert.Equal(12, pool.Count);
        Assert.Contains("\"id\":9001", DataStore.GetString("mailList"));
        Assert.Equal(270, LotteryDataManager.diamondLottery10.cost);
        Assert.Equal(3, LotteryDataManager.goldLottery1.awards.Count);
    }

    /// <summary>A scene's object holding the given loaders.</summary>
    static GameObject Loaders(Type[] loaders)
    {
        var go = new GameObject("Loaders");
        foreach (Type loader in loaders) go.AddComponent(loader);
        return go;
    }

    [Fact]
    public void ListsAreFetchedAgainAfterASceneChangeCutTheirRequestsShort()
    {
        // A scene's loaders send their requests, and a scene change destroys them before the replies come;
        // the next scene's loaders still fetch the lists.
        Type[] loaders = { typeof(GetShopList), typeof(GetTaskList), typeof(GetNoticeList), typeof(UploadData) };
        UnityHost.RegisterLevel(1, "Garage", () => Loaders(loaders));
        Boot();
        Loaders(loaders);
        Frames(1);
        Application.LoadLevel(1);
        RunUntil(() => ShopDataManager.GetGoldList()[0].number == 1200 && AchDataManager.achList.Count == 4
            && NoticeDataManager.noticeListT != null && GameServerHost.Uploads.Count == 4);
    }

    [Fact]
    public void CarListWithIsDelReplacesServerCars()
    {
        Boot(typeof(GetCarConfig));
        RunUntil(() => CarDataManager.serverCarList != null && CarDataManager.serverCarList.Count == 1);

        // A later reply with isDel drops the earlier server cars before adding its own.
        ServerData("cars.json", "{\"isDel\":true,\"cars\":[{\"id\":10030,\"showFee\":0,\"buyCost\":150,\"buyType\":0,\"isCanBuy\":true}]}");
        new GameObject("GetCarConfig").AddComponent<GetCarConfig>();
        RunUntil(() => CarDataManager.serverCarList.Count == 1 && CarDataManager.serverCarList[0].id == 10030);
        Assert.Equal(150, CarDataManager.GetCarByID(10030).buyCost);
        Relaunch();
        Boot();
        Assert.Equal(150, CarDataManager.GetCarByID(10030).buyCost);
        Assert.NotEqual(18000, CarDataManager.GetCarByID(10020).buyCost);

        // Prices of a car that the catalogue lacks change no other car.
        ServerData("cars.json", "{\"cars\":[{\"id\":99999,\"showFee\":0,\"buyCost\":150,\"buyType\":0,\"isCanBuy\":true}]}");
        new GameObject("GetCarConfig").AddComponent<GetCarConfig>();
        RunUntil(() => CarDataManager.serverCarList.Count == 2);
        Assert.Equal(0, CarDataManager.GetCarByID(10010).buyCost);
    }

    [Fact]
    public void RechargeRecordsAreRemovedAfterUpload()
    {
        // A payment the player cancelled is recorded by the pay callback...
        Boot();
        new GameObject("PayMessager").AddComponent<PayMessager>().PayCancel("600;3;0");
        Assert.Equal(1, RechargeRecord.GetRecords().size);
        // The garage has refitted the first car and bought a second racer.
        CarItem car = CarDataManager.GetCarByID(10010);
        car.maxSpeedLevel = 2;
        car.weightLevel = 1;
        CarDataManager.Save();
        RacerDataManager.AddAndUpdateOwnRacerList(2, 3);

        // ...and sent with the usage data on the next launch.
        Relaunch();
        Boot(typeof(UploadData));
        RunUntil(() => GameServerHost.Uploads.Count == 3 && RechargeRecord.GetRecords().size == 0);

        Dictionary<string, string> sent = GameServerHost.Uploads.ToDictionary(u => u["tag"].ToString(), u => u["data"].ToString());
        Assert.Equal("id:10010;l:(2,0,0,1);", sent["1"]);
        Assert.Equal("id:1;l:0;id:2;l:3;", sent["2"]);
        UserData user = DataManager.getUserData();
        Assert.Equal(user.GoldNumber + "," + user.DiamondNumber + "," + user.gasNumber,
            GameServerHost.Uploads[0]["gold"] + "," + GameServerHost.Uploads[0]["diamond"] + "," + GameServerHost.Uploads[0]["gas"]);
        Assert.StartsWith("rmb:600,", sent["3"]);
        Assert.EndsWith(",s:2;", sent["3"]);
        Relaunch();
        Assert.Equal(0, RechargeRecord.GetRecords().size);
    }

    static UIInput Input(Component panel)
    {
        var go = new GameObject("Input");
        go.transform.parent = panel.transform;
        return go.AddComponent<UIInput>();
    }

    /// <summary>
    /// The hall's buttons bar and settings panel, with the feedback and exchange panels as the prefabs
    /// that the settings' buttons open under the UI root.
    /// </summary>
    static GarageButtons Buttons(GaragePanels panels)
    {
        panels.uiRoot = new GameObject("UIRoot");
        panels.panelShop = Make<PanelShop>("PanelShop");
        panels.panelDark = new GameObject("PanelDark");
        panels.panelSetting = Make<PanelSetting>("PanelSetting");
        PanelFeedback feedback = Make<PanelFeedback>("PanelFeedback");
        feedback.feedbackContent = Input(feedback);
        panels.panelFeedback = Prefab("Prefab/Test/PanelFeedback", feedback.gameObject).GetComponent<PanelFeedback>();
        PanelExchange exchange = Make<PanelExchange>("PanelExchange");
        exchange.text = Input(exchange);
        panels.panelExchange = Prefab("Prefab/Test/PanelExchange", exchange.gameObject).GetComponent<PanelExchange>();
        return Active(Make<GarageButtons>("GarageButtons"));
    }

    [Fact]
    public void FeedbackReachesTheServer()
    {
        Boot();
        GaragePanels panels = Hall();
        Click(Buttons(panels).feedbackButton.gameObject);
        var panel = panels.uiRoot.GetComponentInChildren<PanelFeedback>();

        panel.feedbackContent.value = "车太慢了";
        Click(panel.submitFeedback.gameObject);
        Assert.Equal("感谢您的反馈", panels.toastMessage.contentLabel.text);
        RunUntil(() => GameServerHost.Feedback.Count == 1);
        Assert.Equal("车太慢了", GameServerHost.Feedback[0]);
    }

    [Fact]
    public void ExchangeCodeGrantsOnlyAKnownAward()
    {
        Boot();
        GaragePanels panels = Hall();
        Click(Buttons(panels).exchangeButton.gameObject);
        var panel = panels.uiRoot.GetComponentInChildren<PanelExchange>();
        Frames(1);
        UILabel toast = panels.toastMessage.contentLabel;
        int gold = DataManager.getUserData().GoldNumber;

        panel.text.value = "GOLD1000";
        Click(panel.sureBtn.gameObject);
        Assert.True(panels.panelLoad.gameObject.activeSelf);
        RunUntil(() => toast.text == "兑换成功，获得1000金币");
        Assert.False(panels.panelLoad.gameObject.activeSelf);
        Assert.Equal(gold + 1000, DataManager.getUserData().GoldNumber);

        panel.text.value = "NOSUCHCODE";
        Click(panel.sureBtn.gameObject);
        RunUntil(() => toast.text == "兑换码无效");
        Assert.Equal(gold + 1000, DataManager.getUserData().GoldNumber);

        Click(panel.clearBtn.gameObject);
        Assert.True(string.IsNullOrEmpty(panel.text.value));
        Click(panel.closeBtn.gameObject);
        Frames(1);
        Assert.True(panel == null);
        Assert.True(panels.panelSetting.gameObject.activeSelf);

        Relaunch();
        Assert.Equal(gold + 1000, DataManager.getUserData().GoldNumber);
    }
}
