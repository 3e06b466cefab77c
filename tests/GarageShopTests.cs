using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The garage's shop jobs (J8-J13): gold and gas for diamonds, diamonds for money, gift packs, lottery,
/// mail and notices, through the hall's panels and their click handlers.
/// </summary>
public class GarageShopTests : GameTest
{
    GaragePanels panels;
    GarageButtons buttons;

    // ------------------------------------------------------------------ scene building

    /// <summary>A component on a new object under parent (inactive when asked, before Awake).</summary>
    static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        var go = new GameObject(name);
        if (!active) go.SetActive(false);
        if (parent != null) go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    static GameObject Blank(GameObject parent, string name)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// Fills the still empty widget fields of a panel (labels, sprites, buttons, toggles, plain
    /// objects) with child widgets, as its prefab holds them.
    /// </summary>
    static T Wire<T>(T panel) where T : Component
    {
        foreach (FieldInfo f in panel.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            bool widget = f.FieldType == typeof(UILabel) || f.FieldType == typeof(UISprite)
                          || f.FieldType == typeof(UIButton) || f.FieldType == typeof(UIToggle);
            if ((!widget && f.FieldType != typeof(GameObject)) || (UnityEngine.Object)f.GetValue(panel) != null) continue;
            GameObject child = Blank(panel.gameObject, f.Name);
            f.SetValue(panel, widget ? child.AddComponent(f.FieldType) : (object)child);
        }
        return panel;
    }

    /// <summary>An inactive template with the component T wired, for Prefab.</summary>
    static T Template<T>(string name) where T : Component
    {
        return Wire(Add<T>(null, name, false));
    }

    static UserData User => DataManager.getUserData();

    /// <summary>
    /// The hall: UIRoot with the hub (GaragePanels, UIPanelStateManager), the bar with
    /// GarageButtons, the message boxes, toast, main/more panels and the PayMessager.
    /// </summary>
    void Hall()
    {
        GameObject root = Blank(null, "UIRoot");
        panels = Add<GaragePanels>(root, "Hub");
        panels.gameObject.AddComponent<UIPanelStateManager>();
        panels.uiRoot = root;
        panels.toastMessage = Wire(Add<ToastMessage>(root, "Toast", false));
        panels.messageBox = Wire(Add<MessageBox>(root, "MessageBox", false));
        panels.changeMessageBox = Wire(Add<ChangeMessageBox>(root, "ChangeMessageBox", false));
        panels.payMessageBox = Wire(Add<PayMessageBox>(root, "PayMessageBox", false));
        panels.panelMain = Add<PanelMain>(root, "PanelMain", false);
        panels.panelMore = Add<PanelMore>(root, "PanelMore", false);
        panels.panelDark = Blank(root, "PanelDark");
        panels.panelDark.SetActive(false);

        GameObject bar = Blank(root, "Bar");
        bar.SetActive(false);
        buttons = Wire(bar.AddComponent<GarageButtons>());

        Add<PayMessager>(null, "PayMessager").payMessageBox = panels.payMessageBox;
        Add<UIEffectManager>(null, "UIEffectManager").carLine = Blank(null, "CarLine");
    }

    /// <summary>Activates the bar (GarageButtons.Awake binds the buttons) and runs the first frame.</summary>
    void Open()
    {
        buttons.gameObject.SetActive(true);
        Frames(1);
    }

