/*
 * Turns player input into car actions each physics step, and also defines AccountInfo, a
 * JSON-mapped account record. FixedUpdate reads one-shot flags from RaceInputInfo, takes the
 * target point for curNodeIndex from InfiniteObjectGenerator, then calls CarControl's Turn, Jump,
 * SubSpeed and Move in that order. The isJump, isAddSpeed and isStrike flags carry each effect
 * across steps until CarControl reports it finished. btnLock, set from Turn's arrival result,
 * gates lane changes and jumps. AccountInfo getters turn blank fields into defaults, and ParseJson
 * returns null or a new object on blank or bad input.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class CarUserControl : MonoBehaviour
{
    public static CarUserControl instance;
    InfiniteObjectGenerator infiniteObjectGenerator;
    CarControl carControl;
    /// <summary>
    /// Last steering direction, -1, 0 or 1; Turn multiplies it by maxSteerAngle.
    /// </summary>
    public float carSteer;
    /// <summary>
    /// Lane index passed to GetPoint; it starts at 0 and moves one step per turn, and the turn
    /// methods stop it at -2 and 2.
    /// </summary>
    public int curNodeIndex;
    /// <summary>
    /// KeyDelay uses this as an accumulated timer, while KeyDelay2 uses it as a Time.time stamp.
    /// </summary>
    private float timeOFduration;
    public bool isStrike;
    public int deflectingDirection;
    public float responseWdithOffset = 0.2f;
    GasManager gasManager;
    PowerUpManager powerUpManager;
    CarEffectManager carEffectManager;
    public Vector3 RubJitterLightlocation;
    bool isJump;
    bool isAddSpeed;
    /// <summary>
    /// True when the car has reached its target lane; false during a lane change or a jump.
    /// </summary>
    bool btnLock = true;//避免过度操作
    /// <summary>
    /// Held at 1 while there is fuel and decays toward 0 when the fuel runs out.
    /// </summary>
    float throttle = 1;
    /// <summary>
    /// Flips between 1 and -1 on each RubJitter call so the jolts alternate.
    /// </summary>
    int RubJitterDir = 1;

    public void Awake()
    {
        instance = this;
    }

    void Start()
    {
        infiniteObjectGenerator = InfiniteObjectGenerator.instance;
        gasManager = GasManager.instance;
        powerUpManager = PowerUpManager.instance;
        carEffectManager = CarEffectManager.instance;
        carControl = transform.GetComponent<CarControl>();
        curNodeIndex = 0;
    }
    void Update()
    {
    }

    public void processInput()
    {
        // Each flag is cleared before it is acted on, so one press is handled exactly once.
        if (RaceInputInfo.turnLeftPressed)
        {
            RaceInputInfo.turnLeftPressed = false;
            CarLeftTrun();
        }

        if (RaceInputInfo.turnRightPressed)
        {
            RaceInputInfo.turnRightPressed = false;
            CarRightTrun();
        }

        if (RaceInputInfo.jumpClicked)
        {
            RaceInputInfo.jumpClicked = false;
            Jump();
        }
    }

    public void FixedUpdate()
    {
        processInput();
        Vector3 nodePosition = infiniteObjectGenerator.GetPoint(curNodeIndex);
        // The boost pushes the target forward along world z by offset*10, e.g. 5 units for an
        // offset of 0.5.
        if (isAddSpeed)
        {

            float offset = 0;
            isAddSpeed = carControl.AddESpeed(out offset);
            nodePosition += Vector3.forward * offset * 10;
        }

        // Turn is true once the car is within half the road width of its target, and that unlocks
        // input.
        btnLock = carControl.Turn(
            carSteer,
            nodePosition,
            infiniteObjectGenerator.roadWdith / 2);

        if (isJump)
        {
            // The lock stays closed for the whole jump and opens on the step where Jump reports
            // the end.
            isJump = carControl.Jump(nodePosition, Vector3.up);
            btnLock = !isJump;
        }

        // Fuel gates normal driving; with none left the car coasts on a fading throttle.
        if (gasManager.CurOilGross > 0)
        {
            if (isStrike)
            {
                if (isJump)
                {
                    // In the air, SubSpeed gets angle 0, which cancels the boost and returns
                    // false, so the strike ends with no swing.
                    isStrike = carControl.SubSpeed(0, deflectingDirection);
                }
                else
                {
                    isStrike = carControl.SubSpeed(5, deflectingDirection);
                }
            }

            carControl.Move(
            1f,
                    nodePosition);
            throttle = 1;
        }
        else
        {
            isAddSpeed = false;//油没了没有加速
            carControl.StopESpeed();
            // At a 0.02 s step the throttle keeps 98% of its value each call and never quite
            // reaches 0.
            throttle = Mathf.Lerp(throttle, 0.0f, Time.fixedDeltaTime);
            carControl.Move(
                    throttle,
                    nodePosition);
        }
    }

    // 碰撞苹果回调 方向 物体位置 汽车位置
    public void OnTriggerReceiver(object[] obj)
    {
        // obj[0] holds the direction as an int and obj[2] the collider that was hit.
        CollideDirection direction = (CollideDirection)(int)obj[0];

        // With anger active, the crash only plays the shield effect and causes no strike.
        if (AngryInfo.curAngryNum >= 1)
        {
            carEffectManager.PlayShieldCrash();
            return;
        }
        if (powerUpManager.hasPowerUp(PowerType.Shield)
            || powerUpManager.hasPowerUp(PowerType.BigBoost)
            || powerUpManager.hasPowerUp(PowerType.Shock))
        {//护盾 或场内加速死光
            return;
        }
        switch (direction)//碰撞体类型
        {
            case CollideDirection.Left:
                break;
            case CollideDirection.Right:
                break;
            case CollideDirection.Before:
                // Only a hit from the front knocks the car, always with deflection direction 1.
                Strike(((Collider)obj[2]).transform
                ,
                1
                ,
                transform.GetComponent<BoxCollider>());
                break;
            case CollideDirection.After:
                break;
        }
    }

    public void CarLeftTrun()
    {
        if (!btnLock)
        {
            // While the car is between lanes, a turn is refused if it is already steering this way
            // or the steer is near zero (as after a jump), but a turn the other way is allowed, so
            // a lane change can be reversed.
            if (carSteer == -1 || (carSteer > -0.1 && carSteer < 0.1))
            {
                return;
            }
        }
        // At the edge lane the press causes a jolt against the side instead of a lane change.
        if (curNodeIndex == -2)
        {
            RubJitter(-30, Time.fixedDeltaTime * 7);
            return;
        }
        carSteer = -1;
        curNodeIndex--;
    }

    public void CarRightTrun()
    {
        if (!btnLock)
        {
            if (carSteer == 1 || (carSteer > -0.1 && carSteer < 0.1))
            {
                return;
            }
        }
        if (curNodeIndex == 2)
        {
            RubJitter(30, Time.fixedDeltaTime * 7);
            return;
        }
        carSteer = 1;
        curNodeIndex++;
    }
    private void RubJitter(float angle, float time)
    {
        // The target yaw is angle + |angle|*RubJitterDir: for -30 that alternates between 0 and
        // -60, and lerping toward it by 7*fixedDeltaTime gives a shake.
        Quaternion targetQ = Quaternion.AngleAxis(angle + Mathf.Abs(angle) * RubJitterDir, transform.up);
        transform.rotation = Quaternion.Lerp(transform.rotation, targetQ, time);
        RubJitterDir = -RubJitterDir;
        // The spark point is twice RubJitterLightlocation, mirrored in x to the side being hit,
        // with z picked at random between dis.z and -dis.z.
        Vector3 dis = RubJitterLightlocation * 2;
        dis.x = (angle < 0) ? -dis.x : dis.x;
        dis.z = UnityEngine.Random.Range(dis.z, -dis.z);
        // Sparks fly toward the side opposite the push, to the right for a left-edge jolt.
        CollideWithEffect.instance.ShowStrikeSparks(dis + transform.position, -Mathf.Sign(angle) * Vector3.right);
    }

    /// <summary>
    /// 点击跳跃按钮调用
    /// </summary>
    public void Jump()
    {
        // A jump starts only when the car is settled in a lane; it then locks input and centres
        // the steering.
        if (!btnLock)
        {
            return;
        }
        isJump = true;
        btnLock = false;
        carSteer = 0;
    }

    /// <summary>
    /// 点击加速按钮调用
    /// </summary>
    public void AddSpeed()
    {
        // A boost is refused while airborne, and its flag is otherwise cleared by a strike or an
        // empty tank.
        if (isJump)
        {
            return;
        }//跳起了禁止加速
        isAddSpeed = true;
    }

    public void OnDrawGizmos()
    {

    }

    public void OnDrawGizmosSelected()
    {

    }

    public bool KeyDelay(float time)
    {
        // Counts fixedDeltaTime per call and returns true on the first call after the total passes
        // time, then starts counting again.
        if (timeOFduration > time)
        {
            timeOFduration = 0;
            return true;
        }
        else
        {
            timeOFduration += Time.fixedDeltaTime;
            return false;
        }
    }

    public bool KeyDelay2(float time)
    {
        // Returns true at most once per time seconds of game time.
        if (Time.time - timeOFduration > time)
        {
            timeOFduration = Time.time;
            return true;
        }
        else
        {
            return false;
        }
    }

    public int GetCarSpeed(SpeedType speedtype)
    {
        return 0;
    }

    public float GetOil()
    {
        return gasManager.CurOilGross;
    }

    public void Strike(Transform strikeObj, int deflectingDirection, BoxCollider boxCollider)
    {
        Vector3 dis = strikeObj.position - transform.position;
        Vector3 size = boxCollider.bounds.size;
        // If the hit object's z offset is inside half the box depth minus 0.5 (under 1.5 for a
        // depth of 4) and it lies outside the box in x or y, the hit is ignored.
        if (Mathf.Abs(dis.z) < size.z / 2 - 0.5)
        {
            if (Mathf.Abs(dis.x) >= (size.x / 2) || Mathf.Abs(dis.y) >= (size.y / 2))
            {
                return;
            }
        }
        isStrike = true;
        isAddSpeed = false;
        // Reduced to a sign, with 0 counted as 1.
        if (deflectingDirection >= 0) this.deflectingDirection = 1;
        if (deflectingDirection < 0) this.deflectingDirection = -1;
        CollideWithEffect.instance.StrikeSparks(collider.transform.position, dis.normalized, Vector3.up, dis.magnitude);
    }
}
#region Json Object
public class AccountInfo
{
    /// <summary>
    /// Backing strings; their properties replace null or blank values with a default on read.
    /// </summary>
    string _UserId;
    string _vipLevel;
    string _level;
    public int exp;
    string _NickName;
    public Sex sex;
    string _SessionId;
    public string UserId
    {
        get { return string.IsNullOrEmpty(_UserId) ? string.Empty : _UserId; }
        set { _UserId = value; }
    }
    public string vipLevel
    {
        get { return StringHelper.DefaultBlank(_vipLevel, "0"); }
        set { _vipLevel = value; }
    }
    /// <summary>
    /// JsonIgnore keeps the derived numbers out of ToJson output and out of parsing.
    /// </summary>
    [LitJson.JsonIgnore]
    public int vipLevelInt { get { return int.Parse(StringHelper.DefaultBlank(vipLevel, "0")); } }
    public string level
    {
        get { return StringHelper.DefaultBlank(_level, "0"); }
        set { _level = value; }
    }
    [LitJson.JsonIgnore]
    public int curLevelExp
    {
        get
        {
            // Experience earned within the current level, e.g. exp 150 with a minExp of 100 gives
            // 50; it falls back to raw exp when there is no current level info.
            if (ExpDataManager.GetCurrentExpInfo() == null)
                return exp;
            return exp - ExpDataManager.GetCurrentExpInfo().minExp;
        }
    }
    [LitJson.JsonIgnore]
    public int levelInt
    {
        get { return int.Parse(StringHelper.DefaultBlank(level, "0")); }
        set { level = value.ToString(); }
    }
    [LitJson.JsonIgnore]
    public ExpInfo nextExpInfo
    {
        get { return ExpDataManager.GetExpByLevel(levelInt + 1); }
    }
    public string uuid
    {
        // Read from the device on every access rather than stored in the object.
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    public string NickName
    {
        get { return Regex.Unescape(string.IsNullOrEmpty(_NickName) ? UserId : _NickName); }
        set { _NickName = value; }
    }
    public string SessionId
    {
        get { return string.IsNullOrEmpty(_SessionId) ? string.Empty : _SessionId; }
        set { _SessionId = value; }
    }

    public string ToJson()
    {
        return LitJson.JsonMapper.ToJson(this);
    }
    public static AccountInfo ParseJson(string data)
    {
        return ParseJson(data, false);
    }
    /// <summary>
    /// isCreate chooses what blank or unparsable data yields: a new empty account, or null; parse
    /// errors are logged.
    /// </summary>
    public static AccountInfo ParseJson(string data, bool isCreate)
    {
        if (StringHelper.IsBlank(data))
            return isCreate ? new AccountInfo() : null;
        try
        {
            return LitJson.JsonMapper.ToObject<AccountInfo>(data);
        }
        catch (Exception e)
        {
            RaceDebug.LogWarning(e);
            return isCreate ? new AccountInfo() : null;
        }
    }
}
#endregion
