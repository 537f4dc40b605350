/*
 * Civil values Dead (0) and PreDead (1); the numbers follow declaration order.
 */
namespace Assets.Scripts.Project.Entity.Civil
{
    public enum CivilEvent {
        Dead,
        PreDead
    }
}
