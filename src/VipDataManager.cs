/*
 * Holds the VIP level table, loaded from DataStore under "viplist" or from the VipExp asset. It
 * maps levels to entries and derives the level from the total diamonds recharged. It also caches
 * per-user VIP usage in UserVipInfo, persisted in DataStore.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class VipDataManager
{
    // VIP列表，配置个数有一个可能，原本6个，增加到10个，那需要向下兼容
    public static List<VipItem> vipList;

    public static bool isFirstVipPower = false;

    private static UserVipInfo _userVipInfo;

    #region VipList Data Init
    /// <summary>
    /// Init
    /// </summary>
    public static void Init()
    {
        ReadVipList();
    }

    /// <summary>
    /// Reads the vip list.
    /// </summary>
    /// <returns>The vip list.</returns>
    private static void ReadVipList()
    {
        // Any exception is logged and leaves vipList as it was, possibly null.
        try
        {
            if (vipList != null && vipList.Count > 0)
            {
                return;
            }

            // 本地缓存处理
            if (DataStore.HasKey("viplist"))
            {
                string json = DataStore.GetString("viplist");
                vipList = JsonMapper.ToObject<List<VipItem>>(json);
            }

            if (vipList == null || vipList.Count <= 0)
            {
                // 默认表里面的配置
                vipList = TextAssetRead.ReadJsonText<List<VipItem>>("VipExp");
            }
        }
        catch (System.Exception err)
        {
            RaceDebug.LogWarning("Read VipExp TextAsset Error!" + err.Message);
        }
    }

    public static void SetVipList(List<VipItem> vipList)
    {
        // Memory only; save() is what writes the table.
        VipDataManager.vipList = vipList;
    }
    #endregion

    /// <summary>
    /// Gets the vip by level.
    /// </summary>
    /// <returns>The vip by level.</returns>
    /// <param name="level">Level.</param>
    public static VipItem GetVipByLevel(int level)
    {
        // Level 0 or an unloaded table gives an empty VipItem. A level above the count gives the
        // last entry, so with 6 entries level 7 returns entry 6. Otherwise the entry with a
        // matching level field is returned, or null if none matches.
        if (vipList == null || vipList.Count <= 0 || level == 0)
        {
            return new VipItem();
        }

        if (level > vipList.Count)
        {
            return vipList[vipList.Count - 1];
        }

        foreach (var item in vipList)
        {
            if (level == item.level)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Gets the next vip item.
    /// </summary>
    /// <returns>The next vip item.</returns>
    public static VipItem GetNextVipItem()
    {
        return GetVipByLevel(DataManager.GetAccountInfo().vipLevelInt + 1);
    }

    /// <summary>
    /// 是否已经是最大VIP
    /// </summary>
    /// <returns><c>true</c>, if max vip was ised, <c>false</c> otherwise.</returns>
    public static bool IsMaxVip()
    {
        // With 6 entries, this is true once the account level is 6 or more.
        return DataManager.GetAccountInfo().vipLevelInt > vipList.Count - 1;
    }

    /// <summary>
    /// Gets the current vip item.
    /// </summary>
    /// <returns>The current vip item.</returns>
    public static VipItem GetCurrentVipItem()
    {
        return GetVipByLevel(DataManager.GetAccountInfo().vipLevelInt);
    }

    /// <summary>
    /// 获取VIP每日赠送加速道具数量
    /// </summary>
    /// <returns>VIP每日赠送加速道具数量 -1：无限数量</returns>
    public static int GetPowerUpNum()
    {
        VipItem vipItem = GetCurrentVipItem();
        UserVipInfo userVipInfo = VipDataManager.userVipInfo;

        // Remaining uses are the daily allowance minus the uses recorded in userVipInfo; 5 allowed
        // with 2 used returns 3, and level 0 or no uses left returns 0.
        if (vipItem != null && vipItem.level > 0
            && vipItem.powerUpNum > 0 && vipItem.powerUpNum - userVipInfo.usePowerUp > 0)
        {
            return vipItem.powerUpNum - userVipInfo.usePowerUp;
        }

        return 0;
    }

    public static void SetVip(int level)
    {
        AccountInfo accountInfo = DataManager.GetAccountInfo();
        accountInfo.vipLevel = level.ToString();
        DataManager.SetAccountInfo(accountInfo, true);
    }

    /// <summary>
    /// 按照总共充值的数量获得VipLevel
    /// </summary>
    public static void CalcVipLevel()
    {
        int diamond = DataManager.getUserData().rechargeDiamondNum;
        int level = 0;

        // Assumes minNum rises with level. With thresholds 0, 100 and 500, a total of 300 stops at
        // the 500 entry and takes the level below it, while a total of exactly 100 takes the level
        // of the 100 entry.
        if (vipList[vipList.Count - 1].minNum <= diamond)
        {
            level = vipList[vipList.Count - 1].level;
        }
        else
        {
            foreach (var item in vipList)
            {
                if (item.minNum > diamond)
                {
                    level = item.level - 1;
                    break;
                }
                else if (item.minNum == diamond)
                {
                    level = item.level;
                    break;
                }
            }
        }

        SetVip(level);
        // 初始化PowerUp
        PowerUpDataManager.GetVipRandPowerUp(false);
    }

    // VIP数据 为防止反编译文件，保存在DataStore中
    public static UserVipInfo userVipInfo
    {
        get
        {
            if (_userVipInfo == null)
            {
                // Parsed on first access and cached; the setter and SaveUserVipInfo keep DataStore
                // in step.
                _userVipInfo = JsonHelper.ParseJson<UserVipInfo>(DataStore.GetString("UserVipInfo"), true);
            }

            return _userVipInfo;
        }

        set
        {
            _userVipInfo = value;
            SaveUserVipInfo();
        }
    }

    public static void SaveUserVipInfo()
    {
        DataStore.SetString("UserVipInfo", _userVipInfo.ToJson());
    }

    public static void save()
    {
        string json = JsonMapper.ToJson(vipList);

        // Written through PlayerPrefs directly, under the same key that ReadVipList reads through
        // DataStore.
        PlayerPrefs.SetString("viplist", json);
    }
}
