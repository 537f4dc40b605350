/*
 * Contract of two parameterless void hooks, Wake and Sleep.
 */
namespace Assets.Scripts.Core.Manager.Pool
{
    public interface IPoolable
    {
        void Wake();
        void Sleep();
    }
}
