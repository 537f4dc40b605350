using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Core.Manager.Audio
{
    /// <summary>
    /// Plays the sound clips of the game through one AudioSource, and the music through another. A
    /// clip is asked for by its name.
    /// </summary>
    public class AudioManager : EventView
    {
        public AudioSource Source;
        public AudioClip[] Clips;
        public AudioSource MusicSource;
        /// <summary>
        /// The lobby's song and the song of a level under way.
        /// </summary>
        public AudioClip ThemeSong;
        public AudioClip GameplaySong;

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

        /// <summary>
        /// The song already playing goes on rather than starting over.
        /// </summary>
        public void PlayMusic(AudioClip song)
        {
            if (MusicSource.clip == song)
            {
                return;
            }

            MusicSource.clip = song;
            MusicSource.Play();
        }
    }
}
