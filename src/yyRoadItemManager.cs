/*
 * Places pickups on newly generated road tiles according to a list of fixed config entries. Awake
 * loads those entries together with pickup and buff config, resets each entry and publishes the
 * static instance. GenerateRoadItems is then called once per new tile. Each entry carries its own
 * running nextDistance and count from tile to tile, so spacing continues along the whole road
 * instead of restarting on each tile.
 */
using UnityEngine;

public class yyRoadItemManager : MonoBehaviour {

    public yyFixedConfigItem[] fixedConfigs;

    public Transform[] itemPrefabs;
    public Transform configItemPrefab;

    /// <summary>
    /// 当前实例
    /// </summary>
    public static yyRoadItemManager instance {
        get;
        private set;
    }

    void Awake() {
        yyFixedConfigItem[] fixedItems = RaceDesignTimeConfig.LoadFixedConfigItems();
        if (fixedItems != null) {
            // When loading returns null, the fixedConfigs assigned in the inspector are kept.
            fixedConfigs = fixedItems;
        }

        yyCommPickupItem.ConfigInfo[] pickupConfigInfos = RaceDesignTimeConfig.LoadPropInfos();
        yyCommPickupItem.SetConfigInfos(pickupConfigInfos);

        yyBuffItem[] allBuffItems = RaceDesignTimeConfig.LoadBuffConfigs();
        yyCommPickupItem.AssignBuffItems(allBuffItems);

        InitConfigItems();

        if (instance != null) {
            RaceDebug.LogWarning("yyRoadItemManager Awake() instance != null");
        }
        instance = this;
    }

    void OnDestroy() {
        if (instance != this) {
            RaceDebug.LogWarning("yyRoadItemManager OnDestroy() instance != this");
        }

        if (instance == this) {
            instance = null;
        }
    }

    public void InitConfigItems() {
        foreach (yyFixedConfigItem cfgItem in fixedConfigs) {
            cfgItem.active = true;
            // nextDistance is measured from the start of the road, on the same scale as a tile's
            // startDistanceOfTile.
            cfgItem.nextDistance = cfgItem.startDistance;
            cfgItem.alreadyTimes = 0;
        }

        kkAllocSpecialtSation.Init();
    }

    private int GetChannelIndex(yyFixedConfigItem cfgItem) {
        int weightSum = 0;
        // Exactly five lane weights are read. For example, weights 0,1,2,1,0 sum to 4: r of 0
        // picks lane 1, r of 1–2 picks lane 2, and r of 3 picks lane 3.
        for (int i = 0; i < 5; i++) {
            weightSum += cfgItem.channelWeights[i];
        }

        int r = UnityEngine.Random.Range(0, weightSum);
        int acc = 0;
        for (int i = 0; i < 5; i++) {
            acc += cfgItem.channelWeights[i];
            if (r < acc) {
                return i;
            }
        }

        return UnityEngine.Random.Range(0, 5);
    }

    private void GenerateRoadItems(yyRoadTile roadTile, yyFixedConfigItem cfgItem) {
        if (!cfgItem.active) {
            return;
        }

        while (true) {
            int nextDistance = cfgItem.nextDistance - roadTile.startDistanceOfTile;
            // 300 matches the tile length used by the road manager. The loop stops at the first
            // spawn point outside this tile. For example, on a tile starting at 600, a
            // nextDistance of 750 places an item at local z 150.
            if (nextDistance < 0 || nextDistance >= 300) {
                break;
            }

            // probality is a percentage. With 30, roughly 30% of spawn points get an item, and the
            // point is used up whether or not one spawns.
            if (UnityEngine.Random.Range(0, 100) < cfgItem.probality) {
                // Lane 0–4 becomes −2..2, and multiplying by 5 gives x offsets from −10 to 10.
                int channelId = GetChannelIndex(cfgItem) - 2;
                // An itemId that indexes itemPrefabs uses that prefab directly. Any other id is
                // looked up in the pickup config and spawned from configItemPrefab with that
                // config attached.
                if (cfgItem.itemId >= 0 && cfgItem.itemId < itemPrefabs.Length) {
                    Transform pickupInstance = (Transform)Instantiate(itemPrefabs[cfgItem.itemId]);
                    pickupInstance.parent = roadTile.itemParentTransform;
                    // The instance's own position, unchanged by reparenting, is added on top as an
                    // extra offset.
                    pickupInstance.localPosition = new Vector3(channelId * 5, 0, nextDistance) + pickupInstance.position;
                }
                else {
                    yyCommPickupItem.ConfigInfo info = yyCommPickupItem.FindItemById(cfgItem.itemId);
                    if (info != null && configItemPrefab != null) {
                        Transform pickupInstance = (Transform)Instantiate(configItemPrefab);
                        pickupInstance.parent = roadTile.itemParentTransform;
                        pickupInstance.localPosition = new Vector3(channelId * 5, 0, nextDistance) + pickupInstance.position;
                        yyCommPickupItem pickup = pickupInstance.GetComponent<yyCommPickupItem>();
                        if (pickup != null) {
                            pickup.configInfo = info;
                        }
                    }
                }
            }

            // The upper bound gets +1 because the integer Range excludes its maximum, so both
            // interval ends can occur.
            int disInterval = UnityEngine.Random.Range(cfgItem.minDisInterval, cfgItem.maxDisInterval + 1);
            cfgItem.nextDistance += disInterval;
            cfgItem.alreadyTimes += 1;
            // A needTimes of zero or less means no limit. Otherwise the entry stops after that
            // many spawn points, counting the ones where nothing spawned.
            if (cfgItem.needTimes > 0 && cfgItem.alreadyTimes >= cfgItem.needTimes) {
                cfgItem.active = false;
                break;
            }
        }
    }

    public void GenerateRoadItems(yyRoadTile roadTile) {
        foreach (yyFixedConfigItem cfgItem in fixedConfigs) {
            if (cfgItem.active) {
                GenerateRoadItems(roadTile, cfgItem);
            }
        }
    }
}
