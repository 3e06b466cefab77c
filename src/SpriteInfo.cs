/*
 * Maps award and power-up types to display data. Award names and explanations come from localized
 * text, looked up by key through TextAssetRead. The nested Garage class returns icon names. Each
 * lookup is a plain switch over the enum, and no state is kept between calls.
 */
using UnityEngine;
using System;

//精灵配置
public static class SpriteInfo
{
    /// <summary>
    /// 奖励
    /// </summary>
    /// <param name="typ">类型</param>
    /// <returns>奖励名称</returns>
    public static string GetAwardName(AwardType typ)
    {
        // Only Gold, Diamond, Gas and Chest have keys; any other type leaves ret null, and that
        // null is still passed to the text lookup.
        string ret = null;
        switch (typ)
        {
            case AwardType.Gold:
                // The three currencies use lower-case keys, unlike the Award_ prefixed keys used
                // for Chest and for the explanations below.
                ret = "gold";
                break;
            case AwardType.Diamond:
                ret = "diamond";
                break;
            case AwardType.Gas:
                ret = "gas";
                break;
            case AwardType.Chest:
                ret = "Award_Name_Chest";
                break;
            default:
                ret = null;
                break;
        }
        // The key is replaced by its localized text, so callers get the display string and not the
        // key.
        ret = TextAssetRead.GetStringByKey(ret);
        return ret;
    }
    public static string GetAwardExplain(AwardType typ)
    {
        string ret = null;
        switch (typ)
        {
            case AwardType.Gold:
                ret = "Award_Explain_Gold";
                break;
            case AwardType.Diamond:
                ret = "Award_Explain_Diam";
                break;
            case AwardType.Gas:
                ret = "Award_Explain_Gas";
                break;
            case AwardType.Chest:
                ret = "Award_Explain_Chest";
                break;
            default:
                ret = null;
                break;
        }
        // As in GetAwardName, any other type reaches this lookup with a null key.
        ret = TextAssetRead.GetStringByKey(ret);
        return ret;
    }
    /// <summary>
    /// Icon names for award and power-up types; the two overloads differ in what they return for
    /// unlisted types.
    /// </summary>
    public static class Garage
    {
        public static string GetIconByType(AwardType type)
        {
            // The string.Empty start value is always replaced: every listed type sets a name and
            // the default sets null, so callers must handle null.
            var sn = string.Empty;
            switch (type)
            {
                case AwardType.Diamond:
                    sn = "IconDiamond";
                    break;
                case AwardType.Gold:
                    sn = "IconGold";
                    break;
                case AwardType.Gas:
                    // Gas and PU_Gas share the Gas1 icon, and UserPowerUp.Gas in the overload
                    // below uses it too.
                    sn = "Gas1";
                    break;
                case AwardType.Chest:
                    sn = "SignChest";
                    break;
                case AwardType.Gift:
                    sn = "IconGift";
                    break;
                case AwardType.PU_ScoreCard:
                    sn = "CardScore";
                    break;
                case AwardType.PU_SpeedCard:
                    sn = "CardSpeed";
                    break;
                case AwardType.PU_BigBoost:
                    sn = "BigBoost";
                    break;
                case AwardType.PU_Gas:
                    sn = "Gas1";
                    break;
                case AwardType.PU_ProtectCard:
                    sn = "CarDefend";
                    break;
                case AwardType.PU_ExpCard:
                    sn = "CardExp";
                    break;
                case AwardType.PU_DieRelay:
                    sn = "DieRelay";
                    break;
                default:
                    sn = null;
                    break;
            }
            return sn;
        }

        public static string GetIconByType(UserPowerUp type)
        {
            var sn = string.Empty;
            switch (type)
            {
                // Random and every unlisted power-up fall back to IconGift, so this overload never
                // returns null.
                case UserPowerUp.Random:
                    sn = "IconGift";
                    break;
                case UserPowerUp.ScoreCard:
                    sn = "CardScore";
                    break;
                case UserPowerUp.SpeedCard:
                    sn = "CardSpeed";
                    break;
                case UserPowerUp.BigBoost:
                    sn = "BigBoost";
                    break;
                case UserPowerUp.Gas:
                    sn = "Gas1";
                    break;
                case UserPowerUp.ProtectCard:
                    sn = "CarDefend";
                    break;
                case UserPowerUp.ExpCard:
                    sn = "CardExp";
                    break;
                case UserPowerUp.DieRelay:
                    sn = "DieRelay";
                    break;
                default:
                    sn = "IconGift";
                    break;
            }
            return sn;
        }
    }
}
