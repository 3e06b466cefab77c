/*
 * Each LateUpdate, after the particle system has simulated, overwrites the z velocity of every
 * live particle with the player's forward speed reversed and scaled by followRate. The particle
 * buffer is reused between frames and grows only when maxParticles exceeds it.
 */
using UnityEngine;

/// <summary>
/// 让该物体的速度跟随主角车子的速度
/// </summary>
public class yyEffectVelocity : MonoBehaviour 
{
	public float followRate = 1.0f;
	private ParticleSystem mSystem;
	private ParticleSystem.Particle[] mParticles;
	private yyPlayerVehicle mPlayer;

	private void InitIfNeed()
	{
		if(mSystem == null)
		{
			mSystem = this.GetComponent<ParticleSystem>();
		}

		if(mParticles == null || mParticles.Length < mSystem.maxParticles)
		{
			mParticles = new ParticleSystem.Particle[mSystem.maxParticles];
		}

		if(mPlayer == null)
		{
			mPlayer = yyPlayerVehicle.instance;
		}
	}

	private bool ValidCheck()
	{
		return mSystem != null && mPlayer != null && mParticles != null;
	}

	float getFollowRate(float zPos)
	{
		// Scales followRate by one minus the square of the distance ratio, clamped at 10 units: at
		// z = 5, r = 0.5, which gives 0.75 × followRate.
		float r = Mathf.Clamp01(Mathf.Abs(zPos) / 10.0f);
		return (1.0f - r * r) * followRate;
	}
	
	void LateUpdate () 
	{
		InitIfNeed();
		if(!ValidCheck())
		{
			return;
		}

		int count = mSystem.GetParticles(mParticles);
		for(int i = 0; i < count; ++ i)
		{
			Vector3 vel = mParticles[i].velocity;
			// With followRate 1 and a player moving at 40, each particle gets z velocity -40; x
			// and y are kept.
			vel.z = -mPlayer.Velocity.z * followRate;
			mParticles[i].velocity = vel;
		}

		// Writes back only the count particles that were read.
		mSystem.SetParticles(mParticles, count);
	}
}
