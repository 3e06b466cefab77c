/*
 * Drives the garage hall's panels end to end: each test builds the hall and the panel prefabs it
 * needs, clicks buttons, runs frames, and checks balances and saved state. Hall assembles an
 * inactive UI root, lets the caller put prefab panels into GaragePanels' fields, then activates
 * the root and runs one frame, so components wake with their fields set. Prefab builds a panel
 * inactive, fills it (often through Parts, which gives each empty widget or object field a blank
 * child), and registers it as an asset the game clones. Most tests then Relaunch and boot again to
 * check what was saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The garage's prefab panels: daily sign-in (J14), tasks and achievements (J15), racers (J18), service and player info (J24).</summary>
public class GaragePanelTests : GameTest
{
    /// <summary>
    /// Set by Hall from the bar and navigator it builds; the tests click their buttons to open
    /// panels.
    /// </summary>
    GarageButtons buttons;
    PanelNavgator navigator;

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    static T Child<T>(GameObject parent, string name) where T : Component { return Child(parent, name).AddComponent<T>(); }

    /// <summary>Gives each NGUI widget, button and plain object field left empty a blank child, as the prefab's parts.</summary>
    static T Parts<T>(T owner) where T : Component
    {
        // DeclaredOnly: only fields declared on T itself are filled, not fields it inherits.
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            // Fields the caller has already assigned are kept, so build steps set special parts (a
            // grid, a shared row prefab) before calling Parts.
            if (f.GetValue(owner) != null) continue;
            // Besides GameObject fields, only component types from the same assembly as UILabel
            // get a child; any other field type stays null.
            if (f.FieldType == typeof(GameObject)) f.SetValue(owner, Child(owner.gameObject, f.Name));
            else if (f.FieldType.Assembly == typeof(UILabel).Assembly && typeof(Component).IsAssignableFrom(f.FieldType))
                f.SetValue(owner, Child(owner.gameObject, f.Name).AddComponent(f.FieldType));
        }
        return owner;
    }

    /// <summary>A prefab: built out of the scene with its fields set, then kept as an asset that the game clones.</summary>
    static T Prefab<T>(string name, Action<T> build) where T : Component
    {
        var go = new GameObject(name);
        // Inactive while build runs, so the components' Awake does not fire before their fields
        // are filled.
        go.SetActive(false);
        T main = go.AddComponent<T>();
        build(main);
        // Registered under Prefab/Test/ plus the name; GameTest.Prefab takes it out of the scene
        // and reactivates it so that its clones wake.
        Prefab("Prefab/Test/" + name, go);
        return main;
    }

    /// <summary>The boot scene, then the hall: GaragePanels with AutoDialogManager, the buttons bar, the navigator.</summary>
    void Hall(Action<GaragePanels> prefabs = null)
    {
        // The boot object is created before the UI root is activated, so InitAll is in place when
        // the hall's components wake.
        Boot();
        var root = new GameObject("UIRoot");
        // Kept inactive until the end so no component wakes while fields and prefabs are still
        // being assigned.
        root.SetActive(false);
        GaragePanels panels = Child<GaragePanels>(root, "Hub");
        panels.gameObject.AddComponent<AutoDialogManager>();
        panels.uiRoot = root;
        panels.panelShop = Child<PanelShop>(root, "PanelShop");
        // Shop and toast are switched off on their own objects so they stay hidden once the root
        // turns on.
        panels.panelShop.gameObject.SetActive(false);
        panels.toastMessage = Parts(Child<ToastMessage>(root, "Toast"));
        panels.toastMessage.gameObject.SetActive(false);
        buttons = Parts(Child<GarageButtons>(Child(root, "Bar"), "Buttons"));
        var nav = Child(root, "PanelNavgator");
        nav.AddComponent<TweenPosition>();
        navigator = Parts(nav.AddComponent<PanelNavgator>());
        // Parts ran just above, so the three currency labels already exist to receive TweenScale.
        foreach (UILabel label in new[] { navigator.goldNumberLabel, navigator.diamondNumberLabel, navigator.gasLabel })
            label.gameObject.AddComponent<TweenScale>();
        // The caller's callback registers panel prefabs into GaragePanels' fields while the root
        // is still inactive.
        if (prefabs != null) prefabs(panels);
        root.SetActive(true);
        // One frame so Start and the first updates run before the test acts.
        Frames(1);
    }

    /// <summary>
    /// Read through DataManager on each use rather than held, so comparisons after Relaunch see
    /// what DataManager then returns.
    /// </summary>
    static UserData User { get { return DataManager.getUserData(); } }

    [Fact]
    public void TodaysSignInGrantsItsAwardOnceAndSavesTheDayCount()
    {
        Hall(p =>
        {
            // The day tile prefab is built first because the sign-in grid's perfab field points at
            // it.
            GameObject day = Prefab<SignInGridItem>("SignInGridItem", item => Parts(item)).gameObject;
            p.panelSignIn = Prefab<PanelSignIn>("PanelSignIn", panel =>
            {
                panel.signInGrid = Child<SignInGrid>(panel.gameObject, "Grid");
                panel.signInGrid.gameObject.AddComponent<UIGrid>();
                panel.signInGrid.perfab = day;
                Parts(panel);
            });
        });
        // The login's month from the server: day n gives 10n gold, and every earlier day of this month is signed.
        int today = DateTime.Now.Day;
        // Example: on the 15th, signInDays is 14 and the award list holds 10, 20, ..., 310, so
        // signing today should add 150 gold; 31 awards cover any month.
        var month = new SignInDataItem { signInDays = today - 1, signInLast = int.Parse(DateHelper.getCurrentDateStr()) - 1, constNum = 10, constTyp = AwardType.Diamond,
            signAward = new List<AwardItem>(), signOtherItem = new List<SignInOtherItem>() };
        for (int n = 1; n <= 31; n++) month.signAward.Add(new AwardItem(AwardType.Gold, 10 * n));
        SignInDataManager.SetSignInList(month);
        int gold = User.GoldNumber, diamonds = User.DiamondNumber;

        Click(buttons.signInButton.gameObject);
        Frames(1);
        PanelSignIn signIn = PanelSignIn.instance;
        // One grid tile per day of the current month, whatever the award list's length.
        Assert.Equal(DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month), signIn.signGridItemList.Count);
        Click(signIn.signButton);
        Assert.Equal(gold + 10 * today, User.GoldNumber);
        Assert.Equal(today, SignInDataManager.signInDays);

        // A second click on the same day grants nothing, neither gold nor diamonds.
        Click(signIn.signButton);
        Assert.Equal(gold + 10 * today, User.GoldNumber);
        Assert.Equal(diamonds, User.DiamondNumber);

        Relaunch();
        // Only Boot, no hall: the reloaded managers alone must show the saved day count and state.
        Boot();
        Assert.Equal(today, SignInDataManager.signInDays);
        Assert.Equal(1, SignInDataManager.signInIState);
        Assert.Equal(gold + 10 * today, User.GoldNumber);
    }

    /// <summary>The task panel prefab: the daily list, and the achievements (PanelAch) as its second page.</summary>
    static void TaskPanel(GaragePanels p)
    {
        // One row prefab serves both the daily list and the achievement page.
        GameObject row = Prefab<TaskGridItem>("TaskGridItem", item =>
        {
            item.gameObject.AddComponent<TweenPosition>();
            Parts(item);
        }).gameObject;
        p.panelTask = Prefab<PanelTask>("PanelTask", panel =>
        {
            panel.taskGridItem = row;
            panel.taskListView = Child(panel.gameObject, "TaskList");
            // PanelTask's grid sits on a child of its list object, while PanelAch's grid is on the
            // list object itself.
            Child<UIGrid>(panel.taskListView, "Grid");
            panel.panelAch = Child<PanelAch>(panel.gameObject, "PanelAch");
            panel.panelAch.gameObject.SetActive(false);
            panel.panelAch.taskGridItem = row;
            panel.panelAch.taskListView = Child(panel.panelAch.gameObject, "AchList");
            panel.panelAch.taskListView.AddComponent<UIGrid>();
            Parts(panel.panelAch);
            Parts(panel);
        });
    }

    static int Have(AwardType type)
    {
        // Any award type other than Gold or Gas is read as diamonds.
        return type == AwardType.Gold ? User.GoldNumber : type == AwardType.Gas ? User.gasNumber : User.DiamondNumber;
    }

    [Fact]
    public void ACompletedTaskGrantsItsRewardOnceAndAnUnfinishedOneNothing()
    {
        Hall(TaskPanel);   // the hall's login rolls today's tasks
        // The test needs a play or master task in today's roll; First throws if there is none.
        TaskItem done = TaskDataManager.taskList.First(t => t.type == TaskItem.TaskType.playGame || t.type == TaskItem.TaskType.gameMaster);
        for (int i = 0; i < done.baseNum; i++) UserTaskData.AddPlayGameDay();   // races finished today
        UserTaskData.AddRacerNum();   // a racer bought: two racers, an achievement

        Click(buttons.taskButton.gameObject);
        Frames(1);
        TaskGridItem[] rows = PanelTask.instance.taskListView.GetComponentsInChildren<TaskGridItem>();
        int gold = User.GoldNumber, diamonds = User.DiamondNumber, gas = User.gasNumber;
        // A row still UnGet must grant nothing when clicked; all three balances are compared at
        // once.
        Click(rows.First(r => r.taskItem.state == TaskItem.TaskState.UnGet).getButton);
        Assert.Equal(new[] { gold, diamonds, gas }, new[] { User.GoldNumber, User.DiamondNumber, User.gasNumber });

        int before = Have(done.award.type);
        Click(rows.Single(r => r.taskItem == done).getButton);
        Assert.Equal(before + done.award.number, Have(done.award.type));
        // Thirty frames, one second at the default delta, let the claimed row leave the list.
        Frames(30);
        Assert.DoesNotContain(PanelTask.instance.taskListView.GetComponentsInChildren<TaskGridItem>(), r => r.taskItem == done);

        Click(PanelTask.instance.achTabButton);
        Frames(1);
        // The award is checked against diamonds only, so the racerNum achievement is expected to
        // pay diamonds.
        TaskGridItem ach = PanelAch.instance.taskListView.GetComponentsInChildren<TaskGridItem>().Single(r => r.taskItem.type == TaskItem.TaskType.racerNum);
        diamonds = User.DiamondNumber;
        Click(ach.getButton);
        Assert.Equal(diamonds + ach.taskItem.award.number, User.DiamondNumber);
        Frames(30);
        ach = PanelAch.instance.taskListView.GetComponentsInChildren<TaskGridItem>().Single(r => r.taskItem.type == TaskItem.TaskType.racerNum);
        // After its claim the achievement row stays, with its button hidden.
        Assert.False(ach.getButton.activeSelf);
        int granted = User.DiamondNumber;

        Relaunch();
        Hall(TaskPanel);
        // The claimed daily task is gone after relaunch, and the diamond balance equals the one
        // right after the claim, so nothing was paid twice.
        Assert.DoesNotContain(TaskDataManager.taskList, t => t.id == done.id);
        AchDataManager.CheckTask();
        Assert.Equal(TaskItem.TaskState.Received, AchDataManager.achList.Single(t => t.type == TaskItem.TaskType.racerNum).state);
        Assert.Equal(granted, User.DiamondNumber);
        Assert.Equal(1, UserTaskData.GetAchNum());

        // The next day's login: the day's counters start again, the lifetime ones stay, and ten tasks are rolled
        // afresh from the task table.
        DataStore.SetString("TOTAL_DAY", "0");
        Relaunch();
        Hall(TaskPanel);
        Assert.Equal(0, UserTaskData.GetPlayGameDay());
        // The lifetime count keeps the baseNum races of the first launch, while the day's count
        // was reset.
        Assert.Equal(done.baseNum, UserTaskData.GetGameTimes());
        List<TaskItem> table = TextAssetRead.ReadJsonText<List<TaskItem>>("Task");
        Assert.Equal(10, TaskDataManager.taskList.Select(t => t.id).Distinct().Count());
        Assert.All(TaskDataManager.taskList, t =>
        {
            TaskItem row = table.Single(r => r.id == t.id);
            // Example: a table row with baseNum 5, randMin 1 and randMax 4 allows a rolled baseNum
            // from 5 to 15.
            Assert.InRange(t.baseNum, row.baseNum * row.randMin, row.baseNum * (row.randMax - 1));
        });
    }

    [Fact]
    public void SelectingARacerMakesItCurrentAndUpgradingRaisesItsLevelForItsPriceUpToItsMaximum()
    {
        Hall(p =>
        {
            GameObject tile = Prefab<RacerGridItem>("RacerGridItem", item => Parts(item)).gameObject;
            p.panelRacer = Prefab<PanelRacer>("PanelRacer", panel =>
            {
                panel.racerGridItem = tile;
                panel.racerGrid = Child(panel.gameObject, "Grid");
                panel.racerGrid.AddComponent<UIGrid>();
                Parts(panel);
            });
        });
        // The test relies on this racer's price and maxLevel from the loaded racer table.
        RacerItem racer = RacerDataManager.getRacerById(3);
        RacerDataManager.AddAndUpdateOwnRacerList(racer.id, racer.maxLevel - 1);   // bought and raised before
        // Tops the balance up by exactly the upgrade price, so the player can afford one step.
        DataManager.AddDiamond(racer.price.number, true);
        int diamonds = User.DiamondNumber;

        Click(buttons.driverButton.gameObject);
        Frames(1);
        PanelRacer panelRacer = UnityEngine.Object.FindObjectOfType<PanelRacer>();
        // Looked up again by racer id on each call, so the tile found is whichever one the grid
        // holds then.
        Func<RacerGridItem> tile = () => panelRacer.racerGrid.GetComponentsInChildren<RacerGridItem>().Single(t => t.racerItem.id == racer.id);
        Click(tile().choicedBtn.gameObject);
        Assert.Equal(racer.id, RacerDataManager.GetCurrentRacer().id);

        Click(tile().upDateButton.gameObject);
        Click(panelRacer.updateSureButton);
        Assert.Equal(racer.maxLevel, racer.level);
        // Example: with maxLevel 5 and price 200, the racer goes from level 4 to 5 and the balance
        // from D to D - 200.
        Assert.Equal(diamonds - racer.price.number, User.DiamondNumber);

        Frames(1);
        Click(tile().upDateButton.gameObject);   // at its maximum
        // At the maximum the upgrade dialog does not open, and level and balance stay as they
        // were.
        Assert.False(panelRacer.updatePanel.activeSelf);
        Assert.Equal(racer.maxLevel, racer.level);
        Assert.Equal(diamonds - racer.price.number, User.DiamondNumber);

        Relaunch();
        Boot();
        // racer is the object from before Relaunch; its id and maxLevel are compared with the
        // reloaded manager's data.
        Assert.Equal(racer.id, RacerDataManager.GetCurrentRacer().id);
        Assert.Equal(racer.maxLevel, RacerDataManager.getRacerById(racer.id).level);
    }

    [Fact]
    public void ServiceAndPlayerInfoOpenFromTheirButtonsAndShowThePlayersData()
    {
        Hall(p =>
        {
            p.panelService = Prefab<PanelService>("PanelService", panel => Parts(panel));
            p.panelPlayerInfo = Prefab<PanelPlayerInfo>("PanelPlayerInfo", panel => Parts(panel));
        });
        AccountInfo account = DataManager.GetAccountInfo();   // as the login stores it
        account.UserId = "100001";
        account.NickName = "Racer100001";
        account.level = "3";
        // Written back with SetAccountInfo, so the player-info panel shows these values.
        DataManager.SetAccountInfo(account, true);

        // Both panels are opened before the frame runs.
        Click(buttons.serviceButton.gameObject);
        Click(navigator.userInfoBtn);
        Frames(1);
        PanelService service = UnityEngine.Object.FindObjectOfType<PanelService>();
        PanelPlayerInfo info = UnityEngine.Object.FindObjectOfType<PanelPlayerInfo>();
        // The service label must show OSHelper.GetService()'s text exactly.
        Assert.Equal(OSHelper.GetService(), service.serviceLabel.text);
        Assert.Equal("Racer100001", info.nickNameLabel.text);
        Assert.Equal("3", info.levelLabel.text);
        Assert.Equal("100001", info.userIdLabel.text);
        Assert.Equal("新手车手", info.titleLabel.text);   // UserTitle_1

        Click(service.closeButton);
        Click(info.closeButton);
        // A frame after the close clicks, neither panel can be found in the scene.
        Frames(1);
        Assert.Null(UnityEngine.Object.FindObjectOfType<PanelService>());
        Assert.Null(UnityEngine.Object.FindObjectOfType<PanelPlayerInfo>());
    }
}
