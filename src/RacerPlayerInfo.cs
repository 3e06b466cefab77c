using UnityEngine;

/// <summary>
/// Per-race racer and car stats, with any mystery-box power-up overriding the car, racer or boost.
/// </summary>
public static class RacerPlayerInfo
{
    //静态车手道具信息

    //车手的持续道具信息
    static RacerItem racerItem;
    static CarItem carItem;
    static float bigBoostTimeInit = 15.0f;
    static float magnetTime = 10.0f;
    static float steTime = 5.0f;
    static float startBigBoostTime = 15f;

    public static bool racerAddGas = false;
    public static int[] usePowerNums = new int[15];

    /// <summary>
    /// Gets the die relay time.
    /// </summary>
    /// <value>The die relay time.</value>
    public static float dieRelayTime
    {
        get
        {
            return 15.0f;
        }
    }
    /// <summary>
    /// Gets the time of the shock.
    /// </summary>
    /// <value>The time of the shock.</value>
    public static float shockTime
    {
        get
        {
            return 15.0f;
        }
    }
    /// <summary>
    /// Gets the time of the shoot.
    /// </summary>
    /// <value>The time of the shoot.</value>
    public static float shootTime
    {
        get
        {
            return 15.0f;
        }
    }
    /// <summary>
    /// 初始化静态车手信息
    /// </summary>
    public static void Init()
    {
        racerItem = RacerDataManager.GetCurrentRacer();
        carItem = DataManager.GetUseCarItem();
        racerAddGas = false;
        // A fresh array each race so per-power use counts do not carry over.
        usePowerNums = new int[15];
    }
    /// <summary>
    /// weather有神秘宝箱，车辆发生变化
    /// </summary>
    /// <returns>The use car.</returns>
    public static CarItem GetUseCar()
    {
        carItem = DataManager.GetUseCarItem();
        // A RandomCar mystery box replaces the owned car for the whole race.
        if (PowerUpDataManager.randomPowerUp != null && PowerUpDataManager.randomPowerUp.powerUpInfo.powerType == UserPowerUp.RandomCar)
        {
            carItem = PowerUpDataManager.randomCarItem;
        }
        return carItem;
    }
    /// <summary>
    /// weather有神秘宝箱，开局大加速时间发生变化
    /// </summary>
    /// <returns>The start big boost time.</returns>
    public static float GetStartBigBoostTime()
    {
        if (PowerUpDataManager.randomPowerUp != null && PowerUpDataManager.randomPowerUp.powerUpInfo.powerType == UserPowerUp.BigBoost)
        {
            // The box value overwrites the stored time and stays after the box is gone, until the
            // field is set again.
            startBigBoostTime = (float)PowerUpDataManager.randomPowerUp.powerUpInfo.value;
        }
        return startBigBoostTime;
    }
    /// <summary>
    /// weather有神秘宝箱，车手发生变化
    /// </summary>
    /// <returns>The use racer.</returns>
    public static RacerItem GetUseRacer()
    {
        if (PowerUpDataManager.randomPowerUp != null && PowerUpDataManager.randomPowerUp.powerUpInfo.powerType == UserPowerUp.RandomRacer)
        {
            // Once replaced, racerItem keeps the random racer; Init is what restores the owned
            // one.
            racerItem = PowerUpDataManager.randomRacerItem;
        }
        if (racerItem == null)
        {
            racerItem = RacerDataManager.GetCurrentRacer();
        }
        return racerItem;
    }
    /// <summary>
    /// Determines whether the racer has the magnet skill.
    /// </summary>
    /// <returns><c>true</c> if the racer has the magnet skill; otherwise, <c>false</c>.</returns>
    public static bool HasMagnetSkill()
    {
        GetUseRacer();
        if (racerItem == null)
        {
            return false;
        }

        if (racerItem.RacerPower == UserPowerUp.RacerMagnet)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Determines whether the racer has the add score skill.
    /// </summary>
    /// <returns><c>true</c> if the racer has the add score skill; otherwise, <c>false</c>.</returns>
    public static bool HasAddScoreSkill()
    {
        GetUseRacer();
        // No null check here, unlike HasMagnetSkill, so a missing racer throws.
        if (racerItem.RacerPower == UserPowerUp.RacerAddScore)
        {
            return true;
        }
        return false;
    }

    public static bool AddGasByRacer()
    {
        GetUseRacer();
        // True only until racerAddGas is set, so the racer gas bonus applies once per race.
        if (!racerAddGas && racerItem.RacerPower == UserPowerUp.RacerAddGas)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 车辆信息
    /// </summary>
    /// <returns>The car identifier.</returns>
    public static int GetCarId()
    {
        GetUseCar();
        return carItem.id;
    }
    /// <summary>
    /// Gets the car path.
    /// </summary>
    /// <returns>The car path.</returns>
    public static string GetCarPath()
    {
        GetUseCar();
        return carItem.resInGamePath;		
    }
    /// <summary>
    /// Gets the car mas.
    /// </summary>
    /// <returns>The car mas.</returns>
    public static float GetCarMas()
    {
        GetUseCar();
        return (float)carItem.curWeight.value;
    }
    /// <summary>
    /// Gets the max speed of the car.
    /// </summary>
    /// <returns>The car max speed.</returns>
    public static float GetCarMaxSpeed()
    {
        GetUseCar();
        return (float)carItem.curMaxSpeed.value;
    }
    /// <summary>
    /// Gets the car accel.
    /// </summary>
    /// <returns>The car accel.</returns>
    public static float GetCarAccel()
    {
        GetUseCar();
        return (float)carItem.curAccel.value;
    }
    /// <summary>
    /// Gets the car eco gas.
    /// </summary>
    /// <returns>The car eco gas.</returns>
    public static float GetCarEcoGas()
    {
        float gas = 0;
        gas += (float)GetUseCar().curEcoGas.value;
        if (PowerUpDataManager.randomPowerUp != null && PowerUpDataManager.randomPowerUp.powerUpInfo.powerType == UserPowerUp.GasConsume)
        {
            // A GasConsume box lowers consumption by its rolled percent, e.g. 2.0 with value 10 gives 1.8.
            gas -= gas * (float)PowerUpDataManager.randomPowerUp.powerUpInfo.value / 100;
        }
        return gas;
    }
    /// <summary>
    /// 车手信息
    /// </summary>
    /// <returns>The big boost dex.</returns>
    public static float GetBigBoostDex()
    {
        GetUseRacer();
        return (float)racerItem.addBigBoost;
    }
    /// <summary>
    /// Gets the magnet dex.
    /// </summary>
    /// <returns>The magnet dex.</returns>
    public static float GetMagnetDex()
    {
        GetUseRacer();
        return (float)racerItem.addMagnet;
    }
    /// <summary>
    /// Gets the exp dex.
    /// </summary>
    /// <returns>The exp dex.</returns>
    public static float GetExpDex()
    {
        GetUseRacer();
        // The racer bonus is stored as a fraction, so 0.2 becomes a 1.2 multiplier.
        return (float)racerItem.addExp + 1;
    }
    /// <summary>
    /// Gets the score dex.
    /// </summary>
    /// <returns>The score dex.</returns>
    public static float GetScoreDex()
    {
        GetUseRacer();
        return (float)racerItem.addScore + 1;
    }
    /// <summary>
    /// Gets the shoot dex.
    /// </summary>
    /// <returns>The shoot dex.</returns>
    public static float GetShootDex()
    {
        GetUseRacer();
        return (float)racerItem.addShot + 1;
    }
    /// <summary>
    /// Gets the ste dex.
    /// </summary>
    /// <returns>The ste dex.</returns>
    public static float GetSteDex()
    {
        GetUseRacer();
        // Unlike the exp, score, shoot and shock values, this and the boost and magnet values get
        // no +1 and are added amounts.
        return (float)racerItem.addSte;
    }
    /// <summary>
    /// Gets the shock dex.
    /// </summary>
    /// <returns>The shock dex.</returns>
    public static float GetShockDex()
    {
        GetUseRacer();
        return (float)racerItem.addShock + 1;
    }
    /// <summary>
    /// 判断是否有足够的道具，如果有则消耗
    /// </summary>
    /// <returns><c>true</c>, if enough and sub was ised, <c>false</c> otherwise.</returns>
    /// <param name="powerUp">Power up.</param>
    public static bool IsEnoughAndSub(UserPowerUp powerUp)
    {
        // A BigBoost box grants the boost free, so no stock is used up.
        if (powerUp == UserPowerUp.BigBoost &&
            PowerUpDataManager.randomPowerUp != null &&
            PowerUpDataManager.randomPowerUp.powerUpInfo.powerType == UserPowerUp.BigBoost)
        {
            return true;
        }
        return PowerUpDataManager.IsEnoughAndSub(powerUp);
    }
    /// <summary>
    /// 判断是否有足够的道具
    /// </summary>
    /// <returns><c>true</c>, if enough was ised, <c>false</c> otherwise.</returns>
    /// <param name="powerUp">Power up.</param>
    public static bool IsEnough(UserPowerUp powerUp)
    {
        // Same free BigBoost rule as IsEnoughAndSub, without consuming.
        if (powerUp == UserPowerUp.BigBoost &&
            PowerUpDataManager.randomPowerUp != null &&
            PowerUpDataManager.randomPowerUp.powerUpInfo.powerType == UserPowerUp.BigBoost)
        {
            return true;
        }
        return PowerUpDataManager.IsEnough(powerUp);
    }
}
