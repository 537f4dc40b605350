/*
 * Audio event identifiers for playback, effect and music toggles, and theme control.
 */
namespace Assets.Scripts.Core.Manager.Audio
{
    public enum AudioEvent
    {
        Play,
        ToggleEffects,
        ToggleMusic,
        Update,
        StartThemeSong,
        StopThemeSong,
        StartGameplay,
    }
}
