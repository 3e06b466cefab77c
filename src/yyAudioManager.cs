/*
 * Plays clips for sound effects, racer voices and vehicle sounds through a static singleton. Start
 * loads the chosen racer's voice config, builds one clip container per enum value and reads the
 * effect volume. Until Start has run the containers are null, so play calls do nothing. One-shot
 * calls create a temporary GameObject with an AudioSource under the main camera, and it removes
 * itself after the clip ends. Loop calls return their source, which stays until it is passed to
 * StopLoop.
 */
using UnityEngine;


public class yyAudioManager : MonoBehaviour {


	public yySoundEffectConfig soudEffectConfig;
	public yyVoiceConfig racerVoiceConfig;
	public float racerVoicePitch;
	public yyVehicleSoundConfig vehicleSoundConfig;
	public string[] racerVoiceResNames;
	public float[] racerVoicePitchs;

	/// <summary>
	/// Wraps one clip array. A null or empty array makes both pickers return null, and callers
	/// treat that as nothing to play.
	/// </summary>
	private class AudioClipContainer {
		private AudioClip[] clips;
		private int nextIndex = 0;

		public AudioClipContainer(AudioClip[] clipsParam) {
			clips = clipsParam;
			nextIndex = 0;
		}

		/// <summary>
		/// Cycles through the clips in order. With three clips, successive calls give index 0, 1,
		/// 2, and then the index wraps back to 0.
		/// </summary>
		public AudioClip NextClip() {
			if (clips == null) {
				return null;
			}

			if (clips.Length <= 0) {
				return null;
			}

			if (nextIndex >= clips.Length) {
				nextIndex = 0;
			}

			return clips [nextIndex++];
		}

		public AudioClip GetRandomClip() {
			if (clips == null) {
				return null;
			}

			if (clips.Length <= 0) {
				return null;
			}

			if (clips.Length == 1) {
				return clips [0];
			}

			return clips[Random.Range(0, clips.Length)];
		}


	}

	private AudioClipContainer[] soundEffects;
	private AudioClipContainer[] racerVoices;
	private AudioClipContainer[] vehicleSounds;


	private Transform __defaultParent = null;
	/// <summary>
	/// Caches the main camera's transform on first use. Unity's overloaded null check treats a
	/// destroyed camera as null, so the cache is fetched again. With no main camera this returns
	/// null, and the sound objects then sit at the world origin.
	/// </summary>
	private Transform defaultParent {
		get {
			if (__defaultParent == null) {
				if (Camera.main != null) {
					__defaultParent = Camera.main.transform;
				}
			}

			return __defaultParent;
		}
	}


	private void LoadRaceVoiceConfig() {

		// Racer ids start at one. When no racer is chosen, the first entry is used.
		int useRacerId = 1;
		racerVoiceConfig = null;
		racerVoicePitch = 1.0f;

		if (racerVoiceResNames == null || racerVoiceResNames.Length <= 0) return;

		RacerItem racer = RacerPlayerInfo.GetUseRacer ();
		if (racer != null) {
			useRacerId = racer.id;
		}
		int index = useRacerId - 1;

		// Example: racer id 3 gives index 2. If only two names exist, it falls back to index 0.
		if (index < 0 || index >= racerVoiceResNames.Length) index = 0;


		string resName = racerVoiceResNames[index];

		if (string.IsNullOrEmpty(resName)) return;
		
		racerVoiceConfig = Resources.Load<yyVoiceConfig>(resName);

		if (racerVoiceConfig == null) return;

		if (racerVoicePitchs == null || racerVoicePitchs.Length <= 0) return;

		// The pitch table is range-checked on its own, so it may be shorter than the name table.
		if (index < 0 || index >= racerVoicePitchs.Length) index = 0;

		racerVoicePitch = racerVoicePitchs [index];
	}

	/// <summary>
	/// The newest manager wins; an earlier instance only triggers a warning.
	/// </summary>
	private void Awake() {		
		if (null != instance) {
			RaceDebug.LogWarning("Warning: yyAudioManager Awake() instance != null");
		}
		instance = this;
	}

	/// <summary>
	/// Only the live instance clears the static reference, so destroying a stale manager leaves the
	/// newer one reachable.
	/// </summary>
	private void OnDestroy() {
		if (instance != this) {
			RaceDebug.LogWarning("Warning: yyAudioManager OnDestroy() instance != this");
		}

		if (instance == this) {
			instance = null;
		}

		__defaultParent = null;
	}

	// Use this for initialization
	void Start () {
		// The voice config must be loaded first because the voice containers are filled from it.
		LoadRaceVoiceConfig ();

		InitContainers ();
		// The volume is copied once here, so later changes to the stored setting don't reach this
		// manager.
		soundEffectVol = NormalRaceInfo.soundEffectVol;
	}

	private void InitContainers() {
		// Each loop builds one container per enum value up to the count sentinel, so a type's
		// integer value is its index. A missing config gives containers that yield no clip.
		int count = (int)ESoundEffectType.ESET_NUM;
		soundEffects = new AudioClipContainer[count];

		for (int i=0;i<count;i++) {
			AudioClip[] clips = null;

			if (soudEffectConfig != null) {
				clips = soudEffectConfig.GetClipsOfType((ESoundEffectType) i);
			}

			soundEffects[i] = new AudioClipContainer(clips);
		}

		count = (int)EVoiceType.EVT_NUM;
		racerVoices = new AudioClipContainer[count];

		for (int i=0;i<count;i++) {
			AudioClip[] clips = null;
		
			if (racerVoiceConfig != null) {
				clips = racerVoiceConfig.GetClipOfType((EVoiceType) i);
			}

			racerVoices[i] = new AudioClipContainer(clips);
		}

		count = (int)EVehicleSoundType.EVST_NUM;
		vehicleSounds = new AudioClipContainer[count];

		for (int i=0;i<count;i++) {
			AudioClip[] clips = null;

			if (vehicleSoundConfig != null) {
				clips = vehicleSoundConfig.GetClipsOfType((EVehicleSoundType) i);
			}

			vehicleSounds[i] = new AudioClipContainer(clips);
		}
	}

