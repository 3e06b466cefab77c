/*
 * Tracks active timed power-ups as a list of CurrentPowerUp entries. setPowerUp appends one, and
 * Update advances each costTime by frame time and drops expired entries. hasPowerUp and getPowerUp
 * search by type, returning the first match when duplicates exist. The list is created in Start,
 * so queries before that give false or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUpManager : MonoBehaviour
{
    public static PowerUpManager instance;

    public List<CurrentPowerUp> currentPowers;

    void Awake()
    {
        instance = this;
    }

	void Start ()
    {
        currentPowers = new List<CurrentPowerUp>();
	}
	
	void Update ()
    {
        refreshPowerUp();
	}

    /// <summary>
    /// 判断有没有这种道具
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool hasPowerUp(PowerType type)
    {
        if (currentPowers == null || currentPowers.Count == 0)
        {
            return false;
        }

        foreach (CurrentPowerUp powerUp in currentPowers)
        {
            if (type == powerUp.currentPowerType)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 获得道具
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public CurrentPowerUp getPowerUp(PowerType type)
    {
        if (currentPowers == null || currentPowers.Count == 0)
        {
            return null;
        }

        foreach (CurrentPowerUp powerUp in currentPowers)
        {
            if (type == powerUp.currentPowerType)
            {
                return powerUp;
            }
        }
        return null;
    }

    /// <summary>
    /// 刷新道具状态
    /// </summary>
    public void refreshPowerUp()
    {
        // At most one expired entry is removed per frame. Breaking right after Remove avoids
        // continuing a foreach over a changed list, and later entries skip their increment that
        // frame.
        foreach (CurrentPowerUp powerUp in currentPowers)
        {
            // A 10 s entry is dropped on the first frame after costTime reaches 10.
            if (powerUp.costTime >= powerUp.durationTime)
            {
                currentPowers.Remove(powerUp);
                break;
            }
            powerUp.costTime += Time.deltaTime;
        }
    }

    public void generatePowerUp()
    {
        CurrentPowerUp powerUp = new CurrentPowerUp(PowerType.Magnet, 10f, 0f);
        currentPowers.Add(powerUp);
    }

    public void setPowerUp(PowerType type, float durationTime)
    {
        currentPowers.Add(new CurrentPowerUp(type, durationTime, 0));
    }
}

public class CurrentPowerUp
{
    public PowerType currentPowerType;

    public float durationTime;

    public float costTime;

    public CurrentPowerUp(PowerType currentPowerType, float durationTime, float costTime)
    {
        this.currentPowerType = currentPowerType;
        this.costTime = costTime;
        this.durationTime = durationTime;
    }


    /// <summary>
    /// Seconds remaining; this reaches 0, or slightly below, by the frame the entry is removed.
    /// </summary>
    public float leftTime
    {
        get
        {
            return durationTime - costTime;
        }
    }
}
