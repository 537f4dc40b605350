// Stand-in for UnityEngine.Audio.AudioMixer: keeps the exposed parameter values set on it.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        // Replaced, never changed in place, so a field-by-field copy (Instantiate) can share it.
        private Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            Dictionary<string, float> changed = new Dictionary<string, float>(values);
            changed[name] = value;
            values = changed;
            return true;
        }

        // False for a parameter never set.
        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }
    }
}
