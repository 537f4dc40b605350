/*
 * Quest values numbered 0 to 9; Completed is 0 and therefore the default.
 */
namespace Assets.Scripts.Project.Manager.Quest
{
    public enum QuestEvent
    {
        Completed,
        ObjectDestroyed,
        ItemCollected,
        TrooperDead,
        EnemyDead,
        HostageDead,
        ArrivedAtLocation,
        Timeout,
        Revived,
        Fired
    }
}
