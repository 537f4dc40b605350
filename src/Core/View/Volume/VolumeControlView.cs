using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Assets.Scripts.Core.View.Volume
{
    /// <summary>
    /// A volume slider. Moving it dispatches VolumeControlEvent.Update; the mediator reads Level
    /// and writes it to the settings and to the mixer.
    /// </summary>
    public abstract class VolumeControlView : EventView, IVolumeControlView
    {
        public AudioMixer AudioMixer;
        public Slider Slider;

        public AudioMixer Mixer
        {
            get { return AudioMixer; }
        }

        /// <summary>
        /// The slider's value, from 0 to 1.
        /// </summary>
        public float Level
        {
            get { return Slider.value; }
            set { Slider.value = value; }
        }

        /// <summary>
        /// 0 gives -80 dB, the mixer's silence, as the logarithm of 0 has no value.
        /// </summary>
        public float LinearToDecibel(float linear)
        {
            if (linear <= 0f)
            {
                return -80f;
            }

            return 20f * Mathf.Log10(linear);
        }

        /// <summary>
        /// Wired to the slider's value change.
        /// </summary>
        public void OnLevelChanged()
        {
            dispatcher.Dispatch(VolumeControlEvent.Update);
        }
    }
}
