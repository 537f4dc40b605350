/*
 * Hostage values: Dead is 0 and Rescued is 1.
 */
namespace Assets.Scripts.Project.Entity.Hostage
{
    public enum HostageEvent
    {
        Dead,
        Rescued
    }
}
