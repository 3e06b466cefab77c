/// <summary>
/// Kinds of buff; the value is column 4 of BuffConfig.csv and indexes the buff manager's per-type
/// arrays, so every kind lies below BT_NUM.
/// </summary>
public enum EBuffType
{
    BT_None = 0,
    BT_MaxSpeedPercent,         // 最大速度 %
    BT_AccelPercent,            // 加速度 %
    BT_MassPercent,             // 质量 %
    BT_TurnPerformancePercent,  // 转向性能 %
    BT_StabilityPercent,        // 稳定性 %
    BT_OilConsumePercent,       // 油耗 %
    BT_NoOilConsume,            // 不耗油
    BT_NoCollide,               // 不碰撞
    BT_SpeedPrecent,            // 当前速度 %, 加上时生效一次
    BT_AdditionAccel,           // 按曲线附加加速度
    BT_AdditionAccelByVal,      // 按数值附加加速度
    BT_InBIgBoostState,         // 大喷射
    BT_InInvisibleState,        // 隐身
    BT_InMagneticState,         // 磁铁
    BT_InShockWaveState,        // 冲击波
    BT_InGunState,              // 机关枪
    BT_InExplosionState,        // 状态结束时的爆炸清屏
    BT_NUM,
}
