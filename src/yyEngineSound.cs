/*
 * Plays the player car's engine sound through child audio sources, switching between a low-speed
 * and a high-speed source. The switch happens at EngineSoundSwitchCoef times the car's initial
 * velocity. Awake finds the sources and applies the global effect volume. Start reads volume
 * limits and the pitch coefficient from the debug ini. Update sets pitch from forward speed and
 * fades the high-speed volume over time.
 */
using UnityEngine;

public class yyEngineSound : MonoBehaviour 
{
	/// <summary>
	/// yyEngineSound是主角车上的音效，yyEngineSoundForNpc则是NPC车上的
	/// </summary>
	private yyPlayerVehicle player;
	private AudioSource engineSound1;
	private AudioSource engineSound2;
	private AudioSource engineSound3;

	private float lastVelocity;
	/// <summary>
	/// Reset to 0 whenever speed drops below the switch threshold, so the fade restarts after each
	/// slowdown.
	/// </summary>
	private float highSpeedLastTime; // 高速持续的时间(>EngineSoundSwitchCoef * initVelocity)

	public float EngineVelocityPichCoef1 = 0.005f;
	public float EngineVelocityPichCoef2 = 0.003f;
	public float EngineSoundSwitchCoef = 1.2f;
	public float EngineSound3SwitchSpeed = 160;
	public float EngineSoundVolume = 1.0f; // 默认倍数1.0（可以在Inspector里面调）
	private float minVolume = 0.5f;
	private float maxVolume = 1.0f;

	private Transform mTransorm;

	void Awake()
	{
		mTransorm = transform;

		engineSound1 = FindChildAudio("EngineSound1");
		engineSound2 = FindChildAudio("EngineSound2");
		engineSound3 = FindChildAudio("EngineSound3");
		player = GetComponentInParent<yyPlayerVehicle>();

		engineSound1.enabled = false;
		engineSound2.enabled = false;

		engineSound1.volume = NormalRaceInfo.soundEffectVol;
		engineSound2.volume = NormalRaceInfo.soundEffectVol;
		engineSound3.volume = NormalRaceInfo.soundEffectVol;
	}

	void Start () 
	{
		minVolume = yyConfigs.debugIni.GetFloat("EngineSound", "MinVolume", 0.8f);
		maxVolume = yyConfigs.debugIni.GetFloat("EngineSound", "MaxVolume", 1.0f);
		
		// Replaces the inspector value, so the ini default of 0.01 wins whenever the key is
		// absent.
		EngineVelocityPichCoef1 = yyConfigs.debugIni.GetFloat("EngineSound", "PitchCoef", 0.01f);
	}
	
	void Update () 
	{
		if(player == null || engineSound1 == null || engineSound2 == null || engineSound3 == null)
		{
			return;
		}

		
		float velocity = player.Velocity.z;
		// With the default coefficient 1.2 and an initial velocity of 20, the high-speed source
		// takes over at 24.
		if(velocity < EngineSoundSwitchCoef * player.initialVecolity)
		{
			if(engineSound2.enabled)
			{
				engineSound2.enabled = false;
			}

			if(!engineSound1.enabled)
			{
				engineSound1.enabled = true;
			}

			// Pitch rises linearly with speed: at 30 with coefficient 0.01 it is 1.3.
			engineSound1.pitch = 1.0f + velocity * EngineVelocityPichCoef1;
			highSpeedLastTime = 0;
		}
		else
		{
			highSpeedLastTime += Time.deltaTime;

			float curMaxVol = EngineSoundVolume;
			// The first half second at high speed plays at EngineSoundVolume. Over the next second
			// fade goes from 0 to 1 and the volume moves from maxVolume to minVolume. With
			// defaults 1.0 and 0.8, at 1.0 s fade is 0.5 and the volume is 0.9 ×
			// EngineSoundVolume.
			if(highSpeedLastTime > 0.5f)
			{
				float fade = Mathf.Clamp01((highSpeedLastTime - 0.5f));
				curMaxVol = maxVolume - fade * (maxVolume - minVolume);
				curMaxVol *= EngineSoundVolume;
			}

			if(engineSound1.enabled)
			{
				engineSound1.enabled = false;
			}

			engineSound2.volume = curMaxVol * NormalRaceInfo.soundEffectVol;
			engineSound2.pitch = 1.0f + velocity * EngineVelocityPichCoef1;
			
			if(!engineSound2.enabled)
			{
				engineSound2.enabled = true;
			}
		}



		// Multiplying by 3.6 converts speed per second into per-hour units, so this only detects
		// the frame where the speed crosses EngineSound3SwitchSpeed upward.
		if(velocity * 3.6f > EngineSound3SwitchSpeed && lastVelocity * 3.6f < EngineSound3SwitchSpeed) // 第3音效的播放或第2音效的淡出需要一定时间的淡入淡出
		{
			if(!engineSound3.isPlaying)
			{

			}
		}

		lastVelocity = velocity;
	}

	private AudioSource FindChildAudio(string path)
	{
		if(mTransorm == null)
		{
			return null;
		}

		// Looks up the child by path under this transform, logs a warning when it is missing and
		// returns null.
		var child = mTransorm.FindChild(path);
		if(child == null)
		{
			RaceDebug.LogWarning(string.Format("Warning: can't find child with path={0}", path));
			return null;
		}

		var childAudio = child.audio;
		if(childAudio == null)
		{
			RaceDebug.LogWarning(string.Format("Warning: can't find audio in child {0}", path));
		}

		return childAudio;
	}
}
