/*
 * Grants a special ability when a random box is picked up. It takes a buff index from
 * kkAllocSpecialtSation, applies overrides in a fixed order (first-boost guarantee, then debug
 * setting, then the active-effect guard), and fills the shared yyBuffItem with a type and
 * duration. It then records the power-up and passes the buff to AddBuffer. Each duration is the
 * racer's trait bonus from RacerPlayerInfo plus the station's base time for that index.
 */
using UnityEngine;
using System;

/// <summary>
/// 随机盒，特殊能力道具
/// </summary>
public class yyRandomBoxItem : yyPickupItem {
    public yyBuffItem buffs;
    /// <summary>
    /// This flag is static, so it is shared by every box; once any box grants the big boost, the
    /// guarantee below no longer applies.
    /// </summary>
    public static bool firstBigBoosted;
    public static int pickUpTimes = 0;

    protected override void Start()
    {
       
        base.Start();
        
    }
    protected override void OnPickup() {
        base.OnPickup();

        int buffIndex = kkAllocSpecialtSation.GetBuffIndex();      //将特殊能力分配站分配一种特殊能力道具
        //大喷射新手保护

        if (!firstBigBoosted) {
            // Until a big boost has been granted once, the box yields index 2 (big boost) whatever
            // the allocator chose.
            buffIndex = 2;
        }
       
        //开发用的配置
        int devCfgBuffIndex = yyDebugConfig.randomStateId;
        // A non-negative debug value replaces both the allocator result and the first-boost rule.
        if (devCfgBuffIndex >= 0) {
            buffIndex = devCfgBuffIndex;
        }

        yyBuffManager manager = yyBuffManager.instance;      //buff逻辑对象
        if (manager != null)
        {
            // This check runs last, so it also overrides the debug value. While any of these four
            // effects is active, the box yields magnet (index 0) and never a second one of the
            // four.
            if (manager.ExistsBuffOfType(EBuffType.BT_InInvisibleState) || manager.ExistsBuffOfType(EBuffType.BT_InBIgBoostState) || manager.ExistsBuffOfType(EBuffType.BT_InShockWaveState) || manager.ExistsBuffOfType(EBuffType.BT_InGunState))
            {
                //存在4种状态，防吃保护
                buffIndex = 0;
            }
        }
        switch (buffIndex) {
            case 0:     //磁力吸引道具
                buffs.buffType = EBuffType.BT_InMagneticState;
                buffs.baseTime = GetRacerAddTime(0) + kkAllocSpecialtSation.GetBuffBaseTime(buffIndex);
                NormalRaceInfo.AddPowerUp(PowerType.Magnet);
                yyAudioManager.PlaySoundEffect(ESoundEffectType.ESET_EAT_MAGNETIC, 1f);
                yyAudioManager.PlayVoice(EVoiceType.EVT_MAGNETIC, 1f);
                break;
            case 1:     //隐身道具
                buffs.buffType = EBuffType.BT_InInvisibleState;
                buffs.baseTime = GetRacerAddTime(1) + kkAllocSpecialtSation.GetBuffBaseTime(buffIndex);
                NormalRaceInfo.AddPowerUp(PowerType.Stealth);
                break;
            case 2:     //大喷射道具
                // The flag is set before AddBuffer, so this pickup ends the first-boost guarantee.
                firstBigBoosted = true;
                buffs.buffType = EBuffType.BT_InBIgBoostState;
                buffs.baseTime = GetRacerAddTime(2) + kkAllocSpecialtSation.GetBuffBaseTime(buffIndex);
                NormalRaceInfo.AddPowerUp(PowerType.BigBoost);
                yyThrillHandler.EnterSpecialState();
                break;
            case 3:     //冲击波道具
                buffs.buffType = EBuffType.BT_InShockWaveState;
                buffs.baseTime = GetRacerAddTime(3) + kkAllocSpecialtSation.GetBuffBaseTime(buffIndex);
                NormalRaceInfo.AddPowerUp(PowerType.Shock);
                yyThrillHandler.EnterSpecialState();
                break;
            case 4:     //机关枪道具
                buffs.buffType = EBuffType.BT_InGunState;
                buffs.baseTime = GetRacerAddTime(4) + kkAllocSpecialtSation.GetBuffBaseTime(buffIndex);
                NormalRaceInfo.AddPowerUp(PowerType.MachineGun);
                yyThrillHandler.EnterSpecialState();
                break;
        }

        AddBuffer(buffs);
    }

    /// <summary>
    /// 获取增加的道具时间，因为赛车分为隐形特质、磁力特质
    /// </summary>
    /// <param name="stateId"></param>
    private float GetRacerAddTime(int stateId) {
        // Only magnet, stealth and big boost (0–2) get a trait bonus. Shock wave and machine gun
        // (3, 4) fall to the default and use only the base time.
        try {
            switch (stateId) {
                case 0:
                    return RacerPlayerInfo.GetMagnetDex();

                case 1:
                    return RacerPlayerInfo.GetSteDex();

                case 2:
                    return RacerPlayerInfo.GetBigBoostDex();

                default:
                    return 0f;
            }
        }
        catch (Exception e) {
            RaceDebug.LogError(string.Format("Error: GetRaceAddTime({0}) has error", stateId));
            RaceDebug.LogException(e);
            return 0f;
        }
    }

}
