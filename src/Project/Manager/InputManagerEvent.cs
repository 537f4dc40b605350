/*
 * Input manager values numbered 0 to 6, Fire first; ShowHealts is spelled as declared.
 */
namespace Assets.Scripts.Project.Manager
{
    public enum InputManagerEvent
    {
        Fire,
        Move,
        Grenade,
        Deactivate,
        ShowHealts,
        ShowTrooperCircle,
        Hack
    }
}
