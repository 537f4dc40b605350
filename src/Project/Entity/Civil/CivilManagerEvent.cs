/*
 * Civil manager has one value, CivilCount, numbered 0.
 */
namespace Assets.Scripts.Project.Entity.Civil
{
    public enum CivilManagerEvent {
        CivilCount
    }
}
