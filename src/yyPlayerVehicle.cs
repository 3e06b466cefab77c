/*
 * Drives the player's race car along a track of lanes 5 units apart, with x clamped to about
 * ±10.02. Each step, RunStep burns fuel, reads jump and turn input, integrates velocity and
 * position, checks for scraping the side walls, then tilts the body and the wheels. The step runs
 * in FixedUpdate, or in Update when yyDebugConfig.runStepInUpdate is set. Start loads the chosen
 * car's stats and model, then derives the working attributes by scaling the base attributes with
 * percentage buffs; buff add and remove events from yyBuffManager recompute only the attribute
 * they affect. Update publishes speed, score, fuel and the top-speed flag to NormalRaceInfo, and
 * stretches a thrill trigger box ahead of the car in step with its speed.
 */
using UnityEngine;

/// <summary>
/// Start fetches this component with GetComponent, and RunStep reads and writes its velocity every
/// step.
/// </summary>
[RequireComponent(typeof(yyRigidbody))]
public class yyPlayerVehicle : MonoBehaviour
{
	/// <summary>
	/// Awake sets this and OnDestroy clears it. Each of them logs a warning when it finds the slot
	/// held by another object.
	/// </summary>
	public static yyPlayerVehicle instance
	{
		get;
		private set;
	}

	#region Acclerate

	/// <summary>
	/// Start sets this z speed. Before OnGameStarted, CalcAccel pulls z speed back toward this
	/// value.
	/// </summary>
	public float initialVecolity = 40;
	/// <summary>
	/// This is the upward y speed set on takeoff. RunStep also divides by it to scale the pitch of
	/// the body during a jump.
	/// </summary>
	public float jumpSpeed = 12;
	/// <summary>
	/// This is subtracted from y speed each step, but only while isJumping is true.
	/// </summary>
	public float gravity = 17;

	/// <summary>
	/// Selects the lane-targeting rule: 1 calls the _V1 methods and 2 calls the _V2 methods. Any
	/// other value makes a turn request do nothing.
	/// </summary>
	private int versionOfProcessTurn = 2;
	/// <summary>
	/// Seconds that sideCollsionEffectTimeRemainder is set to when a wall scrape starts. While that
	/// timer is positive, both accelerations are zeroed and the sparks stay on.
	/// </summary>
	public float minSideCollisionEffectTime = 0.5f;
	public GameObject effectPrefabOfCollide;
	public GameObject effectAccelObject;
	/// <summary>
	/// Multiplies the restitution of 0.5 passed to CalcCollideVelocityZ. InitPowerUp may lower it
	/// to 0.8, which gives 0.4.
	/// </summary>
	float bouncinessAddUI = 1f;
	/// <summary>
	/// These defaults are replaced by LoadThrillConfig. The look-ahead time falls from
	/// maxThrillTime at maxThrillTimeSpeed (50) to minThrillTime at minThrillTimeSpeed (150).
	/// </summary>
	float minThrillTime = 0.06f;
	float maxThrillTime = 0.12f;
	float minThrillTimeSpeed = 150f;
	float maxThrillTimeSpeed = 50f;
	//速度
	public float maxSpeedAttr = 65;
	/// <summary>
	/// The working top speed, equal to maxSpeedAttr times the BT_MaxSpeedPercent factor. It scales
	/// the acceleration curves and the lateral turn speed. UseToMaxSpeed and UpdateDisplayInfo
	/// compare against maxSpeedAttr instead.
	/// </summary>
	float maxSpeed;
	float maxSpeedUIAddCoef = 0f;
	/// <summary>
	/// The base acceleration from the last step. Update uses it to show the acceleration effect
	/// when it is above 8.
	/// </summary>
	public float curAccel { get; private set; }
	public float curAdditionAccel { get; private set; }
	//加速度
	public float accelCoefAttr = 20f;
	float accelCoef;
	float accelUIAddCoef = 0f;
	//油量消耗速率
	public float oilConsumeSpeedAttr = 1.8f;
	float oilConsumeSpeed;
	float oilConsumeSpeedUIAddCoef = 0f;
	public float oilCapacity = 30;
	public float oilInitial = 30;
	/// <summary>
	/// Set to oilInitial in Start. ProcessOilConsume keeps it from going below 0, and the refuel
	/// methods cap it at oilCapacity.
	/// </summary>
	float oilCurrent;
	//转向性能
	public float turnPerformanceAttr = 1f;
	float turnPerformance;
	float turnPerformanceUIAddCoef = 0f;

	private int curVehicleID = 0;

	//稳定性
	public float stabilityAttr = 0.45f;
	private float _stability;
	/// <summary>
	/// The setter also copies the value to yyBuffManager.instance, if there is one.
	/// </summary>
	private float stability
	{
		get{ return _stability; }
		set
		{
			_stability = value;
			if (yyBuffManager.instance != null)
			{
				yyBuffManager.instance.stabilityOfVehicle = value;
			}
		}
	}
	//质量
	public float massAttr = 350;
	float massUIAddCoef = 0f;
	private float _mass;
	/// <summary>
	/// The setter pushes the value to the rigidbody once Start has fetched it. CalcBuffAttrs in
	/// Start sets the buffed mass through this setter.
	/// </summary>
	private float mass
	{
		get{ return _mass; }
		set
		{
			_mass = value;
			if (mRigidbody != null)
			{
				mRigidbody.mass = value;
			}
		}
	}

	/// <summary>
	/// Cached flag for the buff. OnRemoveBuff asks the manager again, so an overlapping buff of the
	/// same type keeps the flag true.
	/// </summary>
	private bool hasBuffNoOilConsume;
	private bool hasBuffNoCollide;
	/// <summary>
	/// Index of the target lane, whose centre is at x = index * 5. CalcPosition snaps to that
	/// centre, and RunStep tilts toward it.
	/// </summary>
	private int targetSubTrackIndex;
	/// <summary>
	/// While this is positive, CalcVelocity drops any positive base acceleration and counts the
	/// timer down by the step time.
	/// </summary>
	private float collideEffectTimeRemainder;
	/// <summary>
	/// Frame numbers of the last step in which each key was not held. When both keys are down, the
	/// larger value marks the key that was pressed more recently.
	/// </summary>
	private int lastUnLeftFrame;
	private int lastUnRightFrame;
	/// <summary>
	/// CalcPosition sets this back to None once the car reaches or passes the centre of the target
	/// lane.
	/// </summary>
	private ETurnDir curTurnDir;
	private yyRigidbody mRigidbody;
	private BoxCollider mUserCarColl;

	//跳跃
	public bool isJumping { get; private set; }

