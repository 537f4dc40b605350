// Stand-in for UnityEngine.Audio.AudioMixer: takes the exposed parameter values set on it and
// keeps none, as nothing reads them back here.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public bool SetFloat(string name, float value)
        {
            return true;
        }
    }
}
