/*
 * Paces NPC car spawns by lastNpcCarDistance, which this class only resets to 0 after a spawn; the
 * next spawn waits until it grows past a threshold. Normally the threshold is re-rolled between 50
 * and 80 on every step, and one car spawns at z 300. During BigBoost the threshold is 20, and
 * waves spawn at z 200, sized by the boost's remaining time.
 */
using UnityEngine;

public class NpcCarManager : MonoBehaviour {
    public static NpcCarManager instance;

    private InfiniteObjectGenerator infiniteObjectGenerator;
    private PowerUpManager powerUpManager;

    private bool powerDestory;

    /// <summary>
    /// 最近的npc车距离
    /// </summary>
    public float lastNpcCarDistance;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        infiniteObjectGenerator = InfiniteObjectGenerator.instance;
        powerUpManager = PowerUpManager.instance;
    }

    void FixedUpdate()
    {
        if (powerUpManager.hasPowerUp(PowerType.BigBoost))
        {
            spawnNpcForChock();
        }
        else if (powerDestory)
        {
            // The first step after a boost whose last second set this flag only clears it and
            // skips spawning.
            powerDestory = false;
            return;
        }
        else
        {
            if (lastNpcCarDistance < Random.Range(50f, 80f))
            {
                return;
            }
            lastNpcCarDistance = 0;
            infiniteObjectGenerator.npcAppearPercent = 60;
            infiniteObjectGenerator.spawnNpcCarObject(new Vector3(0, 0, 300));
        }

    }

    private void spawnNpcForChock()
    {
        if (lastNpcCarDistance < 20)
        {
            return;
        }
        Vector3 position = new Vector3(0, 0, 200);
        // Each band of leftTime has its branch: 3–5 s, 1–3 s, over 5 s, and the last second,
        // which flags powerDestory.
        if (3 <= powerUpManager.getPowerUp(PowerType.BigBoost).leftTime && powerUpManager.getPowerUp(PowerType.BigBoost).leftTime < 5)
        {
            infiniteObjectGenerator.npcAppearPercent = 80;
            // Random.Range with int bounds excludes the top: 0–2 here, 0–1 below and 0–5 for the
            // longest band.
            infiniteObjectGenerator.spawnNpcCarObjectForShock(Random.Range(0, 3), position);
        }
        else if (1 < powerUpManager.getPowerUp(PowerType.BigBoost).leftTime && powerUpManager.getPowerUp(PowerType.BigBoost).leftTime < 3)
        {
            infiniteObjectGenerator.npcAppearPercent = 70;
            infiniteObjectGenerator.spawnNpcCarObjectForShock(Random.Range(0, 2), position);
        }
        else if (powerUpManager.getPowerUp(PowerType.BigBoost).leftTime > 5)
        {
            infiniteObjectGenerator.npcAppearPercent = 90;
            infiniteObjectGenerator.spawnNpcCarObjectForShock(Random.Range(0, 6), position);
        }
        else if (powerUpManager.getPowerUp(PowerType.BigBoost).leftTime <= 1)
        {
            powerDestory = true;
        }
        // Runs after any band, including a leftTime of exactly 5, which matches none.
        lastNpcCarDistance = 0;
    }
}
