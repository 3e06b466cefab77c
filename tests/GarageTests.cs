/*
 * Tests the garage hall's jobs by building the hall's objects by hand, clicking their buttons,
 * stepping frames and checking the data managers' state. Each test first calls Boot and usually
 * Hall, which fills the shared panels and buttons fields; helpers such as OpenGarage, PowerUpPanel
 * and OpenSettings read those fields, so Hall must run before them. Many tests end with Relaunch
 * and Boot to check that the change was saved. RegisterRace sets the raceLoaded flag from the race
 * level's load callback, and CloseFor moves the saved gas-refill time back before a restart.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The garage jobs: VIP (J16), cars (J17), buying a racer (J18), power-ups (J19), starting a race (J20), gas
/// refill and the top bar (J21), settings (J22), about, help, badges and navigator (J24). The hall's objects
/// are built as its scene and prefabs would hold them.
/// </summary>
public class GarageTests : GameTest
{
    /// <summary>
    /// Filled by Hall with the dialogs and panels. Tests also assign panelRacer, panelPowerUp,
    /// panelSetting, panelAbout, panelHelp and panelCarView here before clicking the button that
    /// opens them.
    /// </summary>
    GaragePanels panels;
    /// <summary>
    /// The hall's button bar. Hall activates it only after every GaragePanels field above has been
    /// assigned.
    /// </summary>
    GarageButtons buttons;

    /// <summary>The hall: GaragePanels with its dialogs, GarageButtons, the pay bridge, camera and 3D car.</summary>
    void Hall()
    {
        // AddComponent on a new, active GameObject. The dialogs below come from Make and are only
        // activated where a test passes them to Active.
        panels = new GameObject("GaragePanels").AddComponent<GaragePanels>();
        panels.toastMessage = Make<ToastMessage>("Toast");
        // The toast's content label is a separate object. Tests read its text to check toast
        // messages.
        panels.toastMessage.contentLabel = new GameObject("Label").AddComponent<UILabel>();
        panels.messageBox = Make<MessageBox>("MessageBox");
        panels.payMessageBox = Make<PayMessageBox>("PayMessageBox");
        panels.changeMessageBox = Make<ChangeMessageBox>("ChangeMessageBox");
        panels.panelShop = Make<PanelShop>("PanelShop");
        // PanelDark is a plain GameObject with no component.
        panels.panelDark = new GameObject("PanelDark");
        panels.panelMain = Make<PanelMain>("PanelMain");
        panels.panelMore = Make<PanelMore>("PanelMore");
        panels.panelGarage = Make<PanelGarage>("PanelGarage");
        // Navigator returns the top bar already activated, with its tweens attached.
        panels.panelNavgator = Navigator();
        buttons = Active(Make<GarageButtons>("GarageButtons"));

        // PayMessager shares the hall's payMessageBox and messageBox, so a payment's dialogs are
        // the same objects the tests click. Later code reaches it through PayMessager.instance.
        var pay = Make<PayMessager>("PayMessager");
        pay.payMessageBox = panels.payMessageBox;
        pay.messageBox = panels.messageBox;
        Active(pay);

        var camera = new GameObject("Main Camera");
        // The MainCamera tag lets Camera.main find this camera. The camera-animation test adds its
        // TBOrbit that way.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // Registers one object per car at the car's resPath, named resName.
        // TheShownCarIsReplacedByTheCarSetInItsPlace expects the shown car to be named resName +
        // "(Clone)".
        foreach (CarItem car in CarDataManager.carList)
        {
            UnityHost.RegisterResource(car.resPath, new GameObject(car.resName));
        }
        // ChangeCar3D is activated only after every car resource is registered.
        Active(Make<ChangeCar3D>("ChangeCar3D"));
        new GameObject("UIPanelStateManager").AddComponent<UIPanelStateManager>();
        Active(Make<UIEffectManager>("UIEffectManager"));
    }

    /// <summary>The top bar; its figures pulse with a TweenScale and it slides with its own TweenPosition.</summary>
    static PanelNavgator Navigator()
    {
        // Each of the three figure labels gets a TweenScale, and the bar itself gets a
        // TweenPosition. The gas test builds a second bar after a restart by calling this again.
        PanelNavgator bar = Make<PanelNavgator>("PanelNavgator");
        bar.gameObject.AddComponent<TweenPosition>();
        foreach (UILabel label in new[] { bar.goldNumberLabel, bar.diamondNumberLabel, bar.gasLabel })
        {
            label.gameObject.AddComponent<TweenScale>();
        }
        return Active(bar);
    }

    /// <summary>
    /// Reads the current user data on every access, so after Relaunch and Boot it returns the
    /// reloaded gold.
    /// </summary>
    static int Gold { get { return DataManager.getUserData().GoldNumber; } }

    // ---------------------------------------------------------------- J16 VIP

    static VipGridItem VipGridItemPrefab()
    {
        // The VIP card prefab: three award labels and six VipIconItems, each parented under the
        // card. The content test expects ContentVip to build one card per VIP level from this
        // prefab.
        VipGridItem item = Make<VipGridItem>("VipGridItem");
        item.awardLabel = new UILabel[3];
        for (int i = 0; i < item.awardLabel.Length; i++)
        {
            item.awardLabel[i] = new GameObject("Award" + i).AddComponent<UILabel>();
            item.awardLabel[i].transform.parent = item.transform;
        }
        item.vipItems = new VipIconItem[6];
        for (int i = 0; i < item.vipItems.Length; i++)
        {
            item.vipItems[i] = new GameObject("Power" + i).AddComponent<VipIconItem>();
            item.vipItems[i].transform.parent = item.transform;
        }
        // Registered under the path the VIP content loads from. Callers ignore the returned item.
        Prefab("Prefab/UI/VipGridItem", item.gameObject);
        return item;
    }

    /// <summary>Buys a diamond pack with money; the Java side reports the payment as made.</summary>
    static void RechargeDiamonds(ShopItem pack)
    {
        // Clicking buy starts the payment. PaySuccess then reports it with a string of rmb, pay
        // point and a third field, joined by ';'. For example, an rmb of 600 and a point of 3 give
        // "600;3;0".
        UIShopDiamondItem item = Make<UIShopDiamondItem>("ShopDiamondItem");
        item.shopItem = pack;
        Active(item);
        Click(item.buyButton.gameObject);
        PayMessager.instance.PaySuccess(pack.rmb + ";" + PayConstants.CurrentPoint + ";0");
    }

    /// <summary>
    /// The pack is chosen so its diamonds are at least level 1's minNum and below level 2's minNum.
    /// The recharge therefore lands on VIP level 1 exactly.
    /// </summary>
    [Fact]
    public void RechargedDiamondsRaiseTheVipLevelAndAReachedLevelsRewardIsGrantedOnce()
    {
        Boot();
        Hall();
        ShopItem pack = ShopDataManager.GetDiamondList().First(p => p.number >= VipDataManager.vipList[0].minNum && p.number < VipDataManager.vipList[1].minNum);
        RechargeDiamonds(pack);
        Assert.Equal(1, DataManager.GetAccountInfo().vipLevelInt);
        // Reaching a level rolls its free power-up at once.
        Assert.NotEqual(UserPowerUp.None, PowerUpDataManager.vipFreePowerUp);

        VipGridItemPrefab();
        ContentVip content = Active(Make<ContentVip>("ContentVip"));
        // Five frames give ContentVip time to fill its grid before the cards are counted.
        Frames(5);
        VipGridItem[] cards = content.grid.GetComponentsInChildren<VipGridItem>();
        Assert.Equal(VipDataManager.vipList.Count, cards.Length);
        // A level's card lists that level's privileges.
        VipGrid level2 = Make<VipGrid>("VipGrid");
        level2.vipItem = VipDataManager.vipList[1];
        Active(level2);
        Frames(1);
        Assert.Equal("每日登录赠送10燃料", level2.vipPower_2.text);
        Assert.Equal("比赛积分增加10%", level2.vipPower_4.text);

        // The level-1 card grants 2000 gold, 10 gas and a big boost (TextAssets/VipExp).
        UserData user = DataManager.getUserData();
        int gold = user.GoldNumber, gas = user.gasNumber;
        // The award button is clicked twice, but gold rises by 2000 only once. This shows a
        // level's reward is granted a single time.
        Click(cards[0].getBtn.gameObject);
        Click(cards[0].getBtn.gameObject);
        Assert.Equal(gold + 2000, user.GoldNumber);
        Assert.Equal(gas + 10, user.gasNumber);
        Assert.Equal(1, PowerUpDataManager.GetUserPowerNum(UserPowerUp.BigBoost));

        // After a restart, level 1's award flag is still set, level 2's is not, and the gold is
        // not granted again.
        Relaunch();
        Boot();
        Assert.Equal(1, DataManager.GetAccountInfo().vipLevelInt);
        Assert.True(VipDataManager.vipList[0].isGetAward);
        Assert.False(VipDataManager.vipList[1].isGetAward);
        Assert.Equal(gold + 2000, DataManager.getUserData().GoldNumber);
    }

    [Fact]
    public void AnUnreachedLevelGrantsNothingAndTheVipGiftMailsTheCurrentLevelsAwards()
    {
        Boot();
        Hall();
        VipGridItemPrefab();
        ContentVip content = Active(Make<ContentVip>("ContentVip"));
        Frames(5);
        int gold = Gold;
        // Before any recharge, level 1 is unreached: the click grants nothing and opens the shop
        // on its diamond tab.
        Click(content.grid.GetComponentsInChildren<VipGridItem>()[0].getBtn.gameObject);
        Assert.Equal(gold, Gold);
        Assert.False(VipDataManager.vipList[0].isGetAward);
        Assert.True(panels.panelShop.diamondTab.value);

        RechargeDiamonds(ShopDataManager.GetDiamondList().First(p => p.number >= VipDataManager.vipList[0].minNum));
        // SeekVipLater makes the content read the new VIP level. The five frames let it refresh.
        content.SeekVipLater();
        Frames(5);
        int mails = MailDataManager.mailList.Count;
        // Two clicks add only three mails, one per level-1 award: 2000 gold, 10 gas and one big
        // boost. The gift panel is then closed.
        Click(content.vipGiftBtn);
        Click(content.vipGiftBtn);
        Assert.Equal(mails + 3, MailDataManager.mailList.Count);
        Assert.True(VipDataManager.vipList[0].isGetAward);
        Assert.False(content.panelGift.activeSelf);
    }

    // ---------------------------------------------------------------- J17 cars

    /// <summary>Opens the refit panel from the hall's garage button, with the max-speed refit tab on.</summary>
    PanelGarage OpenGarage()
    {
        PanelGarage garage = panels.panelGarage;
        // A linear 0-to-1 curve is used for upgradeAnimCurve.
        garage.upgradeAnimCurve = AnimationCurve.Linear(0, 0, 1, 1);
        // A UIToggle set on before opening makes the max-speed refit the selected tab, so buyBtn
        // refits max speed.
        garage.maxSpeedBtn.gameObject.AddComponent<UIToggle>().value = true;
        Click(buttons.garageButton.gameObject);
        Assert.True(garage.IsShow());
        return garage;
    }

    [Fact]
    public void RefittingAndBuyingCarsTakeTheirCostsAndAreSaved()
    {
        Boot();
        Hall();
        PanelGarage garage = OpenGarage();
        CarItem first = CarDataManager.carList[0], second = CarDataManager.carList[1];
        Assert.True(first.isUnlock);

        // Refit the car in use: its max-speed level rises for the refit's cost.
        CarRefit refit = first.nextMaxSpeedRefit;
        int gold = Gold;
        Click(garage.buyBtn);
        Assert.Equal(refit.level, first.maxSpeedLevel);
        Assert.Equal(gold - refit.cost, Gold);

        // Browse to the next car and buy it: the price is taken and it becomes the car in use.
        DataManager.AddGold(second.buyCost, true);
        gold = Gold;
        Click(garage.rightButton);
        Assert.Equal(second.id, DataManager.getUserData().LookCarID);
        // Buying asks for confirmation in the message box; only its OK button completes the
        // purchase.
        Click(garage.buyBtn);
        Assert.True(panels.messageBox.IsShow());
        Click(panels.messageBox.okButton.gameObject);
        Assert.True(second.isUnlock);
        Assert.Equal(gold - second.buyCost, Gold);
        Assert.Equal(second.id, DataManager.getUserData().UseCarID);

        // Browsing back selects the first car again.
        Click(garage.leftButton);
        Assert.Equal(first.id, DataManager.getUserData().UseCarID);

        Relaunch();
        Boot();
        Assert.Equal(refit.level, CarDataManager.carList[0].maxSpeedLevel);
        Assert.True(CarDataManager.carList[1].isUnlock);
        Assert.Equal(gold - second.buyCost, Gold);
        Assert.Equal(first.id, DataManager.getUserData().UseCarID);
    }

    [Fact]
    public void TooLittleMoneyBuysNoCarAndOffersARecharge()
    {
        Boot();
        Hall();
        PanelGarage garage = OpenGarage();
        CarItem second = CarDataManager.carList[1];
        int gold = Gold;
        // No gold is added, so the second car's price is out of reach and no purchase happens.
        Click(garage.rightButton);
        Click(garage.buyBtn);
        Assert.False(second.isUnlock);
        Assert.Equal(gold, Gold);
        // Gold short and too few diamonds to exchange: the recharge offer.
        Assert.True(panels.messageBox.IsShow());
        Assert.Equal(TextAssetRead.GetStringByKey("Pay_Diamond"), panels.messageBox.contentLabel.text);
        // Only the starting car remains owned.
        Assert.Single(CarDataManager.myCarItems);
    }

    [Fact]
    public void ALockedCarFromTheStartButtonIsBoughtThroughTheGoldExchangeOrItsRecharge()
    {
        Boot();
        Hall();
        CarItem second = CarDataManager.carList[1], third = CarDataManager.carList[2];
        UserData user = DataManager.getUserData();

        // 20000 gold wanted, 1000 held: the offer of 500 diamonds for 60000 gold; taking it buys the car.
        DataManager.AddDiamond(450, true);
        CarDataManager.SetLookCar(second);
        Click(buttons.startGameButton.gameObject);
        // The exchange dialog's single button accepts the offer and buys the car in one step.
        Click(panels.changeMessageBox.oneButton.gameObject);
        Assert.True(second.isUnlock);
        Assert.Equal(1000 + 60000 - second.buyCost, Gold);
        Assert.Equal(0, user.DiamondNumber);

        // A car with a recharge fee: the diamonds of that recharge pay for it once the payment is made.
        CarDataManager.SetLookCar(third);
        Click(buttons.startGameButton.gameObject);
        // Accepting the pay dialog unlocks nothing by itself. The car is unlocked only when
        // PaySuccess reports the fee.
        Click(panels.payMessageBox.okButton.gameObject);
        Assert.False(third.isUnlock);
        PayMessager.instance.PaySuccess(third.showFee + ";" + PayConstants.CurrentPoint + ";success");
        Assert.True(third.isUnlock);
        // The recharge starts from 0 diamonds and brings 280; the car's price comes out of those.
        Assert.Equal(280 - third.buyCost, user.DiamondNumber);

        Relaunch();
        Boot();
        Assert.Equal(3, CarDataManager.myCarItems.Count);
        Assert.Equal(third.id, DataManager.getUserData().UseCarID);
    }

    [Fact]
    public void TheShownCarIsReplacedByTheCarSetInItsPlace()
    {
        Boot();
        Hall();
        Frames(1);
        GameObject holder = ChangeCar3D.instance.carOject;
        CarItem second = CarDataManager.carList[1];
        ChangeCar3D.instance.SetNowCar(second);
        Frames(1);
        // GetComponentsInChildren includes the holder itself, and Skip(1) drops it. This leaves
        // exactly the one instantiated car.
        Assert.Equal(new[] { second.resName + "(Clone)" }, holder.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.name));
        // Browsing on then shows only the car looked at.
        ChangeCar3D.instance.MoveNowCar();
        Frames(1);
        Assert.Single(holder.GetComponentsInChildren<Transform>().Skip(1));
    }

    [Fact]
    public void TheGaragesCameraAnimationRequestedBeforeItsFirstFramePlaysAndHandsTheOrbitBack()
    {
        Boot();
        Hall();
        // The orbit is attached to the camera that Hall tagged as MainCamera.
        TBOrbit orbit = Camera.main.gameObject.AddComponent<TBOrbit>();
        GarageCameraAnim anim = Make<GarageCameraAnim>("GarageCamera");
        anim.gameObject.AddComponent<Animation>();
        Active(anim);
        // Into the garage and out again before the camera's first frame: the reverse move hands the orbit back.
        PanelGarage garage = OpenGarage();
        Click(garage.returnButton);
        // Right after the return the orbit is still off. It must be on again within three frames,
        // once the reverse move has played.
        Assert.False(orbit.enabled);
        Frames(3);
        Assert.True(orbit.enabled);
    }

    [Fact]
    public void TheHallHiddenAndShownAgainStillOpensTheGarageAndTheCarViewStaysUntilItsReturn()
    {
        Boot();
        Hall();
        GameObject car3D = UnityEngine.Object.FindObjectOfType<ChangeCar3D>().gameObject;
        // Deactivating and reactivating each hall object runs its OnDisable and OnEnable. The
        // garage button must still work afterwards.
        foreach (GameObject go in new[] { panels.gameObject, buttons.gameObject, panels.panelNavgator.gameObject, car3D })
        {
            go.SetActive(false);
            go.SetActive(true);
        }
        PanelGarage garage = OpenGarage();
        Click(garage.returnButton);
        Assert.False(garage.IsShow());

        // The car view shown a second time: a tap on the car does not open the garage under it.
        panels.panelCarView = Make<PanelCarView>("PanelCarView");
        // The car view is shown, closed by its return button, then shown again. The tap on the car
        // that follows must not open the garage beneath it.
        buttons.ShowCarView(true);
        Click(panels.panelCarView.returnBtn);
        buttons.ShowCarView(true);
        buttons.GoToGarage(new TapGesture { Selection = ChangeCar3D.instance.carOject });
        Assert.False(garage.IsShow());
    }

    // ---------------------------------------------------------------- J18 buying a racer

    [Fact]
    public void ARacerHiredThroughTheGoldExchangeIsNotHiredAgainByALaterRecharge()
    {
        Boot();
        Hall();
        PanelRacer racers = Make<PanelRacer>("PanelRacer");
        // Both the grid item and the racer panel are registered as prefabs. The panel kept in
        // GaragePanels is the component on the registered prefab object.
        racers.racerGridItem = Prefab("Prefab/UI/RacerGridItem", Make<RacerGridItem>("RacerGridItem").gameObject);
        racers.racerGrid.AddComponent<UIGrid>();
        panels.panelRacer = Prefab("Prefab/UI/PanelRacer", racers.gameObject).GetComponent<PanelRacer>();
        Click(buttons.driverButton.gameObject);
        Frames(1);
        // Single fails unless exactly one tile holds racer id 2.
        RacerGridItem tile = UnityEngine.Object.FindObjectOfType<PanelRacer>().racerGrid.GetComponentsInChildren<RacerGridItem>()
            .Single(t => t.racerItem.id == 2);

        // 15000 gold wanted, 1000 held: the offer of 500 diamonds for 60000 gold; taking it hires the racer.
        DataManager.AddDiamond(450, true);
        Click(tile.buyButton.gameObject);
        Click(panels.changeMessageBox.oneButton.gameObject);
        Assert.True(tile.racerItem.isHave);
        // Worked example: 1000 gold plus 60000 from the exchange, less the 15000 price, gives
        // 46000.
        Assert.Equal(46000, Gold);

        // A later recharge (offered by the top bar's gold exchange) brings its diamonds and hires no one again.
        Click(buttons.buyGoldButton.gameObject);
        Click(panels.payMessageBox.okButton.gameObject);
        // The recharge goes through the pay dialog's own rmb. The 69 diamonds it leaves show the
        // recharge ran, while gold and the racer count stay unchanged.
        PayMessager.instance.PaySuccess(panels.payMessageBox.rmb + ";" + PayConstants.CurrentPoint + ";success");
        Assert.Equal(69, DataManager.getUserData().DiamondNumber);
        Assert.Equal(46000, Gold);
        // Two racers: the starting one and racer 2, hired once.
        Assert.Equal(2, UserTaskData.GetRacerNum());

        Relaunch();
        Boot();
        Assert.True(RacerDataManager.getRacerById(2).isHave);
        Assert.Equal(46000, Gold);
    }

    // ---------------------------------------------------------------- J19 power-ups

    /// <summary>The pre-race power-up panel, its item prefab (the owned-count label sits in its own row).</summary>
    void PowerUpPanel()
    {
        UIPowerUPItem item = Make<UIPowerUPItem>("UIPowerUPItem");
        // An extra UIWidget row is placed between the item and its hasLabel, so the label is not a
        // direct child of the item.
        var row = new GameObject("HasRow").AddComponent<UIWidget>();
        row.transform.parent = item.transform;
        item.hasLabel.transform.parent = row.transform;
        PanelPowerUp panel = Make<PanelPowerUp>("PanelPowerUp");
        panel.powerUpItemPrefab = Prefab("Prefab/UI/UIPowerUPItem", item.gameObject);
        // The panel's resetScroll is attached to the items' parent object.
        panel.resetScroll = panel.powerUpItemParent.AddComponent<ResetScroll>();
        panels.panelPowerUp = panel;
    }

    /// <summary>The start button's first press opens the power-up panel.</summary>
    UIPowerUPItem[] OpenPowerUps()
    {
        // One frame passes before the first press of the start button, and one after it so the
        // item list is built before it is read.
        Frames(1);
        Click(buttons.startGameButton.gameObject);
        Assert.True(panels.panelPowerUp.gameObject.activeSelf);
        Frames(1);
        return panels.panelPowerUp.powerUpItemParent.GetComponentsInChildren<UIPowerUPItem>();
    }

    static UIPowerUPItem Item(UIPowerUPItem[] items, UserPowerUp type)
    {
        // Single fails if no item, or more than one item, has that power-up type.
        return items.Single(i => i.powerUpInfo.powerType == type);
    }

    static int Balance(AwardType type)
    {
        UserData user = DataManager.getUserData();
        // Any AwardType other than Gold or Diamond reads the gas balance.
        return type == AwardType.Gold ? user.GoldNumber : type == AwardType.Diamond ? user.DiamondNumber : user.gasNumber;
    }

    [Fact]
    public void BuyingAPowerUpAddsOneForItsPriceAndTheRandomOneDrawsAWeightedKind()
    {
        Boot();
        Hall();
        PowerUpPanel();
        UIPowerUPItem[] items = OpenPowerUps();
        Assert.Equal(PowerUpDataManager.powerUpList.Count, items.Length);

        UIPowerUPItem boost = Item(items, UserPowerUp.BigBoost);
        int gold = Gold;
        Click(boost.buyButton.gameObject);
        Assert.Equal(1, PowerUpDataManager.GetUserPowerNum(UserPowerUp.BigBoost));
        Assert.Equal(gold - boost.powerUpInfo.costNumber, Gold);

        // The random one with too little gold buys nothing; with enough it draws a kind for the race.
        UIPowerUPItem random = Item(items, UserPowerUp.Random);
        // Leaves gold one short of the random power-up's cost. For example, with 3000 gold and a
        // cost of 500, 2501 is taken and 499 remains.
        DataManager.SubGold(Gold - random.powerUpInfo.costNumber + 1, true);
        Click(random.buyButton.gameObject);
        Assert.Null(PowerUpDataManager.randomPowerUp);
        // One more gold makes the balance exactly the cost, so the purchase succeeds and leaves 0.
        DataManager.AddGold(1, true);
        Click(random.buyButton.gameObject);
        Assert.Equal(0, Gold);
        UserPowerUp drawn = PowerUpDataManager.randomPowerUp.powerUpInfo.powerType;
        // The drawn kind must be one of those in the random draw list.
        Assert.Contains(drawn, PowerUpDataManager.GetRandPowerUpList().Select(p => p.powerUpInfo.powerType));
        // After a frame, the random item's description shows the drawn power-up instead of its
        // own.
        Frames(1);
        Assert.Equal(PowerUpDataManager.randomPowerUp.powerUpInfo.description, random.descLabel.text);

        Relaunch();
        Boot();
        Assert.Equal(1, PowerUpDataManager.GetUserPowerNum(UserPowerUp.BigBoost));
    }

    [Fact]
    public void RolledRandomPowerUpValuesApplyAsPercents()
    {
        Boot();
        // The baseline score addition and gas use are taken before any random power-up is set.
        long plain = UserAddition.ScoreAdd(1000);
        float eco = RacerPlayerInfo.GetCarEcoGas();
        PowerUpDataManager.randomPowerUp = PowerUpDataManager.RandomPowerUpValue(new RandomPowerUp(PowerUpDataManager.GetPowerInfoNew(UserPowerUp.ScoreCard), 1));
        // On 1000 points, a rise of 50 to 190 means the rolled score card adds between 5% and 19%.
        Assert.InRange(UserAddition.ScoreAdd(1000) - plain, 50, 190);
        PowerUpDataManager.randomPowerUp = PowerUpDataManager.RandomPowerUpValue(new RandomPowerUp(PowerUpDataManager.GetPowerInfoNew(UserPowerUp.GasConsume), 1));
        // The rolled gas saving leaves consumption between 80% and 98% of the baseline.
        Assert.InRange(RacerPlayerInfo.GetCarEcoGas(), eco * 0.8f, eco * 0.98f);
    }

    [Fact]
    public void TheVipFreePowerUpIsTakenWithoutPayingOnce()
    {
        Boot();
        Hall();
        // The VIP level-1 recharge is what sets vipFreePowerUp, the item looked up below.
        RechargeDiamonds(ShopDataManager.GetDiamondList().First(p => p.number >= VipDataManager.vipList[0].minNum));
        PowerUpPanel();
        UIPowerUPItem free = Item(OpenPowerUps(), PowerUpDataManager.vipFreePowerUp);
        AwardType costType = free.powerUpInfo.costType;
        int balance = Balance(costType);

        // The first purchase of the free power-up adds one without touching the balance of its
        // cost type.
        Click(free.buyButton.gameObject);
        Assert.True(PowerUpDataManager.vipPowerUpIsBuy);
        Assert.Equal(1, PowerUpDataManager.GetUserPowerNum(free.powerUpInfo.powerType));
        Assert.Equal(balance, Balance(costType));

        // Taken: the next one is paid for.
        Click(free.buyButton.gameObject);
        Assert.Equal(2, PowerUpDataManager.GetUserPowerNum(free.powerUpInfo.powerType));
        Assert.Equal(balance - free.powerUpInfo.costNumber, Balance(costType));
    }

    // ---------------------------------------------------------------- J20 start a race

    bool raceLoaded;

    void RegisterRace()
    {
        // The load callback for level 2 only sets raceLoaded, so tests can check whether the race
        // was requested.
        UnityHost.RegisterLevel(2, "Race", () => raceLoaded = true);
    }

    [Fact]
    public void StartingARaceSpendsGasStartsTheRefillAndLoadsTheRace()
    {
        Boot();
        Hall();
        PowerUpPanel();
        RegisterRace();
        int gas = DataManager.getUserData().gasNumber, cost = ServerConfigDataManager.serverConfig.startGameCostGas;
        // The starting gas cost comes from the bundled server config.
        Assert.Equal(5, cost);
        // The first press only opens the power-up panel, and the gas stays untouched.
        OpenPowerUps();
        Assert.Equal(gas, DataManager.getUserData().gasNumber);

        // The second press starts the race: one frame later the level is loaded, 5 gas is spent
        // and the refill is running.
        Click(buttons.startGameButton.gameObject);
        Frames(1);
        Assert.True(raceLoaded);
        Assert.Equal(gas - cost, DataManager.getUserData().gasNumber);
        Assert.True(GasAutoAdd.isStart);

        Relaunch();
        Boot();
        Assert.Equal(gas - cost, DataManager.getUserData().gasNumber);
        Assert.True(GasAutoAdd.isStart);
    }

    [Fact]
    public void WithoutTheCarOwnedOrEnoughGasNothingIsSpent()
    {
        Boot();
        Hall();
        PowerUpPanel();
        RegisterRace();
        OpenPowerUps();

        // Looking at the unowned second car blocks the start, with no load and no gas spent.
        CarDataManager.SetLookCar(CarDataManager.carList[1]);
        int gas = DataManager.getUserData().gasNumber;
        Click(buttons.startGameButton.gameObject);
        Frames(1);
        Assert.False(raceLoaded);
        Assert.Equal(gas, DataManager.getUserData().gasNumber);

        CarDataManager.SetLookCar(CarDataManager.carList[0]);
        // Leaves 1 gas, below the cost of 5. The start is refused and the refill does not begin.
        DataManager.SubGas(gas - 1, true);
        Click(buttons.startGameButton.gameObject);
        Frames(1);
        Assert.False(raceLoaded);
        Assert.Equal(1, DataManager.getUserData().gasNumber);
        Assert.False(GasAutoAdd.isStart);
    }

    // ---------------------------------------------------------------- J21 gas refill and the top bar

    /// <summary>Moves the saved refill time back, as if the game had been closed that long, and starts again.</summary>
    void CloseFor(int intervals)
    {
        // Moves the saved refill time back by the given number of intervals. The extra 1000 puts
        // it past the last boundary, so strictly more than that many full intervals have passed
        // when Boot reads it.
        DataStore.SetLong("GasAddTime", GasAutoAdd.lastTime - intervals * GasAutoAdd.ADD_TIME - 1000);
        Relaunch();
        Boot();
    }

    [Fact]
    public void EachFullIntervalAddsOneGasUpToTheMaximumAndTheTopBarShowsTheFigures()
    {
        Boot();
        // Gas starts 5 below its maximum, so the refill has room to run.
        DataManager.SubGas(5, true);
        GasAutoAdd.StartAutoAddGas();

        // Two intervals add 2 gas, leaving maxGas - 3.
        CloseFor(2);
        PanelNavgator bar = Navigator();
        // The bar refreshes every 15th frame, its figures before the refill: the second refresh shows it.
        Frames(30);
        UserData user = DataManager.getUserData();
        Assert.Equal(user.maxGas - 3, user.gasNumber);
        Assert.True(GasAutoAdd.isStart);
        Assert.Equal(user.GoldNumber.ToString(), bar.goldNumberLabel.text);
        Assert.Equal(user.DiamondNumber.ToString(), bar.diamondNumberLabel.text);
        Assert.Equal(user.gasNumber + "/" + user.maxGas, bar.gasLabel.text);

        CloseFor(10);
        Navigator();
        // Ten intervals are more than the 3 missing gas. The refill stops at the maximum and
        // clears its saved running flag.
        Frames(15);
        Assert.Equal(DataManager.getUserData().maxGas, DataManager.getUserData().gasNumber);
        Assert.False(GasAutoAdd.isStart);
        Assert.False(DataStore.GetBool("GasIsStartAdd"));
    }

    // ---------------------------------------------------------------- J22 settings

    /// <summary>The settings panel, opened from the hall's settings button; its sliders report to it as wired in the inspector.</summary>
    PanelSetting OpenSettings()
    {
        PanelSetting panel = Make<PanelSetting>("PanelSetting");
        // The sliders report to the panel through EventDelegates named by method, as the inspector
        // would wire them.
        panel.musicSlider.onChange.Add(new EventDelegate(panel, "SetSoundValue"));
        panel.soundSlider.onChange.Add(new EventDelegate(panel, "SetSoundEffectValue"));
        panels.panelSetting = panel;
        Click(buttons.settingButton.gameObject);
        Frames(1);
        return panel;
    }

    [Fact]
    public void ChangedSettingsAreSavedAndReadBackOnTheNextStart()
    {
        Boot();
        Hall();
        PanelSetting panel = OpenSettings();
        // A fresh game's music volume starts at 0.5.
        Assert.Equal(0.5f, panel.musicSlider.value);
        // The Off buttons are clicked, yet the high-performance and night-mode flags read true
        // after the restart. The On objects are then the active ones.
        Click(panel.gamePerforOff);
        Click(panel.eyeCareOff);
        panel.soundSlider.value = 0.3f;
        panel.musicSlider.value = 0.2f;

        Relaunch();
        Boot();
        GameSetting setting = SettingDataManager.gameSetting;
        Assert.True(setting.hightPerfor);
        Assert.True(setting.nightModel);
        // The saved volumes are cast to float, so Assert.Equal compares 0.3f and 0.2f exactly.
        Assert.Equal(0.3f, (float)setting.soundEffect);
        Assert.Equal(0.2f, (float)setting.musicEffect);

        Hall();
        panel = OpenSettings();
        Assert.Equal(0.2f, panel.musicSlider.value);
        Assert.True(panel.gamePerforOn.activeSelf);
        Assert.True(panel.eyeCareOn.activeSelf);
    }

    [Fact]
    public void TheSettingsPanelClosesInASceneWithoutTheGaragePanels()
    {
        Boot();
        // No Hall is built. The back button must still close the panel when no GaragePanels
        // exists.
        PanelSetting panel = Make<PanelSetting>("PanelSetting");
        panel.Show();
        Frames(1);
        Click(panel.backButton.gameObject);
        Assert.False(panel.gameObject.activeSelf);
    }

    // ---------------------------------------------------------------- J24 about, help, more, navigator

    [Fact]
    public void AboutAndHelpOpenOnceAndTheBadgesAndTopBarFollowThePlayer()
    {
        Boot();
        Hall();
        panels.panelAbout = Make<PanelAbout>("PanelAbout");
        panels.panelHelp = Make<PanelHelp>("PanelHelp");
        Prefab("Prefab/UI/PanelAbout", panels.panelAbout.gameObject);
        Prefab("Prefab/UI/PanelHelp", panels.panelHelp.gameObject);
        // PanelMore is activated so its badges refresh during the frames below.
        PanelMore more = Active(panels.panelMore);

        Click(buttons.aboutButton.gameObject);
        Click(buttons.helpButton.gameObject);
        Frames(1);
        // A second press of help, a frame later, must not open a second copy. The closes below
        // leave no About or Help object once a frame has passed.
        Click(buttons.helpButton.gameObject);
        Frames(1);
        PanelAbout about = UnityEngine.Object.FindObjectOfType<PanelAbout>();
        Assert.Equal(TextAssetRead.GetStringByKey("About_Version", OSHelper.GetVersionName()), about.version.text);
        Assert.Equal(OSHelper.GetService(), about.service.text);
        Click(about.closeButton);
        Click(PanelHelp.instance.close.gameObject);
        Frames(1);
        Assert.Null(UnityEngine.Object.FindObjectOfType<PanelAbout>());
        Assert.Null(UnityEngine.Object.FindObjectOfType<PanelHelp>());

        // The more menu's badges: today's sign-in and the free draws wait; no mail and no reward yet.
        Frames(15);
        Assert.True(more.signInTips.activeSelf && more.lotteryTip.activeSelf && more.moreTips.activeSelf);
        Assert.False(more.mailTips.activeSelf || more.taskTip.activeSelf);
        MailDataManager.AddMail(new AwardItem(AwardType.Gold, 100), "gift");
        // A second racer counts as an achievement to claim, which lights the task badge.
        UserTaskData.AddRacerNum();   // a second racer: an achievement to claim
        Frames(15);
        Assert.True(more.mailTips.activeSelf && more.taskTip.activeSelf);

        // The top bar: the account's level and name, the VIP badge after a recharge, the current racer's head.
        AccountInfo account = DataManager.GetAccountInfo();
        account.NickName = "Racer7";
        account.level = "4";
        RechargeDiamonds(ShopDataManager.GetDiamondList().First(p => p.number >= VipDataManager.vipList[0].minNum));
        RacerDataManager.AddAndUpdateOwnRacerList(2, 0);
        RacerDataManager.SetCurrentRacer(2);
        Frames(15);
        PanelNavgator bar = panels.panelNavgator;
        // The bar shows the set level and name, VIP level 1 from the recharge, and racer 2's head
        // sprite "Icon_2".
        Assert.Equal(new[] { "4", "Racer7", "1", "Icon_2" }, new[] { bar.levelLabel.text, bar.nickNameLabel.text, bar.vipLabel.text, bar.headPic.spriteName });
        Assert.True(bar.vipSprite.gameObject.activeSelf);

        // A badge whose count drops to none and comes back to the same count shows again.
        TipIcon badge = Make<TipIcon>("TipIcon");
        badge.numberLabel = new GameObject("Number").AddComponent<UILabel>();
        badge.iconSprite = new GameObject("Icon").AddComponent<UISprite>();
        Active(badge);
        // The badge count goes 2, then 0, then back to 2, with a frame after each. It must show
        // again with "2", even though the last count equals the one before the drop.
        foreach (int count in new[] { 2, 0, 2 })
        {
            badge.number = count;
            Frames(1);
        }
        Assert.True(badge.iconSprite.gameObject.activeSelf);
        Assert.Equal("2", badge.numberLabel.text);
    }
}