	private float soundEffectVol;
	private void PlayAudioClip(AudioClip clip, Transform parent, float volume = 1, float pitch = 1) {
		if (clip == null) return;

		GameObject go = new GameObject("Audio");
		Transform goTF = go.transform;

		goTF.parent = parent;
		goTF.localPosition = Vector3.zero;
		goTF.localRotation = Quaternion.identity;
		
		AudioSource src = go.AddComponent<AudioSource>();
		src.clip = clip;
		src.volume = volume * soundEffectVol;
		src.pitch = pitch;

		// The delay is set right after AddComponent and before yyAutoDestroy's Start runs, so it
		// takes effect. Clip length is divided by pitch because a higher pitch plays faster: a 2
		// second clip at pitch 0.5 lives 4.1 seconds.
		go.AddComponent<yyAutoDestroy>().delay = clip.length / pitch + 0.1f;
		src.Play();
	}

	/// <summary>
	/// Unlike one-shot clips, a looping source gets no self-destruct timer. The caller owns it and
	/// must pass it to StopLoop.
	/// </summary>
	private AudioSource StartLoopAudioClip(AudioClip clip, Transform parent) {
		if (clip == null) return null;
		
		GameObject go = new GameObject("Audio");
		Transform goTF = go.transform;
		
		goTF.parent = parent;
		goTF.localPosition = Vector3.zero;
		goTF.localRotation = Quaternion.identity;
		
		AudioSource src = go.AddComponent<AudioSource>();
		src.clip = clip;
		src.volume = soundEffectVol;
		src.loop = true;

		src.Play();

		return src;
	}

	
	private void StopLoopImpl(AudioSource src) {
		if (src == null) return;

		if (src.isPlaying) {
			src.Stop ();
		}

		// Destroys the whole holder GameObject created by StartLoopAudioClip, not just the
		// AudioSource.
		GameObject.Destroy (src.gameObject);
	}



	public static yyAudioManager instance { get; private set; } 

#region Impl
	

	private void PlaySoundEffectImpl(ESoundEffectType type, float volume = 1) {

		AudioClip clip = null;
		if (soundEffects != null) {
			clip = soundEffects[(int)type].NextClip();
		}

		if (clip != null) {
			PlayAudioClip(clip, defaultParent, volume, 1);
		}		
	}

	private AudioSource StartLoopSoundEffectImpl(ESoundEffectType type) {
		AudioClip clip = null;
		if (soundEffects != null) {
			clip = soundEffects[(int)type].NextClip();
		}
		
		if (clip != null) {
			return StartLoopAudioClip(clip, defaultParent);
		}
		
		return null;
	}

	private AudioSource StartLoopVehicleSoundImpl(EVehicleSoundType type) {

		AudioClip clip = null;
		if (soundEffects != null) {
			clip = vehicleSounds[(int)type].NextClip();
		}
		
		if (clip != null) {
			return StartLoopAudioClip(clip, defaultParent);
		}
		
		return null;
	}

	private void PlayVoiceImpl(EVoiceType type, float volume = 1) {
		AudioClip clip = null;
		if (racerVoices != null) {
			clip = racerVoices[(int)type].NextClip();
		}

		if (clip != null) {
			// Voice pitch multiplies a global debug factor by the selected racer's pitch.
			PlayAudioClip(clip, defaultParent, volume, yyDebugConfig.voicePitch * racerVoicePitch);
		}
	}	

	private void PlayVehicleSoundImpl(EVehicleSoundType type, float volume = 1) {
		AudioClip clip = null;
		if (vehicleSounds != null) {
			clip = vehicleSounds [(int)type].NextClip ();
		}
		
		if (clip != null) {
			PlayAudioClip (clip, defaultParent, volume, 1);
		}

	}
#endregion

#region Public
	/// <summary>
	/// Each static entry point does nothing, or returns null, when no manager instance exists.
	/// </summary>
	public static void PlaySoundEffect(ESoundEffectType type, float volume = 1) {
		if (instance != null) instance.PlaySoundEffectImpl(type, volume);
	}

	public static void PlayVoice(EVoiceType type, float volume = 1) {
		if (instance != null) instance.PlayVoiceImpl(type, volume);
	}
	
	public static void PlayVehicleSound(EVehicleSoundType type, float volume = 1) {
		if (instance != null) instance.PlayVehicleSoundImpl(type, volume);
	}

	public static AudioSource StartLoopSoundEffect(ESoundEffectType type) {
		if (instance != null) return instance.StartLoopSoundEffectImpl(type);
		return null;
	}

	public static AudioSource StartLoopVehicleSound(EVehicleSoundType type) {
		if (instance != null) return instance.StartLoopVehicleSoundImpl (type);
		return null;
	}


	public static void StopLoop(AudioSource src) {
		if (instance != null) instance.StopLoopImpl (src);
	}
#endregion
}
