/*
 * Drives a particle system's emission rate from the player's forward speed, as a fraction of its
 * top speed.
 */
using UnityEngine;

public class yyEffectRate : MonoBehaviour 
{
	private yyPlayerVehicle player;
	private ParticleSystem mSystem;

	void Start () 
	{
		mSystem = this.GetComponent<ParticleSystem>();
		player = yyPlayerVehicle.instance;
	}

	/// <summary>
	/// 速度转移到频率上去
	/// </summary>
	void Update () 
	{
		if(mSystem == null || player == null)
		{
			return;
		}

		float z = player.Velocity.z;
		float rate = z / player.maxSpeedAttr;	// 主角的速度转化为［0，1］表示
		rate = rate * 2.0f - 1.0f; // 转化到[-1, 1]再去做插值算出频数

		// Mathf.Lerp clamps t to [0, 1], so emission is 0 up to half of top speed and rises to 50
		// at top speed. At 75% of top speed t is 0.5, which gives 25.
		mSystem.emissionRate = Mathf.Lerp(0, 50, rate);
	}
}
