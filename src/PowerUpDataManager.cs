using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the player's power-up counts keyed by the enum name, the daily VIP free power-up, and the
/// current random power-up prize.
/// </summary>
public class PowerUpDataManager
{
  private static Dictionary<string, int> _userPowerUps = (Dictionary<string, int>) null;
  private static List<PowerUpInfo> _powerUpList = (List<PowerUpInfo>) null;
  public static RandomPowerUp randomPowerUp;
  public static CarItem randomCarItem;
  public static RacerItem randomRacerItem;
  public static int buyRandomTimes;

  public static Dictionary<string, int> userPowerUps
  {
    get
    {
      // An empty dictionary also triggers a reload from storage, not only a null one.
      if (PowerUpDataManager._userPowerUps == null || PowerUpDataManager._userPowerUps.Count <= 0)
        PowerUpDataManager._userPowerUps = JsonHelper.ParseJson<Dictionary<string, int>>(DataStore.GetString("userPowerUps"), true);
      return PowerUpDataManager._userPowerUps;
    }
    set
    {
      PowerUpDataManager._userPowerUps = value;
      PowerUpDataManager.SaveUserPowerUps();
    }
  }

  /// <summary>
  /// Stored as an int, with -1 when nothing has been saved yet.
  /// </summary>
  public static UserPowerUp vipFreePowerUp
  {
    get
    {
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

  /// <summary>
  /// Clears the VIP free power-up when the VIP level gives none; otherwise picks a new one unless
  /// one is set already, or force is true.
  /// </summary>
  public static void GetVipRandPowerUp(bool force)
  {
    if (VipDataManager.GetPowerUpNum() <= 0)
    {
      PowerUpDataManager.vipFreePowerUp = UserPowerUp.None;
    }
    else
    {
      if (PowerUpDataManager.vipFreePowerUp != UserPowerUp.None && !force)
        return;
      PowerUpDataManager.vipPowerUpUse = false;
      PowerUpDataManager.vipPowerUpIsBuy = false;
      VipDataManager.userVipInfo.Clear();
      VipDataManager.SaveUserVipInfo();
      // Range with ints excludes the upper bound and starts at 1, so the first entry of
      // powerUpList is never picked.
      int index = UnityEngine.Random.Range(1, PowerUpDataManager.powerUpList.Count);
      // SpeedCard is not allowed as the free item, so it draws again by recursion.
      if (PowerUpDataManager.powerUpList[index].powerType == UserPowerUp.SpeedCard)
        PowerUpDataManager.GetVipRandPowerUp(force);
      else
        PowerUpDataManager.vipFreePowerUp = PowerUpDataManager.powerUpList[index].powerType;
    }
  }

  public static void SaveUserPowerUps()
  {
    DataStore.SetString("userPowerUps", JsonHelper.ToJson(PowerUpDataManager._userPowerUps));
  }

  public static List<PowerUpInfo> powerUpList
  {
    get
    {
      if (PowerUpDataManager._powerUpList == null || PowerUpDataManager._powerUpList.Count <= 0)
        PowerUpDataManager._powerUpList = TextAssetRead.ReadJsonText<List<PowerUpInfo>>("PowerUpList");
      return PowerUpDataManager._powerUpList;
    }
    set
    {
      PowerUpDataManager._powerUpList = value;
    }
  }

  /// <summary>
  /// The unused VIP free item adds one to the count only while vipPowerUpIsBuy is also set.
  /// </summary>
  public static int GetUserPowerNum(UserPowerUp type)
  {
    int num = 0;
    if (type == PowerUpDataManager.vipFreePowerUp && !PowerUpDataManager.vipPowerUpUse && 0 <= VipDataManager.GetPowerUpNum() && PowerUpDataManager.vipPowerUpIsBuy)
      ++num;
    // The key is the enum name via ToString, so renaming an enum member orphans saved counts.
    if (PowerUpDataManager.userPowerUps.Count <= 0 || !PowerUpDataManager.userPowerUps.ContainsKey(type.ToString()))
      return num;
    return PowerUpDataManager.userPowerUps[type.ToString()] + num;
  }

  public static void AddUserPowerNum(UserPowerUp type, int num)
  {
    // Zero or negative amounts are ignored; taking away goes through SubUserPowerNum.
    if (num <= 0)
      return;
    if (PowerUpDataManager.userPowerUps.ContainsKey(type.ToString()))
      PowerUpDataManager.userPowerUps[type.ToString()] += num;
    else
      PowerUpDataManager.userPowerUps.Add(type.ToString(), num);
    PowerUpDataManager.SaveUserPowerUps();
  }

  public static bool SubUserPowerNum(UserPowerUp type, int num)
  {
    // The VIP free item is spent first, and then num is not taken from the stock at all.
    if (type == PowerUpDataManager.vipFreePowerUp && !PowerUpDataManager.vipPowerUpUse && 0 <= VipDataManager.GetPowerUpNum())
    {
      PowerUpDataManager.vipPowerUpUse = true;
      PowerUpDataManager.vipPowerUpIsBuy = false;
      VipDataManager.userVipInfo.AddUsePowerUp(1);
      VipDataManager.SaveUserVipInfo();
      PowerUpDataManager.AddPowerUpUseTimes(type);
      return true;
    }
    if (!PowerUpDataManager.userPowerUps.ContainsKey(type.ToString()))
      return false;
    if (PowerUpDataManager.userPowerUps[type.ToString()] < num)
      return false;
    PowerUpDataManager.userPowerUps[type.ToString()] -= num;
    UserTaskData.AddUsePropNum(num);
    PowerUpDataManager.SaveUserPowerUps();
    PowerUpDataManager.AddPowerUpUseTimes(type);
    return true;
  }

  public static bool IsEnough(UserPowerUp type, int num)
  {
    // This overload needs a VIP count above zero, while the one-argument overload and the spend
    // paths accept zero.
    if (type == PowerUpDataManager.vipFreePowerUp && !PowerUpDataManager.vipPowerUpUse && 0 < VipDataManager.GetPowerUpNum())
      return true;
    if (PowerUpDataManager.userPowerUps.ContainsKey(type.ToString()))
    {
      if (PowerUpDataManager.userPowerUps[type.ToString()] < num)
        return false;
      return true;
    }
    return false;
  }

  public static bool IsEnough(UserPowerUp type)
  {
    if (type == PowerUpDataManager.vipFreePowerUp && !PowerUpDataManager.vipPowerUpUse && 0 <= VipDataManager.GetPowerUpNum())
      return true;
    if (PowerUpDataManager.userPowerUps.ContainsKey(type.ToString()))
    {
      if (PowerUpDataManager.userPowerUps[type.ToString()] < 1)
        return false;
      return true;
    }
    return false;
  }

  /// <summary>
  /// Indexes usePowerNums by the enum value, so that array must be at least as long as the highest
  /// UserPowerUp value used.
  /// </summary>
  public static void AddPowerUpUseTimes(UserPowerUp pt)
  {
    ++RacerPlayerInfo.usePowerNums[(int) pt];
  }

  /// <summary>
  /// After the VIP check it goes through SubUserPowerNum, which checks the VIP item again but takes
  /// from the stock here because the first check already failed.
  /// </summary>
  public static bool IsEnoughAndSub(UserPowerUp type)
  {
    if (type == PowerUpDataManager.vipFreePowerUp && !PowerUpDataManager.vipPowerUpUse && 0 <= VipDataManager.GetPowerUpNum())
    {
      PowerUpDataManager.vipPowerUpUse = true;
      PowerUpDataManager.vipPowerUpIsBuy = false;
      VipDataManager.userVipInfo.AddUsePowerUp(1);
      VipDataManager.SaveUserVipInfo();
      PowerUpDataManager.AddPowerUpUseTimes(type);
      return true;
    }
    if (!PowerUpDataManager.userPowerUps.ContainsKey(type.ToString()))
      return false;
    if (PowerUpDataManager.userPowerUps[type.ToString()] < 1)
      return false;
    PowerUpDataManager.SubUserPowerNum(type, 1);
    return true;
  }

  public static PowerUpInfo GetPowerInfo(UserPowerUp type)
  {
    foreach (PowerUpInfo powerUp in PowerUpDataManager.powerUpList)
    {
      if (powerUp.powerType == type)
        return powerUp;
    }
    return (PowerUpInfo) null;
  }

  /// <summary>
  /// Unlike GetPowerInfo, never returns null: a type missing from the list gets a new PowerUpInfo.
  /// </summary>
  public static PowerUpInfo GetPowerInfoNew(UserPowerUp type)
  {
    foreach (PowerUpInfo powerUp in PowerUpDataManager.powerUpList)
    {
      if (powerUp.powerType == type)
        return powerUp;
    }
    return new PowerUpInfo(type);
  }

  /// <summary>
  /// Weights total 100: score, boost and exp cards 30 each, gas 4, random car and racer 3 each.
  /// </summary>
  public static List<RandomPowerUp> GetRandPowerUpList()
  {
    return new List<RandomPowerUp>()
    {
      new RandomPowerUp(PowerUpDataManager.GetPowerInfoNew(UserPowerUp.ScoreCard), 30),
      new RandomPowerUp(PowerUpDataManager.GetPowerInfoNew(UserPowerUp.BigBoost), 30),
      new RandomPowerUp(PowerUpDataManager.GetPowerInfoNew(UserPowerUp.GasConsume), 4),
      new RandomPowerUp(PowerUpDataManager.GetPowerInfoNew(UserPowerUp.ExpCard), 30),
      new RandomPowerUp(PowerUpDataManager.GetPowerInfoNew(UserPowerUp.RandomCar), 3),
      new RandomPowerUp(PowerUpDataManager.GetPowerInfoNew(UserPowerUp.RandomRacer), 3)
    };
  }

  /// <summary>
  /// Rolls the strength of the drawn prize and its text; Range is max-exclusive, so ScoreCard gets
  /// 5 to 19.
  /// </summary>
  public static RandomPowerUp RandomPowerUpValue(RandomPowerUp p)
  {
    PowerUpDataManager.AddPowerUpUseTimes(UserPowerUp.Random);
    if (p.powerUpInfo.powerType == UserPowerUp.ScoreCard)
    {
      p.powerUpInfo.value = UnityEngine.Random.Range(5, 20);
      p.powerUpInfo.description = TextAssetRead.GetStringByKey("Rand_PowerUp_Desc_01", (object) p.powerUpInfo.value);
    }
    else if (p.powerUpInfo.powerType == UserPowerUp.BigBoost)
    {
      p.powerUpInfo.value = UnityEngine.Random.Range(10, 25);
      p.powerUpInfo.description = TextAssetRead.GetStringByKey("Rand_PowerUp_Desc_02", (object) p.powerUpInfo.value);
    }
    else if (p.powerUpInfo.powerType == UserPowerUp.GasConsume)
    {
      p.powerUpInfo.value = UnityEngine.Random.Range(3, 20);
      p.powerUpInfo.description = TextAssetRead.GetStringByKey("Rand_PowerUp_Desc_03", (object) p.powerUpInfo.value);
    }
    else if (p.powerUpInfo.powerType == UserPowerUp.ExpCard)
    {
      p.powerUpInfo.value = UnityEngine.Random.Range(5, 20);
      p.powerUpInfo.description = TextAssetRead.GetStringByKey("Rand_PowerUp_Desc_04", (object) p.powerUpInfo.value);
    }
    else if (p.powerUpInfo.powerType == UserPowerUp.RandomCar)
    {
      CarItem carItem = CarDataManager.RandomCarItem();
      // With no car to give, the prize falls back to a BigBoost of 10 to 24.
      if (carItem == null)
      {
        p.powerUpInfo.powerType = UserPowerUp.BigBoost;
        p.powerUpInfo.value = UnityEngine.Random.Range(10, 25);
        p.powerUpInfo.description = TextAssetRead.GetStringByKey("Rand_PowerUp_Desc_02", (object) p.powerUpInfo.value);
        return p;
      }
      PowerUpDataManager.randomCarItem = CarItem.Clone(carItem);
      string str = string.Empty;
      // A car the player already has is given with every stat at its last level.
      if (PowerUpDataManager.randomCarItem.isUnlock)
      {
        PowerUpDataManager.randomCarItem.accelLevel = PowerUpDataManager.randomCarItem.acceleration[PowerUpDataManager.randomCarItem.acceleration.Length - 1].level;
        PowerUpDataManager.randomCarItem.maxSpeedLevel = PowerUpDataManager.randomCarItem.maxSpeed[PowerUpDataManager.randomCarItem.maxSpeed.Length - 1].level;
        PowerUpDataManager.randomCarItem.ecoGasLevel = PowerUpDataManager.randomCarItem.economicalGas[PowerUpDataManager.randomCarItem.economicalGas.Length - 1].level;
        PowerUpDataManager.randomCarItem.weightLevel = PowerUpDataManager.randomCarItem.weight[PowerUpDataManager.randomCarItem.weight.Length - 1].level;
        str = TextAssetRead.GetStringByKey("MaxLevel");
      }
      PowerUpDataManager.AddPowerUpUseTimes(UserPowerUp.RandomCar);
      p.powerUpInfo.description = TextAssetRead.GetStringByKey("Rand_PowerUp_Desc_05", (object) PowerUpDataManager.randomCarItem.name, (object) str);
    }
    else if (p.powerUpInfo.powerType == UserPowerUp.RandomRacer)
    {
      RacerItem racerItem = RacerDataManager.RandomRacerItem();
      string str = string.Empty;
      if (racerItem == null)
      {
        // With no racer to give, the prize falls back to a BigBoost of 10 to 24, as for a car.
        p.powerUpInfo.powerType = UserPowerUp.BigBoost;
        p.powerUpInfo.value = UnityEngine.Random.Range(10, 25);
        p.powerUpInfo.description = TextAssetRead.GetStringByKey("Rand_PowerUp_Desc_02", (object) p.powerUpInfo.value);
        return p;
      }
      if (racerItem.isHave)
        str = TextAssetRead.GetStringByKey("MaxLevel");
      PowerUpDataManager.AddPowerUpUseTimes(UserPowerUp.RandomRacer);
      PowerUpDataManager.randomRacerItem = RacerItem.RacerClone(racerItem);
      p.powerUpInfo.description = TextAssetRead.GetStringByKey("Rand_PowerUp_Desc_06", (object) PowerUpDataManager.randomRacerItem.name, (object) str);
    }
    return p;
  }

  public static RandomPowerUp RandomPowerUp()
  {
    int num1 = 0;
    Dictionary<RandomPowerUp, int> dictionary = new Dictionary<RandomPowerUp, int>();
    List<RandomPowerUp> randPowerUpList = PowerUpDataManager.GetRandPowerUpList();
    foreach (RandomPowerUp key in randPowerUpList)
    {
      num1 += key.probability;
      dictionary.Add(key, key.probability);
    }
    // BigBoost with weight 30 is the default, used if the draw finds nothing.
    PowerUpDataManager.randomPowerUp = new RandomPowerUp(PowerUpDataManager.GetPowerInfo(UserPowerUp.BigBoost), 30);
    int num2 = UnityEngine.Random.Range(1, num1 + 1);
    RandomPowerUp randomPowerUp = (RandomPowerUp) null;
    foreach (KeyValuePair<RandomPowerUp, int> keyValuePair in dictionary)
    {
      num2 -= keyValuePair.Value;
      if (num2 <= 0)
      {
        randomPowerUp = keyValuePair.Key;
        break;
      }
    }
    if (randomPowerUp != null)
    {
      // The log text says null but runs when a result was found.
      RaceDebug.Log((object) "RandomPowerUp result is null");
      PowerUpDataManager.randomPowerUp = randomPowerUp;
    }
    return PowerUpDataManager.RandomPowerUpValue(PowerUpDataManager.randomPowerUp);
  }

  /// <summary>
  /// Resets all random-prize state, including the purchase counter.
  /// </summary>
  public static void ClearRandPowerUp()
  {
    PowerUpDataManager.randomPowerUp = (RandomPowerUp) null;
    PowerUpDataManager.randomCarItem = (CarItem) null;
    PowerUpDataManager.randomRacerItem = (RacerItem) null;
    PowerUpDataManager.buyRandomTimes = 0;
  }
}
