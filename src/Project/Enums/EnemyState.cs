/*
 * Enemy state values Aware 0, Unaware 1, Attacking 2, so default(EnemyState) is Aware.
 */
namespace Assets.Scripts.Project.Enums
{
    public enum  EnemyState{
        Aware,
        Unaware,
        Attacking
    }
}
