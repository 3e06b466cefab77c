/*
 * Runs one NPC traffic car that drives forward in five sub-tracks 5 units apart, with lane centre
 * x = index * 5 and the index kept in -2..2. Each physics step, RunStep (called from Update or
 * FixedUpdate depending on a debug flag) eases z speed toward maxSpeed, slides sideways to the
 * target lane, counts player jump-overs and tilts the car's yaw. Update also tracks near misses,
 * destroys the car when a buff range reaches it, despawns it outside a z window and builds its
 * model once it comes closer than z 300. Trigger callbacks handle bullets, other NPC cars and the
 * player's body. Any destruction sets destroying, which stops movement and further destroy checks,
 * and removes the object 1.9 s later.
 */
using UnityEngine;

[RequireComponent(typeof(yyRigidbody))]
public class yyNPCVehicle : MonoBehaviour {

	public GameObject sparkLPrefab; // spark spang prefab
	public GameObject sparkRPrefab; // spark spang prefab

	GameObject sparkLInst;
	GameObject sparkRInst;
	
	protected yyRigidbody mRigidbody;
	protected Transform mTransform; // 缓存transform 不用每次都去访问transform
	protected BoxCollider mCollider; // 碰撞盒 计算碰撞相关

	/// <summary>
	/// None means the car holds its lane; Left or Right means it is sliding toward
	/// targetSubTrackIndex, and CalcPosition resets it to None once the lane centre is reached.
	/// </summary>
	private ETurnDir curTurnDir = ETurnDir.None;
	/// <summary>
	/// Target lane index; lane centre x is index * 5, and ProcessTurnWantLeft/Right clamp it to
	/// -2..2.
	/// </summary>
	protected int targetSubTrackIndex = 0;
	
	/// <summary>
	/// Once true, RunStep, SpecialState and the thrill update do nothing more for this car.
	/// </summary>
	protected bool destroying = false; // 是否已被碰撞
	private bool inExplosionState = false;
	private bool inSpecialState = false;

	protected yyPlayerVehicle player;

	/// <summary>
	/// Guards AllocNpcPrefab so the model is built only once.
	/// </summary>
	private bool prefabAlloced = false;
	private GameObject npcPrefabInit;
	protected Transform mMeshWithAnimTrans = null;

	/// <summary>
	/// Read from the singleton when the component is constructed.
	/// </summary>
	yyRandomInstantiate npcPrefabs = yyRandomInstantiate.instance;

	/// <summary>
	/// If left null, AllocNpcPrefab picks one at random; its name is matched against
	/// npcPrefabs.items to look up mass and score.
	/// </summary>
	public GameObject npcPrefab;

	protected enum DestroyType 
	{
		None,
		NormalDestroy,
		BigBoostDestroy,
		ShockWaveDestroy,
		CoinNpcDestroy,
		GunDestroy,
	}
	/// <summary>
	/// Scratch values that InSpecialState overwrites on every buff check.
	/// </summary>
	DestroyType destroyType = DestroyType.None;
	float sqrDis = 0;
	Vector3 posDiff = default(Vector3);
	/// <summary>
	/// Jump-over tracking: isTop is set when the NPC is within 3 units of the jumping player's z in
	/// the same lane, and isJump latches once the jump has been counted.
	/// </summary>
	bool isTop = false;
	bool isJump = false;

	float curAccel = 0.0f;

	public float mass = 1.0f; // 质量
	public float maxSpeed = 20; // 最大移动速度
	/// <summary>
	/// Squared, so the radius is 10 units.
	/// </summary>
	float sqrDisOfBigBoost = 100; // 加速时炸碎的npc距离平方
	/// <summary>
	/// Squared, so the radius is 100 units.
	/// </summary>
	float sqrDisOfExplosion = 10000;
	float sqrDisofShockWave = 15 * 15;// 冲击波炸碎的npc距离平方
	protected float turnPerformance = 0.8f; // 转弯性能 0.8

	/// <summary>
	/// Yaw in degrees; angleY eases toward destAngleY each step.
	/// </summary>
	protected float destAngleY = 0;
	protected float angleY = 0;

	// 被消灭后获得的分数
	long score = 0;

	/// <summary>
	/// Reused buffers so CalcPosition does not allocate a new vector each step.
	/// </summary>
	Vector3 oldPos = new Vector3();
	Vector3 newPos = new Vector3();

