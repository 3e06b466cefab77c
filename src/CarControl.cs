/*
 * Moves a car object toward target points each physics step and layers jump, extra-speed and
 * collision-swing animations on top of that movement; a controller drives it by calling Turn,
 * Move, Jump, AddESpeed and SubSpeed from its own FixedUpdate. FixedUpdate here only keeps the car
 * on the ground under it with a downward raycast. Jump, AddESpeed and SubSpeed each advance their
 * own timer on every call, return true while running, and return false once finished after
 * resetting that timer so the next call starts fresh. Start reads the InfiniteObjectGenerator,
 * StaticData and CarEffectManager singletons, so those must exist by then.
 */
using UnityEngine;
using System;

public class CarControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other components can reach this car from their own Start.
    /// </summary>
    public static CarControl instance;
    InfiniteObjectGenerator infiniteObjectGenerator;

    #region 转弯相关属性
    [SerializeField]
    public float maxSteerAngle = 28f;
    [SerializeField]
    public float maxSteerSpeed = 28f;
    [SerializeField]
    public float steerAddSpeed = 10f;
    [SerializeField]
    public float carMaxSpeed;
    [SerializeField]
    public float carMaxAddSpeed;
    [HideInInspector]
    private float steerAngle;
    [SerializeField]
    public float curSteerSpeed;
    public float SteerAngle { get { return steerAngle; } }
    #endregion
    #region 跳跃相关
    [SerializeField]
    public float jumpAllTime = 0.5f;
    [SerializeField]
    public float jumpHeight = 2f;
    [SerializeField]
    public float jumpAngle = 15f;
    [SerializeField]
    public AnimationCurve jumpAngleAnimCurveX;
    [SerializeField]
    public AnimationCurve jumpHeightAnimCurve;
    [HideInInspector]
    private float jumpTime;
    /// <summary>
    /// Random.Range with int bounds excludes the maximum, so this is -1, 0 or 1; it picks the roll
    /// direction of the next jump.
    /// </summary>
    [HideInInspector]
    private int jumpRandomOffset;
    #endregion
    #region 获得额外速度
    [SerializeField]
    public float carExtraSpeedAllTime = 20f;
    [SerializeField]
    public float carExtraSpeedChangeTime = 5f;
    [SerializeField]
    public float carMaxExtraSpeed = 20f;
    [SerializeField]
    public float carExtraAddSpeed = 20f;
    [SerializeField]
    public AnimationCurve carExtraSpeedACurve;
    [HideInInspector]
    private float carExtraSpeed;
    [HideInInspector]
    private float curExtraSpeedTime;
    #endregion
    #region 碰撞相关
    [SerializeField]
    public float carDecActionAllTime = 0.5f;
    [SerializeField]
    public AnimationCurve carDecActionCurve;
    [SerializeField]
    public float curDecActionTime;
    [HideInInspector]
    private RaycastHit groundHit = new RaycastHit();
    #endregion
    #region other
    [SerializeField]
    public GameObject terrain;
    [SerializeField]
    public Vector3 racingCourse;
    StaticData staticData;
    #endregion
    #region MONO方法
    public void Awake()
    {
        instance = this;
    }
    void Start()
    {
        infiniteObjectGenerator = InfiniteObjectGenerator.instance;

        // 确保特效变化时间和特效持续时间有效
        if (carExtraSpeedAllTime < carExtraSpeedChangeTime * 2)
        {
            carExtraSpeedChangeTime = carExtraSpeedAllTime / 2;
        }
        staticData = StaticData.instance;
        //主角加速气泡条初始化
        GameObject BufferBar = (GameObject)Instantiate(CarEffectManager.instance.bufferBar);
        BufferBar.transform.parent = staticData.carEffectTrans;
    }

    void Update()
    {

    }

    public void FixedUpdate()
    {
        GroundPos();
    }

    public void LateUpdate()
    {
    }
	#endregion
	#region 汽车移动方法
    /// <summary>
    /// 汽车移动
    /// </summary>
    /// <param name="steerInput">转弯加速度</param>
    /// <param name="accelBrakeInput">前进加速度</param>
	public bool Move(float steerInput, float accelBrakeInput, Vector3 pos, float offset)
	{
        // dis3 is measured before the move, so both the steering choice and the arrival test use
        // the distance at the start of this step.
        Vector3 dis3 = pos - transform.position;
        // Distance halved and clamped to [0,1]: 1 unit gives 0.5, and anything from 2 units up
        // gives 1.
        MoveGround(Mathf.Clamp(dis3.magnitude / 2f, 0, 1), accelBrakeInput);
        CarTurn(steerInput, dis3.magnitude, Time.fixedDeltaTime * 3);
        // Closes a 4*fixedDeltaTime share of the remaining gap; at a 0.02 s step that is 8% per
        // call, so the car eases in and never lands exactly on pos.
        transform.position = Vector3.Lerp(transform.position, pos, Time.fixedDeltaTime * 4);
        Debug.DrawLine(transform.position, pos, Color.green);
		// True once the car began this step closer than offset to pos.
		if (dis3.magnitude < offset)
		{
			Debug.DrawLine(transform.position, pos, Color.red);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Throttle-only variant: it makes no steering or position change here and passes the same
	/// clamped distance to MoveGround.
	/// </summary>
	public void Move(float accelBrakeInput, Vector3 pos)
	{
		var dis3 = pos - transform.position;
		MoveGround(Mathf.Clamp(dis3.magnitude / 2f, 0, 1), accelBrakeInput);
	}

	private Vector3 Vector3Lerp(Vector3 from, Vector3 to, float time)
    {
        Vector3 v = Vector3.zero;
        v.x = Mathf.Lerp(from.x, to.x, time);
        v.y = Mathf.Lerp(from.y, to.y, time);
        v.z = Mathf.Lerp(from.z, to.z, time);
        return v;
    }

	private void MoveCar(float steerInput, float accelBrakeInput)
    {
    }

    private void MoveGround(float steerInput, float accelBrakeInput)
    {
    }
	private void CarTurn(float steerInput, float dis2, float time)
    {
        // eulerAngles.y runs from 0 to 360; taking 360 off values above 180 turns 350 into -10, so
        // the lerp toward 0 or toward a negative steer takes the short way.
        steerAngle = transform.rotation.eulerAngles.y;
        if (steerAngle > 180)
        {
            steerAngle -= 360;
        }
        float angle = 0;
        // Within 2 units of the target the heading eases back to straight; farther away it eases
        // toward maxSteerAngle*steerInput, e.g. -28 degrees for input -1.
        if (dis2 / 2 < 1)
        {
            angle = Mathf.Lerp(steerAngle, 0, time);
        }
        else
        {
            angle = Mathf.Lerp(steerAngle, maxSteerAngle * steerInput, time);
        }
        // The rotation is rebuilt from yaw alone, which clears any pitch or roll; callers apply
        // jump or collision tilt after turning in the same step.
        transform.rotation = Quaternion.Euler(new Vector3(0, angle, 0));
    }

    /// <summary>
    /// 汽车移动 带目的点偏移
    /// </summary>
    /// <param name="steerInput">转弯加速度</param>
    public bool Turn(float steerInput, Vector3 pos, float offset)
    {
        // Uses a default blend factor of 8*fixedDeltaTime, which is 0.16 at a 0.02 s step.
        return Turn(steerInput, pos, offset, Time.fixedDeltaTime * 8);
    }
	/// <summary>
	/// 汽车移动 带目的点偏移
	/// </summary>
	/// <param name="steerInput">转弯加速度</param>
	public bool Turn(float steerInput, Vector3 pos, float offset, float time)
	{
		// Same heading logic as CarTurn, but this overload also moves the car and reports arrival.
		var dis3 = pos - transform.position;
		steerAngle = transform.rotation.eulerAngles.y;
		if (steerAngle > 180)
		{
			steerAngle -= 360;
		}
		float angle = 0;
		if (dis3.magnitude / 2 < 1)
		{
			angle = Mathf.Lerp(steerAngle, 0, time);
		}
		else
		{
			angle = Mathf.Lerp(steerAngle, maxSteerAngle * steerInput, time);
		}
		transform.rotation = Quaternion.Euler(new Vector3(0, angle, 0));//汽车转向

		Debug.DrawLine(transform.position, transform.position + dis3.normalized * offset, Color.blue);
		// The step aims at most offset units toward pos. With offset 2, a target 10 away and time
		// 0.16, the car moves 0.32 this call; once pos is within offset, it aims at pos itself.
		Vector3 stepTarget = (dis3.magnitude < offset) ? pos : (transform.position + dis3.normalized * offset);
		transform.position = Vector3.Lerp(transform.position, stepTarget, time);
		// Arrival is judged on the distance before this step's move, so true means the car started
		// this step within offset of pos.
		if (dis3.magnitude < offset)
		{
			Debug.DrawLine(transform.position, pos, Color.red);
			return true;
		}
		return false;
	}
	#endregion
	#region 游戏地形算法
	/// <summary>
	/// 车子贴地方法
	/// </summary>
	private void GroundPos()
    {
        Debug.DrawLine(transform.position + transform.up * 0.1f, transform.position - transform.up, Color.green);
        // The ray starts 0.1 above the car along its up axis and reaches 10 units down, so ground
        // slightly above the pivot is still found; layer mask 1 hits only Unity's Default layer.
        if (Physics.Raycast(transform.position + transform.up * 0.1f, -transform.up, out groundHit, 10f, 1))
        {
            Debug.DrawLine(transform.position + transform.up * 0.1f, transform.position - transform.up, Color.red);
            // If the hit point is below the car in local space, the car eases down by a
            // 9.8*fixedDeltaTime share per step; if the ground is level with or above the pivot,
            // the car snaps onto it at once.
            if (transform.InverseTransformPoint(groundHit.point).y < 0)
            {
                transform.position = Vector3.Lerp(transform.position, groundHit.point, 9.8f * Time.fixedDeltaTime);
            }
            else
            {
                transform.position = groundHit.point;
            }
        }
    }

    /// <summary>
    /// 车子贴地方法
    /// </summary>
    private void GroundSlant()
    {
        Debug.DrawLine(transform.position + transform.up * 0.1f, transform.position - transform.up, Color.green);
        if (Physics.Raycast(transform.position + transform.up * 0.1f, -transform.up, out groundHit, 10f, 1))
        {
            Debug.DrawLine(transform.position + transform.up * 0.1f, transform.position - transform.up, Color.red);
            transform.position = groundHit.point;
        }
    }
    #endregion
    #region 辅助函数
    /// <summary>
    /// m/s 转换到 km/h
    /// </summary>
    public static float MSToKmS(float value)
    {
        // For example, 10 m/s gives 36 km/h.
        return value * 3.6f;
    }

    /// <summary>
    /// km/h 转换到 m/s
    /// </summary>
    public static float KmSToMS(float value)
    {
        // Inverse of MSToKmS: 36 km/h gives about 10 m/s.
        return value * 0.2777778f;
    }
    #endregion
    #region 跳跃相关方法
    public bool Jump(Vector3 pos, Vector3 dir)
    {
        // When the jump ends, the method resets the timer and picks the next roll direction;
        // returning false tells the caller to clear its jump flag.
        if (jumpTime >= jumpAllTime)
        {
            jumpTime = 0;
            jumpRandomOffset = UnityEngine.Random.Range(-1, 2);
            return false;
        }
        // Progress runs from 0 to 1 over jumpAllTime and samples both curves.
        float progress = jumpTime / jumpAllTime;
        float tilt = jumpAngleAnimCurveX.Evaluate(progress);
        float rise = jumpHeightAnimCurve.Evaluate(progress);

        Vector3 moveP = transform.position;
        // Keeps the car's x and z but bases its height on pos.y, so the jump rides on top of the
        // target point's height.
        moveP.y = pos.y;
        // Pitch is -jumpAngle*tilt and roll is jumpRandomOffset*jumpAngle*tilt/2; with tilt 1, an
        // offset of 1 and an angle of 15, that gives pitch -15 and roll 7.5, with the yaw kept.
        transform.rotation = Quaternion.Euler(jumpAngle * -tilt, transform.rotation.eulerAngles.y,
            jumpRandomOffset * jumpAngle * tilt / 2f);
        // With dir up and rise 1, the car sits jumpHeight (2) above pos.y.
        transform.position = moveP + dir * rise * jumpHeight;
        jumpTime += Time.fixedDeltaTime;
        return true;
    }
    #endregion
    #region 加速额外速度相关方法
    public bool AddESpeed(out float offset)
    {
        offset = 0;
        // Once the boost has run its full time, both values are reset and false ends the caller's
        // boost.
        if (curExtraSpeedTime >= carExtraSpeedAllTime)
        {
            curExtraSpeedTime = 0;
            carExtraSpeed = 0;
            return false;
        }
        float progress = 0;
        // Between the ramps the curve is held at 0.5. On the ramps, progress runs 0 to 0.5 going
        // up and 0.5 to 0 coming down, so only the curve's first half is used. With an all time of
        // 20 and a change time of 5: t=2.5 gives 0.25, t=10 gives 0.5, and t=17.5 gives 0.25.
        if (curExtraSpeedTime > carExtraSpeedChangeTime
            && curExtraSpeedTime < (carExtraSpeedAllTime - carExtraSpeedChangeTime))
        {
            offset = carExtraSpeedACurve.Evaluate(0.5f);
        }
        else
        {
            if (curExtraSpeedTime < carExtraSpeedChangeTime)
            {
                progress = curExtraSpeedTime / (carExtraSpeedChangeTime * 2f);
            }
            else
            {
                progress = (carExtraSpeedAllTime - curExtraSpeedTime) / (carExtraSpeedChangeTime * 2f);
            }
            offset = carExtraSpeedACurve.Evaluate(progress);
        }
        // The returned offset also moves the controller's target point forward.
        carExtraSpeed = carMaxExtraSpeed * offset;
        curExtraSpeedTime += Time.fixedDeltaTime;
        return true;
    }
    #endregion
    #region 碰撞相关方法
    public bool SubSpeed(float angle, int orientation)
    {
        // Any collision call cancels the boost first, even when the angle is 0 and the method
        // returns false straight away.
        StopESpeed();
        if (angle <= 0)
        {
            return false;
        }
        // The first call of a swing records its start time.
        if (curDecActionTime < 0.001)
        {
            curDecActionTime = Time.time;
        }
        // With an all time of 0.5 and 0.25 s elapsed, progress is 0.5; past 1, the swing ends and
        // the start time returns to idle.
        float progress = (Time.time - curDecActionTime)
           / carDecActionAllTime;
        if (progress > 1)
        {
            curDecActionTime = 0;
            return false;
        }
        float swing = carDecActionCurve.Evaluate(progress);
        // The result sets an absolute rotation: pitch is swing*angle/4 and yaw is
        // swing*orientation*angle, so angle 5, swing 1 and orientation -1 give pitch 1.25 and yaw
        // -5, while roll is kept.
        transform.rotation = Quaternion.Euler(swing * angle / 4f, swing * orientation * angle, transform.rotation.eulerAngles.z);
        return true;
    }
    #endregion
    #region 清理加速效果相关方法
    /// <summary>
    /// 停止额外速度悬浮
    /// </summary>
    public void StopESpeed()
    {
        // Both values go back to zero so the next AddESpeed call starts again at the bottom of the
        // ramp.
        curExtraSpeedTime = 0;
        carExtraSpeed = 0;
    }
    #endregion
}
