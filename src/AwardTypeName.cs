/// <summary>
/// 便于后续多语言扩展
/// </summary>
public static class AwardTypeName
{
    /// <summary>
    /// Only Diamond, Gold and Gas are looked up by text key. Every other listed type, and any
    /// unlisted one through default, returns string.Empty, unlike AwardItem.getTypeName, which also
    /// resolves the power-up types.
    /// </summary>
    public static string GetNameByType(AwardType type)
    {
        string result = string.Empty;
        switch (type)
        {
            case AwardType.Diamond:
                result =  TextAssetRead.GetStringByKey("diamond");
                break;
            case AwardType.Gold:
                result = TextAssetRead.GetStringByKey("gold");
                break;
            case AwardType.Gas:
                result = TextAssetRead.GetStringByKey("gas");
                break;
            // The empty cases keep each remaining type explicit; they all end with the
            // string.Empty result set at the start.
            case AwardType.RMB:
                break;
            case AwardType.Car:
                break;
            case AwardType.Driver:
                break;
            case AwardType.VIP:
                break;
            case AwardType.Chest:
                break;
            case AwardType.PU_ScoreCard:
                break;
            case AwardType.PU_SpeedCard:
                break;
            case AwardType.PU_BigBoost:
                break;
            case AwardType.PU_Gas:
                break;
            case AwardType.PU_ProtectCard:
                break;
            case AwardType.PU_ExpCard:
                break;
            case AwardType.PU_RelayCard:
                break;
            case AwardType.PU_DieRelay:
                break;
            default:
                break;
        }
        return result;
    }
}
