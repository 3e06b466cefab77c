/*
 * Keeps the player's account, user data and update info in static fields, loading each lazily from
 * a PlayerPrefs JSON string on first read and caching it for later calls. Setters replace the
 * cache and write back to PlayerPrefs only when isSave is true. Currency helpers change the cached
 * userData in place, so they need it loaded first through init or getUserData. AddAward routes
 * each reward type to the currency helpers or to the car, racer, VIP and power-up managers, then
 * saves the user data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class DataManager
{
    private static AccountInfo accountInfo;//账号相关
    private static UserData userData;
    private static UpdateInfo updateInfo;

    public static UpdateInfo getUpdateInfo()
    {
        if (updateInfo == null)
        {
            // Parsed once and cached; later PlayerPrefs changes are not seen until setUpdateInfo
            // replaces the cached object.
            updateInfo = UpdateInfo.ParseJson(PlayerPrefs.GetString("UpdateInfo"));
        }
        return updateInfo;
    }

    public static void setUpdateInfo(UpdateInfo updateInfo,bool isSave)
    {
        DataManager.updateInfo = updateInfo;
        if (isSave)
        {
            PlayerPrefs.SetString("UpdateInfo", updateInfo.ToString());
        }
    }



    private static CarItem currentCarItem;

    public static UserData getUserData()
    {
        if (userData == null)
        {
            userData = UserData.ParseJson(PlayerPrefs.GetString("userData"), true);
        }

        return userData;
    }

    public static VipItem GetCurrentVip()
    {
        // VIP item for the account's current level, loading account info on first use.
        return VipDataManager.GetVipByLevel(GetAccountInfo().vipLevelInt);
    }

    public static void SetUserData(UserData userData, bool isSave)
    {
        DataManager.userData = userData;
        if (isSave)
        {
            PlayerPrefs.SetString("userData", userData.ToJson());
        }
    }



    public static AccountInfo GetAccountInfo()
    {
        if (accountInfo == null)
        {
            accountInfo = AccountInfo.ParseJson(PlayerPrefs.GetString("Account"), true);
        }
        return accountInfo;
    }

    public static void SetAccountInfo(AccountInfo accountInfo, bool isSave)
    {
        DataManager.accountInfo = accountInfo;
        if (isSave)
        {
            PlayerPrefs.SetString("Account", accountInfo.ToJson());
        }
    }

    /// <summary>
    /// Returns null instead of loading when user data hasn't been read yet, so call init first. The
    /// car is looked up by the stored ID.
    /// </summary>
    public static CarItem GetLookCarItem()
    {
        if (userData == null)
        {
            return null;
        }
        return CarDataManager.GetCarByID(userData.LookCarID);
    }
    public static CarItem GetUseCarItem()
    {
        if (userData == null)
        {
            return null;
        }
        return CarDataManager.GetCarByID(userData.UseCarID);
    }

    /// <summary>
    /// Adds a signed amount and floors the total at zero, so a negative number acts as a capped
    /// deduction: 100 gold plus -150 leaves 0. It returns true in every case.
    /// </summary>
    public static bool AddGold(int number, bool isSave)
    {
        userData.GoldNumber += number;
        if (userData.GoldNumber <= 0)
        {
            userData.GoldNumber = 0;
        }
        if (isSave)
        {
            SetUserData(userData, isSave);
        }

        return true;
    }

    public static bool AddGas(int number, bool isSave)
    {
        userData.gasNumber += number;
        if (userData.gasNumber <= 0)
        {
            userData.gasNumber = 0;
        }
        if (isSave)
        {
            SetUserData(userData, isSave);
        }

        return true;
    }
    
    /// <summary>
    /// Refuses and leaves the balance untouched when it can't cover the cost: 5 gas minus 8 returns
    /// false and nothing is saved.
    /// </summary>
    public static bool SubGas(int number, bool isSave)
    {
        if (userData.gasNumber < number)
        {
            return false;
        }
        
        userData.gasNumber -= number;
        if (userData.gasNumber < 0)
        {
            userData.gasNumber = 0;
        }
        
        if (isSave)
        {
            SetUserData(userData, isSave);
        }
        
        return true;
    }
    
    /// <summary>
    /// Same check as SubGas. Only a successful deduction is reported to
    /// UserTaskData.AddConstGoldDay, with the amount spent.
    /// </summary>
    public static bool SubGold(int number, bool isSave)
    {
        if (userData.GoldNumber < number)
        {
            return false;
        }
        userData.GoldNumber -= number;
        if (userData.GoldNumber < 0)
        {
            userData.GoldNumber = 0;
        }

        if (isSave)
        {
            SetUserData(userData, isSave);
        }
        
        UserTaskData.AddConstGoldDay(number);

        return true;
    }

    public static bool AddDiamond(int number, bool isSave)
    {
        userData.DiamondNumber += number;
        if (userData.DiamondNumber <= 0)
        {
            userData.DiamondNumber = 0;
        }
        if (isSave)
        {
            SetUserData(userData, isSave);
        }

        return true;
    }

    public static bool IsEnoughDiamond(int number)
    {
        if (number > userData.DiamondNumber)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Only Diamond, Gold and Gas are checked; any other type returns false.
    /// </summary>
    public static bool IsEnough(int number, AwardType type)
    {
        bool result = false;
        switch (type)
        {
            case AwardType.Diamond:
                result = number <= userData.DiamondNumber;
                break;
            case AwardType.Gold:
                result = number <= userData.GoldNumber;
                break;
            case AwardType.Gas:
                result = number <= userData.gasNumber;
                break;
        }
        return result;
    }

    public static bool IsEnoughGas(int number)
    {
        if (number > userData.gasNumber)
        {
            return false;
        }

        return true;
    }

    public static bool IsEnoughGold(int number)
    {
        if (number > userData.GoldNumber)
        {
            return false;
        }

        return true;
    }

    public static bool SubDiamond(int number, bool isSave)
    {
        if (userData.DiamondNumber < number)
        {
            return false;
        }
        userData.DiamondNumber -= number;
        if (userData.DiamondNumber < 0)
        {
            userData.DiamondNumber = 0;
        }
        if (isSave)
        {
            SetUserData(userData, isSave);
        }

        return true;
    }

    public static bool SubDiamond(int number)
    {
        return SubDiamond(number, true);
    }

    /// <summary>
    /// Types other than Diamond, Gold and Gas deduct nothing and return true. The helpers already
    /// save on success, and SaveUserData then writes again on every path, including a refused
    /// deduction.
    /// </summary>
    public static bool SubNumber(int number, AwardType type)
    {
        bool result = true;

        switch (type)
        {
            case AwardType.Diamond:
                result = SubDiamond(number, true);
                break;
            case AwardType.Gold:
                result = SubGold(number, true);
                break;
            case AwardType.Gas:
                result = SubGas(number, true);
                break;
            default:
                break;
        }
        SaveUserData();
        return result;
    }

    /// <summary>
    /// Loads account info and user data into the cache; the currency helpers and the car getters
    /// rely on this having run.
    /// </summary>
    public static void init()
    {
        GetAccountInfo();
        getUserData();
    }
    public static AwardItem loginAward;

    /// <summary>
    /// 直接添加奖励到用户基本信息
    /// </summary>
    /// <param name="award"></param>
    /// <returns></returns>
    public static AwardItem AddAward(AwardItem award)
    {
        // Each branch reads number by type: an amount for currencies and power-up cards, a car or
        // racer ID for Car and Driver, and the value handed to SetVip for VIP.
        switch (award.type)
        {
            case AwardType.Gold:
                AddGold(award.number, true);
                break;
            case AwardType.Diamond:
                AddDiamond(award.number, true);
                break;
            case AwardType.Gas:
                AddGas(award.number, true);
                break;
            case AwardType.Car:
                CarItem car = CarDataManager.GetCarByID(award.number);
                CarDataManager.AddMyCar(car);
                break;
            case AwardType.Driver:
                // An unknown racer ID adds nothing.
                RacerItem racer = RacerDataManager.GetRacerItemInfoById(award.number);
                if (racer != null)
                {
                    RacerDataManager.AddAndUpdateOwnRacerList(racer.id, racer.level);
                }
                break;
            case AwardType.Chest:
                // Random.Range with int bounds excludes the top, giving 0–99. 51–99 (49%) gives
                // 588–3000 gold, 31–50 (20%) gives 10–30 gas, and 0–30 (31%) gives 4–30 diamonds.
                int chestType = UnityEngine.Random.Range(0, 100);
                if (chestType > 50)
                {
                    int gold = UnityEngine.Random.Range(588, 3001);
                    AddGold(gold, true);
                    // The award is rewritten to the concrete currency and amount, so the caller
                    // gets back what was actually granted instead of a Chest.
                    award.number = gold;
                    award.type = AwardType.Gold;
                }
                else if(chestType > 30)
                {
                    int gas = UnityEngine.Random.Range(10, 31);
                    AddGas(gas, true);
                    award.number = gas;
                    award.type = AwardType.Gas;
                }
                else
                {
                    
                    int diamond = UnityEngine.Random.Range(4, 31);
                    AddDiamond(diamond, true);
                    award.number = diamond;
                    award.type = AwardType.Diamond;
                }
                break;
            case AwardType.VIP:
                VipDataManager.SetVip(award.number);
                break;
            case AwardType.PU_BigBoost:
                PowerUpDataManager.AddUserPowerNum(UserPowerUp.BigBoost, award.number);
                break;
            case AwardType.PU_DieRelay:
                PowerUpDataManager.AddUserPowerNum(UserPowerUp.DieRelay, award.number);
                break;
            case AwardType.PU_ExpCard:
                PowerUpDataManager.AddUserPowerNum(UserPowerUp.ExpCard, award.number);
                break;
            case AwardType.PU_Gas:
                PowerUpDataManager.AddUserPowerNum(UserPowerUp.Gas, award.number);
                break;
            case AwardType.PU_ProtectCard:
                PowerUpDataManager.AddUserPowerNum(UserPowerUp.ProtectCard, award.number);
                break;
            case AwardType.PU_RelayCard:
                PowerUpDataManager.AddUserPowerNum(UserPowerUp.RelayCard, award.number);
                break;
            case AwardType.PU_ScoreCard:
                PowerUpDataManager.AddUserPowerNum(UserPowerUp.ScoreCard, award.number);
                break;
            case AwardType.PU_SpeedCard:
                PowerUpDataManager.AddUserPowerNum(UserPowerUp.SpeedCard, award.number);
                break;
            default:
                break;
        }
        // Saves the user data after every branch, including default, so changes made in place
        // reach PlayerPrefs.
        SaveUserData();
        return award;
    }

    public static AwardItem AddAward(AwardType type, int number)
    {
        AwardItem award = new AwardItem(type, number);
        return AddAward(award);

    }

    /// <summary>
    /// Grants each award in order and returns the same objects, with chests already rewritten to
    /// what they gave.
    /// </summary>
    public static List<AwardItem> AddAwards(List<AwardItem> awards)
    {
        List<AwardItem> result = new List<AwardItem>();
        foreach (AwardItem award in awards)
        {
            AwardItem realAward = AddAward(award);
            result.Add(realAward);
        }
        return result;
    }

    /// <summary>
    /// 保存当前userData至pref
    /// </summary>
    public static void SaveUserData()
    {
        SetUserData(userData, true);
    }
    /// <summary>
    /// Persists the cached account info, for callers that changed its fields in place.
    /// </summary>
    public static void SaveAccountInfo()
    {
        SetAccountInfo(accountInfo, true);
    }


}
