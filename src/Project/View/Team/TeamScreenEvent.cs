/*
 * Team screen values numbered 0 to 4, StartMission first and Disband last.
 */
using Assets.Scripts.Project.Model.Vo;

namespace Assets.Scripts.Project.View.Team
{
    public enum TeamScreenEvent
    {
        StartMission,
        Change,
        Info,
        GoBackMap,
        Disband
    }
}
