// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener (Unity 4): inert audio. Settings are
// kept, nothing plays (isPlaying false) and clips last 0 s.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get { return 0f; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float time { get; set; }
        public bool isPlaying { get { return false; } }

        public void Play() { }
        public void Stop() { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
