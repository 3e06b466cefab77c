/*
 * Replaces itself with a row of coin instances when it starts. Each coin is placed under this
 * object's parent and gets a staggered animation delay. The spawner object is then destroyed.
 */
using UnityEngine;

public class yyGoldCoinGroup : MonoBehaviour
{
	public Transform goldCoinPrefab;
	public int goldCoinNum = 4;
	public float goldCoinInterval = 3.0f;
	public float animTimeInterval = 0.2f;
	
	
	// Use this for initialization
	void Start ()
	{
		GenerateGoldCoins();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	bool ValidCheck()
	{
		if(goldCoinPrefab == null)
		{
			RaceDebug.LogWarning("Warning: goldCoinPrefab is null");
			return false;
		}
		
		return true;
	}
	
	void GenerateGoldCoins() 
	{
		if(!ValidCheck())
			return;
		
		Transform thisTf = transform;
		for(int i = 0; i < goldCoinNum; i++)
		{
			Transform goldCoinTf = (Transform)Instantiate(goldCoinPrefab);
			goldCoinTf.parent = thisTf.parent;
			// With the defaults, 4 coins sit at local z offsets 0, 3, 6 and 9 from this object,
			// and their animations are delayed 0, 0.2, 0.4 and 0.6 seconds.
			goldCoinTf.localPosition = thisTf.localPosition + new Vector3(0, 0, goldCoinInterval * i);
			
			yyGoldCoin goldCoin = goldCoinTf.gameObject.GetComponent<yyGoldCoin>();
			if(goldCoin)
			{
				goldCoin.DelayPlayAnim(i * animTimeInterval);
			}
		}
		
		NGUITools.Destroy(gameObject);
	}
}
