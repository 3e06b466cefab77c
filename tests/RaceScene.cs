using System;
using UnityEngine;

/// <summary>
/// The race level for the race tests, built as its scene and prefabs hold it: the data booted first unless a race
/// before it did (the boot scene's object stays through level loads), then the race objects under one root that is built inactive,
/// given its inspector fields and then activated, so that every Awake finds what it reads. Art is blank
/// GameObjects; prefabs sit under an inactive holder, as assets do. The debug switches of DebugIni.txt are set
/// to "no random traffic or pickups" unless asked: the tests place their own cars and items where the road generators would.
/// </summary>
sealed class RaceScene
{
    public readonly GameObject root;
    public readonly GameObject prefabs;
    public readonly yyPlayerVehicle player;
    public readonly GameObject npcPrefab;
    public readonly GameObject coinPrefab;
    public readonly GameObject boxPrefab;
    public readonly GameObject stationPrefab;
    public readonly GameObject bandRowPrefab;
    public readonly InGamePanels panels;
    public readonly PanelInGame inGame;
    public readonly InGameButtons buttons;
    public readonly PanelPause pause;
    public readonly PanelAddGas addGas;
    public readonly PanelEndNormal endNormal;
    public readonly PanelLevelUp levelUp;
    public readonly MessageBox messageBox;

