using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Core.Manager.Audio
{
    /// <summary>
    /// Plays the sound clips of the game through one AudioSource. A clip is asked for by its name.
    /// </summary>
    public class AudioManager : EventView
    {
        public AudioSource Source;
        public AudioClip[] Clips;

        /// <summary>
        /// A name no clip carries only logs a warning.
        /// </summary>
        public void Play(string clipName)
        {
            foreach (AudioClip clip in Clips)
            {
                if (clip.name == clipName)
                {
                    Source.clip = clip;
                    Source.Play();
                    return;
                }
            }

            Debug.LogWarning("No audio clip: " + clipName);
        }
    }
}
