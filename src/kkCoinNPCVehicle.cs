using UnityEngine;

public class kkCoinNPCVehicle : yyNPCVehicle
{

	public GameObject coinPrefabPoint;
	GameObject followCoin;
	public static bool hasGenerateCoin=false;
	private bool GoldCoinReleased;

	/// <summary>
	/// Returns null when no prefab is set.
	/// </summary>
	private Transform LoadCion(){
		if (coinPrefabPoint) {
			GameObject coin = (GameObject)Object.Instantiate(coinPrefabPoint);
			if(coin != null){
				return coin.transform;
			}
		}
		return null;
	}

	void ReleaseGoldCoin()
	{
		// The flag makes the coin drop once, even though both the collision and NpcDestroy call
		// this.
		if(GoldCoinReleased)
			return;
		// The flag is set before the road check, so with no road under the car no coin is made
		// and no drop is retried.
		GoldCoinReleased = true;
		yyRoadTile curRoad = yyRoadManager.instance.GetRoadTileByZ(mTransform.position.z);
		if(curRoad == null)
			return;
		Transform coinInst = LoadCion();
		coinInst.transform.localPosition = new Vector3(this.transform.localPosition.x,0.5f,this.transform.localPosition.z+5);
		coinInst.transform.parent =curRoad.transform;
		coinInst.GetComponent<kkFollowCoin> ().SetFollowTarget (this);

		// The search is by path under this car, so its own coin is hidden.
		Transform coin = mTransform.Find ("Mesh/MeshWithAnim/Coin");
		followCoin = coin != null ? coin.gameObject : null;
		if (followCoin != null) {
			followCoin.SetActive (false);
			NGUITools.Destroy(followCoin);
			followCoin = null;
		}
	}

    protected override void ProcessCollideOnTriggerEnter(Collider other)
    {
        base.ProcessCollideOnTriggerEnter(other);

        // A hit by the player car drops the coin, then wrecks the car unless the base handling
        // above already did.
        if (other.gameObject.layer == LayerConstants.LayerId_UserCarColl)
		{
			ReleaseGoldCoin ();
			if (!destroying)
				NpcDestroy(DestroyType.CoinNpcDestroy);
        }
    }


    protected override void NpcDestroy(DestroyType destroyType)
	{
        // Lanes are 5 units wide; lane index 0 or below leaves to the left, and every other lane
        // leaves to the right.
        int xIndex = Mathf.RoundToInt(mTransform.position.x / 5);
        if (xIndex < 1)
        {
            StartDestroyLeft(destroyType);
        }
        else
        {
            StartDestroyRight(destroyType);
        }

		ReleaseGoldCoin();
    }
}
