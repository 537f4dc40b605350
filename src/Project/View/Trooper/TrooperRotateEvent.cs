/*
 * Trooper rotate values numbered 0 to 2; the trailing comma adds no member.
 */
namespace Assets.Scripts.Project.View.Trooper
{
    public enum TrooperRotateEvent
    {
        ShowTrooper,
        DisableTrooper,
        ResetTrooperRotation,
       
    }
}