	/// <summary>
	/// Near-miss flow: None becomes Entered when the player's thrill zone is entered, and Entered
	/// becomes Thrilled when it is left. Collided is set on contact with the player's body; since
	/// nothing promotes Collided, a car that touched the player cannot count as a near miss.
	/// </summary>
	enum ThrillState
	{
		None,
		Entered,
		Thrilled,
		Collided,
	}
	ThrillState thrillState = ThrillState.None;
	float thrillEnterTime;

	/// <summary>
	/// Latched so yyThrillHandler.AddThrill runs at most once per car.
	/// </summary>
	bool thrilled = false;
	/// <summary>
	/// Changed to Shock or Shoot before destruction; CalcScoreForUI reads it when the car is
	/// scored.
	/// </summary>
	ScoreType scoreType = ScoreType.DestroyNpc; 

	void Awake()
	{
		// Cached once; NpcDestroy and InSpecialState return early when it is null.
		player = yyPlayerVehicle.instance;
	}
	
	protected virtual void Start () {
		
		mTransform = transform;
		mRigidbody = GetComponent<yyRigidbody>();
		
		// Starting at full speed makes CalcAccel zero until a collision slows the car.
		mRigidbody.velocity = new Vector3(0, 0, maxSpeed);
		// May be null; PlayAnimationEffect and InitBulletExplosion check before using it.
		mMeshWithAnimTrans = mTransform.Find ("Mesh/MeshWithAnim");
		mRigidbody.mass = mass;

		// Lane from the spawn position, for example x = 9.6 gives 1.92, which rounds to lane 2.
		targetSubTrackIndex = Mathf.RoundToInt (mTransform.position.x / 5.0f);
	}

	/// <summary>
	/// Returns the BoxCollider on the model's "NpcCarColl" child, or null when there is no model or
	/// no such child; a null result leaves mCollider null, and the destroy code then skips
	/// disabling it.
	/// </summary>
	BoxCollider FindNpcCarColl()
	{
		Transform trCollider = null;
		if (npcPrefabInit != null) {
			trCollider = npcPrefabInit.transform.FindChild ("NpcCarColl");
		}

		if (trCollider == null) {
			return null;		
		}

		return trCollider.GetComponent<BoxCollider> ();
	}

	public GameObject explosionPrefab;
	GameObject explosionInit;
	/// <summary>
	/// Picks a random prefab if none is set and instantiates it under the animated mesh; if that
	/// fails, the car object is destroyed. The FakeShadow child is then moved two levels above the
	/// model and given a yyVechileShadow.
	/// </summary>
	void AllocNpcPrefab()
	{
			if(npcPrefab == null)
			{
				npcPrefab = npcPrefabs.AllocNPC ();
			}
		
			npcPrefabInit = yyTools.Instantiate(npcPrefab, mMeshWithAnimTrans);
			if (npcPrefabInit == null) {
				RaceDebug.Log ("NPCVehiclePrefab is null");
				Object.Destroy (gameObject);
				return;
			}

			// There is no break, so the last entry whose name is found inside the prefab name sets
			// the mass.
			for(int i = 0; i < npcPrefabs.items.Length; i++)
			{
			 	if(npcPrefab.name.Contains(npcPrefabs.items[i].name))
			 	{ 
					mass = npcPrefabs.items[i].mass;
			 	}
			}
		
		Transform trMesh = npcPrefabInit.transform;
		Transform trFakeShadow = trMesh.FindChild ("FakeShadow");

		if (trFakeShadow != null) {
			Transform trShadowParent = trMesh.parent.parent;
			trFakeShadow.parent = trShadowParent;

			GameObject goFakeShadow = trFakeShadow.gameObject;
			if (goFakeShadow.GetComponent<yyVechileShadow>() == null) {
				goFakeShadow.AddComponent<yyVechileShadow> ();
			}
		}
	}
	
	protected virtual void Update () {

		// Exactly one of Update and FixedUpdate runs RunStep, chosen by this flag.
		if (yyDebugConfig.runStepInUpdate) {
			RunStep (Time.deltaTime);
		}
		ProcessThrillOnUpdate ();

		SpecialState ();

		// Local z outside -50..900 removes the car without scoring it.
		float posZ = mTransform.localPosition.z;
		if (posZ > 900.0f || posZ < -50.0f) {
			NGUITools.Destroy(this.gameObject);
			return;
		}

		// Lazy model creation; the mass is pushed to the rigidbody afterwards because
		// AllocNpcPrefab may have replaced it from the item table.
		if (!prefabAlloced && posZ < 300.0f) {
			AllocNpcPrefab();
			mCollider = FindNpcCarColl();
			prefabAlloced = true;
			mRigidbody.mass = mass;
		}		
	}

