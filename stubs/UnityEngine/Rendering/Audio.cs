// Stand-in for UnityEngine's AudioSource and AudioClip: nothing is heard; Play logs the clip it
// plays and the mixer group it plays through.
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        private AudioClip()
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public void Play()
        {
            Debug.Log("AudioSource '" + name + "' plays " + (clip != null ? "'" + clip.name + "'" : "no clip")
                + (outputAudioMixerGroup != null ? " through mixer group '" + outputAudioMixerGroup.name + "'" : ""));
        }
    }
}
