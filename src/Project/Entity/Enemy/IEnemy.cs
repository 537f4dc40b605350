/*
 * Enemy contract with a single parameterless Wake method.
 */
namespace Assets.Scripts.Project.Entity.Enemy
{
    public interface IEnemy
    {
        void Wake();
    }
}
