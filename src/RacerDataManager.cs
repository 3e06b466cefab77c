using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Racers: the catalogue from the RacerItem text asset, the owned racers with their levels
/// ("ownRacerList"), the racer in use ("currentRacerId") and the server's price overrides
/// ("serverRacerList"), as CarDataManager does for cars.
/// </summary>
public class RacerDataManager
{
    private static List<OwnRacerItem> _ownRacerList;
    public static List<OwnRacerItem> ownRacerList
    {
        get
        {
            if (_ownRacerList == null)
            {
                _ownRacerList = DataStore.GetString("ownRacerList").ParseJson<List<OwnRacerItem>>(false);
            }
            if (_ownRacerList == null)
            {
                _ownRacerList = new List<OwnRacerItem>();
            }
            return _ownRacerList;
        }
    }

    private static List<RacerItem> _racerList;
    public static List<RacerItem> racerList
    {
        get
        {
            // As with cars, an empty list counts as not loaded; each load reapplies ownership,
            // levels and server prices.
            if (_racerList == null || _racerList.Count <= 0)
            {
                _racerList = TextAssetRead.ReadJsonText<List<RacerItem>>("RacerItem");
                RefreshRacerList();
            }
            return _racerList;
        }
    }

    public static List<RacerItem> serverRacerList;
    private static List<RacerItem> ReadSerRacer()
    {
        if (serverRacerList == null)
        {
            serverRacerList = DataStore.GetString("serverRacerList").ParseJson<List<RacerItem>>(false);
        }
        if (serverRacerList == null)
        {
            serverRacerList = new List<RacerItem>();
        }
        return serverRacerList;
    }

    /// <summary>
    /// Owned racers get isHave and their level; server entries override the price of catalogue
    /// racers with the same id, other ids are skipped.
    /// </summary>
    public static void RefreshRacerList()
    {
        if (_racerList == null)
        {
            return;
        }
        foreach (RacerItem racer in _racerList)
        {
            foreach (OwnRacerItem own in ownRacerList)
            {
                if (racer.id == own.id)
                {
                    racer.isHave = true;
                    racer.level = own.level;
                    break;
                }
            }
        }

        foreach (RacerItem ri in ReadSerRacer())
        {
            foreach (RacerItem item in _racerList)
            {
                if (item.id == ri.id)
                {
                    item.price = ri.price;
                    item.showFee = ri.showFee;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Null when the id is not in the catalogue.
    /// </summary>
    public static RacerItem GetRacerItemInfoById(int id)
    {
        foreach (RacerItem ri in racerList)
        {
            if (ri.id == id)
            {
                return ri;
            }
        }
        return null;
    }

    public static RacerItem getRacerById(int id)
    {
        return GetRacerItemInfoById(id);
    }

    public static string GetRacerNameById(int id)
    {
        RacerItem ri = GetRacerItemInfoById(id);
        if (ri == null)
        {
            return string.Empty;
        }
        return ri.name;
    }

    /// <summary>
    /// The racer in use; the first catalogue racer (the starter racer) until one is chosen.
    /// </summary>
    public static RacerItem GetCurrentRacer()
    {
        RacerItem ri = GetRacerItemInfoById(DataStore.GetInt("currentRacerId", racerList[0].id));
        if (ri == null)
        {
            ri = racerList[0];
        }
        return ri;
    }

    public static void SetCurrentRacer(int id)
    {
        DataStore.SetInt("currentRacerId", id);
    }

    /// <summary>
    /// Adds the racer to the owned list, or sets the level of an owned one, and saves.
    /// </summary>
    public static void AddAndUpdateOwnRacerList(int id, int level)
    {
        bool isNew = true;
        foreach (OwnRacerItem own in ownRacerList)
        {
            if (own.id == id)
            {
                own.level = level;
                isNew = false;
                break;
            }
        }
        if (isNew)
        {
            OwnRacerItem own = new OwnRacerItem();
            own.id = id;
            own.level = level;
            ownRacerList.Add(own);
        }
        DataStore.SetString("ownRacerList", ownRacerList.ToJson());
        RefreshRacerList();
    }

    /// <summary>
    /// Draws one racer, each with weight 10, among those not both owned and at their top level.
    /// Null when there is none.
    /// </summary>
    public static RacerItem RandomRacerItem()
    {
        int totalWeight = 0;
        Dictionary<RacerItem, int> randomDic = new Dictionary<RacerItem, int>();
        foreach (RacerItem ri in racerList)
        {
            if (!(ri.isHave && ri.level >= ri.maxLevel))
            {
                totalWeight += 10;
                randomDic.Add(ri, 10);
            }
        }

        int randomNumber = UnityEngine.Random.Range(1, totalWeight + 1);
        RacerItem result = null;
        foreach (var v in randomDic)
        {
            randomNumber -= v.Value;
            if (randomNumber <= 0)
            {
                result = v.Key;
                break;
            }
        }
        return result;
    }

    public static void DelServerRacer()
    {
        serverRacerList = new List<RacerItem>();
    }

    public static void SaveServerRacer()
    {
        DataStore.SetString("serverRacerList", ReadSerRacer().ToJson());
    }

    /// <summary>
    /// Known ids get the new price, new ids are appended; then saved and applied to the catalogue.
    /// </summary>
    public static void AddServerRacer(List<RacerItem> list)
    {
        if (list == null || list.Count <= 0)
        {
            return;
        }
        List<RacerItem> serList = ReadSerRacer();
        foreach (RacerItem r1 in list)
        {
            RacerItem r2 = null;
            foreach (RacerItem ri in serList)
            {
                if (ri.id == r1.id)
                {
                    r2 = ri;
                    break;
                }
            }
            if (r2 == null)
            {
                serList.Add(r1);
            }
            else
            {
                r2.price = r1.price;
                r2.showFee = r1.showFee;
            }
        }
        SaveServerRacer();
        RefreshRacerList();
    }
}