    /// <param name="spawning">leave the road generators' traffic and pickups on, as the game runs them</param>
    public RaceScene(bool spawning = false)
    {
        if (UnityEngine.Object.FindObjectOfType<InitAll>() == null)
            GameTest.Boot();

        // The project's layer matrix: pickups and stations (Default) meet only the player's pickup box.
        Physics.IgnoreLayerCollision(0, LayerConstants.LayerId_NpcCar);
        Physics.IgnoreLayerCollision(0, LayerConstants.LayerId_UserCarColl);
        Physics.IgnoreLayerCollision(0, LayerConstants.LayerId_UserCarThrill);

        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        root = new GameObject("Race");
        root.SetActive(false);

        Child(root, "Configs").AddComponent<yyConfigs>();
        GameObject curves = Child(root, "Curves");
        // x is % of the top speed: the car speeds up below 110 % and slows down past it.
        Child(curves, "AccelCurve_1").AddComponent<SpeedUpCfg>().speedUpCurve =
            new AnimationCurve(new Keyframe(0, 60), new Keyframe(110, 0), new Keyframe(150, -60));
        Child(curves, "WindDragCurve_1").AddComponent<SpeedUpCfg>().speedUpCurve =
            new AnimationCurve(new Keyframe(0, 10), new Keyframe(95, 0));
        curves.AddComponent<yyCurveManager>();
        Child(root, "Buffs").AddComponent<yyBuffManager>();

        // The car: the vehicle prefab carries the three boxes the player code looks up.
        GameObject carRes = Child(prefabs, "CarRes");
        GameObject colliders = Child(carRes, "Colliders");
        Box(Child(colliders, "UserCarColl"), new Vector3(2, 1.5f, 4), new Vector3(0, 0.75f, 0));
        Box(Child(colliders, "UserCarPick"), new Vector3(3, 2, 5), new Vector3(0, 1, 0));
        Box(Child(colliders, "UserCarThrill"), new Vector3(8.5f, 1.5f, 4), new Vector3(0, 0.75f, 0));
        GameObject playerObject = Child(root, "Player");
        playerObject.AddComponent<Rigidbody>().isKinematic = true;
        Animated(playerObject, "JumpShake", "Landing", "CollsionShake");
        player = playerObject.AddComponent<yyPlayerVehicle>();
        player.vehicleResPrefab = carRes;

        // Road: one blank road tile prefab and the three tunnel parts, the item prefabs and the gas station.
        GameObject road = Child(root, "Road");
        yyRoadTileAllocator allocator = road.AddComponent<yyRoadTileAllocator>();
        allocator.roadPrefabs = new[] { Child(prefabs, "RoadTile01").transform };
        allocator.tunnelFirst = Child(prefabs, "TunnelFirst").transform;
        allocator.tunnelMid = Child(prefabs, "TunnelMid").transform;
        allocator.tunnelEnd = Child(prefabs, "TunnelEnd").transform;
        coinPrefab = Child(prefabs, "GoldCoin");
        Box(coinPrefab, Vector3.one, new Vector3(0, 0.5f, 0));
        coinPrefab.AddComponent<yyGoldCoin>();
        boxPrefab = Child(prefabs, "RandomBox");
        Box(boxPrefab, new Vector3(2, 2, 2), new Vector3(0, 1, 0));
        boxPrefab.AddComponent<yyRandomBoxItem>().buffs = new yyBuffItem();
        // A row of speed-up bands (FixedConfigItem item 2), each band raising the speed by a fifth;
        // the PropInfo items (ids 100 on) take the config pickup.
        GameObject band = Child(prefabs, "SpeedUpBand");
        Box(band, new Vector3(3, 1, 2), new Vector3(0, 0.5f, 0));
        band.AddComponent<yySpeedUpBand>().buffsOnPickup =
            new[] { new yyBuffItem { buffType = EBuffType.BT_SpeedPrecent, value = 20, baseTime = 0.5f } };
        bandRowPrefab = Child(prefabs, "SpeedUpBandRow");
        bandRowPrefab.AddComponent<yySpeedUpBandRow>().speedUpBandPrefab = band;
        GameObject prop = Child(prefabs, "CommPickup");
        Box(prop, Vector3.one, Vector3.zero);
        prop.AddComponent<yyCommPickupItem>();
        yyRoadItemManager items = road.AddComponent<yyRoadItemManager>();
        items.itemPrefabs = new[] { coinPrefab.transform, boxPrefab.transform, bandRowPrefab.transform };
        items.configItemPrefab = prop.transform;
        stationPrefab = Child(prefabs, "GasStation");
        Box(stationPrefab, new Vector3(30, 6, 2), new Vector3(0, 3, 0));
        stationPrefab.AddComponent<yyGasStation>();
        road.AddComponent<yyRoadManager>().gasStationPrefab = stationPrefab.transform;

        // Traffic: an NPC car whose mesh prefab is named after a NormalNpcPrefabsConfig row.
        GameObject npcMesh = Child(prefabs, "NpcCar01");
        GameObject npcColl = Child(npcMesh, "NpcCarColl");
        npcColl.layer = LayerConstants.LayerId_NpcCar;
        Box(npcColl, new Vector3(2, 1.5f, 4), new Vector3(0, 0.75f, 0));
        Child(root, "NpcPrefabs").AddComponent<yyRandomInstantiate>().items =
            new[] { new yyRandomInstantiate.ItemWithWeight { prefab = npcMesh, weight = 1 } };
        GameObject explosion = Child(prefabs, "Explosion");
        npcPrefab = NpcVehicle<yyNPCVehicle>(prefabs, "NpcVehicle", explosion);
        yyNPCManager npcs = Child(root, "Npcs").AddComponent<yyNPCManager>();
        npcs.npcVehiclePrefab = npcPrefab;
        // Every 40th car swerves into the player's lane; every 30th drops a coin that flies ahead (the code knows it by name).
        npcs.npcTurnVehiclePrefab = NpcVehicle<kkTurnNPCVehicle>(prefabs, "TurnNpcVehicle", explosion);
        npcs.npcCoinVehiclePrefab = NpcVehicle<kkCoinNPCVehicle>(prefabs, "CoinNpcVehicle", explosion);
        GameObject followCoin = Child(prefabs, "FollowCoin");
        Box(followCoin, Vector3.one, new Vector3(0, 0.5f, 0));
        Animated(followCoin, "CoinBounce");
        followCoin.AddComponent<kkFollowCoin>();
        npcs.npcCoinVehiclePrefab.GetComponent<kkCoinNPCVehicle>().coinPrefabPoint = followCoin;

        Child(root, "Thrill").AddComponent<yyThrillHandler>().comboEffectPrefabs = new[] { Child(prefabs, "Combo") };
        GameObject flow = Child(root, "Flow");
        flow.AddComponent<yyGameUIAdapter>();
        flow.AddComponent<IGEventAdapter>();
        // The keyboard input, whose Awake clears the steering a previous race left; the panel's buttons are read after it.
        flow.AddComponent<SimpleRaceInput>();

        // UI: the buttons first (the pause and end panels hook their buttons to InGameButtons in Awake).
        GameObject ui = Child(root, "UI Root");
        GameObject buttonsObject = Child(ui, "Buttons");
        buttons = buttonsObject.AddComponent<InGameButtons>();
        buttons.pauseButton = Widget<UIButton>(buttonsObject, "PauseButton");

        GameObject ready = Child(prefabs, "PanelReady");
        ready.AddComponent<PanelReady>().sprite = ready.AddComponent<UISprite>();
        GameObject inGameObject = Child(ui, "PanelInGame");
        inGame = inGameObject.AddComponent<PanelInGame>();
        inGame.panelReady = ready.GetComponent<PanelReady>();
        inGame.leftButton = Widget<UIButton>(inGameObject, "Left");
        inGame.rightButton = Widget<UIButton>(inGameObject, "Right");
        inGame.jumpButton = Widget<UIButton>(inGameObject, "Jump");
        inGame.pauseButton = buttons.pauseButton;
        inGame.goldLabel = Widget<UILabel>(inGameObject, "Gold");
        inGame.scoreLabel = Widget<UILabel>(inGameObject, "Score");
        inGame.speedLabel = Widget<UILabel>(inGameObject, "Speed");
        inGame.cameraLabel = Widget<UILabel>(inGameObject, "Camera");
        inGame.debugLabel = Widget<UILabel>(inGameObject, "Debug");
        inGame.gasStationNumber = Widget<UILabel>(inGameObject, "Station");
        inGame.nextGasStationSlider = Widget<UISlider>(inGameObject, "NextStation");
        inGame.carSlider = Widget<UISlider>(inGameObject, "Car");
        inGame.currentGasSlider = Widget<UISlider>(inGameObject, "Gas");

        GameObject pauseObject = Child(ui, "PanelPause");
        pauseObject.SetActive(false);
        pause = pauseObject.AddComponent<PanelPause>();
        pause.rePlayButton = Child(pauseObject, "RePlay");
        pause.backHallButton = Child(pauseObject, "BackHall");

        GameObject addGasObject = Child(ui, "PanelAddGas");
        addGasObject.SetActive(false);
        addGas = addGasObject.AddComponent<PanelAddGas>();
        addGas.waitSlider = Widget<UISlider>(addGasObject, "Wait");
        addGas.addGasButton = Widget<UIButton>(addGasObject, "AddGas");
        addGas.costIcon = Widget<UISprite>(addGasObject, "CostIcon");
        addGas.costBtnIcon = Widget<UISprite>(addGasObject, "CostBtnIcon");
        addGas.costNumber = Widget<UILabel>(addGasObject, "Cost");
        addGas.curNumber = Widget<UILabel>(addGasObject, "Current");

        GameObject endObject = Child(ui, "PanelEndNormal");
        endObject.SetActive(false);
        endNormal = endObject.AddComponent<PanelEndNormal>();
        endNormal.scoreLabel = Widget<UILabel>(endObject, "Score");
        endNormal.goldLabel = Widget<UILabel>(endObject, "Gold");
        endNormal.scoreAddLabel = Widget<UILabel>(endObject, "ScoreAdd");
        endNormal.levelSlider = Widget<UISlider>(endObject, "Level");
        endNormal.curLevel = Widget<UILabel>(endObject, "CurLevel");
        endNormal.returnHallBtn = Child(endObject, "ReturnHall");
        endNormal.rePlayBtn = Child(endObject, "RePlay");
        endNormal.shareBtn = Child(endObject, "Share");
        endNormal.garageBtn = Child(endObject, "Garage");

        // The results animation on the end panel, and the level-up panel listing the new level's awards as cards.
        GameObject levelUpBar = Child(endObject, "LevelUpBar");
        levelUpBar.SetActive(false);
        endObject.AddComponent<NormalEndEffect>().levelUpBar = levelUpBar;
        GameObject levelUpObject = Child(ui, "PanelLevelUp");
        levelUpObject.SetActive(false);
        levelUp = levelUpObject.AddComponent<PanelLevelUp>();
        levelUp.awardGrid = Child(levelUpObject, "Grid");
        levelUp.sureBtn = Child(levelUpObject, "Sure");
        GameObject card = Child(prefabs, "AwardCard");
        card.AddComponent<UISprite>();
        LotteryGridItem cardItem = card.AddComponent<LotteryGridItem>();
        cardItem.number = Widget<UILabel>(card, "Number");
        cardItem.name = Widget<UILabel>(card, "Name");
        cardItem.icon = Widget<UISprite>(card, "Icon");
        cardItem.open = Widget<UISprite>(card, "Open");
        cardItem.effect = Child(card, "Effect");
        levelUp.awardPerfab = card;

        GameObject boxObject = Child(ui, "MessageBox");
        boxObject.SetActive(false);
        messageBox = boxObject.AddComponent<MessageBox>();
        messageBox.contentLabel = Widget<UILabel>(boxObject, "Content");
        messageBox.okButton = Widget<UIButton>(boxObject, "Ok");
        messageBox.cancelButton = Widget<UIButton>(boxObject, "Cancel");
        messageBox.closeButton = Widget<UIButton>(boxObject, "Close");
        messageBox.okLabel = Widget<UILabel>(boxObject, "OkLabel");
        messageBox.cancelLabel = Widget<UILabel>(boxObject, "CancelLabel");

        panels = ui.AddComponent<InGamePanels>();
        panels.panelInGame = inGame;
        panels.panelPause = pause;
        panels.panelAddGas = addGas;
        panels.panelEndNormal = endNormal;
        panels.panelLevelUp = levelUp;
        panels.messageBox = messageBox;

        root.SetActive(true);
        yyDebugConfig.noNpc = !spawning;
        yyDebugConfig.noPickup = !spawning;
        yyDebugConfig.noMoreNpc = !spawning;
    }

