/*
 * Volume view contract exposing a dispatcher, a read-only AudioMixer, a read-write float Level and
 * a LinearToDecibel converter.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine.Audio;

namespace Assets.Scripts.Core.View.Volume
{
    public interface IVolumeControlView
    {
        IEventDispatcher dispatcher { get;}
        AudioMixer Mixer {get;}
        float Level { get; set; }
        float LinearToDecibel (float linear);
    }
}
