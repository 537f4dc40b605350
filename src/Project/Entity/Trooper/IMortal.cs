/*
 * Contract of two parameterless hooks, Dead and Damaged; neither passes an amount or a source.
 */
namespace Assets.Scripts.Project.Entity.Trooper
{
    public interface IMortal
    {
        void Dead();
        void Damaged();
    }
}
