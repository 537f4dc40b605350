/*
 * House has one value, Enter, numbered 0.
 */
namespace Assets.Scripts.Project.Entity.Level
{
    public enum HouseEvent
    {
        Enter
    }
}
