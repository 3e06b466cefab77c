/*
 * Makes a coin fly from its spawn point toward a spot one lane-step sideways and 140 units ahead,
 * then hands movement over to the base coin's behaviour. SetFollowTarget must run first, because
 * it sets the destination and starts the bounce animation.
 */
using UnityEngine;

public class kkFollowCoin : yyGoldCoin
{
	kkCoinNPCVehicle target;
	Transform coinPoint;
	Vector3 position;
	float time;

	public void SetFollowTarget( kkCoinNPCVehicle tar)
	{
		target = tar;
		position = TargetPosition ();
		Animation mAnimation = mTransform.Find ("Mesh/MeshWithAnim").animation;
		mAnimation.Play("CoinBounce");
	}

	protected override void FixedUpdate()
	{
		// During the first second the coin moves at 140 units per second toward the stored
		// position. From then on, only the base FixedUpdate runs.
		time += Time.deltaTime;
		if(time < 1.0f)
			mTransform.localPosition = Vector3.MoveTowards(mTransform.localPosition, position, Time.deltaTime * 140);
		else
		{
			base.FixedUpdate();
		}
	}

	Vector3 TargetPosition()
	{
		Vector3 position;
		// Example: world x 3 gives round(0.6) = 1, which is not below 1, so the target is shifted
		// 5 to the left.
		int xIndex = Mathf.RoundToInt(mTransform.position.x / 5);
		if (xIndex <1)
		{
			position = new Vector3(mTransform.localPosition.x + 5, 0, mTransform.localPosition.z  + 140);
		}
		else
		{
			position = new Vector3(mTransform.localPosition.x - 5, 0, mTransform.localPosition.z  + 140);
		}
		
		return position;
	}
}
