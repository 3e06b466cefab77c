/*
 * Publishes the scene's race camera and its Animation component through static properties, which
 * are set in Awake and cleared in OnDestroy, and plays named shake clips on that Animation.
 * Continuous shakes are blended against a clip named "None", while one-shot shakes return their
 * clip length so callers can time follow-up effects.
 */
using UnityEngine;

/// <summary>
/// 竞速模式下的摄像机脚本（以创建camera.mainc摄像机为基础，增加竞速脚本）
/// </summary>
public class yyRaceCameraEffect : MonoBehaviour {

    /// <summary>
    /// 当前camera组件
    /// </summary>
    public static Camera curCamera {
        get;
        private set;
    }

    /// <summary>
    /// 当前yyRaceCamera实例
    /// </summary>
    public static yyRaceCameraEffect instance {
        get;
        private set;
    }

    private Animation mCameraAnim;

    public const string AnimName_Boost_Shake = "Boost_Shake";
    public const string AnimName_Explosion_Shake = "Explosion_Shake";
    public const string AnimName_HeliCrash_Shake = "HeliCrash_Shake";
    public const string AnimName_Speedup_Start = "Speedup_Start";
    public const string AnimName_Boost_PreShake = "Boost_PreShake";

    void Awake() {
        if (instance != null) {
            RaceDebug.LogWarning("Warning: yyRaceCamera Awake() instance != null");
        }
        // The last one to wake wins, and the warning does not prevent a second instance from
        // replacing the first.
        instance = this;
        mCameraAnim = animation;
        curCamera = camera;
    }

    void OnDestroy() {
        if (instance != this) {
            RaceDebug.LogWarning("Warning: yyRaceCamera OnDestroy() instance != this");
        }

        // Only the current instance clears the static reference, so destroying an older, replaced
        // instance leaves the newer one in place.
        if (instance == this) {
            instance = null;
        }
    }

    public void PlayCamShake(bool playShake, string animName = AnimName_Boost_Shake, float shakeValue = 0.4f) {
        if (mCameraAnim == null) {
            return;
        }

        if (playShake) {
            // The two weights sum to 1. With the default 0.4, the shake clip gets 0.4 and "None"
            // gets 0.6, so the shake plays at reduced strength.
            mCameraAnim.Blend(animName, shakeValue);
            mCameraAnim.Blend("None", (1f - shakeValue));
        }
        else {
            // Only the named clip and "None" are stopped, so a different animName than the one
            // started leaves that shake running.
            mCameraAnim.Stop(animName);
            mCameraAnim.Stop("None");
        }
    }

    /// <summary>
    /// 播放陨石爆炸的摄像机震动效果，<br />
    /// 返回值：持续时间，单位为秒
    /// </summary>
    /// <returns></returns>
    public float PlayCamExplosionShakeOnce() {
        float dura = 0f;
        if (mCameraAnim != null) {
            mCameraAnim.Play(AnimName_Explosion_Shake);
            // The method returns 0 when there is no Animation component; otherwise it returns the
            // clip length in seconds.
            dura = mCameraAnim[AnimName_Explosion_Shake].length;
        }
        return dura;
    }

    /// <summary>
    /// 播放直升机坠落时的摄像机震动效果，<br />
    /// 返回值：持续时间，单位为秒
    /// </summary>
    /// <returns></returns>
    public float PlayHelicopterCrashShakeOnce() {
        float dura = 0f;
        if (mCameraAnim != null) {
            mCameraAnim.Play(AnimName_HeliCrash_Shake);
            dura = mCameraAnim[AnimName_HeliCrash_Shake].length;
        }
        return dura;
    }
}
