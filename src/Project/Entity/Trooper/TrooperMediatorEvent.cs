/*
 * Trooper mediator values numbered 0 to 2: ReceivedDamage, Dead, Damage.
 */
namespace Assets.Scripts.Project.Entity.Trooper
{
    public enum TrooperMediatorEvent
    {
        ReceivedDamage,
        Dead,
        Damage
    }
}
