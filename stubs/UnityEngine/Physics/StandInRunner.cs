// Stand-in only (no Unity counterpart): one hidden, never-unloaded GameObject that carries the
// per-frame helpers of the world stand-ins (physics step, input frame end). It is made when first
// needed and forgotten when the engine resets.
namespace UnityEngine
{
    internal static class StandInRunner
    {
        private static GameObject host;

        static StandInRunner()
        {
            Engine.Resetting += () => host = null;
        }

        internal static T Get<T>() where T : Component
        {
            if (host == null)
            {
                host = new GameObject("~StandInRunner");
                Object.DontDestroyOnLoad(host);
            }
            T component = host.GetComponent<T>();
            if (component == null)
            {
                component = host.AddComponent<T>();
            }
            return component;
        }
    }
}
