/*
 * Tracks the player's power-up stock as counts keyed by enum name and saved as JSON under
 * "userPowerUps". It also tracks one VIP free power-up, whose type, used flag and bought flag live
 * in separate DataStore keys. The counting, checking and spending methods look at the VIP free
 * power-up first and then at the stock, and every spend bumps a per-type use counter. The
 * catalogue is read once from the "PowerUpList" text asset. RandomPowerUp draws from a fixed
 * weighted table and fills in a random value through RandomPowerUpValue. It leaves the result in
 * the static randomPowerUp, randomCarItem and randomRacerItem fields until ClearRandPowerUp.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerUpDataManager
{
  private static Dictionary<string, int> _userPowerUps = null;
  private static List<PowerUpInfo> _powerUpList = null;
  public static RandomPowerUp randomPowerUp;
  public static CarItem randomCarItem;
  public static RacerItem randomRacerItem;
  public static int buyRandomTimes;

  public static Dictionary<string, int> userPowerUps
  {
    get
    {
      // An empty dictionary counts as not loaded, so it is parsed again from DataStore on every
      // access until something is added.
      if (_userPowerUps == null || _userPowerUps.Count <= 0)
        _userPowerUps = JsonHelper.ParseJson<Dictionary<string, int>>(DataStore.GetString("userPowerUps"), true);
      return _userPowerUps;
    }
    set
    {
      _userPowerUps = value;
      SaveUserPowerUps();
    }
  }

  public static UserPowerUp vipFreePowerUp
  {
    get
    {
      // A missing key reads as -1, which is cast straight to UserPowerUp.
      return (UserPowerUp) DataStore.GetInt("vipFreePowerUp", -1);
    }
    set
    {
      DataStore.SetInt("vipFreePowerUp", (int) value);
    }
  }

  public static bool vipPowerUpUse
  {
    get
    {
      return DataStore.GetBool("vipPowerUpUse");
    }
    set
    {
      DataStore.SetBool("vipPowerUpUse", value);
    }
  }

  public static bool vipPowerUpIsBuy
  {
    get
    {
      return DataStore.GetBool("vipPowerUpIsBuy");
    }
    set
    {
      DataStore.SetBool("vipPowerUpIsBuy", value);
    }
  }

  public static void GetVipRandPowerUp(bool force)
  {
    // With no VIP allowance the free power-up is cleared. Otherwise an existing pick is kept
    // unless force is set.
    if (VipDataManager.GetPowerUpNum() <= 0)
    {
      vipFreePowerUp = UserPowerUp.None;
    }
    else
    {
      if (vipFreePowerUp != UserPowerUp.None && !force)
        return;
      vipPowerUpUse = false;
      vipPowerUpIsBuy = false;
      VipDataManager.userVipInfo.Clear();
      VipDataManager.SaveUserVipInfo();
      // Range excludes its upper bound, so the pick is index 1 to Count - 1 and the first
      // catalogue entry is never chosen. A SpeedCard pick recurses to draw again, which repeats
      // the resets above.
      int index = UnityEngine.Random.Range(1, powerUpList.Count);
      if (powerUpList[index].powerType == UserPowerUp.SpeedCard)
        GetVipRandPowerUp(force);
      else
        vipFreePowerUp = powerUpList[index].powerType;
    }
  }

  public static void SaveUserPowerUps()
  {
    DataStore.SetString("userPowerUps", JsonHelper.ToJson(_userPowerUps));
  }

  public static List<PowerUpInfo> powerUpList
  {
    get
    {
      if (_powerUpList == null || _powerUpList.Count <= 0)
        _powerUpList = TextAssetRead.ReadJsonText<List<PowerUpInfo>>("PowerUpList");
      return _powerUpList;
    }
    set
    {
      _powerUpList = value;
    }
  }

  public static int GetUserPowerNum(UserPowerUp type)
  {
    int num = 0;
    // The VIP free power-up adds one when it matches the type, is unused and is marked bought. For
    // example, 3 in stock plus the free one gives 4.
    if (type == vipFreePowerUp && !vipPowerUpUse && 0 <= VipDataManager.GetPowerUpNum() && vipPowerUpIsBuy)
      ++num;
    if (userPowerUps.Count <= 0 || !userPowerUps.ContainsKey(type.ToString()))
      return num;
    return userPowerUps[type.ToString()] + num;
  }

  public static void AddUserPowerNum(UserPowerUp type, int num)
  {
    // Zero or negative amounts are ignored, so this method can't be used to subtract.
    if (num <= 0)
      return;
    if (userPowerUps.ContainsKey(type.ToString()))
      userPowerUps[type.ToString()] += num;
    else
      userPowerUps.Add(type.ToString(), num);
    SaveUserPowerUps();
  }

  public static bool SubUserPowerNum(UserPowerUp type, int num)
  {
    // The VIP free power-up is spent before any stock, and it covers the whole request whatever
    // num is.
    if (type == vipFreePowerUp && !vipPowerUpUse && 0 <= VipDataManager.GetPowerUpNum())
    {
      vipPowerUpUse = true;
      vipPowerUpIsBuy = false;
      VipDataManager.userVipInfo.AddUsePowerUp(1);
      VipDataManager.SaveUserVipInfo();
      AddPowerUpUseTimes(type);
      return true;
    }
    if (!userPowerUps.ContainsKey(type.ToString()))
      return false;
    // Fails without any change when the stock is short, for example 2 held and 3 asked.
    if (userPowerUps[type.ToString()] < num)
      return false;
    userPowerUps[type.ToString()] -= num;
    UserTaskData.AddUsePropNum(num);
    SaveUserPowerUps();
    AddPowerUpUseTimes(type);
    return true;
  }

  public static bool IsEnough(UserPowerUp type, int num)
  {
    if (type == vipFreePowerUp && !vipPowerUpUse && 0 < VipDataManager.GetPowerUpNum())
      return true;
    if (userPowerUps.ContainsKey(type.ToString()))
    {
      if (userPowerUps[type.ToString()] < num)
        return false;
      return true;
    }
    return false;
  }

  public static bool IsEnough(UserPowerUp type)
  {
    if (type == vipFreePowerUp && !vipPowerUpUse && 0 <= VipDataManager.GetPowerUpNum())
      return true;
    if (userPowerUps.ContainsKey(type.ToString()))
    {
      if (userPowerUps[type.ToString()] < 1)
        return false;
      return true;
    }
    return false;
  }

  public static void AddPowerUpUseTimes(UserPowerUp pt)
  {
    // The counter array is indexed by the enum's integer value, so it must reach the highest
    // power-up that is used.
    ++RacerPlayerInfo.usePowerNums[(int) pt];
  }

  public static bool IsEnoughAndSub(UserPowerUp type)
  {
    if (type == vipFreePowerUp && !vipPowerUpUse && 0 <= VipDataManager.GetPowerUpNum())
    {
      vipPowerUpUse = true;
      vipPowerUpIsBuy = false;
      VipDataManager.userVipInfo.AddUsePowerUp(1);
      VipDataManager.SaveUserVipInfo();
      AddPowerUpUseTimes(type);
      return true;
    }
    if (!userPowerUps.ContainsKey(type.ToString()))
      return false;
    if (userPowerUps[type.ToString()] < 1)
      return false;
    // The VIP check above has already failed and nothing has changed since, so this call takes the
    // stock path and spends one.
    SubUserPowerNum(type, 1);
    return true;
  }

  /// <summary>
  /// Returns the catalogue object itself, so changes made to it, such as those in
  /// RandomPowerUpValue, show up in the cached list. Returns null when the type is absent.
  /// </summary>
  public static PowerUpInfo GetPowerInfo(UserPowerUp type)
  {
    foreach (PowerUpInfo powerUp in powerUpList)
    {
      if (powerUp.powerType == type)
        return powerUp;
    }
    return null;
  }

  public static PowerUpInfo GetPowerInfoNew(UserPowerUp type)
  {
    foreach (PowerUpInfo powerUp in powerUpList)
    {
      if (powerUp.powerType == type)
        return powerUp;
    }
    // Falls back to a fresh object so that every random-table entry has an info object to fill in.
    return new PowerUpInfo(type);
  }

  public static List<RandomPowerUp> GetRandPowerUpList()
  {
    // The weights sum to 100, so each weight is a percent: ScoreCard, BigBoost and ExpCard 30
    // each, GasConsume 4, and RandomCar and RandomRacer 3 each.
    return new List<RandomPowerUp>()
    {
      new RandomPowerUp(GetPowerInfoNew(UserPowerUp.ScoreCard), 30),
      new RandomPowerUp(GetPowerInfoNew(UserPowerUp.BigBoost), 30),
      new RandomPowerUp(GetPowerInfoNew(UserPowerUp.GasConsume), 4),
      new RandomPowerUp(GetPowerInfoNew(UserPowerUp.ExpCard), 30),
      new RandomPowerUp(GetPowerInfoNew(UserPowerUp.RandomCar), 3),
      new RandomPowerUp(GetPowerInfoNew(UserPowerUp.RandomRacer), 3)
    };
  }

  public static RandomPowerUp RandomPowerUpValue(RandomPowerUp p)
  {
    // Counts one Random use on every call, before the type-specific branches.
    AddPowerUpUseTimes(UserPowerUp.Random);
    if (p.powerUpInfo.powerType == UserPowerUp.ScoreCard)
    {
      // Integer Range excludes its upper bound, so this yields 5 to 19; the other ranges below
      // work the same way.
      p.powerUpInfo.value = UnityEngine.Random.Range(5, 20);
      p.powerUpInfo.description = TextAssetRead.GetStringByKey("Rand_PowerUp_Desc_01", p.powerUpInfo.value);
    }
    else if (p.powerUpInfo.powerType == UserPowerUp.BigBoost)
    {
      p.powerUpInfo.value = UnityEngine.Random.Range(10, 25);
      p.powerUpInfo.description = TextAssetRead.GetStringByKey("Rand_PowerUp_Desc_02", p.powerUpInfo.value);
    }
    else if (p.powerUpInfo.powerType == UserPowerUp.GasConsume)
    {
      p.powerUpInfo.value = UnityEngine.Random.Range(3, 20);
      p.powerUpInfo.description = TextAssetRead.GetStringByKey("Rand_PowerUp_Desc_03", p.powerUpInfo.value);
    }
    else if (p.powerUpInfo.powerType == UserPowerUp.ExpCard)
    {
      p.powerUpInfo.value = UnityEngine.Random.Range(5, 20);
      p.powerUpInfo.description = TextAssetRead.GetStringByKey("Rand_PowerUp_Desc_04", p.powerUpInfo.value);
    }
    else if (p.powerUpInfo.powerType == UserPowerUp.RandomCar)
    {
      CarItem carItem = CarDataManager.RandomCarItem();
      if (carItem == null)
      {
        p.powerUpInfo.powerType = UserPowerUp.BigBoost;
        p.powerUpInfo.value = UnityEngine.Random.Range(10, 25);
        p.powerUpInfo.description = TextAssetRead.GetStringByKey("Rand_PowerUp_Desc_02", p.powerUpInfo.value);
        return p;
      }
      randomCarItem = CarItem.Clone(carItem);
      string maxLevelText = string.Empty;
      if (randomCarItem.isUnlock)
      {
        // For an unlocked car, the clone's four stat levels are set to the last entry of each
        // level table, and the description gets the MaxLevel text.
        randomCarItem.accelLevel = randomCarItem.acceleration[randomCarItem.acceleration.Length - 1].level;
        randomCarItem.maxSpeedLevel = randomCarItem.maxSpeed[randomCarItem.maxSpeed.Length - 1].level;
        randomCarItem.ecoGasLevel = randomCarItem.economicalGas[randomCarItem.economicalGas.Length - 1].level;
        randomCarItem.weightLevel = randomCarItem.weight[randomCarItem.weight.Length - 1].level;
        maxLevelText = TextAssetRead.GetStringByKey("MaxLevel");
      }
      // RandomCar gets its own use count on top of the Random use counted at the top.
      AddPowerUpUseTimes(UserPowerUp.RandomCar);
      p.powerUpInfo.description = TextAssetRead.GetStringByKey("Rand_PowerUp_Desc_05", randomCarItem.name, maxLevelText);
    }
    else if (p.powerUpInfo.powerType == UserPowerUp.RandomRacer)
    {
      RacerItem racerItem = RacerDataManager.RandomRacerItem();
      string maxLevelText = string.Empty;
      if (racerItem == null)
      {
        // With no racer to give, the prize falls back to a BigBoost of 10 to 24, as for a car.
        p.powerUpInfo.powerType = UserPowerUp.BigBoost;
        p.powerUpInfo.value = UnityEngine.Random.Range(10, 25);
        p.powerUpInfo.description = TextAssetRead.GetStringByKey("Rand_PowerUp_Desc_02", p.powerUpInfo.value);
        return p;
      }
      if (racerItem.isHave)
        maxLevelText = TextAssetRead.GetStringByKey("MaxLevel");
      AddPowerUpUseTimes(UserPowerUp.RandomRacer);
      randomRacerItem = RacerItem.RacerClone(racerItem);
      p.powerUpInfo.description = TextAssetRead.GetStringByKey("Rand_PowerUp_Desc_06", randomRacerItem.name, maxLevelText);
    }
    return p;
  }

  public static RandomPowerUp RandomPowerUp()
  {
    int totalWeight = 0;
    Dictionary<RandomPowerUp, int> weights = new Dictionary<RandomPowerUp, int>();
    List<RandomPowerUp> randPowerUpList = GetRandPowerUpList();
    foreach (RandomPowerUp powerUp in randPowerUpList)
    {
      totalWeight += powerUp.probability;
      weights.Add(powerUp, powerUp.probability);
    }
    // Starts from a BigBoost with weight 30 as the default, which is replaced only when the walk
    // lands on an entry.
    randomPowerUp = new RandomPowerUp(GetPowerInfo(UserPowerUp.BigBoost), 30);
    // The roll here is 1 to 100. If the entries are walked in list order, a roll of 62 leaves 32,
    // then 2, then -2, and lands on GasConsume.
    int roll = UnityEngine.Random.Range(1, totalWeight + 1);
    RandomPowerUp drawn = null;
    foreach (KeyValuePair<RandomPowerUp, int> entry in weights)
    {
      roll -= entry.Value;
      if (roll <= 0)
      {
        drawn = entry.Key;
        break;
      }
    }
    if (drawn != null)
    {
      RaceDebug.Log("RandomPowerUp result is null");
      randomPowerUp = drawn;
    }
    return RandomPowerUpValue(randomPowerUp);
  }

  /// <summary>
  /// Resets all draw results and the buy counter, so the next draw starts fresh.
  /// </summary>
  public static void ClearRandPowerUp()
  {
    randomPowerUp = null;
    randomCarItem = null;
    randomRacerItem = null;
    buyRandomTimes = 0;
  }
}
