/*
 * Quest type values numbered 0 to 12, with Collect as the default; IMissionModel.SetQuestCompleted
 * takes one of these.
 */
namespace Assets.Scripts.Project.Enums
{
    public enum QuestType
    {
        Collect,
        Destroy,
        KillAll,
        Kill,
        Learning,
        GoTo,
        Rescue,
        Defend,
        Survive,
        ThrowBomb,
        Shoot,
        Move,
        Clear
    }
}
