/*
 * Scrolls the _SubTex offset on the renderer's shared material vertically, looping once per
 * duration seconds, and restores the starting offset on quit.
 */
using UnityEngine;

public class SpeedUpBandUVAnim : MonoBehaviour {

	public float duration = 1;
	Vector2 mOffset = new Vector2(0, 0);
	Material mMaterial;
	float mTime;
	Vector2 mOriginOffset;

	void Start()
	{
		// With no renderer or material, or a non-positive duration, the component turns itself
		// off, so Update never divides by zero.
		if (renderer == null || renderer.sharedMaterial == null || duration <= 0)
		{
			enabled = false;
			return;
		}
		
		mMaterial = renderer.sharedMaterial;
		if (mMaterial.HasProperty ("_SubTex") == false)
		{
			enabled = false;
			return;
		}
		
		mOriginOffset = mMaterial.GetTextureOffset("_SubTex");
		mTime = 0;
	}

	void Update () {
		mTime += Time.deltaTime;
		
		// One period is subtracted to wrap: with duration 1, mTime 1.02 becomes 0.02, giving
		// offset y 0.02.
		if (mTime >= duration)
			mTime -= duration;
		
		mOffset.y = mTime / duration;
		mMaterial.SetTextureOffset ("_SubTex", mOffset);
	}
	
	void OnApplicationQuit()
	{
		if (mMaterial != null)
			mMaterial.SetTextureOffset ("_SubTex", mOriginOffset);
	}
}
