/*
 * EnemyEvent is public; EnemyTowerEvent has no access modifier, so it is internal to its assembly.
 */
namespace Assets.Scripts.Project.Entity.Enemy
{
    public enum EnemyEvent
    {
        Dead,
        DropItem,
        PreDead
    }

    enum EnemyTowerEvent
    {
        Dead
    }
}
