using UnityEngine;

/// <summary>
/// Road and traffic generator of the older race. The road has five lanes, -2..2, roadWdith
/// apart and centred on this object; traffic is spawned ahead of it.
/// </summary>
public class InfiniteObjectGenerator : MonoBehaviour
{
    public static InfiniteObjectGenerator instance;

    public float roadWdith = 5f;

    /// <summary>
    /// Chance in percent that a spawn call really places a car.
    /// </summary>
    [HideInInspector]
    public int npcAppearPercent = 100;

    public GameObject npcCarPrefab;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// World position of the centre of lane laneIdx.
    /// </summary>
    public Vector3 GetPoint(int laneIdx)
    {
        return transform.position + new Vector3(laneIdx * roadWdith, 0, 0);
    }

    /// <summary>
    /// With npcAppearPercent chance, places one car in a random lane, offset by position.
    /// </summary>
    public void spawnNpcCarObject(Vector3 position)
    {
        if (Random.Range(0, 100) >= npcAppearPercent)
        {
            return;
        }
        SpawnNpcCar(Random.Range(-2, 3), position);
    }

    /// <summary>
    /// Places up to count cars side by side in different random lanes, each with npcAppearPercent
    /// chance, offset by position.
    /// </summary>
    public void spawnNpcCarObjectForShock(int count, Vector3 position)
    {
        int[] lanes = { -2, -1, 0, 1, 2 };
        for (int i = 0; i < count && i < lanes.Length; ++i)
        {
            int j = Random.Range(i, lanes.Length);
            int lane = lanes[j];
            lanes[j] = lanes[i];
            lanes[i] = lane;
            if (Random.Range(0, 100) < npcAppearPercent)
            {
                SpawnNpcCar(lane, position);
            }
        }
    }

    private void SpawnNpcCar(int laneIdx, Vector3 position)
    {
        if (npcCarPrefab == null)
        {
            return;
        }
        GameObject go = Instantiate(npcCarPrefab) as GameObject;
        NpcCarObject npc = go.GetComponent<NpcCarObject>();
        npc.setParent(transform);
        npc.getTransform().position = GetPoint(laneIdx) + position;
        npc.init();
        npc.activate();
    }
}
