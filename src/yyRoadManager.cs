/*
 * Keeps a chain of three road tiles ahead of the player and moves the world instead of the player.
 * Each frame, the player's forward z is subtracted from every tile, the player and the NPCs, so
 * the player stays near the origin. Tiles left behind are destroyed, and new 300-unit tiles are
 * appended, each tagged with a stage and index and filled with a road piece, a gas station,
 * pickups and NPCs. The next-tile counters carry over between frames, and UpdateUIInfo reports the
 * stage and progress of the tile under the origin.
 */
using UnityEngine;

/// <summary>
/// 道路管理器, 负责创建/管理/销毁所有的道路块
/// </summary>
public class yyRoadManager : MonoBehaviour {

    /// <summary>
    /// 加油站Prefab
    /// </summary>
    public Transform gasStationPrefab;

    /// <summary>
    /// 静态实例
    /// </summary>
    public static yyRoadManager instance {
        get;
        private set;
    }

    /// <summary>
    /// 这个道路管理器的Transfrom
    /// </summary>
    private Transform mTransform;

    /// <summary>
    /// 目前跑的时间
    /// </summary>
    private float time;

    /// <summary>
    /// 摄像机的scene object，全局变换根对象，用于摄像机随主角车辆回收功能
    /// </summary>
    private Transform cameraRoot;

    /// <summary>
    /// 当前赛道阶段, 0表示第一阶段, 1表示第二阶段, ... 4表示第五阶段(共5个阶段)
    /// </summary>
    public int stage {
        get;
        private set;
    }

    private BetterList<yyRoadTile> roadTileList = new BetterList<yyRoadTile>();
	/// <summary>
	/// This accumulates total distance travelled by summing each frame's forward offset before it
	/// is removed.
	/// </summary>
	public double meterAge;

    void Awake() {
        mTransform = transform;
        if (instance != null) {
            RaceDebug.LogWarning("Warning: yyRoadManager Awake() instance != null");
        }
        instance = this;

        // cameraRoot is read only here and stays null if there is no main camera at Awake.
        if (Camera.main) {
            cameraRoot = Camera.main.transform.root;
        }
    }

    void OnDestroy() {
        if (instance != this) {
            RaceDebug.LogWarning("Warning: yyRoadManager OnDestroy() instance != this");
        }

        if (instance == this) {
            instance = null;
        }
    }

    void Start() {
        // Destroys any children already under this object so generation starts from an empty road
        // at stage 0.
        ClearRoadTiles();
        GenerateTiles();
    }

    void Update() {
        TranslateAllObjects();
        RemoveNeedlessTiles();
        // The order matters. Shifting first lets the removal step see tiles that just moved
        // behind, and generating afterwards restores three tiles in the same frame.
        GenerateTiles();

        UpdateUIInfo();
        // This line requires a yyBuffManager instance in the scene. While the big boost is active,
        // more NPCs are requested every frame.
        if (yyBuffManager.instance.ExistsBuffOfType(EBuffType.BT_InBIgBoostState) && yyNPCManager.instance)
        {
            yyNPCManager.instance.AddMoreNPCVehicles();
        }
    }

    private int nextTileStage = 0;
    private int nextTileIndex = 0;
    private int nextTileStartDistance = 0;
    private void ClearRoadTiles() {
        for (int i = mTransform.childCount - 1; i >= 0; i--) {
            Transform t = mTransform.GetChild(i);
            NGUITools.Destroy(t.gameObject);
        }

        roadTileList.Clear();
        nextTileStage = 0;
        nextTileIndex = 0;
        nextTileStartDistance = 0;
    }


    private void TranslateAllObjects() {
        yyPlayerVehicle playerVehicle = yyPlayerVehicle.instance;
        if (playerVehicle == null) {
            return;
        }
        // For example, if the player moved to z 12 this frame, everything shifts by −12, the
        // player returns to z 0 and meterAge grows by 12.
        Vector3 translate = new Vector3(0, 0, -playerVehicle.mTransform.localPosition.z);

		meterAge +=  playerVehicle.mTransform.localPosition.z;
        foreach(yyRoadTile roadTile in roadTileList) {
            roadTile.mTransform.localPosition += translate;
        }

        playerVehicle.mTransform.localPosition += translate;

        if (yyNPCManager.instance) {
            yyNPCManager.instance.TranslateAllNpcVehicles(translate);
        }

        if (cameraRoot) {
        }
    }

    private void RemoveNeedlessTiles() {
        for (int i = roadTileList.size - 1; i >= 0; i--) {
            yyRoadTile roadTile = roadTileList[i];
            // A tile at −350 has its far end 300 further on, at −50, so it is removed only once it
            // lies wholly behind the player.
            if (roadTile.mTransform.localPosition.z < -350f) {
                roadTileList.RemoveAt(i);

                NGUITools.Destroy(roadTile.gameObject);
            }
        }
    }

