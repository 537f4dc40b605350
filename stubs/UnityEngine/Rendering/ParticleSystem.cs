// Stand-in for UnityEngine.ParticleSystem: plays and stops (with its child systems, as Unity does
// by default) and reports whether it is playing; no particles are simulated.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play(bool withChildren = true)
        {
            ForEach(withChildren, p => p.isPlaying = true);
        }

        public void Stop(bool withChildren = true)
        {
            ForEach(withChildren, p => p.isPlaying = false);
        }

        // Removes the live particles; there are none to remove here.
        public void Clear(bool withChildren = true)
        {
        }

        private void ForEach(bool withChildren, System.Action<ParticleSystem> action)
        {
            if (!withChildren)
            {
                action(this);
                return;
            }
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
            {
                action(system);
            }
        }
    }
}
