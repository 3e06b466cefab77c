/// <summary>
/// Kinds of race score; the value indexes NormalRaceInfo's seven score slots.
/// </summary>
public enum ScoreType
{
    Normal = 0,     // 行驶距离
    GasStation,     // 经过加油站
    DestroyNpc,     // 撞毁NPC
    Thrilling,      // 惊险超车
    GetGold,        // 金币
    Shock,          // 冲击波撞毁
    Shoot,          // 机关枪击毁
}