    /// <summary>PanelShop with its tabs, lists (from the Prefab/UI shop items) and gift card slots.</summary>
    PanelShop Shop()
    {
        Prefab("Prefab/UI/ShopGoldItem", Template<UIShopGoldItem>("ShopGoldItem").gameObject);
        Prefab("Prefab/UI/ShopGasItem", Template<UIShopGasItem>("ShopGasItem").gameObject);
        Prefab("Prefab/UI/ShopDiamondItem", Template<UIShopDiamondItem>("ShopDiamondItem").gameObject);

        PanelShop shop = Add<PanelShop>(panels.uiRoot, "PanelShop", false);
        shop.gameObject.AddComponent<TweenAlpha>();
        shop.goldView = Add<UIScrollView>(shop.gameObject, "GoldView");
        shop.goldView.gameObject.AddComponent<ResetScroll>();
        shop.diamondView = Add<UIScrollView>(shop.gameObject, "DiamondView");
        shop.diamondView.gameObject.AddComponent<ResetScroll>();
        shop.gasView = Add<UIScrollView>(shop.gameObject, "GasView");
        shop.gasView.gameObject.AddComponent<ResetScroll>();
        shop.gridParentGold = Add<UIGrid>(shop.goldView.gameObject, "Grid").gameObject;
        shop.gridParent = Add<UIGrid>(shop.diamondView.gameObject, "Grid").gameObject;
        shop.gridParentGas = Add<UIGrid>(shop.gasView.gameObject, "Grid").gameObject;
        shop.giftCardItems = new[]
        {
            Wire(Add<UIShopGiftCardItem>(shop.gameObject, "WeekCard")),
            Wire(Add<UIShopGiftCardItem>(shop.gameObject, "MonthCard")),
        };
        shop.giftCardItems[0].giftCardType = UIShopGiftCardItem.GiftCardType.WeekCard;
        shop.giftCardItems[1].giftCardType = UIShopGiftCardItem.GiftCardType.MonthCard;
        panels.panelShop = Wire(shop);
        return shop;
    }

    static List<T> Items<T>(GameObject grid) where T : Component
    {
        return grid.GetComponentsInChildren<T>().ToList();
    }

    // ------------------------------------------------------------------ J8 gold and gas for diamonds

    [Fact]
    public void ShopGoldItemTradesDiamondsForGoldAndSaves()
    {
        Boot();
        Hall();
        PanelShop shop = Shop();
        Open();
        shop.Show(AwardType.Gold);
        Frames(1);

        // The 50-diamond tier: 5000 gold plus 1000 given.
        UIShopGoldItem tier = Items<UIShopGoldItem>(shop.gridParentGold).Single(i => i.shopItem.rmb == 50);
        Click(tier.buyButton.gameObject);
        Assert.True(panels.messageBox.IsShow());
        Assert.Equal("花费50钻石兑换6000金币", panels.messageBox.contentLabel.text);
        Click(panels.messageBox.okButton.gameObject);

        Assert.False(panels.messageBox.IsShow());
        Assert.Equal(0, User.DiamondNumber);
        Assert.Equal(7000, User.GoldNumber);

        // Out of diamonds: the shop turns to its diamond tab and nothing is traded.
        UIShopGoldItem cheapest = Items<UIShopGoldItem>(shop.gridParentGold).Single(i => i.shopItem.rmb == 10);
        Click(cheapest.buyButton.gameObject);
        Frames(1);
        Assert.True(shop.diamondTab.value);
        Assert.False(panels.messageBox.IsShow());
        Assert.Equal("钻石不足", panels.toastMessage.contentLabel.text);
        Assert.Equal(7000, User.GoldNumber);

        Relaunch();
        Assert.Equal(0, User.DiamondNumber);
        Assert.Equal(7000, User.GoldNumber);
    }

    [Fact]
    public void ExchangeDialogTradesOnceThenOffersRecharge()
    {
        Boot();
        Hall();
        Open();

        // The top bar's gold button: the exchange plan of 50 diamonds for 5000 + 1000 gold.
        Click(buttons.buyGoldButton.gameObject);
        Assert.True(panels.changeMessageBox.IsShow());
        Click(panels.changeMessageBox.oneButton.gameObject);
        Assert.False(panels.changeMessageBox.IsShow());
        Assert.Equal(0, User.DiamondNumber);
        Assert.Equal(7000, User.GoldNumber);

        // With no diamonds left the same button offers a diamond recharge and trades nothing.
        Click(buttons.buyGoldButton.gameObject);
        Assert.False(panels.changeMessageBox.IsShow());
        Assert.True(panels.payMessageBox.IsShow());
        Assert.Equal(0, User.DiamondNumber);
        Assert.Equal(7000, User.GoldNumber);
        // Paid: the diamonds and the recharge totals are kept.
        Click(panels.payMessageBox.okButton.gameObject);
        PayMessager.instance.PaySuccess(panels.payMessageBox.rmb + ";" + PayConstants.CurrentPoint + ";success");
        int[] recharged = { User.DiamondNumber, User.rechargeDiamondNum, User.rechargeRmbNum };
        Assert.DoesNotContain(0, recharged);

        Relaunch();
        Assert.Equal(7000, User.GoldNumber);
        Assert.Equal(recharged, new[] { User.DiamondNumber, User.rechargeDiamondNum, User.rechargeRmbNum });

        // A plan without a discount scale: ten times the gold costs ten times the diamonds.
        Boot();
        Hall();
        Open();
        ShopDataManager.changeGold = new ChangeInfo(50, AwardType.Diamond, 5000, AwardType.Gold, 1000);
        DataManager.AddDiamond(500, true);
        int diamonds = User.DiamondNumber;
        Click(buttons.buyGoldButton.gameObject);
        Click(panels.changeMessageBox.tenButton.gameObject);
        Assert.Equal(7000 + 60000, User.GoldNumber);
        Assert.Equal(diamonds - 500, User.DiamondNumber);
    }

