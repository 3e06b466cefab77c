using System.Collections.Generic;
using LitJson;

/// <summary>
/// Gift packs (id 1 is the first-recharge pack). The list comes from the server (shop type "4"),
/// is saved as "giftInfos" with the buy counts, and falls back to TextAssets/GiftInfo.
/// </summary>
public class GiftDataManager
{
    private static List<GiftInfo> _giftInfos;

    public static List<GiftInfo> giftInfos
    {
        get
        {
            if (_giftInfos == null)
            {
                _giftInfos = DataStore.GetString("giftInfos").ParseJson<List<GiftInfo>>(false);
            }
            if (_giftInfos == null || _giftInfos.Count <= 0)
            {
                _giftInfos = TextAssetRead.ReadJsonText<List<GiftInfo>>("GiftInfo");
            }
            return _giftInfos;
        }
        set
        {
            _giftInfos = value;
            SaveGiftInfos();
        }
    }

    /// <summary>
    /// The first pack that can still be bought; null when none.
    /// </summary>
    public static GiftInfo GetCurrentGift()
    {
        if (giftInfos == null)
        {
            return null;
        }
        foreach (GiftInfo info in giftInfos)
        {
            if (info.isCanBuy)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// The first pack after cur that can still be bought; null at the end of the list.
    /// </summary>
    public static GiftInfo GetNextGift(GiftInfo cur)
    {
        if (giftInfos == null)
        {
            return null;
        }
        for (int i = giftInfos.IndexOf(cur) + 1; i < giftInfos.Count; i++)
        {
            if (giftInfos[i].isCanBuy)
            {
                return giftInfos[i];
            }
        }
        return null;
    }

    public static void SaveGiftInfos()
    {
        DataStore.SetString("giftInfos", JsonMapper.ToJson(_giftInfos));
    }
}
