/*
 * Keeps two car lists in static fields. The first is the catalogue of every CarItem, loaded from
 * the "CarItem" text asset or from JSON text. The second is the player's owned MyCarItem entries,
 * persisted as JSON under "carList" in DataStore. RefreshCarList joins them by id: it marks owned
 * catalogue cars unlocked, copies their refit levels, then lays price and purchase fields from a
 * server list stored under "serverCarList" over them. Save runs the join the other way before
 * writing. Other methods pick cars by id, by level string, at random, or as neighbours of the
 * looked-at or used car kept in the user data.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class CarDataManager
{
    /// <summary>
    /// Loaded on first read. A missing or unparsable stored value yields an empty list, so the
    /// getter never returns null.
    /// </summary>
    private static List<MyCarItem> _myCarItems;
    public static List<MyCarItem> myCarItems {
        get {
			if(_myCarItems == null)
			{
				_myCarItems = DataStore.GetString("carList").ParseJson<List<MyCarItem>>(false);
			}
            if(_myCarItems == null)
            {
            	_myCarItems = new List<MyCarItem>();
            }
            return _myCarItems;
        }
        // Assigning runs Save, which first copies each matching catalogue car's refit levels into
        // the new entries before writing them.
        set {
            _myCarItems = value;
			Save();
        }
    }

    private static List<CarItem> _carList;
    /// <summary>
    /// Reloads when the list is null or empty, then runs RefreshCarList so the fresh catalogue
    /// carries ownership, levels and server prices.
    /// </summary>
    public static List<CarItem> carList {
        get {
			if(_carList == null || _carList.Count<=0)
			{
	            _carList = TextAssetRead.ReadJsonText<List<CarItem>>("CarItem");
	            RefreshCarList();	
			}
            return _carList;
        }
    }
	
	/// <summary>
	/// Replaces the catalogue with cars parsed from txt. When parsing gives null, the current list
	/// is kept and nothing is refreshed.
	/// </summary>
	public static void ReadCarItemList(string txt)
	{
		List<CarItem> list = txt.ParseJson<List<CarItem>>(false);
		if(list==null)
		{
			return;
		}
		_carList = list;
		RefreshCarList();
	}
	
	/// <summary>
	/// Every car that is not both unlocked and fully refitted gets weight 10, so the draw is
	/// uniform among them. Example: three candidates give totalWeight 30 and Range(1, 31) picks 1
	/// to 30; a roll of 15 becomes 5 after the first car and -5 after the second, so the second car
	/// is drawn.
	/// </summary>
	public static CarItem RandomCarItem()
	{
		int totalWeight = 0;
        Dictionary<CarItem, int> randomDic = new Dictionary<CarItem, int>();
        foreach(CarItem ci in carList)
        {
            if (! (ci.isUnlock && ci.isRefitMax))
            {
                totalWeight += 10;
                randomDic.Add(ci, 10);
            }
        }
		
		int randomNumber = UnityEngine.Random.Range(1, totalWeight + 1);
			
		CarItem drawn = null;
        foreach (var v in randomDic)
        {
            randomNumber -= v.Value;
            if (randomNumber <= 0)
            {
                drawn = v.Key;
                break;
            }
        }
		// With an empty draw, Range(1, 1) gives 1, the loop never runs and drawn stays null.
        return drawn;
	}
	
	/// <summary>
	/// Holds server-side price overrides; it is null or empty until ReadSerCar or AddServerCar
	/// fills it.
	/// </summary>
	public static List<CarItem> serverCarList;
	/// <summary>
	/// Loads from DataStore only when the field is null or empty, and falls back to a new empty
	/// list, so the result is never null.
	/// </summary>
	private static List<CarItem> ReadSerCar()
	{
		if(serverCarList == null || serverCarList.Count <= 0)
		{
			serverCarList = DataStore.GetString("serverCarList").ParseJson<List<CarItem>>(false);
		}
        if(serverCarList == null || serverCarList.Count <= 0)
        {
        	serverCarList = new List<CarItem>();
        }
		return serverCarList;
	}
	
	/// <summary>
	/// Searches the field as it stands without loading it, so the list must be filled first, as
	/// AddServerCar does through ReadSerCar.
	/// </summary>
	public static CarItem GetServerCar(int id)
	{
		foreach(CarItem ci in serverCarList)
		{
			if(id == ci.id)
			{
				return ci;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Merges server cars by id. When no list is held, the incoming list becomes the field itself.
	/// Otherwise unknown ids are appended and known ones get only showFee, buyCost, buyType and
	/// isCanBuy. Changes stay in memory until SaveServerCar writes them.
	/// </summary>
	public static void AddServerCar(List<CarItem> serCarList)
	{
		if(serCarList == null || serCarList.Count <= 0)
		{
			return;
		}
		if(ReadSerCar().Count <= 0)
		{
			serverCarList = serCarList;
			return;
		}
		foreach (CarItem c1 in serCarList)
		{
			CarItem c2 = GetServerCar(c1.id);
			if(c2 == null)
			{
				serverCarList.Add(c1);
			}else
			{
				c2.showFee = c1.showFee;
				c2.buyCost = c1.buyCost;
				c2.buyType = c1.buyType;
				c2.isCanBuy = c1.isCanBuy;
			}
		}
	}
	
	/// <summary>
	/// Clears the overrides and writes the empty list, so a later ReadSerCar finds nothing to load.
	/// </summary>
	public static void DelServerCar()
	{
		serverCarList = new List<CarItem>();
		SaveServerCar();
	}
	
	public static void SaveServerCar()
	{
		DataStore.SetString("serverCarList",serverCarList.ToJson());
	}
	
	/// <summary>
	/// Requires _carList to be set. This pass only ever sets isUnlock to true; a car dropped from
	/// myCarItems keeps its flag until the catalogue is reloaded.
	/// </summary>
	public static void RefreshCarList()
	{
		foreach (CarItem car in _carList)
		{
            foreach (MyCarItem myCar in myCarItems)
			{
				if (car.id == myCar.id)
				{
					car.isUnlock = true;
					car.accelLevel = myCar.accelLevel;
	                car.ecoGasLevel = myCar.ecoGasLevel;
	                car.maxSpeedLevel = myCar.maxSpeedLevel;
	                car.weightLevel = myCar.weightLevel;
					break;
				}
			}
		}
		
        // Server values win over the catalogue's own price fields because this pass runs after the
        // ownership pass.
        foreach (var ci in ReadSerCar())
        {
            // Looked up in the catalogue itself: GetCarByID would fall back to the first car.
            CarItem item = _carList.Find(c => c.id == ci.id);
            if (item == null)
            {
                continue;
            }
            item.buyCost = ci.buyCost;
            item.buyType = ci.buyType;
            item.isCanBuy = ci.isCanBuy;
            item.showFee = ci.showFee;
        }
	}
	
	/// <summary>
	/// Builds a new list on each call from the catalogue's isUnlock flags, in catalogue order.
	/// </summary>
	public static List<CarItem> GetOwnCarList()
	{
		List<CarItem> ownCarList = new List<CarItem>();
		foreach (CarItem ci in carList)
		{
			if(ci.isUnlock)
			{
				ownCarList.Add(ci);
			}
		}
		return ownCarList;
	}
	
	/// <summary>
	/// Viewing an owned car also makes it the car in use, while viewing a locked one changes only
	/// LookCarID. Both cases save the user data.
	/// </summary>
	public static void SetLookCar(CarItem carItem)
	{
		if(carItem == null)
		{
			RaceDebug.LogWarning("Look Car Is Null!");
			return;
		}
		if(carItem.isUnlock)
		{
			DataManager.getUserData().UseCarID = carItem.id;	
		}
		DataManager.getUserData().LookCarID = carItem.id;
		DataManager.SaveUserData();
	}
	
	public static void SetUseCar(CarItem carItem)
	{
		if(carItem == null)
		{
			RaceDebug.LogWarning("Use Car Is Null!");
			return;
		}
		DataManager.getUserData().UseCarID = carItem.id;
		DataManager.SaveUserData();
	}
	
	/// <summary>
	/// Unknown ids fall back to the first catalogue car rather than null. Example: id 99 with
	/// catalogue ids 3, 5, 7 returns the car with id 3.
	/// </summary>
	public static CarItem GetCarByID(int id)
	{
		CarItem ret = null;
		foreach (CarItem ci in carList)
		{
			if(ci.id==id)
			{
				ret = ci;
				break;
			}
		}
		if(ret == null)
		{
			ret = carList[0];
		}
		return ret;
	}
	
	
	public static CarItem GetLookNextCarItem()
	{
		return GetNextCarItem(DataManager.GetLookCarItem());
	}
	
	public static CarItem GetUseNextCarItem()
	{
		return GetNextCarItem(DataManager.GetUseCarItem());
	}
	
	/// <summary>
	/// Steps forward through catalogue order and wraps, so with ids 3, 5, 7 car 7 gives 3. The loop
	/// has no break, so the last matching position decides. Null comes back only when no id matched
	/// or the neighbour's id is 0.
	/// </summary>
	private static CarItem GetNextCarItem(CarItem carItem)
	{
		int nextID = 0;
		for (int i = 0; i < carList.Count; i++)
		{
			if(carList[i].id == carItem.id)
			{
				if(i != carList.Count-1)
				{
					nextID = carList[i+1].id;
				}else
				{
					nextID = carList[0].id;
				}
			}
		}
		if(nextID == 0)
		{
			return null;
		}
		return GetCarByID(nextID);
	}
	
	/// <summary>
	/// Walks owned cars in myCarItems order without wrapping, so the last owned car, or a used car
	/// that is not owned, yields null. The Debug.Log lines trace the index and ids.
	/// </summary>
	public static CarItem GetMyNextCarItem()
	{
		CarItem carItem = DataManager.GetUseCarItem();
		int nextID = 0;
		for (int i = 0; i < myCarItems.Count; i++)
		{
            Debug.Log(i + "," + myCarItems[i].id + "," + carItem.id);
            if (myCarItems[i].id == carItem.id && i != myCarItems.Count - 1)
			{
				nextID = myCarItems[i+1].id;
                Debug.Log("ID:" + nextID);
				break;
			}
		}
		if(nextID == 0)
		{
			return null;
		}
        Debug.Log(nextID);
		return GetCarByID(nextID);
	}
	
	/// <summary>
	/// Mirrors GetMyNextCarItem: the first owned car has no predecessor and yields null.
	/// </summary>
	public static CarItem GetMyPreCarItem()
	{
		CarItem carItem = DataManager.GetUseCarItem();
		int nextID = 0;
		for (int i = 0; i < myCarItems.Count; i++)
		{
			if(myCarItems[i].id == carItem.id && i != 0)
			{
				nextID = myCarItems[i-1].id;
			}
		}
		if(nextID == 0)
		{
			return null;
		}
		return GetCarByID(nextID);
	}
	
	public static CarItem GetLookPreCarItem()
	{
		return GetPreCarItem(DataManager.GetLookCarItem());
	}
	
	public static CarItem GetUsePreCarItem()
	{
		return GetPreCarItem(DataManager.GetUseCarItem());
	}
	
	/// <summary>
	/// Steps backward and wraps from the first position to the last, so with ids 3, 5, 7 car 3
	/// gives 7.
	/// </summary>
	private static CarItem GetPreCarItem(CarItem carItem)
	{
		int preID = 0;
		for (int i = 0; i < carList.Count; i++)
		{
			if(carList[i].id == carItem.id)
			{
				if(i != 0)
				{
					preID = carList[i-1].id;
				}else
				{
					preID = carList[carList.Count-1].id;
				}
			}
		}
		if(preID == 0)
		{
			return null;
		}
		return GetCarByID(preID);
	}
	/// <summary>
	/// Catalogue levels count as current. They are copied into the matching owned entries before
	/// the owned list is serialised under "carList".
	/// </summary>
	public static void Save()
	{
		foreach (CarItem carItem in carList)
		{
            foreach (MyCarItem myCar in myCarItems)
			{
				if (carItem.id == myCar.id)
				{
	                myCar.accelLevel = carItem.accelLevel;
	                myCar.ecoGasLevel = carItem.ecoGasLevel;
	                myCar.maxSpeedLevel = carItem.maxSpeedLevel;
	                myCar.weightLevel = carItem.weightLevel;
					break;
				}
			}
		}
		DataStore.SetString("carList", myCarItems.ToJson());
	}
	
	/// <summary>
	/// Counts unlocked cars whose level equals s upper-cased. The comparison is case-sensitive, so
	/// catalogue levels must already be upper case to match.
	/// </summary>
	public static int GetUnlockByLevel(string s)
	{
		int num = 0;
		foreach (CarItem ci in carList)
		{
			if(ci.level.Equals(s.ToUpper()) && ci.isUnlock)
			{
				num++;
			}
		}
		return num;
	}
	
	/// <summary>
	/// Uses the same level match as GetUnlockByLevel but without the unlock test; an unmatched
	/// level gives an empty list.
	/// </summary>
	public static List<CarItem> GetCarItemsByLevel(string s)
	{
		List<CarItem> list = new List<CarItem>();
		foreach (var car in carList)
		{
			if(car.level.Equals(s.ToUpper()))
			{
				list.Add(car);
			}
		}
		return list;
	}
	
	/// <summary>
	/// Returns the first car at that level, or the first catalogue car when none matches.
	/// </summary>
	public static CarItem GetCarItemByLevel(string s)
	{
		foreach (var car in carList)
		{
			if(car.level.Equals(s.ToUpper()))
			{
				return car;
			}
		}
		return carList[0];
	}
	
	/// <summary>
	/// isNewCar is true when the car is not yet owned. An existing entry is overwritten with the
	/// item's current levels.
	/// </summary>
	public static void AddMyCar(CarItem carItem)
	{
		bool isNewCar = true;
		foreach (MyCarItem myCarItem in myCarItems)
		{
			if(carItem.id == myCarItem.id)
			{
				myCarItem.accelLevel = carItem.accelLevel;
				myCarItem.ecoGasLevel = carItem.ecoGasLevel;
				myCarItem.id = carItem.id;
				myCarItem.maxSpeedLevel = carItem.maxSpeedLevel;
				myCarItem.weightLevel = carItem.weightLevel;
				isNewCar = false;
				break;
			}
		}
		if(isNewCar)
		{
			MyCarItem cItem = new MyCarItem();
			cItem.accelLevel = carItem.accelLevel;
			cItem.ecoGasLevel = carItem.ecoGasLevel;
			cItem.id = carItem.id;
			cItem.maxSpeedLevel = carItem.maxSpeedLevel;
			cItem.weightLevel = carItem.weightLevel;
			myCarItems.Add(cItem);
		}
		// SetLookCar runs before RefreshCarList sets isUnlock. Unless the caller already set
		// carItem.isUnlock, a newly added car becomes only the looked-at car here, not the used
		// one.
		SetLookCar(carItem);
		RefreshCarList();
		Save();
	}
}

/// <summary>
/// Owned-car record saved in the "carList" JSON and keyed by catalogue id, with short JSON names
/// for the four refit levels.
/// </summary>
public class MyCarItem : DataModel<MyCarItem>
{
    public int id;
    [JsonName("al")]
    public int accelLevel;

    [JsonName("msll")]
    public int maxSpeedLevel;

    [JsonName("egl")]
    public int ecoGasLevel;

    [JsonName("wl")]
    public int weightLevel;

    /// <summary>
    /// Resolves through GetCarByID, so an id missing from the catalogue yields the first catalogue
    /// car.
    /// </summary>
    [JsonIgnore]
    public CarItem item
    {
        get { return CarDataManager.GetCarByID(id); }
    }
}

/// <summary>
/// Catalogue entry read from JSON. The four level fields are ignored by JSON and are filled from
/// MyCarItem by RefreshCarList.
/// </summary>
public class CarItem : DataModel<CarItem>
{
    public int id;

	private string _name;
    public string name
    {
        get { return _name; }
        set { _name = value; }
    }
	
	private string _type;
    public string type
    {
        // Stores a key and returns the text TextAssetRead gives for it.
        get { return TextAssetRead.GetStringByKey(_type); }
        set { _type = value; }
    }

    public int showFee;
    public string resName;
    public string resInGame;
    public string level;

    public AwardType buyType;		//buy type
    public int buyCost;		//buy cost

    public AwardType updateType;	//update type
    public int updateCost;	//update cost

    public string icon;

    public bool isUnlock;

    public bool isCanBuy;
	
	[JsonIgnore]
    public string resInGamePath
    {
        get {
            return "InGameCars/" + resInGame;
        }
    }

    [JsonIgnore]
    public string resPath
    {
        get { return "Prefab/Car/" + resName; }
    }

    public CarRefit[] acceleration;

    [JsonIgnore]
    public int accelLevel;

    public CarRefit[] maxSpeed;

    [JsonIgnore]
    public int maxSpeedLevel;

    public CarRefit[] economicalGas;

    [JsonIgnore]
    public int ecoGasLevel;

    public CarRefit[] weight;

    [JsonIgnore]
    public int weightLevel;
    
    /// <summary>
    /// True only when none of the four refit tables has an entry for the next level. Example:
    /// accelLevel 2 with acceleration levels 0 to 3 finds level 3, so the car is not maxed.
    /// </summary>
    [JsonIgnore]
    public bool isRefitMax
    {
        get
        {
            if (nextAccelRefit != null)
            {
                return false;
            }
            if (nextEcoGasRefit != null)
            {
                return false;
            }
            if (nextMaxSpeedRefit != null)
            {
                return false;
            }
            if (nextWeightRefit != null)
            {
                return false;
            }
            return true;
        }
    }

    [JsonIgnore]
    public CarRefit curAccel
    {
        get { return GetRefitByLevel(acceleration, accelLevel); }
    }

    [JsonIgnore]
    public CarRefit nextAccelRefit
    {
        get { return GetRefitByLevel(acceleration, accelLevel + 1); }
    }

    [JsonIgnore]
    public CarRefit curMaxSpeed
    {
        get { return GetRefitByLevel(maxSpeed, maxSpeedLevel); }
    }


    [JsonIgnore]
    public CarRefit nextMaxSpeedRefit
    {
        get { return GetRefitByLevel(maxSpeed, maxSpeedLevel + 1); }
    }

    [JsonIgnore]
    public CarRefit curEcoGas
    {
        get { return GetRefitByLevel(economicalGas, ecoGasLevel); }
    }


    [JsonIgnore]
    public CarRefit nextEcoGasRefit
    {
        get { return GetRefitByLevel(economicalGas, ecoGasLevel + 1); }
    }

    [JsonIgnore]
    public CarRefit curWeight
    {
        get { return GetRefitByLevel(weight, weightLevel); }
    }


    [JsonIgnore]
    public CarRefit nextWeightRefit
    {
        get { return GetRefitByLevel(weight, weightLevel + 1); }
    }

    /// <summary>
    /// Searches by each refit's level field, not by array index; a level absent from the table
    /// gives null.
    /// </summary>
    public static CarRefit GetRefitByLevel(CarRefit[] refits, int level)
    {
        foreach (CarRefit refit in refits)
        {
            if (refit.level == level)
                return refit;
        }
        return null;
    }
	
	/// <summary>
	/// Copies identity, resources, name, unlock flag, levels and refit tables. The refit arrays are
	/// shared with the source, not duplicated.
	/// </summary>
	public static CarItem Clone(CarItem ci)
	{
		CarItem item = new CarItem ();
		item.isUnlock = ci.isUnlock;
		item.resInGame =ci.resInGame;
		item.resName =ci.resName;
		item.name = ci.name;
		item.accelLevel =ci.accelLevel;
		item.maxSpeedLevel =ci.maxSpeedLevel;
		item.ecoGasLevel =ci.ecoGasLevel;
		item.weightLevel =ci.weightLevel;
		item.acceleration =ci.acceleration;
		item.maxSpeed =ci.maxSpeed;
		item.economicalGas =ci.economicalGas;
		item.weight =ci.weight;
		
		item.id = ci.id;
		item.accelLevel = ci.accelLevel;
		item.maxSpeedLevel = ci.maxSpeedLevel;
		item.ecoGasLevel = ci.ecoGasLevel;
		item.weightLevel = ci.weightLevel;
		return item;
	}
}