    [Fact]
    public void GasIsBoughtWithDiamondsFromTheShopOrTheTopBarUnlessTheTankIsFull()
    {
        Boot();
        Hall();
        PanelShop shop = Shop();
        Open();

        // A full tank buys nothing.
        Click(buttons.buyGasButton.gameObject);
        Assert.False(panels.changeMessageBox.IsShow());
        Assert.Equal("燃料已满", panels.toastMessage.contentLabel.text);

        // The shop's 25-diamond tier, once confirmed.
        DataManager.SubGas(30, true);
        shop.Show(AwardType.Gas);
        Frames(1);
        UIShopGasItem tier = Items<UIShopGasItem>(shop.gridParentGas).Single(i => i.shopItem.id == 2);
        Click(tier.buyButton.gameObject);
        Assert.Equal("花费25钻石兑换25燃料", panels.messageBox.contentLabel.text);
        Click(panels.messageBox.okButton.gameObject);
        Assert.Equal(25, User.DiamondNumber);
        Assert.Equal(45, User.gasNumber);

        // The top bar's exchange plan (100 diamonds for 100 + 15 gas): short of diamonds it leads to the diamond shop.
        Click(buttons.buyGasButton.gameObject);
        Assert.False(panels.changeMessageBox.IsShow());
        Click(panels.messageBox.okButton.gameObject);
        Frames(1);
        Assert.True(shop.diamondTab.value);
        DataManager.AddDiamond(75, true);
        Click(buttons.buyGasButton.gameObject);
        Click(panels.changeMessageBox.oneButton.gameObject);
        Assert.Equal(0, User.DiamondNumber);
        Assert.Equal(160, User.gasNumber);

        Relaunch();
        Assert.Equal(160, User.gasNumber);
    }

    // ------------------------------------------------------------------ J9 diamonds for money

    [Fact]
    public void DiamondPurchaseGrantsOnlyOnThePaySuccessCallback()
    {
        Boot();
        Hall();
        PanelShop shop = Shop();
        Open();
        shop.Show(AwardType.Diamond);
        Frames(1);

        // The first tier: 20 diamonds for 200 fen. Off a device the charge never answers.
        UIShopDiamondItem tier = Items<UIShopDiamondItem>(shop.gridParent).Single(i => i.shopItem.id == 1);
        Click(tier.buyButton.gameObject);
        Assert.True(panels.payMessageBox.IsShow());
        Click(panels.payMessageBox.okButton.gameObject);
        Frames(1);
        Assert.False(panels.payMessageBox.IsShow());
        Assert.Equal(50, User.DiamondNumber);
        Assert.Equal(0, User.rechargeDiamondNum);
        Assert.Equal(0, DataManager.GetAccountInfo().vipLevelInt);

        // The pay SDK's success callback, "rmb;point;result", as the Java side sends it.
        PayMessager.instance.PaySuccess("200;" + PayConstants.CurrentPoint + ";success");
        Assert.Equal(70, User.DiamondNumber);
        Assert.Equal(20, User.rechargeDiamondNum);
        Assert.Equal(200, User.rechargeRmbNum);
        Assert.Equal(1, DataManager.GetAccountInfo().vipLevelInt);
        Assert.Equal("成功购买20钻石", panels.toastMessage.contentLabel.text);

        Relaunch();
        Assert.Equal(70, User.DiamondNumber);
        Assert.Equal(20, User.rechargeDiamondNum);
        Assert.Equal(1, DataManager.GetAccountInfo().vipLevelInt);
    }

