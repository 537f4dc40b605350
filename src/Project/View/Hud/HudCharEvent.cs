/*
 * HUD character values: CharSelected 0, Revive 1, Update 2.
 */
namespace Assets.Scripts.Project.View.Hud
{
    public enum HudCharEvent
    {
        CharSelected,
        Revive,
        Update
    }
}
