// Stand-in for UnityEngine's AudioSource and AudioClip: nothing is heard; Play logs the clip it
// plays and the source counts as playing for the clip's length (or until stopped, when looping).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        private AudioClip()
        {
        }

        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private float startedAt;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public bool mute { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null)
                {
                    return false;
                }
                return loop || Time.unscaledTime - startedAt < clip.length;
            }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.unscaledTime;
            Debug.Log("AudioSource '" + name + "' plays " + (clip != null ? "'" + clip.name + "'" : "no clip"));
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            if (oneShot != null)
            {
                Debug.Log("AudioSource '" + name + "' plays one shot '" + oneShot.name + "'");
            }
        }
    }
}