    // ------------------------------------------------------------------ J10 gift packs

    /// <summary>The first-recharge and upgrade gift panels, with their award item prefab.</summary>
    void GiftPanels()
    {
        Prefab("Prefab/UI/GiftAwardItem", Template<GiftAwardItem>("GiftAwardItem").gameObject);
        panels.panelFirstGift = Wire(Add<PanelFirstGift>(panels.uiRoot, "PanelFirstGift", false));
        panels.panelFirstGift.grid.AddComponent<UIGrid>();
        panels.panelAboveGift = Wire(Add<PanelAboveGift>(panels.uiRoot, "PanelAboveGift", false));
        panels.panelAboveGift.grid.AddComponent<UIGrid>();
    }

    [Fact]
    public void GiftPacksGrantTheirAwardsAndCountTheBuy()
    {
        Boot();
        Hall();
        GiftPanels();
        Open();

        // The first-recharge pack costs money: bought only when the pay SDK reports success.
        Click(buttons.giftButton.gameObject);
        Assert.True(panels.panelFirstGift.gameObject.activeSelf);
        Click(panels.panelFirstGift.buyButton);
        Assert.Equal(50, User.DiamondNumber);
        PayMessager.instance.PaySuccess("600;" + PayConstants.CurrentPoint + ";success");
        Assert.False(panels.panelFirstGift.gameObject.activeSelf);
        Assert.Equal(110, User.DiamondNumber);
        Assert.Equal(6000, User.GoldNumber);
        Assert.Equal(3, PowerUpDataManager.GetUserPowerNum(UserPowerUp.BigBoost));

        // The next pack (100 diamonds) is bought with diamonds.
        Click(buttons.giftButton.gameObject);
        Assert.True(panels.panelAboveGift.gameObject.activeSelf);
        Assert.Equal(3, panels.panelAboveGift.grid.transform.childCount);
        Click(panels.panelAboveGift.buyButton);
        Assert.False(panels.panelAboveGift.gameObject.activeSelf);
        Assert.Equal(10, User.DiamondNumber);
        Assert.Equal(26000, User.GoldNumber);
        Assert.Equal(70, User.gasNumber);
        Assert.Equal(3, PowerUpDataManager.GetUserPowerNum(UserPowerUp.ScoreCard));
        Assert.Null(GiftDataManager.GetCurrentGift());

        Relaunch();
        Assert.Equal(new[] { 1, 1 }, GiftDataManager.giftInfos.Select(g => g.buyTimes));
        Assert.Equal(26000, User.GoldNumber);
        Assert.Equal(3, PowerUpDataManager.GetUserPowerNum(UserPowerUp.ScoreCard));
    }

    [Fact]
    public void ClosingTheFirstPackOfTheGiftChainOpensTheNextOne()
    {
        Boot();
        Hall();
        GiftPanels();
        Open();
        Add<AutoDialogManager>(null, "AutoDialogManager", false).ShowGiftNext(GiftDataManager.GetCurrentGift());
        Click(buttons.giftButton.gameObject);
        Click(panels.panelFirstGift.closeButton);
        Assert.False(panels.panelFirstGift.gameObject.activeSelf);
        Assert.True(panels.panelAboveGift.gameObject.activeSelf);
    }

    [Fact]
    public void TheShopsCardsShowTheirPricesInYuan()
    {
        Boot();
        Hall();
        PanelShop shop = Shop();
        Open();
        // The server's card list (GetShopList) with a 128-yuan week card and a 12.99-yuan month card.
        List<GiftCardInfo> cards = ShopDataManager.GetGiftCardList();
        cards[0].rmb = 12800;
        cards[1].rmb = 1299;
        ShopDataManager.SetGiftCardList(cards);
        shop.Show(AwardType.Diamond);
        Frames(1);
        Assert.Equal(new[] { "128", "12.99" }, shop.giftCardItems.Select(i => i.costNumLabel.text));
    }

