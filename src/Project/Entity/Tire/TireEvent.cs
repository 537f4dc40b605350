/*
 * Tire has one value, Completed, numbered 0.
 */
namespace Assets.Scripts.Project.Entity.Tire
{
    public enum TireEvent
    {
        Completed
    }
}
