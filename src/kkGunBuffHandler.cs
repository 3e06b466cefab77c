/*
 * Shows a gun on the player's car while a gun-state buff is active and fires bullets from it. Each
 * frame, GunEffect creates the socket and then the gun under the car's "Sockets" node, each only
 * once, and schedules BulletInit half a second later. When the buff ends, it destroys both objects
 * and cancels all pending shots.
 */
using UnityEngine;

public class kkGunBuffHandler : yyBuffHandler
{
	public GameObject carGunPrefab;
	GameObject carGunInst;
	public GameObject socketPrefab;
	GameObject socketInst;

	yyPlayerVehicle player;
	public GameObject bulletPrefab;
	GameObject bulletInit;
	float bulletTime;

	protected override void Start()
	{
		base.Start ();
		player = yyPlayerVehicle.instance;
	}

	protected override void Update()
	{
		GunEffect ();
		base.Update ();
	}

	void InitSocket()
	{
		if(socketInst != null)
		{
			return;
		}
		Transform carTransform = yyPlayerVehicle.instance.mVehicleResTrans;
		Transform socketTransform = null;
		if(carTransform != null)
			socketTransform = carTransform.Find("Sockets");
		if(socketTransform != null && socketPrefab != null)
		{
			socketInst = yyTools.Instantiate(socketPrefab, socketTransform);
			socketInst.transform.localPosition += new Vector3(0,2,-2);
			socketInst.transform.name = "GunSocket";
		}
	}

	void InitGunV2()
	{
		InitSocket ();
		if(carGunInst != null)
		{
			return;
		}		
		Transform carTransform = yyPlayerVehicle.instance.mVehicleResTrans;
		Transform socketTransform = null;
		if(carTransform != null)
			socketTransform = carTransform.Find("Sockets/GunSocket");
		if(socketTransform != null && carGunPrefab != null)
		{
			carGunInst = yyTools.Instantiate(carGunPrefab, socketTransform);
		}	
	}
	
	void GunEffect()
	{
		// Invoke is called every frame while the buff lasts, so after the first half second
		// BulletInit runs about once per frame.
		if(yyBuffManager.instance.ExistsBuffOfType(EBuffType.BT_InGunState))
		{
			InitGunV2();
			Invoke("BulletInit",0.5f);
			return;
		}
		DestroyGun (carGunInst);
		DestroyGun (socketInst);
		CancelInvoke("BulletInit");
	}

	void DestroyGun( GameObject prefabInst)
	{
		if(prefabInst == null)
			return;
		prefabInst.SetActive (false);
		NGUITools.Destroy(prefabInst);
		prefabInst = null;
	}

	void BulletInit()
	{
		// bulletTime counts down by frame time, so shots come about every 0.12 seconds of
		// accumulated frames rather than once per call.
		bulletTime -= Time.deltaTime;
		if(bulletTime > 0)
		{
			return;
		}
		if(bulletPrefab != null)
		{
			bulletInit = (GameObject)Instantiate(bulletPrefab);
		}
		// The bullet spawns 4 units ahead of the player's current position.
		bulletInit.transform.position = new Vector3(player.mTransform.position.x,player.mTransform.position.y,player.mTransform.position.z + 4);
		yyAudioManager.PlaySoundEffect (ESoundEffectType.ESET_FIRE, 0.3f);
		bulletTime = 0.12f;
	}
}
