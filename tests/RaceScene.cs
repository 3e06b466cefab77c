using System;
using UnityEngine;

/// <summary>
/// The race level for the race tests, built as its scene and prefabs hold it: the data booted first (the boot scene's
/// object, which stays through level loads), then the race objects under one root that is built inactive,
/// given its inspector fields and then activated, so that every Awake finds what it reads. Art is blank
/// GameObjects; prefabs sit under an inactive holder, as assets do. The debug switches of DebugIni.txt are set
/// to "no random traffic or pickups": the tests place their own cars and items where the road generators would.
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
    public readonly InGamePanels panels;
    public readonly PanelInGame inGame;
    public readonly InGameButtons buttons;
    public readonly PanelPause pause;
    public readonly PanelAddGas addGas;
    public readonly PanelEndNormal endNormal;
    public readonly MessageBox messageBox;

    public RaceScene()
    {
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

        // Road: one blank tile prefab for roads and tunnels, the item prefabs and the gas station.
        GameObject road = Child(root, "Road");
        Transform tile = Child(prefabs, "RoadTile01").transform;
        yyRoadTileAllocator allocator = road.AddComponent<yyRoadTileAllocator>();
        allocator.roadPrefabs = new[] { tile };
        allocator.tunnelFirst = allocator.tunnelMid = allocator.tunnelEnd = tile;
        coinPrefab = Child(prefabs, "GoldCoin");
        Box(coinPrefab, Vector3.one, new Vector3(0, 0.5f, 0));
        coinPrefab.AddComponent<yyGoldCoin>();
        boxPrefab = Child(prefabs, "RandomBox");
        Box(boxPrefab, new Vector3(2, 2, 2), new Vector3(0, 1, 0));
        boxPrefab.AddComponent<yyRandomBoxItem>().buffs = new yyBuffItem();
        road.AddComponent<yyRoadItemManager>().itemPrefabs = new[] { coinPrefab.transform, boxPrefab.transform };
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
        npcPrefab = Child(prefabs, "NpcVehicle");
        npcPrefab.AddComponent<Rigidbody>().isKinematic = true;
        Animated(npcPrefab, "CollsionShake", "DestroyLeft0", "DestroyRight");
        npcPrefab.AddComponent<yyNPCVehicle>().explosionPrefab = Child(prefabs, "Explosion");
        Child(root, "Npcs").AddComponent<yyNPCManager>().npcVehiclePrefab = npcPrefab;

        Child(root, "Thrill").AddComponent<yyThrillHandler>().comboEffectPrefabs = new[] { Child(prefabs, "Combo") };
        GameObject flow = Child(root, "Flow");
        flow.AddComponent<yyGameUIAdapter>();
        flow.AddComponent<IGEventAdapter>();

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
        panels.messageBox = messageBox;

        root.SetActive(true);
        yyDebugConfig.noNpc = true;
        yyDebugConfig.noPickup = true;
        yyDebugConfig.noMoreNpc = true;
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
