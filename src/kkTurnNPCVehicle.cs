/*
 * An NPC car that swerves once into the player's path. While a big-boost or shock-wave buff is
 * active, the turn logic is skipped.
 */
using UnityEngine;

public class kkTurnNPCVehicle : yyNPCVehicle
{
	bool inTurnDis = false;
	bool inTurnStation = false;
	float disOfTurn = 60.0f;

	protected override void Update()
	{
		base.Update();

		if (yyBuffManager.instance.ExistsBuffOfType(EBuffType.BT_InBIgBoostState)
		    || yyBuffManager.instance.ExistsBuffOfType(EBuffType.BT_InShockWaveState))
			return;
		AutoTurn ();
	}

	void AutoTurn()
	{
		// The NPC acts only when it is no more than 60 units ahead of the player, a range that
		// also covers being behind.
		if (mTransform.position.z - player.mTransform.position.z > disOfTurn)
			return;

		turnPerformance = 0.5f;

		if (inTurnStation)
			return;
		if (player == null)
			return;
		// Steers toward the player's x. When the x values are exactly equal, a car in an edge lane
		// turns inward and a middle-lane car picks a side at random.
		if (mTransform.position.x > player.mTransform.position.x) {
			ProcessTurnWantLeft(false);
		}
		if (mTransform.position.x < player.mTransform.position.x){
			ProcessTurnWantRight(false);
		}
		if (mTransform.position.x == player.mTransform.position.x) {
			float xIndex = Mathf.RoundToInt (mTransform.position.x / 5);
			if (xIndex < 1 ) {
				ProcessTurnWantRight (false);
			} else if (xIndex > 4 ) {
				ProcessTurnWantLeft (false);
			} else {
				int side = Random.Range (0, 2);
				if (side == 0) {
					ProcessTurnWantRight (false);
				} else {
					ProcessTurnWantLeft (false);
				}
			}
		}
		// Latches so that only one turn is ever started.
		inTurnStation = true;
	}

	float CalcYAngle()
	{
		// Example: local x 7 with target index 1 gives a difference of 2, clamped to 1, so xDir is
		// -1 and the destination angle is -20. angleY then eases toward it at rate 6 per second.
		float xDiff = mTransform.localPosition.x - (targetSubTrackIndex * 5); 
		float xDir = -Mathf.Clamp(xDiff / 1.0f, -1.0f, 1.0f);
		
		destAngleY = xDir * 20.0f;
		angleY = Mathf.Lerp(angleY, destAngleY, 6.0f * Time.deltaTime);
			
		return angleY;
	}

    protected override void ProcessCollideOnTriggerEnter(Collider other)
    {
        // Restores full turn performance before the base collision handling runs.
        turnPerformance = 1;
		base.ProcessCollideOnTriggerEnter(other);
    }
}