	/// <summary>
	/// Runs every frame while a buff is active. The checks are independent, so one frame can run up
	/// to three destroy tests; destroying stops the later ones and repeats on later frames.
	/// </summary>
	void SpecialState()
	{
		if(destroying)
			return;

		if(yyBuffManager.instance.ExistsBuffOfType(EBuffType.BT_InBIgBoostState))
		{
			InSpecialState(EBuffType.BT_InBIgBoostState);
		}

		if(yyBuffManager.instance.ExistsBuffOfType(EBuffType.BT_InShockWaveState))
		{
			InSpecialState(EBuffType.BT_InShockWaveState);
		}

		if(yyBuffManager.instance.ExistsBuffOfType(EBuffType.BT_InExplosionState))
		{
			InSpecialState(EBuffType.BT_InExplosionState);
		}
	}

	/// <summary>
	/// Sets the radius and destroy style for one buff, then destroys the car if the squared
	/// distance to the player is within range. Example: under big boost (sqrDis 100), a player 8
	/// units away gives 64, so the car is destroyed; at 11 units it gives 121, so the method
	/// returns.
	/// </summary>
	void InSpecialState(EBuffType buffType)
	{
		switch (buffType) 
		{
		case EBuffType.BT_InBIgBoostState:
		{
			sqrDis = sqrDisOfBigBoost;
			destroyType = DestroyType.BigBoostDestroy;

			break;
		}
		case EBuffType.BT_InShockWaveState:
		{
			sqrDis = sqrDisofShockWave;
			destroyType = DestroyType.ShockWaveDestroy;

			// Set before the range test, so this car keeps the Shock score type even when it is
			// out of range.
			scoreType = ScoreType.Shock;

			break;
		}
		case EBuffType.BT_InExplosionState:
		{
			sqrDis = sqrDisOfExplosion;
			// The explosion buff reuses the big-boost destroy animations, but only big boost
			// spawns the explosion effect below.
			destroyType = DestroyType.BigBoostDestroy;
			break;
		}
		default:
		{
			sqrDis = 0;
			break;
		}

		}

		if (player == null || destroying)
			return;

		posDiff = mTransform.position - player.mTransform.position;
		if(posDiff.sqrMagnitude > sqrDis)
			return;//超过360度最大爆炸距离

		if (buffType == EBuffType.BT_InBIgBoostState && !yyDebugConfig.boostNoExplosion) {
			InitBulletExplosion ();
			explosionInit.SetActive (true);
		}

		NpcDestroy (destroyType);
	}

	/// <summary>
	/// Picks the fall side from x relative to the player: a car left of the player falls left. On
	/// equal x, Random.Range(0, 2) returns 0 or 1 for a coin flip.
	/// </summary>
	protected virtual void NpcDestroy(DestroyType destroyType)	{
			if(player == null)
				return;

			if(mTransform.position.x < player.mTransform.position.x)
			{
				StartDestroyLeft(destroyType);
			}
			else if(mTransform.position.x > player.mTransform.position.x)
			{
				StartDestroyRight(destroyType);
			}
			else
			{
				int random = Random.Range(0, 2);
				if(random == 0)
				{
					StartDestroyLeft(destroyType);
				}
				else
				{
					StartDestroyRight(destroyType);
				}
			}
	}

	/// <summary>
	/// The speed gap itself is used as acceleration, so the gap shrinks exponentially. Example: vz
	/// 10, maxSpeed 20, step 0.02 gives +0.2, so vz becomes 10.2.
	/// </summary>
	float CalcAccel()
	{
		return maxSpeed - mRigidbody.velocity.z;
	}

	protected virtual void FixedUpdate()
	{
		if(!yyDebugConfig.runStepInUpdate) {
			RunStep (Time.deltaTime);
		}
	}

	/// <summary>
	/// Velocity is updated before position so the move uses the new speed. lastVelocity is taken
	/// after the move; yyPhysics reads it for collisions, and a zero lastVelocity.x tells the
	/// side-hit code that the car is not turning.
	/// </summary>
	protected virtual void RunStep(float stepTime)
	{
		if (destroying)
			return;
		
		CalcVelocity(stepTime);
		CalcPosition (stepTime);
		CalcNumOfJump ();

		mRigidbody.lastVelocity = mRigidbody.velocity;
		
		CalcRotation(stepTime);
	}

