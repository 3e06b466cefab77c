/*
 * When picked up, this item hides its child named forbid at once and hides the road object after
 * delayOfHide. After delayOfScreenEffect it calls NormalRaceInfo.CollideGrease with
 * timeOfScreenEffect. It destroys itself one second after the later of the two delays.
 */
using UnityEngine;

public class yyBesmirch : yyPickupItem
{
	Transform mForbidTransform;

	public float delayOfHide = 0.3f;
	public float delayOfScreenEffect = 1.0f;
	public float timeOfScreenEffect = 5.0f;

	protected override void Start ()
	{
		destroyAfterPickup = false;
		base.Start();
	}

	protected override void AttachRoadObject ()
	{
		base.AttachRoadObject();

		mForbidTransform = mRoadObjectTransform.FindChild("forbid");
	}

	protected override void OnPickup ()
	{
		base.OnPickup();

		if (mForbidTransform)
		{
			mForbidTransform.gameObject.SetActive(false);
		}
		Invoke("HideRoadObject", delayOfHide);
		Invoke("ShowScreenEffect", delayOfScreenEffect);
		// With the defaults of 0.3 and 1.0, the object is destroyed after 2 seconds, once both
		// pending Invokes have run.
		this.gameObject.AddComponent<yyAutoDestroy>().delay = Mathf.Max(delayOfHide, delayOfScreenEffect) + 1;
	}

	void HideRoadObject()
	{
		if (roadObjectInst!=null) {
			roadObjectInst.SetActive(false);
		}
	}

	void ShowScreenEffect()
	{
		NormalRaceInfo.CollideGrease(timeOfScreenEffect);
	}
}
