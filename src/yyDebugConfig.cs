/*
 * Holds debug switches and tuning values as static fields. LoadConfigInfos fills them from the
 * debug ini, which yyConfigs.Awake loads just before calling it. The same method also writes
 * engine settings directly: target frame rate, fixed and maximum delta time, and vSync count.
 */
using UnityEngine;

/// <summary>
/// 调试仅用于调试开关的类, 不该在release中用到
/// </summary>
public class yyDebugConfig 
{
	//随机状态 0默认 1平直直道 2弯道平直 3弯道下闹
	public static int randomStateId = -1;
	// 发动机音效音调
	public static float voicePitch = 1.0f;

    public static float cameraFadeNearFactor = 0.3f;

	public static int bothHoldProc = 4;

	public static void LoadConfigInfos()
	{
		var ini = yyConfigs.debugIni;
		Application.targetFrameRate = ini.GetInteger("System", "TargetFPS", 30);
		// Falls back to the current engine value, so a missing key leaves the time step unchanged.
		Time.fixedDeltaTime = ini.GetFloat("System", "FixedDeltaTime", Time.fixedDeltaTime);
		Time.maximumDeltaTime = ini.GetFloat("System", "MaxDeltaTime", Time.maximumDeltaTime);
		QualitySettings.vSyncCount = ini.GetInteger("System", "VSyncCount", 0, 0, 2);
		noBuffEffect = ini.GetBoolean("System", "NoBuffEffect", false);
		noMoreNpc = ini.GetBoolean("System", "NoMoreNpc", false);
		boostNoExplosion = ini.GetBoolean("System", "BoostNoExplosion", false);
		npcNoAnim = ini.GetBoolean("System", "NpcNoAnim", false);
		randomStateId = ini.GetInteger("System", "RandomStateId", -1);
		noNpc = ini.GetBoolean("System", "NoNpc", false);
		noPickup = ini.GetBoolean("System", "NoPickup", false);
		// The field starts as false, but once the ini is read an absent key gives true.
		runStepInUpdate = ini.GetBoolean("System", "RunStepInUpdate", true);
		showFps = ini.GetBoolean("System", "ShowFps", false);
		voicePitch = ini.GetFloat("System", "VoicePitch", 1.0f, 0.5f, 2.0f);
		bothHoldProc = ini.GetInteger("System", "BothHoldProc", 4);
        
		cameraFadeNearFactor = ini.GetFloat("Camera", "FadeNearFactor", 0.3f, 0.1f, 10f);

		// Compared against ROAD_ALLOC_MODE_NORMAL (0) and ROAD_ALLOC_MODE_SPEC (1) below;
		// roadAllocSpecIndex is the second setting in the same section.
		roadAllocMode = ini.GetInteger("RoadGen", "Mode", ROAD_ALLOC_MODE_NORMAL);
		roadAllocSpecIndex = ini.GetInteger("RoadGen", "SpecIndex", 0);
	}

	public static bool noBuffEffect = false;
	public static bool noMoreNpc = false;
	public static bool boostNoExplosion = false;
	public static bool npcNoAnim = false;
	public static bool noNpc = false;
	public static bool noPickup = false;
	public static bool runStepInUpdate = false;
	public static bool showFps = false;

	public const int ROAD_ALLOC_MODE_NORMAL = 0;
	public const int ROAD_ALLOC_MODE_SPEC = 1;

	public static int roadAllocMode			= ROAD_ALLOC_MODE_NORMAL;
	public static int roadAllocSpecIndex	= 0;
}
