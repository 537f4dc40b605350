/*
 * Team trooper has one value, OnChangeTrooper, numbered 0.
 */
namespace Assets.Scripts.Project.View.Team
{
    public enum TeamTrooperEvent
    {
        OnChangeTrooper
    }
}
