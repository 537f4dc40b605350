/*
 * Collectible has one value, Collected, numbered 0.
 */
namespace Assets.Scripts.Project.Entity.Level
{
    public enum CollectibleEvent
    {
        Collected
    }
}