    private void GenerateTiles() {
        // With the first tile at −50, three tiles cover z −50 to 850.
        int needCount = 3 - roadTileList.size;    //减少为3，减小开销
        if (needCount <= 0) {
            return;
        }

        float z = -50f;
        if (roadTileList.size > 0) {
            // New tiles are placed 300 after the last one so the chain stays contiguous, which
            // GetRoadTileByZ relies on.
            z = roadTileList[roadTileList.size - 1].mTransform.localPosition.z + 300f;
        }

        for (int i = 0; i < needCount; i++) {
            GameObject tileObj = new GameObject("RoadTile");
            yyRoadTile roadTile = tileObj.AddComponent<yyRoadTile>();
            roadTile.Init();
            Transform tileTransform = roadTile.mTransform;
            tileTransform.parent = mTransform;
            tileTransform.localPosition = new Vector3(0, 0, z);
            z += 300f;

            roadTile.stage = nextTileStage;
            roadTile.tileIndexInStage = nextTileIndex;
            // Stage n has 4 + n tiles. Stage 0 has 4 and stage 1 has 5, so stage 2 starts at the
            // tenth tile, at distance 2700.
            roadTile.tileCountOfStage = 4 + nextTileStage;
            roadTile.startDistanceOfTile = nextTileStartDistance;
            nextTileStartDistance += 300;

            nextTileIndex++;    //遍历步骤
            if (nextTileIndex >= roadTile.tileCountOfStage) {
                nextTileStage++;
                nextTileIndex = 0;
            }

            // yyRoadTileAllocator.instance must already exist when Start runs the first
            // generation.
            Transform t = yyRoadTileAllocator.instance.AllocRoadTile();
            t.parent = roadTile.roadParentTransform;
            t.localPosition = Vector3.zero;

            roadTileList.Add(roadTile);

            t.gameObject.SetActive(true);

            GenerateGasStation(roadTile.roadParentTransform, roadTile);

            if (yyRoadItemManager.instance != null && !yyDebugConfig.noPickup) {
                yyRoadItemManager.instance.GenerateRoadItems(roadTile);
            }

            if (yyNPCManager.instance && !yyDebugConfig.noNpc) {
                yyNPCManager.instance.GenerateNpcVehicles(roadTile);
            }
        }
    }

    private void GenerateGasStation(Transform parent, yyRoadTile tile) {
        // A gas station goes on the first tile of every stage except stage 0, marking where each
        // new stage begins.
        if (tile.stage <= 0) {
            return;
        }

        if (tile.tileIndexInStage != 0) {
            return;
        }

        if (gasStationPrefab == null) {
            return;
        }

        Transform gasStation = (Transform)Instantiate(gasStationPrefab);
        gasStation.parent = parent;
        gasStation.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 通过给定的世界Z坐标，返回该点的RoadTile（米）
    /// </summary>
    /// <param name="z"></param>
    /// <returns></returns>
    public yyRoadTile GetRoadTileByZ(float z) {
        if (roadTileList == null) {
            return null;
        }

        if (roadTileList.size <= 0) {
            return null;
        }

        yyRoadTile tileFirst = roadTileList[0];
        var deltaZ = z - tileFirst.mTransform.position.z;// 计算世界坐标距离与相对坐标均无影响
        // For example, with the first tile at world z −50, z 0 gives index 0 and z 260 gives index
        // 1. Truncation toward zero also maps points up to 300 before the first tile to index 0.
        int index = (int)(deltaZ / 300f);

        if (index >= 0 && index < roadTileList.size) {
            return roadTileList[index];
        }

        return null;
    }

    /// <summary>
    /// 每帧更新一些UI上需要显示的信息
    /// </summary>
    private void UpdateUIInfo() {
        yyRoadTile tile0 = GetRoadTileByZ(0);
        if (tile0) {
            // The stage number is shown to the player counting from 1.
            NormalRaceInfo.gasStationNumber = tile0.stage + 1;
            if (tile0.tileCountOfStage > 0) {
                // tileIndexInStage × 300 is how far into the stage this tile starts, and
                // subtracting its z adds how far the origin is into the tile. For example, in a
                // 5-tile stage with index 2 and the tile at z −100, the result is (600 + 100) /
                // 1500 ≈ 0.47.
                NormalRaceInfo.nextGasStationDistance = (tile0.tileIndexInStage * 300f - tile0.mTransform.position.z) /
                    (tile0.tileCountOfStage * 300f); // 归一化0.0～1.0之间
            }
            else {
                NormalRaceInfo.nextGasStationDistance = 0f;
            }
        }
    }

    void OnGUI_111() {
        Rect r = new Rect(0, 100, 200, 50);
        GUI.Label(r, string.Format("gasStationNumber: {0}", NormalRaceInfo.gasStationNumber));
        r.y += 50;
        GUI.Label(r, string.Format("currentGas: {0}", NormalRaceInfo.currentGas));
        r.y += 50;
        GUI.Label(r, string.Format("nextGasStationDistance: {0}", NormalRaceInfo.nextGasStationDistance));

    }

}
