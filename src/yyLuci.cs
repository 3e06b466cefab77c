/*
 * A pickup that clears the base destroy-after-pickup flag so it stays in the scene. On pickup it
 * plays a smoke effect on the player's animated mesh, adds each configured buff to the buff
 * manager and plays the player's collision shake animation.
 */
using UnityEngine;

public class yyLuci : yyPickupItem
{
	public GameObject effectOfRubSmoke;
	public yyBuffItem[] buffsOfPickup;
	
	protected override void Awake()
	{
		base.Awake();
		destroyAfterPickup = false;
	}
	
	void PlayRubSmokeOnPlayer()
	{
		if(effectOfRubSmoke == null)
			return;
		
		yyPlayerVehicle player = yyPlayerVehicle.instance;
		if(player == null)
			return;
		
		if(player.mMeshWithAnimTrans == null)
			return;
		
		GameObject effectObj = yyTools.Instantiate(effectOfRubSmoke, player.mMeshWithAnimTrans);
		// The smoke instance is parented to the player's mesh and removes itself after 2 seconds.
		yyAutoDestroy autoDestroy = effectObj.AddComponent<yyAutoDestroy>();
		autoDestroy.delay = 2.0f;
	}
	
	void AddBuffsOnPickup()
	{
		if(buffsOfPickup == null)
			return;
		if(yyBuffManager.instance == null)
			return;
		
		foreach(yyBuffItem item in buffsOfPickup)
		{
			yyBuffManager.instance.Add(item);
		}
	}
	
	override protected void OnPickup()
	{
		base.OnPickup();
		PlayRubSmokeOnPlayer();
		AddBuffsOnPickup();
		yyPlayerVehicle.instance.PlayAnimationEffect("CollsionShake");
	}
}
