/*
 * Spawns NPC vehicles as children of this object, placed along local z. GenerateNpcVehicles fills
 * a road tile's length, continuing after the farthest existing child, with stage-dependent
 * spacing. AddMoreNPCVehicles places at most one vehicle ahead of the road's meter count.
 * TranslateAllNpcVehicles shifts every child by the same delta. Every spawn goes through AllocNpc,
 * whose running counter picks coin or turning vehicles when those prefabs are set.
 */
using UnityEngine;

public class yyNPCManager : MonoBehaviour
{
	public GameObject npcVehiclePrefab;
	public GameObject npcTurnVehiclePrefab;
	public GameObject npcCoinVehiclePrefab;
	
	public float[] distanceOfStages;
	public float[] randRangeOfStages;
	public Transform[] npcPrefabs;
	public int[] npcWeights;
	
	private Transform mTransform;
	
	static public yyNPCManager instance;
	
	yyPlayerVehicle player;
	
	
	double lastMoreNpcMeterAge = 0;
	int numOfNPC = 0;
	int densityOfTurnNpc = 40;
	int densityOfCoinNpc = 30;
	
	/// <summary>
	/// Swaps any null stage or prefab array for an empty one, so the index clamping in
	/// GenerateNpcVehicles can rely on Length.
	/// </summary>
	void ensumeArraysNotNull()
	{
		if(distanceOfStages == null)
			distanceOfStages = new float[0];
		if(randRangeOfStages == null)
			randRangeOfStages = new float[0];
		if(npcPrefabs == null)
			npcPrefabs = new Transform[0];
		if(npcWeights == null)
			npcWeights = new int[0];
	}
	
	void Awake()
	{
		instance = this;
		mTransform = transform;
		
		RaceDesignTimeConfig.LoadStageNpcConfig(this);
	}
	
	// Use this for initialization
	void Start () 
	{
		player = yyPlayerVehicle.instance;
	}
	
	/// <summary>
	/// Returns 0 when there are no children or none lies beyond z = 0.
	/// </summary>
	float GetChildrenMaxZ()
	{
		float zLongest = 0.0f;
		
		for(int i = 0; i < mTransform.childCount; i++)
		{
			Transform tf = mTransform.GetChild(i);
			if(zLongest < tf.localPosition.z)
			{
				zLongest = tf.localPosition.z;
			}
		}
		
		return zLongest;
	}
	
	public void AddMoreNPCVehicles() 
	{
		if(yyDebugConfig.noMoreNpc)
			return;
		
		const double stepMeter = 10.0;
		
		// The candidate point is at least 130 m past the road's meter count and never behind the
		// last one used. It must also fall short of a look-ahead equal to forward speed times
		// (boost time left - 1.5 s), capped at 150 m. Example: meter 1000, speed 60, 2 s left
		// gives a look-ahead of 1030, below the 1130 candidate, so nothing spawns.
		double borderMeter = yyRoadManager.instance.meterAge + 120.0;
		
		float simuPlayerMoveTime 	= yyBuffManager.instance.FindItemOfType(EBuffType.BT_InBIgBoostState).timeRemainder - 1.5f;
		double lastPlayerMeterAge	= yyRoadManager.instance.meterAge + Mathf.Min(150.0f, player.Velocity.z * simuPlayerMoveTime);
		
		double startMeterAge = borderMeter;
				
		if (startMeterAge < lastMoreNpcMeterAge)
		{
			startMeterAge = lastMoreNpcMeterAge;
		}
		
		double meterAge = startMeterAge + stepMeter;
		
		if (meterAge < lastPlayerMeterAge)
		{
			Transform npcTf = AllocNpc();
			if (npcTf)
			{
				// Integer Random.Range(0, 5) yields 0 to 4, so lanes fall at x = -10, -5, 0, 5 or
				// 10; the same holds in GenerateNpcVehicles.
				float offsetX = (Random.Range(0, 5) - 2) * 5;
				
				npcTf.parent = mTransform;
				// Local z is the distance ahead of the road's current meter count.
				npcTf.localPosition = new Vector3(offsetX, 0, (float)(meterAge - yyRoadManager.instance.meterAge));
				npcTf.gameObject.SetActive(true);
			}
			
			lastMoreNpcMeterAge = meterAge;
			meterAge += stepMeter;
		}
	}
	
	public void TranslateAllNpcVehicles(Vector3 delta)
	{
		for (int i = 0; i < mTransform.childCount; i++)
		{
			Transform tf = mTransform.GetChild(i);
			tf.localPosition = tf.localPosition + delta;
		}
	}
	
	public void GenerateNpcVehicles(yyRoadTile roadTile)
	{
		ensumeArraysNotNull();
		
		float zLongest = GetChildrenMaxZ();
		
		const float roadBlockLength = 299.0f;
		// Generation stops at the tile's start z plus 299.
		float zUpper = roadTile.mTransform.localPosition.z + roadBlockLength;
		
		int iStage = roadTile.stage;
		
		if(iStage < 0)
			iStage = 0;
		
		// The stage index is clamped to the last table entry; an empty table gives -1, which
		// selects the defaults 15 and 10 below.
		int iDist = iStage < distanceOfStages.Length ? iStage : distanceOfStages.Length - 1;
		int iRand = iStage < randRangeOfStages.Length ? iStage : randRangeOfStages.Length - 1;
		
		float dist = (iDist >= 0) ? distanceOfStages[iDist] : 15.0f;
		float rand = (iRand >= 0) ? randRangeOfStages[iRand] : 10.0f;
		
		// The gap is kept at least 1 and the jitter within 0 to dist - 0.5, so each step advances
		// by at least 0.5 and the loop ends. Example: dist 15 with rand 20 becomes rand 14.5,
		// giving steps from 0.5 to 29.5.
		if(dist < 1f)
			dist = 1f;
		if(rand < 0f)
			rand = 0f;
		if(rand > dist - 0.5f)
			rand = dist - 0.5f;
		
		zLongest = zLongest + (dist + Random.Range(-rand, rand));
		while(zLongest < zUpper)
		{
			Transform npcTf = AllocNpc();
			if (npcTf)
			{
				int maxNum = 5;
				int offsetInt = Random.Range(0, maxNum) - (maxNum - 1) / 2;
				float offsetX = offsetInt * 5;
				
				npcTf.parent = mTransform;
				npcTf.localPosition = new Vector3(offsetX, 0, zLongest);
				npcTf.gameObject.SetActive(true);
			}
			
			zLongest += (dist + Random.Range(-rand, rand));
		}
	}

	Transform AllocNpc()
	{
		// The counter rises even when no vehicle is created. Coin vehicles are tested first, so
		// count 120 yields a coin vehicle although it is also a multiple of 40.
		++numOfNPC;

		GameObject npc = null;
		npc = AllocSpecialNpc(npcCoinVehiclePrefab, densityOfCoinNpc);
		if (npc == null)
		{
			npc = AllocSpecialNpc(npcTurnVehiclePrefab, densityOfTurnNpc);
		}

		if (npc == null)
		{
			if (npcVehiclePrefab)
			{
				npc = (GameObject)Instantiate(npcVehiclePrefab);
			}
		}

		if (npc != null)
		{
			return npc.transform;
		}
		else
		{
			return null;
		}
	}

	GameObject AllocSpecialNpc(GameObject VehiclePrefab, int density)
	{
		GameObject npc = null;

		if (numOfNPC % density == 0)
		{
			if (VehiclePrefab)
			{
				npc = (GameObject)Instantiate(VehiclePrefab);
			}			
		}

		return npc;
	}
}
