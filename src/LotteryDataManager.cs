/*
 * Keeps four lottery configurations, from the gold1, gold10, dia1 and dia10 entries of the
 * "Lottery" text asset, as static cached objects backed by DataStore. Each property getter runs
 * its private Read method, which loads once, and then its Save method, which writes the object
 * back as JSON. Each setter loads first, copies the fields in and saves. GetRandAward and
 * GetRandAwardTotal make weighted draws over award lists, and GetRandAwardTotal merges its draws
 * through TotalAwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LotteryDataManager
{
  /// <summary>
  /// Each cached config is filled lazily by its Read method and saved under a DataStore key that
  /// matches its property name.
  /// </summary>
  private static LotteryInfo _goldLottery1;
  private static LotteryInfo _goldLottery10;
  private static LotteryInfo _diamondLottery10;
  private static LotteryInfo _diamondLottery1;

  public LotteryDataManager()
  {
  }

  public static LotteryInfo goldLottery1
  {
    get
    {
      // Every read reloads if needed and then saves, so a default taken from the text asset is
      // written to DataStore on first access.
      ReadGold1();
      SaveGold1();
      return _goldLottery1;
    }
    set
    {
      // Fields are copied into the cached instance instead of replacing it, so callers already
      // holding the object see the new values. A null value still triggers the load but changes
      // nothing.
      if (_goldLottery1 == null)
        ReadGold1();
      if (value == null)
        return;
      _goldLottery1.awards = value.awards;
      _goldLottery1.cost = value.cost;
      _goldLottery1.costType = value.costType;
      _goldLottery1.freeInterval = value.freeInterval;
      _goldLottery1.freeTimes = value.freeTimes;
      _goldLottery1.tip = value.tip;
      SaveGold1();
    }
  }

  private static void ReadGold1()
  {
    // Lookup order is the in-memory copy, then the object saved in DataStore, then the "gold1"
    // entry of the "Lottery" text asset as the default.
    if (_goldLottery1 == null)
      _goldLottery1 = DataStore.GetObject<LotteryInfo>("goldLottery1");
    if (_goldLottery1 == null)
    {
      LitJson.JsonData jsonData = TextAssetRead.ReadJsonDataText("Lottery");
      string json = jsonData["gold1"].ToJson();
      _goldLottery1 = JsonHelper.ParseJson<LotteryInfo>(json, false);
    }
    // CalcEveryDay runs on every read, whether the object was just loaded or was already cached.
    _goldLottery1.CalcEveryDay();
  }

  public static LotteryInfo goldLottery10
  {
    get
    {
      ReadGold10();
      SaveGold10();
      return _goldLottery10;
    }
    set
    {
      if (_goldLottery10 == null)
        ReadGold10();
      if (value == null)
        return;
      _goldLottery10.awards = value.awards;
      _goldLottery10.cost = value.cost;
      _goldLottery10.costType = value.costType;
      _goldLottery10.freeInterval = value.freeInterval;
      _goldLottery10.freeTimes = value.freeTimes;
      _goldLottery10.tip = value.tip;
      SaveGold10();
    }
  }

  private static void ReadGold10()
  {
    if (_goldLottery10 == null)
      _goldLottery10 = DataStore.GetObject<LotteryInfo>("goldLottery10");
    if (_goldLottery10 == null)
    {
      LitJson.JsonData jsonData = TextAssetRead.ReadJsonDataText("Lottery");
      string json = jsonData["gold10"].ToJson();
      _goldLottery10 = JsonHelper.ParseJson<LotteryInfo>(json, false);
    }
  }

  /// <summary>
  /// Needs _goldLottery10 to be loaded first; with a null field the ToJson call throws
  /// NullReferenceException.
  /// </summary>
  public static void SaveGold10()
  {
    DataStore.SetString("goldLottery10", _goldLottery10.ToJson());
  }

  public static LotteryInfo diamondLottery10
  {
    get
    {
      ReadDiamond10();
      SaveDiamond10();
      return _diamondLottery10;
    }
    set
    {
      if (_diamondLottery10 == null)
        ReadDiamond10();
      if (value == null)
        return;
      _diamondLottery10.awards = value.awards;
      _diamondLottery10.cost = value.cost;
      _diamondLottery10.costType = value.costType;
      _diamondLottery10.freeInterval = value.freeInterval;
      _diamondLottery10.freeTimes = value.freeTimes;
      _diamondLottery10.tip = value.tip;
      SaveDiamond10();
    }
  }

  private static void ReadDiamond10()
  {
    if (_diamondLottery10 == null)
      _diamondLottery10 = DataStore.GetObject<LotteryInfo>("diamondLottery10");
    if (_diamondLottery10 == null)
    {
      LitJson.JsonData jsonData = TextAssetRead.ReadJsonDataText("Lottery");
      string json = jsonData["dia10"].ToJson();
      _diamondLottery10 = JsonHelper.ParseJson<LotteryInfo>(json, false);
    }
  }

  /// <summary>
  /// Called from the diamondLottery10 getter and setter only after ReadDiamond10 has filled the
  /// field.
  /// </summary>
  public static void SaveDiamond10()
  {
    DataStore.SetString("diamondLottery10", _diamondLottery10.ToJson());
  }

  public static LotteryInfo diamondLottery1
  {
    get
    {
      ReadDiamond1();
      SaveDiamond1();
      return _diamondLottery1;
    }
    set
    {
      if (_diamondLottery1 == null)
        ReadDiamond1();
      if (value == null)
        return;
      _diamondLottery1.awards = value.awards;
      _diamondLottery1.cost = value.cost;
      _diamondLottery1.costType = value.costType;
      _diamondLottery1.freeInterval = value.freeInterval;
      _diamondLottery1.freeTimes = value.freeTimes;
      _diamondLottery1.tip = value.tip;
      SaveDiamond1();
    }
  }

  private static void ReadDiamond1()
  {
    if (_diamondLottery1 == null)
      _diamondLottery1 = DataStore.GetObject<LotteryInfo>("diamondLottery1");
    if (_diamondLottery1 == null)
    {
      LitJson.JsonData jsonData = TextAssetRead.ReadJsonDataText("Lottery");
      string json = jsonData["dia1"].ToJson();
      _diamondLottery1 = JsonHelper.ParseJson<LotteryInfo>(json, false);
    }
    _diamondLottery1.CalcEveryDay();
  }

  /// <summary>
  /// Draws num awards with replacement in the same way as GetRandAward, then merges the draws by
  /// type, so ten draws may come back as only two or three items.
  /// </summary>
  public static List<AwardItem> GetRandAwardTotal(List<AwardItem> awards, int num)
  {
    // Each probability is a relative weight, not a percentage. An item equal to one already added
    // makes Dictionary.Add throw ArgumentException.
    int totalWeight = 0;
    Dictionary<AwardItem, int> weights = new Dictionary<AwardItem, int>();
    foreach (AwardItem awardItem in awards)
    {
      totalWeight += awardItem.probability;
      weights.Add(awardItem, awardItem.probability);
    }
    List<AwardItem> drawn = new List<AwardItem>();
    for (int index = 0; index < num; ++index)
    {
      // Uses the same roll-and-subtract pick as GetRandAward.
      int roll = UnityEngine.Random.Range(1, totalWeight + 1);
      AwardItem awardItem = null;
      foreach (KeyValuePair<AwardItem, int> entry in weights)
      {
        roll -= entry.Value;
        if (roll <= 0)
        {
          awardItem = entry.Key;
          break;
        }
      }
      drawn.Add(awardItem);
    }
    return TotalAwards(drawn);
  }

  /// <summary>
  /// Returns one entry per draw, in draw order. Repeats are possible because the weight table stays
  /// the same between draws.
  /// </summary>
  public static List<AwardItem> GetRandAward(List<AwardItem> awards, int num)
  {
    int totalWeight = 0;
    Dictionary<AwardItem, int> weights = new Dictionary<AwardItem, int>();
    foreach (AwardItem awardItem in awards)
    {
      totalWeight += awardItem.probability;
      weights.Add(awardItem, awardItem.probability);
    }
    List<AwardItem> awardItemList = new List<AwardItem>();
    for (int index = 0; index < num; ++index)
    {
      // Integer Random.Range excludes its upper bound, so the roll is 1 to totalWeight. With
      // weights 50, 30 and 20 the roll is 1 to 100: a roll of 65 leaves 15 after the first item
      // and -15 after the second, so the second item is picked.
      int roll = UnityEngine.Random.Range(1, totalWeight + 1);
      AwardItem awardItem = null;
      foreach (KeyValuePair<AwardItem, int> entry in weights)
      {
        roll -= entry.Value;
        if (roll <= 0)
        {
          awardItem = entry.Key;
          break;
        }
      }
      awardItemList.Add(awardItem);
    }
    return awardItemList;
  }

  /// <summary>
  /// Sums number per type, so type A 100, type B 5 and type A 50 become type A 150 and type B 5.
  /// Only type and number carry over, into new items built with the two-argument constructor.
  /// </summary>
  public static List<AwardItem> TotalAwards(List<AwardItem> awards)
  {
    List<AwardItem> awardItemList = new List<AwardItem>();
    Dictionary<AwardType, int> totals = new Dictionary<AwardType, int>();
    foreach (AwardItem awardItem in awards)
    {
      if (totals.ContainsKey(awardItem.type))
        totals[awardItem.type] += awardItem.number;
      else
        totals.Add(awardItem.type, awardItem.number);
    }
    foreach (KeyValuePair<AwardType, int> total in totals)
      awardItemList.Add(new AwardItem(total.Key, total.Value));
    return awardItemList;
  }

  public static void SaveDiamond1()
  {
    DataStore.SetString("diamondLottery1", _diamondLottery1.ToJson());
  }

  public static void SaveGold1()
  {
    DataStore.SetString("goldLottery1", _goldLottery1.ToJson());
  }
}
