/*
 * Volume control values numbered 0 to 3, with ToggleMute alongside separate Mute and Unmute
 * values.
 */
namespace Assets.Scripts.Core.View.Volume
{
    public enum VolumeControlEvent
    {
        Update,
        ToggleMute,
        Mute,
        Unmute
    }
}
