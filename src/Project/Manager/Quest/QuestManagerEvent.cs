/*
 * Quest manager has one value, StartTimer, numbered 0.
 */
namespace Assets.Scripts.Project.Manager.Quest
{
    public enum QuestManagerEvent
    {
        StartTimer
    }
}
