/*
 * Bullet type values: Enemy is 0, Trooper is 1.
 */
namespace Assets.Scripts.Project.Enums
{
    public enum BulletType
    {
        Enemy,
        Trooper
    }
}
