/*
 * Enemy type values numbered 0 to 6, so default(EnemyType) is Boss.
 */
namespace Assets.Scripts.Project.Enums
{
    public enum EnemyType
    {
        Boss,
        Captain1,
        Captain2,
        Soldier1,
        Soldier2,
        Soldier3,
        BigBoss
    }
}
