/*
 * Each frame, after other updates, reads the player vehicle's forward velocity, acceleration
 * values, start flag and mesh position, then eases the camera's local position, pitch and the main
 * camera's field of view toward targets built from them. Distance behind the player and field of
 * view grow linearly with speed and acceleration, clamped to their min and max. Height and
 * sideways offset follow the mesh position scaled by a follow rate. Each value moves by Lerp with
 * deltaTime times its followSpeed, so it closes a fraction of the gap per frame.
 * RefreshPlayerInfos runs first because every Calc method reads the fields it caches.
 */
using UnityEngine;

public class yyRaceCameraV2 : MonoBehaviour
{
	[System.Serializable]
	public class ParamZ
	{
		public float minZ = 12f;

		public float maxZ = 22f;

		public float speedCoef = 0.05f;

		public float accelCoef = 0.1f;

		public float additionAccelCoef = 2f;

		public float followSpeed = 2f;
	}

	[System.Serializable]
	public class ParamFov
	{
		public float minFov = 60f;

		public float maxFov = 85f;

		public float speedCoef = 0.02f;

		public float accelCoef = 0.1f;

		public float additionAccelCoef = 2f;

		public float followSpeed = 2f;
	}

	[System.Serializable]
	public class ParamY
	{
		public float minY = 6f;

		public float followRate = 0.5f;

		public float followSpeed = 2f;
	}

	[System.Serializable]
	public class ParamX
	{
		public float followRate = 0.5f;

		public float followSpeed = 2f;
	}

	[System.Serializable]
	public class ParamXAngle
	{
		public float value = 15f;

		public float followSpeed = 2f;
	}

	public int cameraId;

	public CameraType cameraType;

	public string cameraName;

	public ParamZ pz;

	public ParamFov pfov;

	public ParamY py;

	public ParamX px;

	public ParamXAngle pxAngle;

	private float curSpeed;

	private float curAccel;

	private float curAdditionAccel;

	private bool started;

	private Vector3 curPos;

	private Transform mTransform;

	private float zSpeed;

	private float startingZAddDelay = 1f;

	private float startingZAddTime = 2f;

	private void Start()
	{
		// LateUpdate uses this cached transform, so it relies on Start having run.
		mTransform = transform;
	}

	private void Awake()
	{
	}

	private void LateUpdate()
	{
		RefreshPlayerInfos();
		Vector3 localPosition = mTransform.localPosition;
		// The camera sits at negative local z, so CalcZ works on a positive distance and the
		// result is negated back.
		localPosition.z = -CalcZ(-localPosition.z);
		localPosition.y = CalcY(localPosition.y);
		localPosition.x = CalcX(localPosition.x);
		mTransform.localPosition = localPosition;
		Vector3 localEulerAngles = mTransform.localEulerAngles;
		localEulerAngles.x = CalcXAngle(localEulerAngles.x);
		mTransform.localEulerAngles = localEulerAngles;
		Camera main = Camera.main;
		if (main)
		{
			main.fieldOfView = CalcFov(main.fieldOfView);
		}
	}

	private float CalcXAngle(float curXAngle)
	{
		return Mathf.LerpAngle(curXAngle, pxAngle.value, Time.deltaTime * pxAngle.followSpeed);
	}

	private float CalcZ(float curZ)
	{
		// With the defaults, speed 100 and no acceleration gives 12 + 100 * 0.05 = 17.
		float targetZ = pz.minZ + curSpeed * pz.speedCoef + curAccel * pz.accelCoef + curAdditionAccel * pz.additionAccelCoef;
		targetZ += CalcZAddOnStarting();
		// Clamping comes after the start bonus, so the default bonus of 15 pushes the target to
		// maxZ 22.
		targetZ = Mathf.Clamp(targetZ, pz.minZ, pz.maxZ);
		float followSpeed = pz.followSpeed;
		// Moving closer uses followSpeed scaled by the debug factor; moving away uses it unscaled.
		if (targetZ < curZ)
		{
			followSpeed *= yyDebugConfig.cameraFadeNearFactor;
		}
		return Mathf.Lerp(curZ, targetZ, Time.deltaTime * followSpeed);
	}

	private float CalcY(float curY)
	{
		float targetY = py.minY + curPos.y * py.followRate;
		return Mathf.Lerp(curY, targetY, Time.deltaTime * py.followSpeed);
	}

	private float CalcX(float curX)
	{
		// Clamping to ±10 before scaling keeps the default offset within ±5.
		float targetX = Mathf.Clamp(curPos.x, -10f, 10f) * px.followRate;
		return Mathf.Lerp(curX, targetX, Time.deltaTime * px.followSpeed);
	}

	private float CalcFov(float curFov)
	{
		float targetFov = pfov.minFov + curSpeed * pfov.speedCoef + curAccel * pfov.accelCoef + curAdditionAccel * pfov.additionAccelCoef;
		targetFov = Mathf.Clamp(targetFov, pfov.minFov, pfov.maxFov);
		return Mathf.Lerp(curFov, targetFov, Time.deltaTime * pfov.followSpeed);
	}

	private float CalcZAddOnStarting()
	{
		// Once started, the bonus waits startingZAddDelay seconds and then adds 15 for
		// startingZAddTime seconds; neither counter is reset, so it happens once.
		if (startingZAddTime < 0f)
		{
			return 0f;
		}
		if (!started)
		{
			return 0f;
		}
		if (startingZAddDelay > 0f)
		{
			startingZAddDelay -= Time.deltaTime;
			return 0f;
		}
		startingZAddTime -= Time.deltaTime;
		return 15f;
	}

	private void RefreshPlayerInfos()
	{
		yyPlayerVehicle player = yyPlayerVehicle.instance;
		if (player)
		{
			curSpeed = player.Velocity.z;
			curAccel = player.curAccel;
			curAdditionAccel = player.curAdditionAccel;
			started = player.StartAccel;
			// Without the mesh transform, curPos keeps its last value, which starts as zero.
			if (player.mMeshWithAnimTrans)
			{
				curPos = player.mMeshWithAnimTrans.position;
			}
		}
	}
}