	/// <summary>
	/// Counts one jump-over when, with the player jumping and in the same lane, the car was within
	/// ±3 z of the player and then drops more than 6 units behind. The player must still be jumping
	/// at that moment.
	/// </summary>
	private void CalcNumOfJump()
	{
		if(isJump)
			return;	
		if(!player.isJumping)
			return;
		if(Mathf.RoundToInt(mTransform.position.x/5) != Mathf.RoundToInt(player.mTransform.position.x/5))
			return;

		if(mTransform.position.z > player.mTransform.position.z -3)
		{
			if(mTransform.position.z < player.mTransform.position.z +3)
			{
				isTop = true;
			}
		}
		if(mTransform.position.z < player.mTransform.position.z - 6)
		{
			if(isTop && !destroying)
			{
				NormalRaceInfo.JumpNpc ();
				isJump = true;
			}
		}
	}

	/// <summary>
	/// Integrates the position, then clamps any overshoot past the lane centre and ends the turn.
	/// Example: target lane 1 (x 5), x 4.8, vx 14.4, step 0.02 gives 5.088, so x is clamped to 5
	/// and curTurnDir becomes None.
	/// </summary>
	protected virtual void CalcPosition (float stepTime)
	{
		oldPos = mTransform.localPosition;
		newPos.z = oldPos.z + mRigidbody.velocity.z * stepTime;
		newPos.y = oldPos.y + mRigidbody.velocity.y * stepTime;
		newPos.x = oldPos.x + mRigidbody.velocity.x * stepTime;
		
		switch (curTurnDir) {
		case ETurnDir.Right :
			if(newPos.x > targetSubTrackIndex * 5.0f) {
				newPos.x = targetSubTrackIndex * 5.0f;
				curTurnDir = ETurnDir.None;
			}
			break;
		case ETurnDir.Left :
			if(newPos.x < targetSubTrackIndex * 5.0f) {
				newPos.x = targetSubTrackIndex * 5.0f;
				curTurnDir = ETurnDir.None;
			}
			break;
		}	
		mTransform.localPosition = newPos;
	}

	/// <summary>
	/// Lateral speed grows with forward speed, from 5 to 18 and then scaled by turnPerformance.
	/// Example: vz 10 with maxSpeed 20 gives t 0.5, so 11.5 * 0.8 = 9.2. Mathf.Lerp clamps t to
	/// 0..1.
	/// </summary>
	protected virtual void CalcVelocity (float stepTime)
	{
		curAccel = CalcAccel ();
		mRigidbody.velocity.z += curAccel * stepTime;
		
		switch (curTurnDir) {
		case ETurnDir.None:
			mRigidbody.velocity.x = 0.0f;
			break;
		case ETurnDir.Right:
			mRigidbody.velocity.x = Mathf.Lerp (5.0f, 18.0f, (mRigidbody.velocity.z / maxSpeed)) * turnPerformance;
			break;
		case ETurnDir.Left:
			mRigidbody.velocity.x = -Mathf.Lerp (5.0f, 18.0f, (mRigidbody.velocity.z / maxSpeed)) * turnPerformance;
			break;
		}
	}

	/// <summary>
	/// Yaw follows the offset from the lane centre, clamped to ±1 unit and so to ±20 degrees, with
	/// the sign pointing the nose toward the target. Example: dx -3 is clamped to -1, giving +20
	/// degrees, eased at 6 * stepTime per step. The x and z rotations are reset to 0.
	/// </summary>
	void CalcRotation (float stepTime)
	{
		float dx = mTransform.localPosition.x - targetSubTrackIndex * 5.0f;
		float angle = -Mathf.Clamp (dx / 1.0f, -1.0f, 1.0f);
		destAngleY = angle * 20.0f;
		angleY = Mathf.Lerp (angleY, destAngleY, 6 * stepTime);

		mTransform.eulerAngles = new Vector3 (0, angleY, 0);
	}

