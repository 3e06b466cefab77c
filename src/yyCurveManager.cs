///////////////////////////////////////////////////////////////////////////////////
//
// 按照设计给的加速度曲线名配置加速度曲线和加成加速度曲线。
// 为了在程序中方便获取这些AnimationCurve,所以集中放到此脚本里负责管理。
///////////////////////////////////////////////////////////////////////////////////

using UnityEngine;

/// <summary>
/// Reads two AnimationCurves from named child objects in Awake and exposes them through static
/// properties for other scripts.
/// </summary>
public class yyCurveManager : MonoBehaviour 
{
	Transform mTransform;

	/// <summary>
	/// Stays null until Awake has run, and also when the child or its SpeedUpCfg curve is missing.
	/// </summary>
	public static AnimationCurve accelCurve { get; private set; }
	public static AnimationCurve additionAccelCurve { get; private set; }
	 
	void Awake()
	{
		mTransform = transform;

		accelCurve = GetCurveFromChild("AccelCurve_1");
		additionAccelCurve = GetCurveFromChild("WindDragCurve_1");
	}

	/// <summary>
	/// 从子物体中找到指定名称的曲线脚本并获取AnimationCurve
	/// </summary>
	private AnimationCurve GetCurveFromChild(string pathName)
	{
		// Transform.Find resolves the name as a path relative to this transform. Each failed step
		// logs an error and returns null instead of throwing.
		var child = mTransform.Find(pathName);
		if(child == null)
		{

			RaceDebug.LogError(string.Format("yyCurveManager::GetCurveFromChild  error: can not found transform with pathname=[{0}]", pathName));
			return null;
		}

		var speedUpCfg = child.GetComponent<SpeedUpCfg>();
		if(speedUpCfg == null)
		{
			RaceDebug.LogError(string.Format("yyCurveManager::GetCurveFromChild  error: can not found SpeedUpCfg with pathname=[{0}]", pathName));
			return null;
		}

		var output = speedUpCfg.speedUpCurve;
		if(output == null)
		{
			RaceDebug.LogError(string.Format("yyCurveManager::GetCurveFromChild  error: curve is null with pathname=[{0}]", pathName));
			return null;
		}

		return output;
	}
}
