// Stand-in for UnityEngine.ParticleSystem and ParticleSystem.Particle (Unity 4): inert; settings are kept,
// no particle is ever alive.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float lifetime { get; set; }
            public float startLifetime { get; set; }
            public float size { get; set; }
            public float rotation { get; set; }
            public Color32 color { get; set; }
        }

        public float emissionRate { get; set; } = 10f;
        public int maxParticles { get; set; } = 1000;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float startLifetime { get; set; } = 5f;
        public Color startColor { get; set; } = Color.white;
        public bool enableEmission { get; set; } = true;
        public bool isPlaying { get { return false; } }
        public bool isStopped { get { return true; } }
        public int particleCount { get { return 0; } }

        public int GetParticles(Particle[] particles) { return 0; }
        public void SetParticles(Particle[] particles, int size) { }
        public void Play() { }
        public void Play(bool withChildren) { }
        public void Stop() { }
        public void Stop(bool withChildren) { }
        public void Pause() { }
        public void Clear() { }
        public void Emit(int count) { }
    }
}