	// 避免了用户车速太慢 已经转到最左边了 却还不消失的情况
	protected virtual void ProcessTurnWantLeft(bool bCanDestroy)
	{
		// From None or Right, the target becomes one lane left of the nearest lane. When already
		// turning left and within 1 unit of the target, the target moves one more lane left.
		// Example: x -9.5 with target -2 (x -10) gives -9.5 < -9, so the target becomes -3, is
		// clamped to -2, and the car is destroyed if bCanDestroy is set.
		float curX = mTransform.localPosition.x;
		
		switch(curTurnDir)
		{
			
		case ETurnDir.None:
			curTurnDir = ETurnDir.Left;
			targetSubTrackIndex = Mathf.RoundToInt(curX / 5.0f) - 1;
			break;
		case ETurnDir.Right:
			curTurnDir = ETurnDir.Left;
			targetSubTrackIndex = Mathf.RoundToInt(curX / 5.0f) - 1;
			break;
		case ETurnDir.Left:
			float x = targetSubTrackIndex * 5.0f;
			if(curX < x + 1.0f)
			{
				targetSubTrackIndex -=1;
			}
			break;
		}
		
		if (targetSubTrackIndex < -2) 
		{
			targetSubTrackIndex = -2;
			
			if(bCanDestroy)
			{
				StartDestroyLeft(DestroyType.NormalDestroy);
			}
		}
	}

	/// <summary>
	/// The score comes from the last matching item entry, and names containing "jingche" are fixed
	/// at 550. Nothing is scored while npcPrefab is null.
	/// </summary>
	void CalcScoreForUI()
	{
		if(npcPrefab == null)
			return;
		for(int i = 0; i < npcPrefabs.items.Length; i++)
		{
		 	if(npcPrefab.name.Contains(npcPrefabs.items[i].name))
		 	{ 
				score = npcPrefabs.items[i].score;
		 	}
		}

		if(npcPrefab.name.Contains("jingche"))
		{
			score = 550;
		}
		NormalRaceInfo.AddScore(scoreType, score, mTransform.position);
	}

	/// <summary>
	/// Scores first, then sets destroying and schedules removal after 1.9 s so the fall animation
	/// can play. Each key is a substring: PlayAnimationEffect picks randomly among all clips
	/// containing it, so "DestroyLeft_" also matches any "DestroyLeft_02" clip.
	/// </summary>
	protected void StartDestroyLeft(DestroyType type)
	{
		CalcScoreForUI ();

		destroying = true;
		Object.Destroy (this.gameObject,1.9f);

		switch (type)
		{
			case DestroyType.NormalDestroy:
			{
				PlayAnimationEffect ("DestroyLeft0");
				break;
			}
			case DestroyType.BigBoostDestroy:
			{
				PlayAnimationEffect ("DestroyLeft_");
				break;
			}
			case DestroyType.ShockWaveDestroy:
			{
				PlayAnimationEffect ("DestroyWLeft");
				break;
			}
			case DestroyType.CoinNpcDestroy:
			{
				PlayAnimationEffect ("DestroyLeft_02");
				break;
			}
			case DestroyType.GunDestroy:
			{
				PlayAnimationEffect ("DestroyGunLeft");
				break;
			}
		}

		// Disabling the collider stops further trigger events with the falling car.
		if (mCollider != null) {
			mCollider.enabled = false;
		}
		StopSparks ();
		// 爆炸声音

		yyAudioManager.PlayVehicleSound(EVehicleSoundType.explosion, 1.0f);
		
	}

	/// <summary>
	/// Mirror of StartDestroyLeft. "DestroyRight" is a substring of every other right-side key
	/// here, so clips meant for those keys are also candidates for a normal destroy.
	/// </summary>
	protected void StartDestroyRight(DestroyType type)
	{
		CalcScoreForUI ();

		destroying = true;
		Object.Destroy (this.gameObject,1.9f);

		switch (type)
		{
			case DestroyType.NormalDestroy:
			{
				PlayAnimationEffect ("DestroyRight");
				break;
			}
			case DestroyType.BigBoostDestroy:
			{
				PlayAnimationEffect ("DestroyRight_");
				break;
			}
			case DestroyType.ShockWaveDestroy:
			{
				PlayAnimationEffect ("DestroyWRight");
				break;
			}
			case DestroyType.CoinNpcDestroy:
			{
				PlayAnimationEffect ("DestroyRight_02");
				break;
			}
			case DestroyType.GunDestroy:
			{
				PlayAnimationEffect ("DestroyGunRight");
				break;
			}
		}
		if (mCollider != null) {
			mCollider.enabled = false;
		}

		StopSparks ();
		// 爆炸声音
		yyAudioManager.PlayVehicleSound(EVehicleSoundType.explosion, 1.0f);
	}

