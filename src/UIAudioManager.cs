using UnityEngine;

/// <summary>
/// UI sounds and background music. The static calls are safe in any scene (MessageBox makes them
/// in the race too). No clips are loaded here, so nothing is heard; only the volumes set from the
/// settings panel are kept.
/// </summary>
public class UIAudioManager : MonoBehaviour
{
    public static UIAudioManager instance;

    private float backMusicVolum = 1f;
    private float soundEffectVolum = 1f;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public static void PlaySoundEffect(UISoundEffectType type)
    {
        // No clips are loaded, so there is nothing to play.
    }

    public static void StartLoopSoundEffect(UISoundEffectType type)
    {
        // No clips are loaded, so there is nothing to loop.
    }

    public void SetBackMusicVolum(float volum)
    {
        backMusicVolum = volum;
    }

    public void SetSouneEffectVolum(float volum)
    {
        soundEffectVolum = volum;
    }
}
