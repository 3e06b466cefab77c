/// <summary>
/// Where a mail, notice or task link leads (GaragePanels.PanelConnect); sent as an int under "goto".
/// none is 0, so an item without a link compares equal to it.
/// </summary>
public enum PanelTo
{
    none = 0,
    toLand,         // 挑战关卡
    toBuyCar,       // 买车
    toUpdateCar,    // 改装
    toPayRmb,       // 首充
    toGoldWish,     // 金币抽奖
    toDiamWish,     // 钻石抽奖
    toGame,         // 去比赛
    toGoldShop,     // 金币商店
    toBuyRacer,     // 买车手
    toSign,         // 签到
    toShop,         // 商店
    toMonth,        // 月卡
    toGift,         // 礼包
    toUpdate,       // 更新
}
