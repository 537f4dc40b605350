// Stand-in for UnityEngine.Audio.AudioMixer and AudioMixerGroup: the mixer keeps the exposed
// parameter values set on it (logging each) and gives them back; a group names the mixer it
// belongs to, and an AudioSource plays through the group it outputs to.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            Debug.Log("AudioMixer '" + this.name + "' sets " + name + " to " + value.ToString("0.0") + " dB");
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
        [JsonProperty]
        public AudioMixer audioMixer { get; private set; }
    }
}
