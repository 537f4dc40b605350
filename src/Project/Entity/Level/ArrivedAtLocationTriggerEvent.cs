/*
 * Single trigger value, EnteredTrooper, numbered 0.
 */
namespace Assets.Scripts.Project.Entity.Level
{
    public enum ArrivedAtLocationTriggerEvent
    {
        EnteredTrooper
    }
}
