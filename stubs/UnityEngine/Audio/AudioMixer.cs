// Stand-in for UnityEngine.Audio.AudioMixer and AudioMixerGroup: the mixer logs each exposed
// parameter value set on it; a group names the mixer it belongs to, and an AudioSource plays
// through the group it outputs to.
using Newtonsoft.Json;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public bool SetFloat(string name, float value)
        {
            Debug.Log("AudioMixer '" + this.name + "' sets " + name + " to " + value.ToString("0.0") + " dB");
            return true;
        }
    }

    public class AudioMixerGroup : Object
    {
        [JsonProperty]
        public AudioMixer audioMixer { get; private set; }
    }
}