	/// <summary>
	/// 计算是否允许响应转向指令（）
	/// 
	/// 如果在跳跃状态，不允许转向
	/// </summary>
	private bool CalcAllowTurnInput()
	{
		// The car cannot steer while airborne.
		if (isJumping)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Turns the raw key state into a wanted direction. There is no steering at or below 0.01 z
	/// speed. A key that points into the wall the car is scraping is ignored.
	/// </summary>
	private ETurnDir CalcTurnDirFromTurnInput()
	{
		//刹车状态，不许左右转
		if (mRigidbody.velocity.z <= 0.01f)
		{
			return ETurnDir.None;
		}

		//如果左右键全按下
		if (RaceInputInfo.turnLeftPressed && RaceInputInfo.turnRightPressed)
		{
			// How the debug config resolves both keys held: 1 goes straight; 2 steers away from
			// the wall being scraped; 3 steers back toward the centre from an outer lane (|x| >=
			// 5); 4 follows the key pressed more recently.
			switch(yyDebugConfig.bothHoldProc)
			{
			case 1:
				return ETurnDir.None;
			case 2:
				if(bLeftSideCollisioning)
				{
					return ETurnDir.Right;
				}else if(bRightSideCollisioning)
				{
					return ETurnDir.Left;
				}
				return ETurnDir.None;
			case 3:
				{
					float x = mTransform.localPosition.x;
					if(x >=5)
					{
						return ETurnDir.Left;
					}else if(x <= -5)
					{
						return ETurnDir.Right;
					}
					return ETurnDir.None;
				}
			case 4:
				// Example: right is held from frame 100, so lastUnRightFrame is 99. Left is
				// pressed at frame 120, so lastUnLeftFrame is 119. Since 119 > 99, the car turns
				// left, unless it is scraping the left wall.
				if(lastUnLeftFrame > lastUnRightFrame &&  ! bLeftSideCollisioning)
				{
					return ETurnDir.Left;
				}else if(lastUnRightFrame>lastUnLeftFrame && ! bRightSideCollisioning)
				{
					return ETurnDir.Right;
				}
				return ETurnDir.None;
			default:
				return ETurnDir.None;
			}
		}

		if (RaceInputInfo.turnLeftPressed && ! bLeftSideCollisioning)
		{
			return ETurnDir.Left;
		}

		if(RaceInputInfo.turnRightPressed && ! bRightSideCollisioning)
		{
			return ETurnDir.Right;
		}

		return ETurnDir.None;
	}

	/// <summary>
	/// 飞车真实速度
	/// </summary>
	/// <value>The velocity.</value>
	public Vector3 Velocity
	{
		// Returns zero until Start has fetched the rigidbody.
		get{ if(mRigidbody) return mRigidbody.velocity; return Vector3.zero; }
	}

	/// <summary>
	/// 自身Transform
	/// </summary>
	/// <value>The m transform.</value>
	public Transform mTransform { get; private set; }

	/// <summary>
	/// 带动画的MeshTransform(与实体的飞车资源没有关系,主要是用于抖动动画)
	/// </summary>
	/// <value>The m mesh with anim trans.</value>
	public Transform mMeshWithAnimTrans { get; private set; }

	/// <summary>
	/// 飞车实体资源Transform (多实体飞车Transform分配)
	/// </summary>
	/// <value>The m mesh with anim trans.</value>
	public Transform mVehicleResTrans { get; private set; }

	
	#endregion

	/// <summary>
	/// The boost state. While it is set, positive base acceleration is tripled and 4 is added to
	/// the extra acceleration. It is cleared when z speed reaches maxSpeedAttr or on a front
	/// collision.
	/// </summary>
	private bool toMaxSpeedState;

	/// <summary>
	/// 是否允许进入冲刺状态
	/// </summary>
	/// <returns><c>true</c>, if to max speed was used, <c>false</c> otherwise.</returns>
	public bool UseToMaxSpeed()
	{
		// Refuses a boost that is already running, or one asked for within 0.05 of maxSpeedAttr.
		// Otherwise it starts the boost and reports success.
		if (toMaxSpeedState)
		{
			return false;
		}

		if(Velocity.z >= maxSpeedAttr -0.05f)
		{
			return false;
		}

		toMaxSpeedState = true;
		return true;
	}

	#region 实例化实体资源

	public GameObject vehicleResPrefab;
	private GameObject vehicleResInst;

	/// <summary>
	/// 实例化实体飞车
	/// </summary>
	void InstantiateVehicleRes(GameObject resPrefab)
	{
		// The model is placed under MeshWithAnim, so the shake animations played on that node move
		// it too.
		vehicleResInst = yyTools.Instantiate(resPrefab, mMeshWithAnimTrans);
		if(vehicleResInst == null)
		{
			RaceDebug.LogWarning("Warning: Can't instance player vehicle res");
			return;
		}
		Transform resTrans = vehicleResInst.transform;
		mVehicleResTrans = resTrans;

		//设置阴影
		Transform tempTrans = resTrans.Find("FakeShadow");
		if(tempTrans != null)
		{
			yyVechileShadow script = tempTrans.gameObject.AddComponent<yyVechileShadow>();
			script.hideInGhostMode = true;
			// The shadow is moved to the parent of MeshWithAnim, so it stays still while the
			// animated mesh shakes.
			tempTrans.parent = mMeshWithAnimTrans.parent;
		}

		//设置碰撞体
		tempTrans = resTrans.Find("Colliders");
		if(tempTrans != null)
		{
			tempTrans.gameObject.SetActive(true);
		}
		
		tempTrans = resTrans.Find("Colliders/UserCarColl");
		if(tempTrans != null)
		{
			BoxCollider boxColl = tempTrans.GetComponent<BoxCollider>();
			if (boxColl)
			{
				// Makes the collider a trigger and records its bounds. UpdateThrillSize later
				// stretches the thrill box starting from these bounds.
				boxColl.isTrigger = true;
				collCenter = boxColl.bounds.center;
				collSize = boxColl.bounds.size;
			}
			GameObject tempGameObject = tempTrans.gameObject;
			tempGameObject.AddComponent<yyPlayerVehicleChildTrigger>();
			// OnTriggerEnterOfChildCollider tests this layer to decide whether a hit counts as a
			// car collision.
			tempGameObject.layer = LayerConstants.LayerId_UserCarColl;
		}else
		{
			RaceDebug.LogWarning("Waring: Can't find [Colliders/UserCarColl]");
		}

		tempTrans = resTrans.Find("Colliders/UserCarPick");
		if(tempTrans != null)
		{
			BoxCollider boxColl = tempTrans.GetComponent<BoxCollider>();
			if (boxColl)
			{
				boxColl.isTrigger = true;
			}
			tempTrans.gameObject.layer = LayerConstants.LayerId_UserCarPick;
		}else
		{
			RaceDebug.LogWarning("Warning: Can't find [Colliders/UserCarPick]");
		}

		tempTrans = resTrans.Find("Colliders/UserCarThrill");
		if(tempTrans != null)
		{
			BoxCollider boxColl = tempTrans.GetComponent<BoxCollider>();
			if (boxColl)
			{
				boxColl.isTrigger = true;
				thrillCenter = boxColl.bounds.center;
				thrillSize = boxColl.bounds.size;
			}
			// This is assigned even when there is no BoxCollider. UpdateThrillSize does nothing
			// while it is null.
			thrillCollider = boxColl;
			tempTrans.gameObject.layer = LayerConstants.LayerId_UserCarThrill;
		}else
		{
			RaceDebug.LogWarning("Warning: Can't find [Colliders/UserCarThrill]");
		}
		
		tempTrans = resTrans.Find("LensFlares");
		if(tempTrans != null)
		{
			NGUITools.Destroy(tempTrans.gameObject);
		}

		// Looks up the wheel transforms inside the model, which CalcWheelRotation turns every
		// step.
		InitWheel(resTrans);
	}

	//是否允许主角进入加速状态（进入赛道时可以接受转向消息）
	bool gameStarted = false;
	/// <summary>
	/// Enables acceleration, fuel burn and scoring. It also applies the ProtectCard power-up, which
	/// affects how bouncy collisions are.
	/// </summary>
	public void OnGameStarted()
	{
		gameStarted = true;

		InitPowerUp();
	}

	public bool StartAccel
	{
		get
		{
			return gameStarted;
		}
	}
	
	#endregion

	void Awake()
	{
		mTransform = transform;


		if(instance != null)
		{
			RaceDebug.LogWarning(string.Format("instance has value before set in {0}", GetType().Name));
		}

		instance = this;


		isJumping = false;
		
		//设置mMeshWithAnimTrans
		mMeshWithAnimTrans = mTransform.Find("Mesh/MeshWithAnim");
		// Everything that shakes, the model and the animation lookups, hangs under this path.
		if(mMeshWithAnimTrans == null)
		{
			RaceDebug.LogError(string.Format("Can't find child with path {0} in {1}", "Mesh/MeshWithAnim", name));
		}
		
		//信息中心指挥车
		NormalRaceInfo.playerTransform = mMeshWithAnimTrans;
	}
	
	void OnDestroy()
	{
		if(instance != this)
		{
			RaceDebug.LogWarning("yyPlayerVehicle OnDestroy() instance != this");
		}

		instance = null;
		
		NormalRaceInfo.playerTransform = null;

		//删除消息侦听
		DeleteBuffListener();
	}

	/// <summary>
	/// 获取完整矩形碰撞体
	/// </summary>
	/// <returns>The user car coll.</returns>
	BoxCollider FindUserCarColl()
	{
		Transform userCarCollTrans = null;

		if(mVehicleResTrans != null)
		{
			userCarCollTrans = mVehicleResTrans.FindChild("Colliders/UserCarColl");
		}
		
		if(userCarCollTrans == null)
		{
			return null;
		}

		return userCarCollTrans.GetComponent<BoxCollider>();
	}

	void Start()
	{
		// The order here matters. The design config is loaded first. LoadCarInfo and CalcUIAttrs
		// then replace the base attributes with the chosen car's values. CalcBuffAttrs must run
		// after them and after the rigidbody is fetched, so the buffed values reach the rigidbody.
		// InitSparks needs the model that LoadCarInfo created.
		RaceDesignTimeConfig.LoadVehicleConfig(RacerPlayerInfo.GetCarId(), this);
		RaceDebug.Log(string.Format("GetCarId--{0}", RacerPlayerInfo.GetCarId()));
		
		LoadCarInfo();
		CalcUIAttrs();
		
		//刚体设置
		mRigidbody = GetComponent<yyRigidbody>();
		mRigidbody.mass = mass;
		mRigidbody.velocity = new Vector3(0,0,initialVecolity);
		
		//油量
		oilCurrent = oilInitial;
		// Needs mVehicleResTrans, so this must come after LoadCarInfo.
		mUserCarColl = FindUserCarColl();

		//增益消息侦听
		AddBuffListener();
		CalcBuffAttrs();

		InitSparks();

		LoadThrillConfig();
	}

	void LoadCarInfo(){

		// Uses the serialized vehicleResPrefab when no prefab loads from the car's path.
		GameObject prefab = yyRaceResourceProxy.GetSourcePrefab(RacerPlayerInfo.GetCarPath());
		if(prefab == null)
		{
			prefab = vehicleResPrefab;
		}
		InstantiateVehicleRes(prefab);
		
		//质量
		massUIAddCoef = RacerPlayerInfo.GetCarMas();
		curVehicleID = RacerPlayerInfo.GetCarId();

		//参数加成
		maxSpeedUIAddCoef = RacerPlayerInfo.GetCarMaxSpeed();
		accelUIAddCoef = RacerPlayerInfo.GetCarAccel();
		oilConsumeSpeedUIAddCoef = RacerPlayerInfo.GetCarEcoGas();
		turnPerformanceUIAddCoef = 1f;
	}

	void CalcUIAttrs(){
		// Replaces these four base attributes outright with the car's values, so their inspector
		// values are overwritten before buffs are applied.
		massAttr = massUIAddCoef;
		maxSpeedAttr = maxSpeedUIAddCoef;
		accelCoefAttr = accelUIAddCoef;
		oilConsumeSpeedAttr = oilConsumeSpeedUIAddCoef;
	}
	
	#region 加速的BUFF处理

	/// <summary>
	/// 增加侦听
	/// </summary>
	void AddBuffListener()
	{
		// Subscribes only if the manager already exists when Start runs. DeleteBuffListener in
		// OnDestroy removes the same handlers.
		yyBuffManager mgr = yyBuffManager.instance;
		if (mgr != null)
		{
			mgr.OnAddBuff += OnAddBuff;
			mgr.OnRemoveBuff += OnRemoveBuff;
		}
	}

	/// <summary>
	/// 删除侦听
	/// </summary>
	void DeleteBuffListener()
	{
		yyBuffManager mgr = yyBuffManager.instance;
		if (mgr != null)
		{
			mgr.OnAddBuff -= OnAddBuff;
			mgr.OnRemoveBuff -= OnRemoveBuff;
		}
	}

	#endregion
	
	void Update()
	{
		// Runs the simulation here instead of in FixedUpdate when the debug flag is set. Both
		// paths pass Time.deltaTime, which Unity reports as the fixed step inside FixedUpdate.
		if (yyDebugConfig.runStepInUpdate)
		{
			RunStep(Time.deltaTime);
		}
		UpdateDisplayInfo();

		//加速特效
		if (effectAccelObject != null)
		{
			//加速到零速时，特效关闭(8m/s)
			effectAccelObject.SetActive(curAccel > 8);
		}

		UpdateThrillSize();

	}

	/// <summary>
	/// 处理向左转
	/// </summary>
	void ProcessTurnWantLeft()
	{
		// Dispatches on versionOfProcessTurn. The right-turn dispatcher below works the same way.
		switch(versionOfProcessTurn)
		{
			case 1: ProcessTurnWantLeft_V1(); 
				break;

			case 2: ProcessTurnWantLeft_V2();
				break;
		}
	}

	/// <summary>
	/// 处理向右转
	/// </summary>
	void ProcessTurnWantRight()
	{
		switch(versionOfProcessTurn)
		{
		case 1: ProcessTurnWantRight_V1(); 
			break;
			
		case 2: ProcessTurnWantRight_V2();
			break;
		}
	}
	
	/// <summary>
	/// 处理向左转
	/// </summary>
	void ProcessTurnWantLeft_V1()
	{
		// V1 aims at the lane next to the nearest lane centre. Example: at x = 0 the target is
		// index -1 (x = -5). If left is asked for again while already turning left and x is below
		// targetX + 1, the target moves one lane further. The result is clamped to -2.
		float x = mTransform.localPosition.x;
		switch(curTurnDir)
		{
		case ETurnDir.None:
			curTurnDir = ETurnDir.Left;
			targetSubTrackIndex = Mathf.RoundToInt(x/5f)-1;
			break;

		case ETurnDir.Right:
			curTurnDir = ETurnDir.Left;
			targetSubTrackIndex = Mathf.RoundToInt(x/5f)-1;
			break;
			
		case ETurnDir.Left:
			float targetX = targetSubTrackIndex * 5;
			if(x < targetX + 1)
			{
				targetSubTrackIndex--;
			}
			break;
		}

		if( targetSubTrackIndex <-2)
		{
			targetSubTrackIndex = -2;
		}
	}
	
	/// <summary>
	/// 处理向右转
	/// </summary>
	void ProcessTurnWantRight_V1()
	{
		// Mirror of the V1 left rule. Example: at x = 0 the target is index +1. It is clamped to
		// 2.
		float x = mTransform.localPosition.x;
		switch(curTurnDir)
		{
		case ETurnDir.None:
			curTurnDir = ETurnDir.Right;
			targetSubTrackIndex = Mathf.RoundToInt(x/5f)+1;
			break;
			
		case ETurnDir.Left:
			curTurnDir = ETurnDir.Right;
			targetSubTrackIndex = Mathf.RoundToInt(x/5f)+1;
			break;
			
		case ETurnDir.Right:
			float targetX = targetSubTrackIndex * 5;
			if(x > targetX - 1)
			{
				targetSubTrackIndex++;
			}
			break;
		}
		
		if( targetSubTrackIndex > 2)
		{
			targetSubTrackIndex = 2;
		}
	}
	
	/// <summary>
	/// 处理向左转
	/// </summary>
	void ProcessTurnWantLeft_V2()
	{
		// V2 recomputes the target on every call. Example: x = 0 gives floor(-0.2) = -1, and x =
		// -4.5 gives floor(-1.1) = -2. Holding the key therefore moves the target one lane further
		// once the car is within 1 unit of it. The clamp of -3 lies beyond the x limit of ±10.021,
		// which is what lets CheckSideCollision start a wall scrape.
		float x = mTransform.localPosition.x;
		float deltaX = x-1;
		targetSubTrackIndex = Mathf.FloorToInt(deltaX/5f);
		curTurnDir = ETurnDir.Left;

		if( targetSubTrackIndex <-3)
		{
			targetSubTrackIndex = -3;
		}
	}
	
	/// <summary>
	/// 处理向右转
	/// </summary>
	void ProcessTurnWantRight_V2()
	{
		// Example: x = 0 gives ceil(0.2) = 1, and x = 4.5 gives ceil(1.1) = 2. The target is
		// clamped to 3.
		float x = mTransform.localPosition.x;
		float deltaX = x+1;
		targetSubTrackIndex = Mathf.CeilToInt(deltaX/5f);
		curTurnDir = ETurnDir.Right;
		
		if( targetSubTrackIndex > 3)
		{
			targetSubTrackIndex = 3;
		}
	}
	
	/// <summary>
	/// 计算是否允许响应跳跃指令
	/// 
	/// 如果在跳跃状态， 不允许跳跃
	/// </summary>
	private bool CalcAllowJumpInput()
	{
		if (isJumping)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	private void ProcessJump()
	{
		// A click made while airborne is thrown away, so it does not fire on landing.
		if (!CalcAllowJumpInput())
		{
			RaceInputInfo.jumpClicked = false;
			return;
		}

		if (RaceInputInfo.jumpClicked)
		{
			RaceInputInfo.jumpClicked = false;
			isJumping = true;

			//速度设置
			mRigidbody.velocity.y = jumpSpeed;
		   
			//如果有跳跃动画，则播放
			PlayAnimationEffect("JumpShake");

			//声音 
			yyAudioManager.PlayVehicleSound(EVehicleSoundType.jumpSound);
		}
	}

	public void PlayAnimationEffect(string strKey)
	{
		// Any clip whose name contains the key matches, and one match is picked at random. If
		// nothing matches, an error is logged.
		Animation ani = mTransform.Find("Mesh/MeshWithAnim").animation;
		BetterList<string> lstNames = new BetterList<string>();
		foreach (AnimationState state in ani)
		{
			if (state.name.Contains(strKey))
			{
				lstNames.Add(state.name);
			}
		}
		if (lstNames.size > 0)
		{
			int random = Random.Range(0, lstNames.size);
			ani.Play(lstNames[random]);
		}
		else
		{
			RaceDebug.LogError(string.Format("PlayAnimationEffect: can not found animation name contains {0}", strKey));
		}
	}

	public void StopAnimationEffect(string strName)
	{
		Animation ani = mTransform.Find("Mesh/MeshWithAnim").animation;
		ani.Stop();
	}

	/// <summary>
	/// 计算位置
	/// </summary>
	void CalcPosition(float stepTime)
	{
		// Simple Euler step using the rigidbody velocity. The rigidbody itself does not move the
		// transform here.
		Vector3 vehiclePos = mTransform.localPosition;
		Vector3 vehicleVelocity = mRigidbody.velocity;

		Vector3 newPos = new Vector3();
		newPos.z = vehiclePos.z + vehicleVelocity.z * stepTime;
		newPos.y = vehiclePos.y + vehicleVelocity.y * stepTime;
		newPos.x = vehiclePos.x + vehicleVelocity.x * stepTime;

		//在左右向转弯是特殊处理
		switch(curTurnDir)
		{
		case ETurnDir.Right:
			// Snaps to the lane centre once the step crosses it. Example: target 1 (x = 5), x =
			// 4.9, vx = 10 and a step of 0.02 give 5.1, which snaps to 5 and ends the turn.
			if(newPos.x > targetSubTrackIndex * 5)
			{
				newPos.x = targetSubTrackIndex * 5;
				curTurnDir = ETurnDir.None;
			}
			break;

		case ETurnDir.Left:
			if(newPos.x < targetSubTrackIndex * 5)
			{
				newPos.x = targetSubTrackIndex * 5 ;
				curTurnDir = ETurnDir.None;
			}
			break;
		}

		// This limit sits just past the outer lane centres (±10). The car can exceed
		// CheckSideCollision's 10.02 threshold only while it is heading for a target lane beyond
		// them.
		newPos.x = Mathf.Clamp(newPos.x , -10.021f,  10.021f);
		// Landing resets the y velocity and height to 0 before OnLanding plays its effects.
		if(isJumping && newPos.y <= 0)
		{
			isJumping = false;
			mRigidbody.velocity.y = 0;
			newPos.y = 0;

			OnLanding();
		}

		//set
		mTransform.localPosition = newPos;
	}

	//正在侧面碰撞
	private bool bSideCollisioning;
	private bool bLeftSideCollisioning;
	private bool bRightSideCollisioning;
	/// <summary>
	/// Keeps the sparks on and the acceleration at zero for minSideCollisionEffectTime seconds
	/// after a scrape starts, even if the scrape ends sooner.
	/// </summary>
	private float sideCollsionEffectTimeRemainder;
	public GameObject carSparkLeftPrefab;
	public GameObject carSparkRightPrefab;
	private GameObject carSparkLeftInst;
	private GameObject carSparkRightInst;

	/// <summary>
	/// Body pitch (angleX) and yaw (angleY) are eased toward targets in RunStep. CheckSideCollision
	/// reads angleY.
	/// </summary>
	private float angleX;
	private float angleY;

	public float maxTurnAngle = 20f;
	/// <summary>
	/// Easing rate per second for the yaw. RunStep passes turnAngleFollowRate * stepTime to Lerp.
	/// </summary>
	public float turnAngleFollowRate = 10f;

	/// <summary>
	/// 
	/// 当左右距离目标分道中间的距离为2米时，旋转角度已经达到最大，要么是最大角度，要么是最大角度的一半
	/// </summary>
	public float distanceOfMaxTurnAngle = 2.0f;


	/// <summary>
	/// 开始侧面碰撞效果
	/// </summary>
	void StartSideCollisionEffect()
	{
		if (bRightSideCollisioning)
		{
			if (carSparkRightInst != null)
			{
				carSparkRightInst.SetActive(true);
			}
		}
		
		if (bLeftSideCollisioning)
		{
			if (carSparkLeftInst != null)
			{
				carSparkLeftInst.SetActive(true);
			}
		}
	}

	/// <summary>
	/// 停止侧面碰撞效果
	/// </summary>
	void StopSideCollisionEffect()
	{
		if (carSparkRightInst != null)
		{
			carSparkRightInst.SetActive(false);
		}
		if (carSparkLeftInst != null)
		{
			carSparkLeftInst.SetActive(false);
		}
	}



	/// <summary>
	/// 侧面碰撞检测
	/// 
	/// 对应侧面碰撞，不是碰撞体碰撞
	/// </summary>
	void CheckSideCollision(float stepTime)
	{
		// The effect timer runs down first. The sparks turn off when it expires, unless a scrape
		// is still going on.
		if (sideCollsionEffectTimeRemainder > 0f)
		{
			sideCollsionEffectTimeRemainder -= stepTime;

			if (sideCollsionEffectTimeRemainder <= 0 && ! bSideCollisioning)
			{
				//停止烟火
				StopSideCollisionEffect();
			}
		}

		Vector3 pos = mTransform.localPosition;

		if(bSideCollisioning)
		{
			//当角色转向水平，并且离开赛道时结束
			if ((Mathf.Abs(pos.x) < 10.01f
			    && Mathf.Abs(angleY) < maxTurnAngle * 0.01f)
			    || Mathf.Abs(pos.x) < 10f)
			{
				bSideCollisioning = false;
				
				bLeftSideCollisioning = false;
				bRightSideCollisioning = false;

				if(sideCollsionEffectTimeRemainder <= 0)
				{
					StopSideCollisionEffect();
				}
			}
		}
		else
		{
			//当超出左右赛道边缘一点时，或者有向左右边缘移动的速度时，开始侧碰
			if ( Mathf.Abs(pos.x) > 10.02f
			    && Mathf.Abs(angleY) > maxTurnAngle*0.2f)
			{
				bSideCollisioning = true;
				
				if (pos.x > 0f) 
				{
					bRightSideCollisioning = true;
				}
				else
				{
					bLeftSideCollisioning = true;
				}

				sideCollsionEffectTimeRemainder = minSideCollisionEffectTime;
				StartSideCollisionEffect();
				
				//声音 侧面碰撞
				yyAudioManager.PlayVehicleSound(EVehicleSoundType.sidecollision);


				//左右转同时发生时的处理
				if(targetSubTrackIndex < -2 )
				{
					targetSubTrackIndex = -2;
					curTurnDir = ETurnDir.Right;
				}
				if (targetSubTrackIndex > 2)
				{
					targetSubTrackIndex = 2;
					curTurnDir = ETurnDir.Left;
				}
			}
		}
	}

	/// <summary>
	/// 初始化飞车 烟火
	/// </summary>
	void InitSparks()
	{
		Transform sockTrans = null ;
		if(mVehicleResTrans != null)
		{
			sockTrans = mVehicleResTrans.Find("Sockets/LeftSideCollSocket") ;
		}

		if(sockTrans != null && carSparkLeftPrefab != null)
		{
			// Each spark is created under its socket and hidden. StartSideCollisionEffect shows it
			// for the side that is scraping.
			carSparkLeftInst = yyTools.Instantiate(carSparkLeftPrefab, sockTrans);
			if (carSparkLeftInst != null)
			{
				carSparkLeftInst.SetActive(false);
			}
		}

		sockTrans = null;
		if(mVehicleResTrans != null)
		{
			sockTrans = mVehicleResTrans.Find("Sockets/RightSideCollSocket") ;
		}

		if(sockTrans != null && carSparkRightPrefab != null)
		{
			carSparkRightInst = yyTools.Instantiate(carSparkRightPrefab, sockTrans);
			if (carSparkRightInst != null)
			{
				carSparkRightInst.SetActive(false);
			}
		}

	}


	void OnLanding()
	{
		PlayAnimationEffect("Landing");

		//落地声音
		yyAudioManager.PlayVehicleSound(EVehicleSoundType.landingSound);
	}
	
	/// <summary>
	/// Grants the no-fuel-use and big-boost buffs for RacerPlayerInfo.dieRelayTime. It also raises
	/// fuel to at least 0.5, so the tank is not empty when the buff ends.
	/// </summary>
	public void DieRelay()
	{
		//无消耗
		yyBuffManager.instance.AddBufferByType(EBuffType.BT_NoOilConsume, RacerPlayerInfo.dieRelayTime, 0, EBuffClass.BC_Buff);
		//后续策划要求
		yyBuffManager.instance.AddBufferByType(EBuffType.BT_InBIgBoostState, RacerPlayerInfo.dieRelayTime, 0, EBuffClass.BC_Buff);
		if(oilCurrent < 0.5f)
		{
			oilCurrent = 0.5f;
		}
	}

	float CalcAccel()
	{
		float curSpeed = mRigidbody.velocity.z;

		// With an empty tank and no no-fuel-use buff, the car brakes at -2 times its speed; at 30
		// m/s that is -60. It is stopped dead once below 0.1.
		if (oilCurrent <= 0 && !yyBuffManager.instance.ExistsBuffOfType(EBuffType.BT_NoOilConsume))
		{
			//停止不动
			if (Mathf.Abs(curSpeed) < 0.1f)
			{
				mRigidbody.velocity.z = 0f;
				return 0f;
			}
			else
			{
				return -2f * curSpeed;
			}
		}

		if(!gameStarted)
		{
			// Before the start, speed is pulled back toward initialVecolity. Example: at 42 m/s
			// the acceleration is -2 * 2 = -4.
			float deltaSpeed = curSpeed - initialVecolity;
			if(Mathf.Abs(deltaSpeed) < 0.1f)
			{
				mRigidbody.velocity.z = initialVecolity;
				return 0f;
			}
			else
			{
				return -2f * deltaSpeed;
			}
		}
		//计算加速度：
		//加速度主要由当前速度决定，随着速度增加，加速度变小， 1）速度比较小，加速度比较大，车子起步速度；同时如果处于涡轮增压加速状态时，施加洪启涡轮加速
		float accelNormal = CalcAccelV2(curSpeed, maxSpeed, accelCoef);
		
		//加速手势处理 5
		if (toMaxSpeedState)
		{
			// The boost triples only positive acceleration, and only up to maxSpeedAttr.
			if (curSpeed <= maxSpeedAttr && accelNormal > 0f) 
			{
			    accelNormal *= 3f;
			}
		}
		
		//处理侧面碰撞没有速度或者撞墙没有速度， 3）如果此时碰撞到侧面墙面 2s,则速度变为零，加速度为零，侧面烟火2s
		if (bSideCollisioning ||  sideCollsionEffectTimeRemainder > 0f) 
		{
			accelNormal = 0f;
		}
		return accelNormal;
	}

	/// <summary>
	/// Uses falloff steps by speed band (100, 200, 300 and 400 km/h converted to m/s). Example:
	/// curSpeed 20 with coefficient 20 gives 20 / 1.2 = 16.7. At or above maxSpeed the result turns
	/// negative.
	/// </summary>
	static float CalcAccelV1(float curSpeed, float maxSpeed, float accelCoef)
	{
		if (curSpeed < maxSpeed)
		{
			if (curSpeed < 100f / 3.6f)
			{
				return accelCoef / (1f + 0.01f * curSpeed  * 1f);
			}
			else if (curSpeed < 200f / 3.6f)
			{
				return accelCoef / (1f + 0.03f * curSpeed * 1f);
			}
			else if (curSpeed < 300 / 3.6)
			{
				return accelCoef / (1f + 0.05f * curSpeed * 1f);
			}
			else if (curSpeed < 400 / 3.6)
			{
				return accelCoef / (1f + 0.06f * curSpeed * 1f);
			}
			else
			{
				return accelCoef / (1f + 0.07f * curSpeed * 1f);
			}
		}
		else
		{
			//大于最大速度开始减速
			return -accelCoef / (1f + 0.07f * curSpeed* 1f);
		}


	}

	/// <summary>
	/// 计算加速度
	/// </summary>
	/// <param name="curSpeed">Current speed.</param>
	/// <param name="maxSpeed">Max speed.</param>
	/// <param name="accelCoef">Accel coef.</param>
	static float CalcAccelV2(float curSpeed, float maxSpeed, float accelCoef)
	{
		//110表达的是比例110法，110%处速度对应加速度为零
		var accelFactor = yyCurveManager.accelCurve.Evaluate(curSpeed * 110f / maxSpeed) * 0.223f;

		// The curve is sampled at 110 when curSpeed equals maxSpeed. Its output is scaled by 0.223
		// and by accelCoef / 50, which is 0.4 at the default coefficient of 20.
		return accelFactor * (accelCoef / 50f);
	}




	/// <summary>
	/// 附加加速度
	/// </summary>
	float CalcAdditionAccel()
	{
		// Adds the curve buff (sampled at 95 when z speed equals maxSpeed), the flat value buffs
		// and +4 during a boost. The sum is floored at 0, and it is zeroed during a wall scrape or
		// when fuel is exactly 0, which ProcessOilConsume produces when it clamps.
		float result = 0f;
		if (yyBuffManager.instance != null)
		{
			//曲线加速度
			if (yyBuffManager.instance.ExistsBuffOfType(EBuffType.BT_AdditionAccel))
			{
				if (yyCurveManager.additionAccelCurve != null)
				{
					result += yyCurveManager.additionAccelCurve.Evaluate(mRigidbody.velocity.z * 95f / maxSpeed);
				}
			}
			
			//数值加速度
			result += yyBuffManager.CalcTotalValueOfTypeSafe(EBuffType.BT_AdditionAccelByVal);
		}

		
		//手势操作
		if (toMaxSpeedState)
		{
			result += 4f;
		}
		
		//处理撞墙没有速度
		if (result < 0f) {
			result = 0f;
		}
		
		//处理侧面碰撞没有速度或者撞墙没有速度， 3）如果此时碰撞到侧面墙面 2s,则速度变为零，加速度为零，侧面烟火2s
		if (bSideCollisioning ||  sideCollsionEffectTimeRemainder > 0f) 
		{
			result = 0f;
		}
		
		//处理没有油的情况，新手示意
		if (oilCurrent == 0f)
		{
			result = 0f;
		}
		
		return result;
	}

	/// <summary>
	/// 计算速度
	/// </summary>
	void CalcVelocity(float stepTime)
	{
		// Both accelerations are computed before any change to the velocity, so they use this
		// step's starting speed.
		curAccel = CalcAccel();
		curAdditionAccel = CalcAdditionAccel();

		//计算碰撞时的速度
		if (collideEffectTimeRemainder > 0f)
		{
			// A collision timer removes only positive base acceleration. Braking and the extra
			// acceleration from buffs still apply.
			if(curAccel > 0)
			{
				curAccel = 0f;
			}
			
			collideEffectTimeRemainder -= stepTime;
		}



		mRigidbody.velocity.z += (curAccel + curAdditionAccel) * stepTime;

		if (toMaxSpeedState)
		{
			if (mRigidbody.velocity.z >= maxSpeedAttr)
			{
				toMaxSpeedState = false;
			}
		}

		if(isJumping)
		{
			mRigidbody.velocity.y -= gravity * stepTime;
		}

		//直线行进
		switch(curTurnDir)
		{
		case ETurnDir.None:
			mRigidbody.velocity.x = 0;
			break;
		case ETurnDir.Right:
			// Lateral speed grows from 5 to 18 with speed relative to maxSpeed (Lerp clamps t),
			// times turnPerformance. Example: z = 32.5 and maxSpeed 65 give 11.5.
			mRigidbody.velocity.x = Mathf.Lerp(5f, 18f, mRigidbody.velocity.z  / maxSpeed ) * turnPerformance ;
			break;
		case ETurnDir.Left:
			mRigidbody.velocity.x = -Mathf.Lerp(5f, 18f, mRigidbody.velocity.z / maxSpeed) * turnPerformance ;
			break;
		}
	}

	/// <summary>
	/// 处理转向
	/// </summary>
	void ProcessTurn()
	{
		// The frame stamps must be updated before CalcTurnDirFromTurnInput reads them in
		// resolution mode 4.
		if (!RaceInputInfo.turnLeftPressed)
		{
			lastUnLeftFrame = Time.frameCount;
		}
		if (!RaceInputInfo.turnRightPressed)
		{
			lastUnRightFrame = Time.frameCount;
		}

		bool allowTurnInput = CalcAllowTurnInput();

		if (allowTurnInput)
		{
			ETurnDir turnDir = CalcTurnDirFromTurnInput();

			switch(turnDir)
			{
			case ETurnDir.Left:
				ProcessTurnWantLeft();
				break;
			case ETurnDir.Right:
				ProcessTurnWantRight();
				break;
			default:
				break;
			}
		}
	}

	void ProcessOilConsume(float stepTime)
	{
		// The lock flag is published even when the method returns early.
		NormalRaceInfo.isLockGas = hasBuffNoOilConsume;

		if (hasBuffNoOilConsume)
		{
			return;
		}

		if(!StartAccel)
		{
			return;
		}

		// Fuel burns only after OnGameStarted. At the default 1.8 per second, a full tank of 30
		// lasts about 16.7 seconds.
		oilCurrent -= oilConsumeSpeed * stepTime;
		if (oilCurrent < 0)
		{
			oilCurrent = 0;
		}
	}

	void FixedUpdate()
	{
		if (!yyDebugConfig.runStepInUpdate)
		{
			RunStep(Time.deltaTime);
		}
	}

	void RunStep(float stepTime)
	{
		// The order matters. Turn input runs before CalcVelocity, so the lateral speed uses the
		// new direction. CalcPosition runs before CheckSideCollision, so the check sees this
		// step's x.
		ProcessOilConsume(stepTime);	

		ProcessJump();
		ProcessTurn();
		CalcVelocity(stepTime);

		CalcPosition(stepTime);

		//碰撞检测
		CheckSideCollision(stepTime);

		ProcessOilWarning();

		// Saves the velocity after all of this step's changes.
		mRigidbody.lastVelocity = mRigidbody.velocity;
		
		//angleX control--------------------------------跳跃机体
		float temp_angleX = 0f;
		if (isJumping)
		{
			// Pitch follows vertical speed. At takeoff (vy = jumpSpeed) the target is -20 degrees,
			// and it reaches +20 while falling at jumpSpeed or faster.
			float normalSpeeU= -Mathf.Clamp(mRigidbody.velocity.y / jumpSpeed, -1f, 1f);
			temp_angleX = normalSpeeU * 20;
		}
		angleX =Mathf.Lerp(angleX, temp_angleX, 20 * stepTime);
		
		
		//angleY control---------------------------------转弯机体
		float temp_angleY = 0f;
		// Yaw follows the distance to the target lane centre. It is full within
		// distanceOfMaxTurnAngle. Example: target x = 5, x = 4, distance -1, giving 0.5 * 20 = 10
		// degrees.
		float currentDistanceToTargetTarcker = mTransform.localPosition.x - targetSubTrackIndex * 5;
		float normalPosU = -Mathf.Clamp(currentDistanceToTargetTarcker/distanceOfMaxTurnAngle, -1f, 1f);
		temp_angleY = normalPosU * maxTurnAngle;
		angleY = Mathf.Lerp(angleY,temp_angleY, turnAngleFollowRate*stepTime) ;

		mTransform.eulerAngles = new Vector3(angleX,angleY, 0);
		CalcWheelRotation(stepTime);
	}

	#region Wheel rotation

	private Transform RightfrontWheel;
	private Transform LeftfrontWheel;
	private Transform BackWheel;

	private float wheelAngleY;
	private float wheelAngleX;
	private bool canturn;
	private float wheelTurnDir;

	/// <summary>
	/// 初始化飞车的 轮子
	/// </summary>
	void InitWheel(Transform prefab){

		RightfrontWheel = prefab.FindChild("Car/RightfrontWheel");
		LeftfrontWheel = prefab.FindChild("Car/LeftfrontWheel");
		BackWheel = prefab.FindChild("Car/BackWheel");
	}

	/// <summary>
	/// 轮子的转动
	/// </summary>
	void CalcWheelRotation(float stepTime){

		float distanceFromAimToTarget = mTransform.localPosition.x - targetSubTrackIndex * 5;
		// Dividing by 0.001 turns the distance into a sign, -1 or +1, unless the car is within
		// 0.001 of the lane centre.
		wheelTurnDir = -Mathf.Clamp(distanceFromAimToTarget/0.001f, -1f, 1f);
		// Steering resets only when the car sits exactly on the centre. The first step away snaps
		// the wheels to ±66 degrees, and later steps ease them toward ±maxTurnAngle.
		if(distanceFromAimToTarget == 0)
		{
			canturn = true;
			wheelAngleY = 0 ;
			wheelTurnDir = 0;
		}else if(canturn == true)
		{
			wheelAngleY = 66 * wheelTurnDir;
			canturn = false;
		}
		// Rolling angle grows by 30 degrees per unit of z speed per second.
		wheelAngleX += mRigidbody.velocity.z*30*stepTime ;

		if(RightfrontWheel != null)
		{
			RightfrontWheel.localEulerAngles = new Vector3(wheelAngleX,wheelAngleY,0);
		}

		if(LeftfrontWheel != null)
		{
			LeftfrontWheel.localEulerAngles = new Vector3(wheelAngleX,wheelAngleY,0);
		}
		
		wheelAngleY = Mathf.Lerp(wheelAngleY,wheelTurnDir*maxTurnAngle, wheelTurnDir*mRigidbody.velocity.x * 0.3f *stepTime) ;

		if(BackWheel != null)
		{
			BackWheel.localEulerAngles = new Vector3(wheelAngleX,0,0);
		}

	}

	#endregion

	/// <summary>
	/// 处理油不足警告
	/// </summary>
	void ProcessOilWarning()
	{
		// A looping warning plays while fuel is below 20% of capacity (6 of 30), above 0, and not
		// locked by a buff. It starts once and stops when the condition ends.
		bool bPlaying = (oilCurrent < oilCapacity*0.2f) && (oilCurrent > 0) && (!hasBuffNoOilConsume);
		if (bPlaying)
		{
			 if (audioOilWarning == null) 
			 {
				audioOilWarning = yyAudioManager.StartLoopVehicleSound(EVehicleSoundType.noOilWarning);
			 }
		}
		else 
		{
			if (audioOilWarning != null)
			{
				yyAudioManager.StopLoop(audioOilWarning);
				audioOilWarning = null;
			}
		}
	}

	private AudioSource audioOilWarning;

	public void OnTriggerEnterOfChildCollider(BoxCollider self, Collider other)
	{
		// Hits on the pick and thrill colliders are ignored here. Only the UserCarColl layer is
		// treated as a car collision.
		if (self.gameObject.layer == LayerConstants.LayerId_UserCarColl)
		{
			OnTriggerEnterOfUserCarColl(self, other);
		}
	}

	void PlayCollEffect()
	{
		if (effectPrefabOfCollide == null)
		{
			return;
		}

		GameObject newObject = GameObject.Instantiate(effectPrefabOfCollide, mTransform.position, mTransform.rotation) as GameObject;
		if (newObject)
		{
			yyAutoDestroy autoDestroy = newObject.AddComponent<yyAutoDestroy>();
			autoDestroy.autoStart = true;
			// The spawned effect removes itself after 1 second.
			autoDestroy.delay = 1f;
		}
	}

	void OnTriggerEnterOfUserCarColl(BoxCollider self, Collider other)
	{
		//撞车前防火圈丢弃
		if (yyBuffManager.instance.ExistsBuffOfType(EBuffType.BT_InBIgBoostState))
		{
			return;
		}

		//撞车前冲击波丢弃
		if (yyBuffManager.instance.ExistsBuffOfType(EBuffType.BT_InShockWaveState))
		{
			return;
		}

		yyPhysics.CollideInfo collideInfo = yyPhysics.CalcCollideInfo(self, other);
		// Hits against objects with no rigidbody or a mass of 0 or less are ignored.
		if (collideInfo.otherRigidbody == null || collideInfo.otherRigidbody.mass <= 0f)
		{
			return;
		}

		switch (collideInfo.collidePosition)
		{
			case yyPhysics.CollidePosition.Front: 
				{
					float newVelocityZ = yyPhysics.CalcCollideVelocityZ(collideInfo.selfRigidbody, collideInfo.otherRigidbody, 0.5f* bouncinessAddUI);
					// Flooring at 0 means a hit can stop the car but never push it backwards.
					collideInfo.selfRigidbody.velocity.z = Mathf.Max(newVelocityZ, 0f);
					
					// A front hit cancels the boost and, if the car is rising, stops the climb.
					if(toMaxSpeedState)
					{
						toMaxSpeedState = false;
					}

					if(isJumping && mRigidbody.velocity.y > 0)
					{
						mRigidbody.velocity.y = 0;
					}
					//播放被撞动画
					PlayAnimationEffect("CollsionShake");

				   //撞击特效
					PlayCollEffect();
					
					yyAudioManager.PlayVehicleSound(EVehicleSoundType.frontCollision);
				}
				break;
			case yyPhysics.CollidePosition.Bottom:
				// The sound plays only when the car comes down onto the other object.
				if(mRigidbody.velocity.y < 0)
				{
					//声音，音效类似正面撞击
					yyAudioManager.PlayVehicleSound(EVehicleSoundType.frontCollision);
				}
				break;
			case yyPhysics.CollidePosition.Back: 
				{
					float newVelocityZ = yyPhysics.CalcCollideVelocityZ(collideInfo.selfRigidbody, collideInfo.otherRigidbody, 0.5f * bouncinessAddUI);
					collideInfo.selfRigidbody.velocity.z = Mathf.Max(newVelocityZ, 0f);
				   //声音
					yyAudioManager.PlayVehicleSound(EVehicleSoundType.frontCollision);
				}
				break;
			case yyPhysics.CollidePosition.Left:
				yyAudioManager.PlayVehicleSound(EVehicleSoundType.sidecollision);
				break;
			case yyPhysics.CollidePosition.Right:
				yyAudioManager.PlayVehicleSound(EVehicleSoundType.sidecollision);
				break;
		}
	}

	/// <summary>
	/// 计算百分比加成系数
	/// </summary>
	/// <returns>The percent buff factor.</returns>
	/// <param name="typeToCalc">Type toAttr.</param>
	static float CalcPercentBuffFactor(EBuffType typeToCalc)
	{
		// Turns a summed percentage into a multiplier. Example: buffs totalling 20 give 1.2, and
		// -30 gives 0.7.
		return 1f + yyBuffManager.CalcTotalValueOfTypeSafe(typeToCalc) * 0.01f;
	}

	/// <summary>
	/// Recomputes all six working attributes from their bases. RefreshAttrOnBuffChange redoes only
	/// the one that matches the buff.
	/// </summary>
	private void CalcBuffAttrs()
	{
		//计算当前属性
		//最大速度
		maxSpeed = maxSpeedAttr * CalcPercentBuffFactor(EBuffType.BT_MaxSpeedPercent);
		//加速度
		accelCoef = accelCoefAttr * CalcPercentBuffFactor(EBuffType.BT_AccelPercent);
		//质量
		mass = massAttr * CalcPercentBuffFactor(EBuffType.BT_MassPercent);
		//转向
		turnPerformance = turnPerformanceAttr * CalcPercentBuffFactor(EBuffType.BT_TurnPerformancePercent);
		//稳定性
		stability = stabilityAttr * CalcPercentBuffFactor(EBuffType.BT_StabilityPercent);
		//耗油速度
		oilConsumeSpeed = oilConsumeSpeedAttr * CalcPercentBuffFactor(EBuffType.BT_OilConsumePercent);
	}


	private void RefreshAttrOnBuffChange(yyBuffItem item)
	{
		switch (item.buffType)
		{
			case EBuffType.BT_MaxSpeedPercent:
				//最大速度
				maxSpeed = maxSpeedAttr * CalcPercentBuffFactor(EBuffType.BT_MaxSpeedPercent);
				break;
			case EBuffType.BT_AccelPercent:
				//加速度
				accelCoef = accelCoefAttr * CalcPercentBuffFactor(EBuffType.BT_AccelPercent);
				break;
			case EBuffType.BT_MassPercent:
				//质量
				mass = massAttr * CalcPercentBuffFactor(EBuffType.BT_MassPercent);
				break;
			case EBuffType.BT_TurnPerformancePercent:
				//转向
				turnPerformance = turnPerformanceAttr * CalcPercentBuffFactor(EBuffType.BT_TurnPerformancePercent);
				break;
			case EBuffType.BT_StabilityPercent:
				//稳定性
				stability = stabilityAttr * CalcPercentBuffFactor(EBuffType.BT_StabilityPercent);
				break;
			case EBuffType.BT_OilConsumePercent:
				 //耗油速度
				oilConsumeSpeed = oilConsumeSpeedAttr * CalcPercentBuffFactor(EBuffType.BT_OilConsumePercent);
				break;
		}
	}

	/// <summary>
	/// Raises the add buff event.
	/// </summary>
	/// <param name="item">Item.</param>
	void OnAddBuff(yyBuffItem item)
	{
		//重新计算相应属性值
		RefreshAttrOnBuffChange(item);
		
		switch (item.buffType)
		{
			case EBuffType.BT_NoCollide:
				hasBuffNoCollide = true;
				// The car's collider is switched off while the buff lasts, so it stops receiving
				// hits.
				if (mUserCarColl != null)
				{
					mUserCarColl.enabled = false;
				}
				break;
			case EBuffType.BT_NoOilConsume:
				hasBuffNoOilConsume = true;
				break;
			case EBuffType.BT_SpeedPrecent:
				if (mRigidbody != null)
				{
					// A one-off change to the current speed: a value of 10 multiplies z speed by
					// 1.1. Removing the buff does not undo it.
					mRigidbody.velocity.z *= 1f + item.value * 0.01f;
				}
				break;
		}
	}
	
	/// <summary>
	/// 更新界面显示信息
	/// </summary>
	void UpdateDisplayInfo()
	{
		// Reported in km/h. Score adds the rounded distance covered each frame, so at 40 m/s and
		// 60 frames per second, 0.67 rounds to 1 per frame.
		NormalRaceInfo.currentSpeed = Mathf.RoundToInt(Velocity.z  * 3.6f);
		
		if (gameStarted)
		{
			 //分数
			NormalRaceInfo.AddScore(ScoreType.Normal, Mathf.RoundToInt(Velocity.z * Time.deltaTime), Vector3.zero);
		}
		
		//剩余油量
		NormalRaceInfo.currentGas = oilCurrent / oilCapacity;
		
		//是否达到最高速度
		NormalRaceInfo.isMaxSpeed = Velocity.z >= maxSpeedAttr - 0.05f;
	}

	void OnRemoveBuff(yyBuffItem item)
	{
		//重新计算相应属性值
		RefreshAttrOnBuffChange(item);
		
		switch (item.buffType)
		{
			case EBuffType.BT_NoCollide:
				if (yyBuffManager.instance != null)
				{
					// Asks the manager again instead of clearing the flag, so another buff of the
					// same type keeps the effect going.
					hasBuffNoCollide = yyBuffManager.instance.ExistsBuffOfType(EBuffType.BT_NoCollide);
				}
				
				if (!hasBuffNoCollide && mUserCarColl !=null)
				{
					mUserCarColl.enabled = true;
				}
				break;
			case EBuffType.BT_NoOilConsume:
				if (yyBuffManager.instance != null)
				{
					hasBuffNoOilConsume = yyBuffManager.instance.ExistsBuffOfType(EBuffType.BT_NoOilConsume);
				}

				break;
		}
	}

	// ==========================================================
	void OnGUI_1()
	{
		GUILayout.Label(string.Format("speed: {0} km/h", mRigidbody.velocity.z * 3.6f));
		GUILayout.Label(string.Format("Accel: {0} m/(s*s)", curAccel));
		GUILayout.Label(string.Format("oil: {0}", oilCurrent));
		
		string buffStateString = string.Empty;
		if (hasBuffNoCollide)
		{
			buffStateString += "NoCollide ";
		}
		if (hasBuffNoOilConsume)
		{
			buffStateString += "NoOilConsume";
		}
		GUILayout.Label(string.Format("state: {0}", buffStateString));
	}

	public void ProcessArriveGasStation()
	{
		// No refuel while fuel use is locked. Otherwise it adds 15% of capacity (4.5 of 30),
		// capped at the capacity.
		if (yyBuffManager.instance.ExistsBuffOfType(EBuffType.BT_NoOilConsume))
		{
			return;
		}

		oilCurrent += oilCapacity * 0.15f;
		if (oilCurrent > oilCapacity)
		{
			oilCurrent = oilCapacity;
		}
	}

	public void ProcessAddOilByRate(float rate = 0.4f)
	{
		float oilNum = oilCapacity * rate;
		ProcessAddOilByNum(oilNum);
	}

	public void ProcessAddOilByNum(float oilNum)
	{
		// Capped at the capacity. The fuel display updates at once instead of waiting for the next
		// Update.
		oilCurrent += oilNum;
		if (oilCurrent > oilCapacity)
		{
			oilCurrent = oilCapacity;
		}

		NormalRaceInfo.currentGas = oilCurrent / oilCapacity;
	}

	//水晶球的道具使用
	private void InitPowerUp()
	{
		// When IsEnoughAndSub reports true for ProtectCard, collisions use a restitution of 0.4
		// instead of 0.5.
		if (RacerPlayerInfo.IsEnoughAndSub (UserPowerUp.ProtectCard)) {
			bouncinessAddUI = 0.8f;
		}
	
	}


	#region 飞车的表演

	void LoadThrillConfig()
	{
		// Reads the Thrill section of the ini file, falling back to the same defaults as the
		// fields.
		minThrillTime = yyConfigs.configIni.GetFloat("Thrill", "minTime", 0.06f);
		maxThrillTime = yyConfigs.configIni.GetFloat("Thrill", "maxTime", 0.12f);
		minThrillTimeSpeed = yyConfigs.configIni.GetFloat("Thrill", "minTimeSpeed", 150);
		maxThrillTimeSpeed = yyConfigs.configIni.GetFloat("Thrill", "maxTimeSpeed", 50);
	}
	
	/// <summary>
	/// 更新表演范围
	/// </summary>
	void UpdateThrillSize()
	{
		if (thrillCollider == null)
		{
			return;
		}
		
		// Example: at 100 the factor is 0.5, the time is 0.09 and the length is 9. The box grows
		// by 9.2 and its centre moves forward by 4.5, so it reaches ahead of the car. Below 50 the
		// time is 0.12, and above 150 it is 0.06.
		float factor = (Velocity.z - maxThrillTimeSpeed) / (minThrillTimeSpeed - maxThrillTimeSpeed);
		float thrillTimeFactor = maxThrillTime + (Mathf.Clamp01(factor)) * (minThrillTime - maxThrillTime);
		float thrillLen = Velocity.z * thrillTimeFactor;
		
		thrillSize.z = collSize.z + thrillLen + 0.2f;
		thrillCenter.z = collCenter.z + thrillLen * 0.5f;

		thrillCollider.size = thrillSize;
		thrillCollider.center = thrillCenter; 
	}

	/// <summary>
	/// thrillCenter and thrillSize start from the thrill box's own bounds. Only their z values are
	/// rewritten, based on collCenter and collSize.
	/// </summary>
	private BoxCollider thrillCollider;
	private Vector3 collCenter;
	private Vector3 collSize;
	private Vector3 thrillCenter;
	private Vector3 thrillSize;
	#endregion
}
