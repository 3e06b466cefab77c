/*
 * A pickup coin that adds to the race's gold count when collected. Once a magnet skill or
 * magnetic-state buff exists and the player is within 13 units, it keeps moving toward the player.
 * A debug flag chooses whether this pull runs in Update or in FixedUpdate, never both.
 */
using UnityEngine;

public class yyGoldCoin : yyPickupItem
{
	protected bool inMagneticState = false;
	/// <summary>
	/// The distance is stored squared (169) so it can be compared against sqrMagnitude without a
	/// square root.
	/// </summary>
	const float sqrDisOfMagnetic = 13 * 13;

	protected override void OnPickup()
	{
		NormalRaceInfo.getGoldNumber++;
		base.OnPickup();
	}
	
	protected override void Update()
	{
		base.Update();
		
		if(yyDebugConfig.runStepInUpdate)
			ProcessMagnetic(Time.deltaTime);
	}

	protected virtual void FixedUpdate()
	{
		if(!yyDebugConfig.runStepInUpdate)
			ProcessMagnetic(Time.deltaTime);
	}

	void ProcessEnterMagneticState()
	{
		if(inMagneticState)
			return;

		bool valid = RacerPlayerInfo.HasMagnetSkill() || yyBuffManager.instance.ExistsBuffOfType(EBuffType.BT_InMagneticState);
		if(!valid)
			return;
		
		yyPlayerVehicle player = yyPlayerVehicle.instance;
		if(player == null)
			return;
		
		float sqrMag = (mTransform.position - player.mTransform.position).sqrMagnitude;
		if(sqrMag > sqrDisOfMagnetic)
			return;
		
		inMagneticState = true;
	}

	void ProcessMagnetic(float stepTime)
	{
		ProcessEnterMagneticState();
		
		if(!inMagneticState)
			return;
		
		yyPlayerVehicle player = yyPlayerVehicle.instance;
		if(player == null)
			return;
		
		const float magneticSpeed = 70;
		// The coin closes in at 70 units per second and also moves by the player's forward
		// velocity, so the approach is measured relative to the moving car.
		Vector3 playerAddSpeed = new Vector3(0, 0, player.Velocity.z);
		mTransform.position = Vector3.MoveTowards(mTransform.position, player.mTransform.position, magneticSpeed * stepTime) + playerAddSpeed * stepTime;
	}

}