    public Vector3 PlayerPosition => player.mTransform.localPosition;

    /// <summary>Runs frames until the condition holds (checked after each frame); false if it never did.</summary>
    public static bool RunUntil(Func<bool> condition, int maxFrames)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            UnityHost.RunFrames(1);
            if (condition()) return true;
        }
        return false;
    }

    /// <summary>Runs the 3-2-1 countdown until the car is let go.</summary>
    public void RunCountdown()
    {
        if (!RunUntil(() => player.StartAccel && PanelReady.instance == null, 200))
            throw new InvalidOperationException("the countdown never ended");
    }

    /// <summary>An item prefab placed on the road tile at that distance ahead, as yyRoadItemManager places them.</summary>
    public GameObject PlaceItem(GameObject prefab, float x, float z)
    {
        yyRoadTile tile = yyRoadManager.instance.GetRoadTileByZ(z);
        Transform item = (Transform)UnityEngine.Object.Instantiate(prefab.transform);
        item.parent = tile.itemParentTransform;
        item.localPosition = new Vector3(x, 0, z - tile.mTransform.localPosition.z);
        return item.gameObject;
    }

    /// <summary>An NPC car placed in the traffic at that distance ahead, as yyNPCManager places them.</summary>
    public yyNPCVehicle PlaceNpc(float x, float z)
    {
        GameObject npc = (GameObject)UnityEngine.Object.Instantiate(npcPrefab);
        npc.transform.parent = yyNPCManager.instance.transform;
        npc.transform.localPosition = new Vector3(x, 0, z);
        npc.SetActive(true);
        return npc.GetComponent<yyNPCVehicle>();
    }

    /// <summary>An NPC vehicle prefab: the body, the destroy clips its wrecks play, the explosion of a boost.</summary>
    static GameObject NpcVehicle<T>(GameObject prefabs, string name, GameObject explosion) where T : yyNPCVehicle
    {
        GameObject vehicle = Child(prefabs, name);
        vehicle.AddComponent<Rigidbody>().isKinematic = true;
        Animated(vehicle, "CollsionShake", "DestroyLeft0", "DestroyRight", "DestroyLeft_01", "DestroyRight_01",
            "DestroyLeft_02", "DestroyRight_02", "DestroyWLeft", "DestroyWRight", "DestroyGunLeft", "DestroyGunRight");
        vehicle.AddComponent<T>().explosionPrefab = explosion;
        return vehicle;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    static T Widget<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    static void Box(GameObject go, Vector3 size, Vector3 center)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        box.isTrigger = true;
    }

    /// <summary>The "Mesh/MeshWithAnim" child with the legacy Animation and the clips the code plays by name.</summary>
    static void Animated(GameObject vehicle, params string[] clips)
    {
        Animation animation = Child(Child(vehicle, "Mesh"), "MeshWithAnim").AddComponent<Animation>();
        foreach (string clip in clips)
            animation.AddClip(new AnimationClip(), clip);
    }
}
