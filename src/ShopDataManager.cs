/*
 * Keeps the shop catalogs for gold, diamond and gas purchases plus the gift-card plans in static
 * lists. Each list is loaded from JSON in DataStore and falls back to built-in defaults or a
 * bundled text asset when nothing stored gives a non-empty list. The gas and gold conversion plans
 * and the direct recharge item are cached lazily in static fields and persisted back to DataStore.
 * The purchase helpers pick the first list entry whose total plus the user's current balance
 * covers a cost, and take the last entry instead when the server config's useMax flag is set. The
 * lookup helpers iterate goldList and diamondList directly, so Init or the Get…List methods must
 * run first.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ShopDataManager : MonoBehaviour
{
    // 购买金币列表
    private static List<ShopItem> goldList;
    // 购买钻石列表
    private static List<ShopItem> diamondList;
    // 购买车辆燃料列表
    private static List<ShopItem> gasList;
    //礼品卡列表
    private static List<GiftCardInfo> giftCardList;
    // 钻石月卡 
    private static GiftCard _giftCard;
    // 燃料转化方案
    private static ChangeInfo _changeGas;
    //金币兑换方案
    private static ChangeInfo _changeGold;
    // 直接充值钻石
    private static ShopItem _rechargeDiamond;

    #region Init
    /// <summary>
    /// 充值钻石
    /// </summary>
    /// <value>The recharge diamond.</value>
    public static ShopItem rechargeDiamond
    {
        get
        {
            // Loaded from DataStore once and then served from the static field; a null result is
            // retried on every read.
            if (_rechargeDiamond == null)
            {
                _rechargeDiamond = DataStore.GetObject<ShopItem>("rechargeDiamond");
            }

            return _rechargeDiamond;
        }

        set
        {
            // Only the stored JSON is written here; _rechargeDiamond keeps whatever the getter
            // cached earlier, so a value read before this setter is still returned afterwards.
            DataStore.SetString("rechargeDiamond", JsonHelper.ToJson(value));
        }
    }

    /// <summary>
    /// 燃料转化方案
    /// </summary>
    /// <value>The change gas.</value>
    public static ChangeInfo changeGas
    {
        get
        {
            if (_changeGas == null)
            {
                // The false flag is passed through to DataModel.ParseJson; a null result falls
                // through to the built-in default below.
                _changeGas = DataModel<ChangeInfo>.ParseJson(DataStore.GetString("changeGas"), false);
            }

            // 默认方案
            if (_changeGas == null)
            {
                _changeGas = new ChangeInfo(100, AwardType.Diamond,
                100, AwardType.Gas, 15, 9d, TextAssetRead.GetStringByKey("Scale", 9));
            }

            RaceDebug.Log("Change Gas:" + _changeGas.ToJson());

            // Every read writes the current plan back, so the default plan is persisted the first
            // time it is built.
            DataStore.SetString("changeGas", _changeGas.ToJson());
            return _changeGas;
        }

        set
        {
            _changeGas = value;
            // Unlike rechargeDiamond, the setter updates the cache as well as DataStore.
            DataStore.SetString("changeGas", _changeGas.ToJson());
        }
    }

    /// <summary>
    /// 按RMB查询钻石列表
    /// </summary>
    /// <returns>The dia item by RMB.</returns>
    /// <param name="rmb">Rmb.</param>
    public static ShopItem GetDiaItemByRmb(int rmb)
    {
        // Linear search for the first diamond item whose rmb equals the argument exactly; it
        // returns null when no price matches.
        foreach (var item in diamondList)
        {
            if (rmb == item.rmb)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// 根据消费钻石获取列表项
    /// </summary>
    public static ShopItem GetAdapterDiaItem(int costNum)
    {
        ShopItem result = null;
        // Takes the first item in list order whose totalNumber plus the user's diamonds covers
        // costNum. For example, holding 30 diamonds with totals 20, 42 and 69 and a cost of 60,
        // the sums are 50 and then 72, so the second item is chosen.
        foreach (var item in diamondList)
        {
            if (costNum <= item.totalNumber + DataManager.getUserData().DiamondNumber)
            {
                result = item;
                break;
            }
        }

        // With useMax the last item is returned even if it does not cover the cost; an empty list
        // then throws ArgumentOutOfRangeException. Without useMax the method returns null.
        if (ServerConfigDataManager.serverConfig.useMax && result == null)
        {
            result = diamondList[diamondList.Count - 1];
        }

        return result;
    }

    /// <summary>
    /// 兑换金币
    /// </summary>
    /// <returns><c>true</c>, if gold by cost was changed, <c>false</c> otherwise.</returns>
    /// <param name="cost">Cost.</param>
    public static bool ChangeGoldByCost(int cost)
    {
        // Diamonds are spent first, using the item's rmb as the diamond price, and gold is added
        // only if SubDiamond succeeds. The method returns false and changes nothing otherwise.
        ShopItem goldShop = GetAdapterGoldItem(cost);

        // This coverage check is repeated because GetAdapterGoldItem may return the last item
        // through the useMax fallback without that item covering the cost.
        if (goldShop != null
              && goldShop.totalNumber + DataManager.getUserData().GoldNumber >= cost)
        {
            if (DataManager.SubDiamond(goldShop.rmb))
            {
                DataManager.AddGold(goldShop.totalNumber, true);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Determines whether this instance is need recharge by gold the specified cost.
    /// </summary>
    /// <returns><c>true</c> if this instance is need recharge by gold the specified cost; otherwise, <c>false</c>.</returns>
    /// <param name="cost">Cost.</param>
    public static bool IsNeedRechargeByGold(int cost)
    {
        // Uses the gold item chosen by diamond affordability and compares only its totalNumber
        // with the cost; the user's current gold is not added. For example, an item total of 5000
        // against a cost of 6000 returns true.
        ShopItem goldShop = GetAdapterGoldItemByDia();

        if (goldShop == null)
        {
            return true;
        }

        if (goldShop.totalNumber >= cost)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 可以重新充值改变购买金币数量
    /// </summary>
    /// <returns><c>true</c>, if change gold by recharge was caned, <c>false</c> otherwise.</returns>
    /// <param name="cost">Cost.</param>
    public static bool CanChangeGoldByRecharge(int cost)
    {
        // The user needs a recharge item, then a gold item that covers the cost, and that gold
        // item's diamond price (rmb) must fit within the recharge total plus the diamonds already
        // held.
        ShopItem goldRecharge = GetRechargeDiamondByCostGold(cost);

        if (goldRecharge == null)
        {
            return false;
        }

        ShopItem goldShop = GetAdapterGoldItem(cost);

        if (goldShop != null
              && goldShop.totalNumber + DataManager.getUserData().GoldNumber >= cost
              && goldShop.rmb <= goldRecharge.totalNumber + DataManager.getUserData().DiamondNumber)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 根据消费钻石 获取充值钻石数量
    /// </summary>
    /// <returns>The recharge diamond by cost dia.</returns>
    /// <param name="cost">Cost.</param>
    public static ShopItem GetRechargeDiamondByCostDia(int cost)
    {
        // The diamond list is searched only when useChangeCfg is off and the cost is positive. In
        // every other case, and when nothing matches, the fixed rechargeDiamond item is used, and
        // null is returned if that is absent too.
        ShopItem retrunCfg = null;

        // 是否从商城服务器配表里面找
        if (!ServerConfigDataManager.serverConfig.useChangeCfg && cost > 0)
        {
            retrunCfg = GetAdapterDiaItem(cost);
        }

        // 无法从商城中匹配列表
        if (retrunCfg == null && rechargeDiamond != null)
        {
            return rechargeDiamond;
        }

        return retrunCfg;
    }

    /// <summary>
    /// 根据消费金币 获取充值钻石数量
    /// </summary>
    /// <returns>The gold item by cost.</returns>
    /// <param name="cost">Cost.</param>
    public static ShopItem GetRechargeDiamondByCostGold(int cost)
    {
        // The gold cost is turned into a diamond cost. A matching gold item supplies it, and
        // otherwise the changeGold plan does. A recharge item is returned only if the user lacks
        // that amount.
        ShopItem returnCfg = null;

        // 是否从商城服务器配表里面找
        if (!ServerConfigDataManager.serverConfig.useChangeCfg && cost > 0)
        {
            returnCfg = GetAdapterGoldItem(cost);
        }

        ChangeInfo changeInfo = null;

        if (returnCfg == null)
        {
            changeInfo = changeGold;
        }
        else
        {
            // 商场列表转化兑换信息
            changeInfo = new ChangeInfo();
            // Maps the shop item onto a conversion: number and giveNumber become the gold granted,
            // and rmb becomes the diamond price.
            changeInfo.addNumber = returnCfg.number;
            changeInfo.giveNumber = returnCfg.giveNumber;
            changeInfo.costNumber = returnCfg.rmb;
            changeInfo.costType = AwardType.Diamond;
            changeInfo.addType = AwardType.Gold;
        }

        // 需要充值
        bool isEnough = DataManager.IsEnough(changeInfo.costNumber, changeInfo.costType);

        if (!isEnough)
        {
            // When the changeGold plan was used because useChangeCfg is on, the forwarded cost
            // skips the diamond list and resolves to rechargeDiamond.
            return GetRechargeDiamondByCostDia(changeInfo.costNumber);
        }

        // If the cost is already affordable, this is the matched gold item, or null when the
        // changeGold plan was used.
        return returnCfg;
    }

    /// <summary>
    /// 获取适合兑换金币的商城列表
    /// </summary>
    /// <returns>The adapter gold item.</returns>
    /// <param name="costNum">Cost number.</param>
    public static ShopItem GetAdapterGoldItem(int costNum)
    {
        ShopItem result = null;

        // Returns from inside the loop on the first covering item, so result stays null here and
        // is used only for the useMax fallback below.
        foreach (var item in goldList)
        {
            if (costNum <= item.totalNumber + DataManager.getUserData().GoldNumber)
            {
                return item;
            }
        }

        if (ServerConfigDataManager.serverConfig.useMax && result == null)
        {
            result = goldList[goldList.Count - 1];
        }

        return result;
    }

    /// <summary>
    /// 获取金币适配钻石列表
    /// </summary>
    /// <returns>The adapter gold item.</returns>
    public static ShopItem GetAdapterGoldItemByDia()
    {
        ShopItem result = null;

        // There is no break, so the method keeps the last item in list order whose rmb the user's
        // diamonds can pay. For example, holding 120 diamonds with prices 10, 50, 100 and 500, it
        // picks the 100 item.
        foreach (var item in goldList)
        {
            if (DataManager.getUserData().DiamondNumber >= item.rmb)
            {
                result = item;
            }
        }

        // The useMax fallback returns the last item even when its price exceeds the user's
        // diamonds.
        if (ServerConfigDataManager.serverConfig.useMax && result == null)
        {
            result = goldList[goldList.Count - 1];
        }

        return result;
    }

    /// <summary>
    /// 金币兑换方案
    /// </summary>
    /// <value>The change gold.</value>
    public static ChangeInfo changeGold
    {
        get
        {
            if (_changeGold == null)
            {
                // Same lazy load, default and write-back pattern as changeGas, under the
                // "changeGold" key.
                _changeGold = DataModel<ChangeInfo>.ParseJson(DataStore.GetString("changeGold"), false);
            }

            // 默认方案
            if (_changeGold == null)
            {
                _changeGold = new ChangeInfo(50, AwardType.Diamond,
                                5000, AwardType.Gold, 1000, 9d, TextAssetRead.GetStringByKey("Scale", 9));
            }

            DataStore.SetString("changeGold", _changeGold.ToJson());
            return _changeGold;
        }

        set
        {
            _changeGold = value;
            DataStore.SetString("changeGold", _changeGold.ToJson());
        }
    }
    #endregion

    /// <summary>
    /// 钻石月卡
    /// </summary>
    /// <value>The diamond month card.</value>
    public static GiftCard giftCard
    {
        get
        {
            if (_giftCard == null)
            {
                // May stay null when nothing valid is stored; callers must check before using
                // isOver or todayIsGet.
                _giftCard = JsonHelper.ParseJson<GiftCard>(DataStore.GetString("giftCard"), false);
            }

            return _giftCard;
        }

        set
        {
            _giftCard = value;
            // Updates the cache and persists the card in one step.
            DataStore.SetString("giftCard", _giftCard.ToJson());
        }
    }
    /// <summary>
    /// Gets the gold list.
    /// </summary>
    /// <returns>The gold list.</returns>
    public static List<ShopItem> GetGoldList()
    {
        // A null or empty cache triggers a reload, which may yield the built-in defaults instead
        // of the stored data.
        if (goldList == null || goldList.Count <= 0)
        {
            ReadGoldList();
        }

        return goldList;
    }

    /// <summary>
    /// Gets the gas list.
    /// </summary>
    /// <returns>The gas list.</returns>
    public static List<ShopItem> GetGasList()
    {
        if (gasList == null || gasList.Count <= 0)
        {
            ReadGasList();
        }

        return gasList;
    }

    /// <summary>
    /// 获取月卡列表
    /// </summary>
    /// <returns>The gift card list.</returns>
    public static List<GiftCardInfo> GetGiftCardList()
    {
        if (giftCardList == null || giftCardList.Count <= 0)
        {
            ReadGiftCardList();
        }

        return giftCardList;
    }

    /// <summary>
    /// Does not load the list itself; it returns null until giftCardList has been filled by Init or
    /// GetGiftCardList. Otherwise it returns the first entry marked hot with exactly 30 days.
    /// </summary>
    public static GiftCardInfo GetMonGiftCard()
    {
        if (giftCardList == null || giftCardList.Count <= 0)
        {
            return null;
        }

        foreach (var item in giftCardList)
        {
            if (item.isHot && item.days == 30)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Gets the diamond list.
    /// </summary>
    /// <returns>The diamond list.</returns>
    public static List<ShopItem> GetDiamondList()
    {
        if (diamondList == null || diamondList.Count <= 0)
        {
            ReadDiamondList();
        }

        return diamondList;
    }

    /// <summary>
    /// Init
    /// </summary>
    public static void Init()
    {
        // Each Read… call returns early when its list is already populated, so calling Init again
        // does not overwrite lists set through the setters.
        ReadGoldList();
        ReadDiamondList();
        ReadGasList();
        ReadGiftCardList();
    }

    #region 购买金币列表
    /// <summary>
    /// 购买金币列表
    /// </summary>
    /// <returns>The gold list.</returns>
    private static void ReadGoldList()
    {
        if (goldList != null && goldList.Count > 0)
        {
            return;
        }

        if (goldList == null || goldList.Count <= 0)
        {
            // Stored JSON comes first; an unparsable or empty result falls back to the hard-coded
            // tiers.
            string json = DataStore.GetString("goldList");
            goldList = JsonMapper.ToObject<List<ShopItem>>(json);

            if (goldList == null || goldList.Count <= 0)
            {
                goldList = GetLocalGoldList();
            }
        }
    }

    public static void SetGoldList(List<ShopItem> goldList)
    {
        // Replaces the cache and persists it. Passing an empty list makes the next GetGoldList
        // reload and fall back to the defaults.
        ShopDataManager.goldList = goldList;
        string json = JsonMapper.ToJson(goldList);
        DataStore.SetString("goldList", json);
    }
    #endregion

    #region 购买钻石列表
    /// <summary>
    /// 购买钻石列表
    /// </summary>
    /// <returns>The diamond list.</returns>
    private static void ReadDiamondList()
    {
        if (diamondList != null && diamondList.Count > 0)
        {
            return;
        }

        if (diamondList == null || diamondList.Count <= 0)
        {
            string json = DataStore.GetString("diamondList");
            diamondList = JsonMapper.ToObject<List<ShopItem>>(json);

            if (diamondList == null || diamondList.Count <= 0)
            {
                diamondList = GetLocalDiamondList();
            }
        }
    }

    public static void SetDiamondList(List<ShopItem> diamondList)
    {
        // Same replace-and-persist pattern as SetGoldList, under the "diamondList" key.
        ShopDataManager.diamondList = diamondList;
        string json = JsonMapper.ToJson(diamondList);
        DataStore.SetString("diamondList", json);
    }
    #endregion

    #region 购买动力列表
    /// <summary>
    /// 购买动力列表
    /// </summary>
    /// <returns>The gas list.</returns>
    private static void ReadGasList()
    {
        if (gasList != null && gasList.Count > 0)
        {
            return;
        }

        if (gasList == null || gasList.Count <= 0)
        {
            string json = DataStore.GetString("gasList");
            gasList = JsonMapper.ToObject<List<ShopItem>>(json);

            if (gasList == null || gasList.Count <= 0)
            {
                gasList = GetLocalGasList();
            }
        }
    }

    /// <summary>
    /// Reads the gift card list.
    /// </summary>
    private static void ReadGiftCardList()
    {
        if (giftCardList != null && giftCardList.Count > 0)
        {
            return;
        }

        if (giftCardList == null || giftCardList.Count <= 0)
        {
            string json = DataStore.GetString("giftCardList");
            // When neither storage nor the GiftCard asset yields entries, giftCardList can remain
            // null.
            giftCardList = JsonMapper.ToObject<List<GiftCardInfo>>(json);

            if (giftCardList == null || giftCardList.Count <= 0)
            {
                giftCardList = GetLocalGiftCardList();
            }
        }
    }
    public static void SetGasList(List<ShopItem> gasList)
    {
        // Same replace-and-persist pattern, under the "gasList" key.
        ShopDataManager.gasList = gasList;

        string json = JsonMapper.ToJson(gasList);

        DataStore.SetString("gasList", json);
    }

    public static void SetGiftCardList(List<GiftCardInfo> list)
    {
        ShopDataManager.giftCardList = list;

        // Serializes the static field after assignment, which is the same list as the argument.
        string json = JsonMapper.ToJson(giftCardList);

        DataStore.SetString("giftCardList", json);
    }
    #endregion

    /// <summary>
    /// Save this instance.
    /// </summary>
    public static void Save()
    {
        // Writes only the three item lists; gift cards are persisted solely through
        // SetGiftCardList.
        string goldListJson = JsonMapper.ToJson(goldList);
        string diamondListJson = JsonMapper.ToJson(diamondList);
        string gasListJson = JsonMapper.ToJson(gasList);
        DataStore.SetString("goldList", goldListJson);
        DataStore.SetString("diamondList", diamondListJson);
        DataStore.SetString("gasList", gasListJson);
    }

    #region LocalDataInit
    private static List<ShopItem> GetLocalGoldList()
    {
        List<ShopItem> shopGoldList = new List<ShopItem>();
        // Six tiers; the third constructor argument of each tier is also fed into the localized
        // "Shop_Buy_Diamond_Tip" text together with the award name, and the first tier has no tip.
        shopGoldList.Add(new ShopItem(1, 1000, 0, 10, false, false, string.Empty));
        shopGoldList.Add(new ShopItem(2, 5000, 1000, 50, false, false,
            TextAssetRead.GetStringByKey("Shop_Buy_Diamond_Tip", 1000, SpriteInfo.GetAwardName(AwardType.Gold))));
        shopGoldList.Add(new ShopItem(3, 10000, 2000, 100, false, false,
            TextAssetRead.GetStringByKey("Shop_Buy_Diamond_Tip", 2000, SpriteInfo.GetAwardName(AwardType.Gold))));
        shopGoldList.Add(new ShopItem(4, 50000, 10000, 500, false, true,
            TextAssetRead.GetStringByKey("Shop_Buy_Diamond_Tip", 10000, SpriteInfo.GetAwardName(AwardType.Gold))));
        shopGoldList.Add(new ShopItem(5, 100000, 20000, 1000, false, true,
            TextAssetRead.GetStringByKey("Shop_Buy_Diamond_Tip", 20000, SpriteInfo.GetAwardName(AwardType.Gold))));
        shopGoldList.Add(new ShopItem(6, 200000, 40000, 2000, true, false,
            TextAssetRead.GetStringByKey("Shop_Buy_Diamond_Tip", 40000, SpriteInfo.GetAwardName(AwardType.Gold))));
        return shopGoldList;
    }

    private static List<ShopItem> GetLocalGasList()
    {
        List<ShopItem> shopGasList = new List<ShopItem>();
        shopGasList.Add(new ShopItem(1, 10, 0, 10, false, false, string.Empty));
        shopGasList.Add(new ShopItem(2, 25, 0, 25, false, false, string.Empty));
        shopGasList.Add(new ShopItem(3, 60, 5, 60, false, false,
            TextAssetRead.GetStringByKey("Shop_Buy_Diamond_Tip", 5, SpriteInfo.GetAwardName(AwardType.Gas))));
        shopGasList.Add(new ShopItem(4, 100, 15, 100, false, true,
            TextAssetRead.GetStringByKey("Shop_Buy_Diamond_Tip", 15, SpriteInfo.GetAwardName(AwardType.Gas))));
        shopGasList.Add(new ShopItem(5, 300, 60, 300, false, true,
            TextAssetRead.GetStringByKey("Shop_Buy_Diamond_Tip", 60, SpriteInfo.GetAwardName(AwardType.Gas))));
        shopGasList.Add(new ShopItem(6, 500, 125, 500, true, false,
            TextAssetRead.GetStringByKey("Shop_Buy_Diamond_Tip", 125, SpriteInfo.GetAwardName(AwardType.Gas))));
        return shopGasList;
    }

    private static List<ShopItem> GetLocalDiamondList()
    {
        List<ShopItem> diamondList = new List<ShopItem>();
        diamondList.Add(new ShopItem(1, 20, 0, 200, false, false, string.Empty));
        diamondList.Add(new ShopItem(2, 40, 2, 400, false, false,
            TextAssetRead.GetStringByKey("Shop_Buy_Diamond_Tip", 2, SpriteInfo.GetAwardName(AwardType.Diamond))));
        diamondList.Add(new ShopItem(3, 60, 9, 600, false, false,
            TextAssetRead.GetStringByKey("Shop_Buy_Diamond_Tip", 9, SpriteInfo.GetAwardName(AwardType.Diamond))));
        diamondList.Add(new ShopItem(4, 100, 25, 1000, false, true,
            TextAssetRead.GetStringByKey("Shop_Buy_Diamond_Tip", 25, SpriteInfo.GetAwardName(AwardType.Diamond))));
        diamondList.Add(new ShopItem(5, 200, 80, 2000, false, true,
             TextAssetRead.GetStringByKey("Shop_Buy_Diamond_Tip", 80, SpriteInfo.GetAwardName(AwardType.Diamond))));
        diamondList.Add(new ShopItem(6, 300, 135, 3000, true, false,
             TextAssetRead.GetStringByKey("Shop_Buy_Diamond_Tip", 135, SpriteInfo.GetAwardName(AwardType.Diamond))));
        return diamondList;
    }

    private static List<GiftCardInfo> GetLocalGiftCardList()
    {
        // ReadJsonText returns null when the asset is missing or does not parse.
        List<GiftCardInfo> list = TextAssetRead.ReadJsonText<List<GiftCardInfo>>("GiftCard");

        return list;
    }

    #endregion

    /// <summary>
    /// 礼品卡 可以领取时间
    /// </summary>
    public class GiftCard : DataModel<GiftCard>
    {
        public GiftCardInfo shopItem;

        /// <summary>
        /// Both dates must be stored as "yyyy-MM-dd"; any other format makes ParseExact throw
        /// FormatException in the properties below.
        /// </summary>
        public string startDate;

        public string endDate;

        [LitJson.JsonIgnore]
        public bool isOver
        {
            get
            {
                // A card with a missing start or end date counts as over.
                if (StringHelper.IsBlank(startDate) || StringHelper.IsBlank(endDate))
                {
                    return true;
                }

                DateTime startTime = DateTime.ParseExact(startDate, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None);
                DateTime endTime = DateTime.ParseExact(endDate, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None);

                DateTime now = DateTime.Now;
                // The card is over when CompareDate reports now before the start (-1) or after the
                // end (1), so the end date itself is still inside the card's period.
                if (DateHelper.CompareDate(now, startTime) == -1 || DateHelper.CompareDate(now, endTime) == 1)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// 今天是否购买礼品卡
        /// </summary>
        [LitJson.JsonIgnore]
        public bool todayIsGet
        {
            get
            {
                // Missing dates mean nothing can be claimed, unlike isOver, which treats missing
                // dates as over.
                if (StringHelper.IsBlank(startDate) || StringHelper.IsBlank(endDate))
                {
                    return false;
                }

                DateTime startTime = DateTime.ParseExact(startDate, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None);
                DateTime endTime = DateTime.ParseExact(endDate, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None);

                DateTime now = DateTime.Now;

                // 取得的日期记录
                if (DataStore.GetString("BuyGiftCardDate").IndexOf(DateHelper.getCurrentDate()) >= 0)
                {
                    return false;
                }

                // 在可以领取的日期内
                if (DateHelper.CompareDate(now, startTime) >= 0 && DateHelper.CompareDate(now, endTime) == -1)
                {
                    return true;
                }

                return false;
            }

            set
            {
                // Setting false does nothing. Setting true appends ";date", so the stored string
                // starts with ';' and grows by one entry per claimed day.
                if (value)
                {
                    DataStore.SetString("BuyGiftCardDate", DataStore.GetString("BuyGiftCardDate") + ";" + DateHelper.getCurrentDate());
                }
            }
        }

    }

}