	protected virtual void ProcessTurnWantRight(bool bCanDestroy)
	{
		// Mirror of ProcessTurnWantLeft: the car moves right, extends the turn within 1 unit of
		// the target, and clamps at lane 2, where it is destroyed if allowed.
		float curX = mTransform.localPosition.x;
		
		switch(curTurnDir)
		{
		case ETurnDir.None:
			curTurnDir = ETurnDir.Right;
			targetSubTrackIndex = Mathf.RoundToInt(curX / 5.0f) + 1;
			break;	
		case ETurnDir.Left:
			curTurnDir = ETurnDir.Right;
			targetSubTrackIndex = Mathf.RoundToInt(curX / 5.0f) + 1;
			break;
		case ETurnDir.Right:
			float x = targetSubTrackIndex * 5.0f;
			if(curX > x - 1.0f)
			{
				targetSubTrackIndex +=1;
			}
			break;
		}
		
		if (targetSubTrackIndex > 2) 
		{
			targetSubTrackIndex = 2;
			
			if(bCanDestroy)
			{
				StartDestroyRight(DestroyType.NormalDestroy);
			}
		}
	}

	void OnTriggerEnter(Collider other){
		// Unity still sends trigger messages to disabled behaviours, so each handler checks
		// enabled.
		if (!enabled) {
			return;
		}

		// The thrill state is updated before collision handling, which may destroy the car.
		ProcessThrillOnTriggerEnter (other);
		ProcessCollideOnTriggerEnter (other);
	}

	void OnTriggerStay(Collider other){
		if (!enabled) {
			return;
		}
		
		int otherLayer = other.gameObject.layer;
		if (otherLayer != LayerConstants.LayerId_NpcCar && otherLayer != LayerConstants.LayerId_UserCarColl) {
			return;
		}

		// 处理npcvehicle之间z轴方向的碰撞（侧碰的话在ontriggerenter处理）
		Transform otherTransform = other.transform;
		// Pushes this car away from an overlapping car or the player along z at 10 units per
		// second, about 0.17 units per frame at 60 fps; equal z gives no push.
		float selfZ = mTransform.position.z;
		float othrZ = otherTransform.position.z;
		float diff = 0.0f;
		
		if (selfZ > othrZ) {
			diff = 10.0f;
		} else if (selfZ < othrZ) {
			diff = -10.0f;
		}
		
		mTransform.localPosition += new Vector3(0.0f, 0.0f, diff * Time.deltaTime);
	}

	void OnTriggerExit(Collider other){
		if (!enabled) {
			return;
		}

		ProcessThrillOnTriggerExit (other);
		ProcessCollideOnTriggerExit (other);
	}

	private void ProcessThrillOnTriggerEnter(Collider other)
	{
		int otherLayer = other.gameObject.layer;

		// Only a fresh car (None) starts the near-miss clock; re-entering the zone does not reset
		// it.
		if (otherLayer == LayerConstants.LayerId_UserCarThrill) {
			if (thrillState == ThrillState.None) {
				thrillState = ThrillState.Entered;
				thrillEnterTime = Time.time;
			}
		}
		if(otherLayer == LayerConstants.LayerId_UserCarColl){
			thrillState = ThrillState.Collided;
		}
	}

	void ProcessThrillOnUpdate()
	{
		// Awards the near miss once the car is Thrilled and behind the player within 1 s of
		// entering the zone. Example: entered at t 10.0 and passed at 10.7, so it counts; passed
		// at 11.2, so it never counts.
		if (!thrilled && !destroying) {
			if (thrillState == ThrillState.Thrilled) {
				if (mTransform.position.z < yyPlayerVehicle.instance.mTransform.position.z && 
				    Time.time - thrillEnterTime < 1.0f) {
					thrilled = true;
					yyThrillHandler.AddThrill (this);
				}
			}
		}
	}
	
	private void ProcessThrillOnTriggerExit(Collider other)
	{
		int otherLayer = other.gameObject.layer;
		
		if (otherLayer == LayerConstants.LayerId_UserCarThrill) {
			// Leaving the thrill zone without touching the player's body completes the near miss.
			if (thrillState == ThrillState.Entered) {
				thrillState = ThrillState.Thrilled;
			}
		}
	}

	void StopSparks()
	{
		// Unity's object bool check is false for null or destroyed instances.
		if (sparkLInst && sparkLInst.activeSelf) {
			sparkLInst.SetActive(false);
		}
		if (sparkRInst && sparkRInst.activeSelf) {
			sparkRInst.SetActive(false);
		}
	}
	
	private void ProcessCollideOnTriggerExit(Collider other)
	{
		int otherLayer = other.gameObject.layer;
		if (otherLayer == LayerConstants.LayerId_UserCarColl) {
			StopSparks();
		}
	}