    static int CardMails => MailDataManager.mailList.Count(m => m.desc == "月卡每日奖励");

    [Fact]
    public void MonthCardLastsAfterARestartAndMailsItsDailyAwardOnceADay()
    {
        Boot();
        Hall();
        panels.panelMonthCard = Wire(Add<PanelMonthCard>(panels.uiRoot, "PanelMonthCard", false));
        Open();

        // The 25-yuan month card: 300 diamonds now and today's 10 by mail, once the pay SDK reports success.
        Click(buttons.monthCardButton.gameObject);
        Click(panels.panelMonthCard.buyButton.gameObject);
        PayMessager.instance.PaySuccess("2500;" + PayConstants.CurrentPoint + ";success");
        Assert.Equal(350, User.DiamondNumber);
        Assert.Equal(1, CardMails);

        // A restart the same day: the card still runs and today's award is not mailed again.
        Relaunch();
        Boot();
        Assert.False(ShopDataManager.giftCard.isOver);
        Assert.Equal(1, CardMails);

        // The next day (today's delivery not yet recorded) mails the day's award once.
        DataStore.SetString("BuyGiftCardDate", "");
        Relaunch();
        Boot();
        Assert.Equal(2, CardMails);
        Relaunch();
        Boot();
        Assert.Equal(2, CardMails);
    }

    /// <summary>Starts of the hall with its popups (a launch each): which offer each start opens first.</summary>
    string[] HallStarts(int count)
    {
        var opened = new string[count];
        for (int i = 0; i < count; i++)
        {
            Relaunch();
            Boot();
            Hall();
            GiftPanels();
            panels.panelMonthCard = Wire(Add<PanelMonthCard>(panels.uiRoot, "PanelMonthCard", false));
            Add<AutoDialogManager>(panels.uiRoot, "AutoDialogManager");
            Open();
            opened[i] = panels.panelMonthCard.gameObject.activeSelf ? "month card"
                : panels.panelFirstGift.gameObject.activeSelf ? "gift" : "none";
        }
        return opened;
    }

    [Fact]
    public void GiftAndMonthCardPopupsComeBackEveryDay()
    {
        // The day's first start goes to the sign-in (not loaded here); later starts offer the packs.
        string[] firstDay = HallStarts(4);
        Assert.Equal(new[] { "none", "gift", "gift", "month card" }, firstDay);

        DataStore.SetString("TOTAL_DAY", "0");   // the day recorded by the task roll is over
        Assert.Equal(firstDay, HallStarts(4));
    }

    // ------------------------------------------------------------------ J11 lottery

    PanelLottery Lottery()
    {
        LotteryGridItem card = Template<LotteryGridItem>("LotteryGridItem");
        card.gameObject.AddComponent<UIWidget>();
        card.gameObject.AddComponent<TweenAlpha>();
        card.gameObject.AddComponent<TweenScale>();
        card.gameObject.AddComponent<TweenPosition>();

        PanelLottery lottery = Add<PanelLottery>(panels.uiRoot, "PanelLottery", false);
        lottery.gameObject.AddComponent<TweenAlpha>();
        lottery.lotteryObject = Blank(lottery.gameObject, "LotteryObject");
        UIScrollView view = Add<UIScrollView>(lottery.lotteryObject, "View");
        lottery.lotteryGrid = Add<UIGrid>(view.gameObject, "Grid").gameObject;
        lottery.lotteryGridItem = Prefab("TestPrefabs/" + card.name, card.gameObject);
        panels.panelLottery = Wire(lottery);
        return lottery;
    }

    /// <summary>What the shown result cards hold of one award type.</summary>
    static int Drawn(PanelLottery lottery, AwardType type)
    {
        return Items<LotteryGridItem>(lottery.lotteryGrid).Where(c => c.isFinish && c.award.type == type).Sum(c => c.award.number);
    }

