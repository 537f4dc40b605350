/*
 * Enemy base values numbered 0 to 2: Wake, End, Spawn.
 */
namespace Assets.Scripts.Project.Entity.Enemy
{
    public enum EnemyBaseEvent
    {
        Wake,
        End,
        Spawn
    }
}
