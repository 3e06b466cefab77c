/*
 * Supplies the race's vehicle and road-type choices. For the vehicle, the car currently selected
 * through DataManager takes priority. When no usable car is available, values come from the system
 * config file, which is loaded lazily. configLoaded is shared by both properties, so the first
 * read of either loads the file once for both. If the file is missing, the defaults 3 and 0
 * remain. Exceptions from DataManager are logged or swallowed and treated as "no car".
 */
using UnityEngine;

public class SystemConfigTemp
{
    public static bool configLoaded = false;
    static int _roadTypeId = 0;

    /// <summary>
    /// Returns null when no car item can be had; otherwise returns the prefab for the car's in-game
    /// resource path.
    /// </summary>
    public static GameObject GetVehiclePrefabFromUi()
    {
        CarItem carItem = null;
        try
        {
            carItem = DataManager.GetUseCarItem();
        }
        catch (System.Exception exp)
        {
            carItem = null;
            RaceDebug.LogWarning(exp.Message);
        }
        if (carItem == null)
        {
            RaceDebug.LogWarning("Warning: DataManager.GetCurrentUseCarItem() return null ");
            return null;
        }

        return yyRaceResourceProxy.GetSourcePrefab(carItem.resInGamePath);
    }


    public static CarItem CarLoadInfo()
    {
        CarItem carItem = null;
        try
        {
            carItem = DataManager.GetUseCarItem();
        }
        catch (System.Exception exp)
        {
            carItem = null;
            RaceDebug.LogWarning(exp.Message);
        }
        if (carItem == null)
        {
            RaceDebug.LogWarning("Warning: DataManager.GetCurrentUseCarItem() return null ");
            return null;
        }

        return carItem;
    }

    static int _vehicleId = 3;
    /// <summary>
    /// Returns true only for the four known car ids, mapped to vehicle ids 3, 1, 2 and 0.
    /// </summary>
    static bool GetVehicleIdFromUi(ref int carId)
    {
        CarItem carItem = null;
        try
        {
        	 carItem = DataManager.GetUseCarItem();
        }
        catch (System.Exception)
        {
            carItem = null;
        }
        if (carItem == null)
        {
            return false;
        }
        RaceDebug.Log(string.Format("ui car id is {0}", carItem.id));
        switch (carItem.id)
        {
            case 10010:
                carId = 3;
                return true;
            case 10020:
                carId = 1;
                return true;
            case 10030:
                carId = 2;
                return true;
            case 10040:
                carId = 0;
                return true;
            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// Checks the UI on every read, so a recognised selected car always overrides both the file
    /// value and any assigned value.
    /// </summary>
    public static int vehicleId
    {
        get
        {
            int outId = 0;
            if (GetVehicleIdFromUi(ref outId))
            {
                return outId;
            }

            // Set after loading even if the file could not be opened, so a failed load is not
            // retried.
            if (!configLoaded)
            {
                RaceDesignTimeConfig.LoadSystemConfigTemp();
                configLoaded = true;
            }
            return _vehicleId;
        }
        set { _vehicleId = value; }
    }
    public static int roadTypeId
    {
        get
        {
            if (!configLoaded)
            {
                RaceDesignTimeConfig.LoadSystemConfigTemp();
                configLoaded = true;
            }
            return _roadTypeId;
        }
        set { _roadTypeId = value; }
    }
}