    [Fact]
    public void GoldDrawIsFreeOnceThenCostsUntilItsIntervalPasses()
    {
        Boot();
        Hall();
        PanelLottery lottery = Lottery();
        Open();
        Click(buttons.lotteryButton.gameObject);
        Assert.True(lottery.gameObject.activeSelf);

        // The free single gold draw: its cards are granted when the reveal ends, at no cost.
        LotteryInfo gold1 = LotteryDataManager.goldLottery1;
        Assert.True(gold1.isFree);
        Click(lottery.goldLottery1);
        Frames(15);
        Assert.Single(Items<LotteryGridItem>(lottery.lotteryGrid).Where(c => c.isFinish));
        Assert.Equal(1000 + Drawn(lottery, AwardType.Gold), User.GoldNumber);
        Assert.Equal(50 + Drawn(lottery, AwardType.Diamond), User.DiamondNumber);
        Assert.Equal(50 + Drawn(lottery, AwardType.Gas), User.gasNumber);
        Assert.Equal(Drawn(lottery, AwardType.PU_BigBoost), PowerUpDataManager.GetUserPowerNum(UserPowerUp.BigBoost));

        // Now it waits out its interval; "again" draws at the price of 1000 gold.
        Assert.False(gold1.isFree);
        Assert.InRange(gold1.leftTime, gold1.freeInterval - 5, gold1.freeInterval);
        int gold = User.GoldNumber, diamonds = User.DiamondNumber, gas = User.gasNumber;
        Click(lottery.lotteryButton.gameObject);
        Frames(15);
        Assert.Equal(gold - 1000 + Drawn(lottery, AwardType.Gold), User.GoldNumber);
        Assert.Equal(diamonds + Drawn(lottery, AwardType.Diamond), User.DiamondNumber);
        Assert.Equal(gas + Drawn(lottery, AwardType.Gas), User.gasNumber);

        Relaunch();
        Assert.Equal(1, LotteryDataManager.goldLottery1.useFreeTimes);
        Assert.False(LotteryDataManager.goldLottery1.isFree);
        // Once the interval has gone by, the next single draw is free again.
        LotteryDataManager.goldLottery1.freeTimestamp -= LotteryDataManager.goldLottery1.freeInterval;
        Assert.True(LotteryDataManager.goldLottery1.isFree);
    }

    [Fact]
    public void ADrawEndsAndGrantsItsCardsWhenTheGridHasNoScrollView()
    {
        Boot();
        Hall();
        PanelLottery lottery = Lottery();
        lottery.lotteryGrid.transform.parent = lottery.lotteryObject.transform;
        Open();
        Click(buttons.lotteryButton.gameObject);
        Click(lottery.goldLottery1);
        Frames(15);
        Assert.True(lottery.lotteryButton.gameObject.activeSelf);
        Assert.Equal(1000 + Drawn(lottery, AwardType.Gold), User.GoldNumber);
        Assert.Equal(1, LotteryDataManager.goldLottery1.useFreeTimes);
    }

    [Fact]
    public void DiamondDrawIsFreeOnceADayAndTheTenDrawChargesOnceForTenCards()
    {
        Boot();
        Hall();
        PanelLottery lottery = Lottery();
        Open();
        Click(buttons.lotteryButton.gameObject);

        Assert.True(LotteryDataManager.diamondLottery1.isFree);
        Click(lottery.diamondLottery1);
        Frames(15);
        Assert.Equal(50 + Drawn(lottery, AwardType.Diamond), User.DiamondNumber);
        Assert.False(LotteryDataManager.diamondLottery1.isFree);

        // The ten-draw costs 280 diamonds: short of them it offers a recharge and draws nothing.
        int diamonds = User.DiamondNumber, gold = User.GoldNumber;
        Click(lottery.diamondLottery10);
        Assert.True(panels.payMessageBox.IsShow());
        Assert.Equal(diamonds, User.DiamondNumber);

        DataManager.AddDiamond(280, true);
        Click(lottery.diamondLottery10);
        Frames(120);
        Assert.Equal(10, Items<LotteryGridItem>(lottery.lotteryGrid).Count(c => c.isFinish));
        Assert.Equal(diamonds + Drawn(lottery, AwardType.Diamond), User.DiamondNumber);
        Assert.Equal(gold + Drawn(lottery, AwardType.Gold), User.GoldNumber);
        Assert.Equal(11, UserTaskData.GetLotDiamNum());

        Relaunch();
        Assert.False(LotteryDataManager.diamondLottery1.isFree);
        Assert.Equal(11, UserTaskData.GetLotDiamNum());
    }

