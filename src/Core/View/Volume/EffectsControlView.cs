/*
 * Declares EffectsControlView as a VolumeControlView subclass with no members of its own.
 */
namespace Assets.Scripts.Core.View.Volume
{
    public class EffectsControlView : VolumeControlView
    {
        
    }
}
