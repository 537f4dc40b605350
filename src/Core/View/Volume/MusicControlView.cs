/*
 * Declares MusicControlView as a VolumeControlView subclass with no members of its own.
 */
namespace Assets.Scripts.Core.View.Volume
{
    public class MusicControlView : VolumeControlView
    {

    }
}