    // ------------------------------------------------------------------ J12 mail

    /// <summary>The hall with its mail panel, opened from the mail button.</summary>
    void OpenMailbox()
    {
        Hall();
        MailGridItem row = Template<MailGridItem>("MailItem");
        row.gameObject.AddComponent<TweenPosition>();
        Prefab("Prefab/UI/MailItem", row.gameObject);

        PanelMail mail = Add<PanelMail>(null, "PanelMail", false);
        mail.mailList = Blank(mail.gameObject, "MailList");
        Add<UIGrid>(mail.mailList, "Grid");
        mail.springPanel = Add<SpringPanel>(mail.gameObject, "View");
        mail.mailItemList = new List<MailGridItem>();
        panels.panelMail = Wire(mail);
        Prefab("TestPrefabs/" + mail.name, mail.gameObject);
        Open();
        Click(buttons.mailButton.gameObject);
        Frames(1);
    }

    /// <summary>Server mail as GetMailList hands it over.</summary>
    static void ServerMail(string json)
    {
        MailDataManager.SetMailList(LitJson.JsonMapper.ToObject<List<MailItem>>(json));
    }

    static List<MailGridItem> Rows()
    {
        return Items<MailGridItem>(PanelMail.instance.mailList);
    }

    [Fact]
    public void TakingMailGrantsItsAwardAndRemovesIt()
    {
        Boot();
        MailDataManager.AddMail(new AwardItem(AwardType.Gold, 300), "vip");
        ServerMail("[{\"id\": 7, \"desc\": \"gift\", \"award\": {\"type\": 0, \"number\": 20}}]");
        OpenMailbox();
        Assert.Equal(2, Rows().Count);
        Assert.Equal("2/100", PanelMail.instance.mailNum.text);
        // Newest first at each opening; the kept order (oldest first) stays.
        Assert.Equal(new[] { 7, 0 }, Rows().Select(r => r.mailItem.id));
        Click(PanelMail.instance.closeButton.gameObject);
        Frames(1);
        Click(buttons.mailButton.gameObject);
        Frames(1);
        Assert.Equal(new[] { 7, 0 }, Rows().Select(r => r.mailItem.id));
        Assert.Equal(new[] { 0, 7 }, MailDataManager.mailList.Select(m => m.id));

        // Take the server mail: its diamonds at once, its row gone after the slide-out.
        Click(Rows().Single(r => r.mailItem.id == 7).giftBtn.gameObject);
        Assert.Equal(70, User.DiamondNumber);
        Frames(30);
        Assert.Single(Rows());
        Assert.Equal("1/100", PanelMail.instance.mailNum.text);

        // Take all: the rest is granted and the box is empty.
        Click(PanelMail.instance.allChargeButton.gameObject);
        Assert.Equal(1300, User.GoldNumber);
        Assert.Empty(MailDataManager.mailList);
        Assert.True(PanelMail.instance.hint.activeSelf);
        ServerMail("[{\"id\": 8, \"desc\": \"gift\", \"award\": {\"type\": 0, \"number\": 15}}]");

        // A launch with no sync: the server mail left over is taken.
        Relaunch();
        Boot();
        Assert.Equal(8, Assert.Single(MailDataManager.mailList).id);
        Assert.Equal(1300, User.GoldNumber);
        OpenMailbox();
        Click(Rows().Single().giftBtn.gameObject);
        Assert.Equal(85, User.DiamondNumber);
        // The next sync brings neither taken server mail back.
        Relaunch();
        Boot();
        ServerMail("[{\"id\": 7, \"desc\": \"gift\", \"award\": {\"type\": 0, \"number\": 20}},"
                   + " {\"id\": 8, \"desc\": \"gift\", \"award\": {\"type\": 0, \"number\": 15}}]");
        Assert.Empty(MailDataManager.mailList);
    }

