/*
 * Shared game definitions: enums for car attributes, award and power-up kinds, camera modes,
 * collision sides and buff classes, plus a static holder for car effect objects.
 */
using UnityEngine;

public enum AttributeType {
	maxSpeed = 0,   	// 最大速度
	accelCoef, 			// 超越加速系数
	turningAbility,     // 转弯能力
	intensity,   		// 硬度
	gasConsumSpeed,     // 耗气速度
	gasCarry,            // 油量储备
}
public enum AwardType {
	Diamond = 0,//钻石
    Gold,//游戏币
    Gas,//油量
    RMB,//现金
    Car,//车
    Driver,//车手
    VIP,//VIP属性
    Chest,
    PU_ScoreCard,
    PU_SpeedCard,
    PU_BigBoost,
    PU_Gas,
    PU_ProtectCard,
    PU_ExpCard,
    PU_RelayCard,
    PU_DieRelay,
    Gift,
}
public enum CameraType {
	A = 0,
	B,
    C,
}

/// <summary>
/// These static fields start as null and are shared through the class, so they must be assigned
/// before use.
/// </summary>
public static class CarEffectInfo {
	public static GameObject bigBoostBuffer;
    public static GameObject bigBoostBufferBegin;
    public static GameObject bigBoostBufferEnd;
	public static GameObject giantBuffer;
	public static GameObject particleWindAccel;
	public static GameObject bufferBar;
	public static GameObject eatProps;
    public static GameObject shellBall;
    public static GameObject shieldCrash;
    public static Animation shieldCrashAnim;
};
public enum CollideDirection {
	Left = 0,
	Right = 1, 
	After = 2,
	Before = 3,
	None = 4,
};
public enum EBuffClass {
    /// <summary>
    /// The two classes use -1 and 1 instead of consecutive values, so the int value's sign tells
    /// them apart.
    /// </summary>
    BC_DeBuff = -1,
    BC_Buff = 1,
}
