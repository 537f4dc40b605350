/*
 * HUD screen values numbered 0 to 4, Pause first; CinameticCompleted is spelled as declared.
 */
namespace Assets.Scripts.Project.View.Hud
{
    public enum HudScreenEvent
    {
        Pause,
        TimeOut,
        Map,
        Skip,
        CinameticCompleted
    }
}