    [Fact]
    public void TakeAllClearsLinkMailAndKeepsServerMailTaken()
    {
        Boot();
        ServerMail("[{\"id\": 8, \"desc\": \"gift\", \"award\": {\"type\": 1, \"number\": 100}},"
                   + " {\"id\": 9, \"desc\": \"link\", \"goto\": 13}]");
        OpenMailbox();
        // A link-only mail opens its screen and leaves the box usable.
        Click(Rows().Single(r => r.mailItem.id == 9).giftBtn.gameObject);
        Assert.False(PanelMail.instance.isCharge);

        Click(PanelMail.instance.allChargeButton.gameObject);
        Assert.Equal(1100, User.GoldNumber);
        Assert.Empty(MailDataManager.mailList);
        Assert.False(PanelMail.instance.isCharge);

        // The next sync brings the same server mail: it was taken, so it does not come back.
        ServerMail("[{\"id\": 8, \"desc\": \"gift\", \"award\": {\"type\": 1, \"number\": 100}},"
                   + " {\"id\": 9, \"desc\": \"link\", \"goto\": 13}]");
        Assert.Empty(MailDataManager.mailList);
    }

    // ------------------------------------------------------------------ J13 notices

    [Fact]
    public void NoticeListShowsTheNoticesAndALinkOpensItsPanel()
    {
        Boot();
        Hall();
        GiftPanels();

        NoticeGridItem row = Template<NoticeGridItem>("NoticeGridItem");
        row.gameObject.AddComponent<UIToggle>();
        PanelNotice notice = Add<PanelNotice>(null, "PanelNotice", false);
        notice.viewNotice = Blank(notice.gameObject, "View");
        Add<UIGrid>(notice.viewNotice, "Grid");
        notice.noticeGridItem = Prefab("TestPrefabs/" + row.name, row.gameObject);
        panels.panelNotice = Wire(notice);
        Prefab("TestPrefabs/" + notice.name, notice.gameObject);
        Open();

        Click(buttons.noticeButton.gameObject);
        Frames(1);
        PanelNotice open = PanelNotice.instance;
        List<NoticeGridItem> rows = Items<NoticeGridItem>(open.viewNotice);
        Assert.Equal(NoticeDataManager.noticeList.Select(n => n.name), rows.Select(r => r.noticeName.text));
        Assert.Equal("登录即可领取新手礼包", open.noticeLabel.text);
        Assert.True(rows[0].GetComponent<UIToggle>().value);

        // Picking the second row shows its text (the row prefab, not the code, wires SendExp to the tap);
        // the first one's link opens the gift pack.
        rows[1].SendExp();
        Assert.Equal("欢迎来到游戏，每日签到可以领取奖励", open.noticeLabel.text);
        rows[0].SendExp();
        Assert.True(open.FwardButton.activeSelf);
        Click(open.FwardButton);
        Frames(1);
        Assert.True(panels.panelFirstGift.gameObject.activeSelf);
        Assert.Null(PanelNotice.instance);
        Assert.True(open == null);
    }

    [Fact]
    public void NoticePopupsShowOneAfterAnother()
    {
        Boot();
        Hall();
        PanelNoticeTips tips = Add<PanelNoticeTips>(null, "PanelNoticeTips", false);
        panels.panelNoticeTips = Wire(tips);
        Prefab("TestPrefabs/" + tips.name, tips.gameObject);
        Add<AutoDialogManager>(panels.uiRoot, "AutoDialogManager");
        // The server's popup notices (GetNoticeList type 2), queued before the hall opens.
        NoticeDataManager.SetNoticeListT(LitJson.JsonMapper.ToObject<List<NoticeItem>>(
            "[{\"name\": \"a\", \"exp\": \"first\"}, {\"name\": \"b\", \"exp\": \"second\"}]"));

        // The first hall start of the day, with no sign-in list loaded, goes straight to them.
        Open();
        Assert.Equal("first", PanelNoticeTips.instance.noticeLabel.text);

        Click(PanelNoticeTips.instance.closeBtn.gameObject);
        Frames(1);
        PanelNoticeTips second = panels.uiRoot.GetComponentsInChildren<PanelNoticeTips>().Single();
        Assert.Equal("second", second.noticeLabel.text);

        Click(second.closeBtn.gameObject);
        Frames(1);
        Assert.Empty(panels.uiRoot.GetComponentsInChildren<PanelNoticeTips>());
        Assert.True(AutoDialogManager.isShowOver);
    }
}
