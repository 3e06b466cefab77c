/*
 * Holds a weighted list of NPC vehicle prefabs, filled from design-time config in Awake, and
 * returns one chosen at random in proportion to its weight. A static instance property is set in
 * Awake and cleared in OnDestroy by the same component.
 */
using System;
using UnityEngine;
/// <summary>
/// 随机生成一个Instantiate类
/// </summary>
public class yyRandomInstantiate : MonoBehaviour{

    [Serializable]
    public struct ItemWithWeight {
        public GameObject prefab;
        public int weight;
        public string name;
        public int score;
        public float mass;
    }
    public ItemWithWeight[] items;

     /// <summary>
    /// 当前实例
    /// </summary>
    public static yyRandomInstantiate instance {
        get;
        private set;
    }




    void OnDestroy() {
        if (instance != this) {
            RaceDebug.LogWarning("Warning: yyRoadTileAllocator OnDestroy() instance != this");
        }

        if (instance == this) {
            instance = null;
        }
    }
    /// <summary>
    /// NPC改为产生车辆对应的预知体，而不是顺序遍历
    /// 计算加权思路：
    /// 设置各种车辆的权重weight(越大越可能被随机到)；
    /// 在0到权重总和之间取随机数，依次累加各车辆权重，
    /// 第一个累加值大于随机数的车辆即被选中，选中该车辆后产生对应的预知体
    /// </summary>
    private int GetNpcIndex(){

        int weightSum = 0;
        for (int i = 0; i < items.Length; i++) {
            weightSum += items[i].weight;
        }
        // For example, weights 1, 3, 0 give a sum of 4, so r is in 0..3. An r of 0 picks item 0, r
        // of 1–3 picks item 1, and the zero-weight item is never chosen.
        int r = UnityEngine.Random.Range(0, weightSum);
        int acc = 0;
        for (int i = 0; i < items.Length; i++) {
            acc += items[i].weight;
            if (r < acc) {
                return i;
            }
        }

        // This line is reached when no running sum exceeds r, for example when every weight is
        // zero (r is then 0). In that case the pick is uniform.
        return UnityEngine.Random.Range(0, items.Length);

    }

   

    //按权重分配一个NPC预知体
     public GameObject AllocNPC(){
        int index = GetNpcIndex();
        index = Mathf.Clamp(index, 0, items.Length-1);
        // A null prefab is only logged and is still returned to the caller.
        if (items[index].prefab == null) {
            RaceDebug.Log("NPCVehiclePrefab is null");
           
        }
        return items[index].prefab;
     }   

	void Awake() {

        RaceDesignTimeConfig.LoadNormalNpcPrefabsConfig(this);

        if (instance != null) {
            RaceDebug.LogWarning("Warning: yyRoadTileAllocator Awake() instance != null");
        }
        instance = this;


	}
}
