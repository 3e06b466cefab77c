// Stand-in for UnityEngine.ParticleSystem and ParticleSystem.Particle (Unity 4): inert; settings are kept,
// no particle is ever alive.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 velocity { get; set; }
        }

        public float emissionRate { get; set; } = 10f;
        public int maxParticles { get; set; } = 1000;

        public int GetParticles(Particle[] particles) { return 0; }
        public void SetParticles(Particle[] particles, int size) { }
    }
}
