// Stand-in for UnityEngine.ParticleSystem: no particles are simulated, so Play, Stop and Clear do
// nothing.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public void Play(bool withChildren = true)
        {
        }

        public void Stop(bool withChildren = true)
        {
        }

        public void Clear(bool withChildren = true)
        {
        }
    }
}