	void StartSparkLeft(Vector3 pos)
	{
	}
	
	void StartSparkRight(Vector3 pos)
	{
	}

	/// <summary>
	/// Creates a new inactive effect under the mesh on each call; explosionInit refers to the
	/// newest one, and callers activate it.
	/// </summary>
	void InitBulletExplosion()
	{
		if(mMeshWithAnimTrans != null)
		{
			explosionInit = yyTools.Instantiate (explosionPrefab,mMeshWithAnimTrans);

			if(explosionInit != null)
				explosionInit.SetActive (false);
		}
	}

	void NpcDestroyByBullet()
	{
		NpcDestroy (DestroyType.GunDestroy);
	}

	/// <summary>
	/// Handles three layers in turn: bullets, other NPC cars, then the player's body. The first two
	/// fall through to the layer check below, which returns for anything but the player.
	/// </summary>
	protected virtual void ProcessCollideOnTriggerEnter(Collider other)
	{
		int otherLayer = other.gameObject.layer;
		if (otherLayer == LayerConstants.LayerId_Bullet) {
			InitBulletExplosion();
			// Set before destroying because CalcScoreForUI, called from StartDestroy, reads
			// scoreType.
			scoreType = ScoreType.Shoot;
			NpcDestroyByBullet();

			Object.Destroy (other.gameObject);

			explosionInit.SetActive (true);
			yyAudioManager.PlayVehicleSound(EVehicleSoundType.explosion, 1.0f);
		}

		if (otherLayer == LayerConstants.LayerId_NpcCar) {
			// Between NPC cars, front and back hits exchange z speed with bounciness 0.5. A side
			// hit steers away only if the car was not already moving sideways, and never destroys
			// it (false).
			yyPhysics.CollideInfo info = yyPhysics.CalcCollideInfo (mCollider, other);
			// Bodies without a rigidbody are ignored, as the player's collision ignores them.
			if (info.otherRigidbody == null)
				return;
			int selfTrackIndex = Mathf.RoundToInt (mTransform.localPosition.x / 5.0f);
			int otherTrackIndex = Mathf.RoundToInt (other.transform.position.x / 5.0f);
			
			switch (info.collidePosition) {
			case yyPhysics.CollidePosition.Back:
				{
					float selfNewVelocityZ = yyPhysics.CalcCollideVelocityZ (info.selfRigidbody, info.otherRigidbody, 0.5f);
					info.selfRigidbody.velocity.z = selfNewVelocityZ;
					break;
				}
			case yyPhysics.CollidePosition.Left:
			{
				if (mRigidbody.lastVelocity.x == 0 && selfTrackIndex <= 2) {
					ProcessTurnWantRight (false);
				}
				// Keeps the target off lane -2 when the other car sits in it, moving it one lane
				// inward.
				if (otherTrackIndex == -2 && targetSubTrackIndex == -2) {
					++targetSubTrackIndex;
				}
				break;
			}
			case yyPhysics.CollidePosition.Right:
			{
				if (mRigidbody.lastVelocity.x == 0 && selfTrackIndex >= -2) {
					ProcessTurnWantLeft (false);
				}
				if (otherTrackIndex == 2 && targetSubTrackIndex == 2) {
					--targetSubTrackIndex;
				}
				break;
			}
			case yyPhysics.CollidePosition.Front:
				{
					float selfNewVelocityZ = yyPhysics.CalcCollideVelocityZ(info.selfRigidbody, info.otherRigidbody, 0.5f);
					info.selfRigidbody.velocity.z = selfNewVelocityZ;
					break;
				}
				default :
					break;
			}
		}
		
		if (otherLayer != LayerConstants.LayerId_UserCarColl) {
			return;
		}

		yyPhysics.CollideInfo collInfo = yyPhysics.CalcCollideInfo (mCollider, other);
		// This is true past the return above, so turns pushed beyond the road edge destroy the
		// car.
		bool bCanDestroy = otherLayer == LayerConstants.LayerId_UserCarColl;

		switch(collInfo.collidePosition)
		{
		case yyPhysics.CollidePosition.Back:
		{
			float selfNewVelocityZ = yyPhysics.CalcCollideVelocityZ(collInfo.selfRigidbody, collInfo.otherRigidbody, 0.5f);
			// A rear hit from the player can slow this car but never sends it backwards.
			collInfo.selfRigidbody.velocity.z = Mathf.Max(selfNewVelocityZ, 0.0f);
		
			float curX = mTransform.localPosition.x;
			int selfTrackIndex = Mathf.RoundToInt(curX / 5.0f);
			// Edge lanes always turn inward. Middle lanes turn away from the contact side: a
			// Positive xHint, meaning contact on the car's right, turns it left.
			if(selfTrackIndex <= -2){
				ProcessTurnWantRight(bCanDestroy);
			}
			else if(selfTrackIndex >= 2){
				ProcessTurnWantLeft(bCanDestroy);
			}
			else{
				switch(collInfo.xHint)
				{
				case yyPhysics.PositionHint.Positive    :
					ProcessTurnWantLeft(bCanDestroy);
					break;
				case yyPhysics.PositionHint.Negative    :
					ProcessTurnWantRight(bCanDestroy);
					break;
				case yyPhysics.PositionHint.Zero    :
					{
						if(Random.Range(0.0f, 2.0f) < 1.0f)
						{
							ProcessTurnWantLeft(bCanDestroy);
						}
						else
						{
							ProcessTurnWantRight(bCanDestroy);
						}
						break;
					}
				}
			}
			// Only a surviving car plays the shake.
			if(!destroying)
				PlayAnimationEffect("CollsionShake");
			break;
		}
		case yyPhysics.CollidePosition.Left:
		{
			ProcessTurnWantRight(bCanDestroy);
			StartSparkLeft(collInfo.collPointWorld);
			break;
		}
		case yyPhysics.CollidePosition.Right:
		{
			ProcessTurnWantLeft(bCanDestroy);
			StartSparkRight(collInfo.collPointWorld);
			break;
		}
		case yyPhysics.CollidePosition.Top:
		{
			// Landing on top always destroys the car, falling left or right with equal chance.
			int random = Random.Range(0, 100);
			if(random < 50)
			{
				StartDestroyLeft(DestroyType.NormalDestroy);
			}
			else
			{
				StartDestroyRight(DestroyType.NormalDestroy);
			}
			break;
		}
		case yyPhysics.CollidePosition.Front:
		{
			float selfNewVelocityZ = yyPhysics.CalcCollideVelocityZ(collInfo.selfRigidbody, collInfo.otherRigidbody, 0.5f);
			collInfo.selfRigidbody.velocity.z = selfNewVelocityZ;

			float curX = mTransform.localPosition.x;
			int selfTrackIndex = Mathf.RoundToInt(curX / 5.0f);
			if(selfTrackIndex <= -2) {
				ProcessTurnWantRight(bCanDestroy);
			}
			else if(selfTrackIndex >= 2) {
				ProcessTurnWantLeft(bCanDestroy);
			}
			else{
			if(Random.Range(0.0f, 2.0f) < 1.0f)
			{
				ProcessTurnWantLeft(bCanDestroy);
			}
			else
			{
				ProcessTurnWantRight(bCanDestroy);
			}}
			break;
		}
		}

		// A car destroyed by the player counts as a thrill and latches thrilled so
		// ProcessThrillOnUpdate cannot add it again. Otherwise the handler is told about the
		// collision, except for an object named "CoinNpcVehicle(Clone)".
		if (destroying) {
			thrilled = true;
			yyThrillHandler.AddThrill (this);
		} else {
			if(name != "CoinNpcVehicle(Clone)")
				yyThrillHandler.OnCollided ();
		}
	}

	/// <summary>
	/// Collects every clip whose name contains strKey and plays one at random, logging an error
	/// when none match. The debug flag and a missing mesh or Animation skip it silently.
	/// </summary>
	void PlayAnimationEffect(string strKey)
	{
		if (yyDebugConfig.npcNoAnim) {
			return;
		}

		if (mMeshWithAnimTrans == null)
			return;
		
		Animation anim = mMeshWithAnimTrans.GetComponent<Animation>();
		if (anim == null) {
			return;
		}

		BetterList<string> animNames = new BetterList<string> ();
		// Enumerating a Unity Animation yields its AnimationState entries.
		foreach (AnimationState animState in anim) {
			if(animState.name.Contains(strKey))
			{
				animNames.Add (animState.name);
			}
		}
		if (animNames.size > 0) {
			int index = Random.Range(0, animNames.size);
			anim.Play (animNames [index]);
		} else {
			RaceDebug.LogError(string.Format("PlayAnimationEffect: can not found animation name contains {0}", strKey));
		}
	}

	void OnDestroy()
	{
	}
}
