/*
 * Fades the attached background music in at the start of its clip and out at the end, with the
 * source's volume scaled by the global music volume setting as the target.
 */
using UnityEngine;

public class yyRaceBgAudio : MonoBehaviour {

    private const float smoothTime = 0.3f;
    private float bgVolume; // 背景音乐声音
    private AudioSource mAudio;

    void Awake() {

    }

    void OnDestroy() {

    }

	// Use this for initialization
	void Start () {
        mAudio = audio;
        if (mAudio != null) {
            // The target is computed once here, so later changes to NormalRaceInfo.backMusicVol or
            // to the source volume are not picked up.
            bgVolume = mAudio.volume * NormalRaceInfo.backMusicVol;
        }
        else {
            bgVolume = NormalRaceInfo.backMusicVol;
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (mAudio == null) {
            return;
        }

        AudioClip clip = mAudio.clip;
        if (clip == null) {
            return;
        }

        float time1 = mAudio.time;
        float time2 = clip.length - mAudio.time;
        // This is a linear ramp over the first and last 0.3 s of the clip. For example, at time
        // 0.15 s the volume is half of bgVolume, and 0.15 s before the clip ends it is also half.
        if (time1 < smoothTime) {
            mAudio.volume = Mathf.Lerp(0f, bgVolume, time1 / smoothTime);
        }
        else if (time2 < smoothTime) {
            mAudio.volume = Mathf.Lerp(0f, bgVolume, time2 / smoothTime);
        }
        else {
            mAudio.volume = bgVolume;
        }
	}
}
