// Stand-in for UnityEngine's Animator, Animation, RuntimeAnimatorController and AnimationClip: an
// Animator stores the parameters set on it (a trigger stays set until reset, as nothing consumes
// it here) and the state it was last told to play; an Animation plays its clip for the clip's length.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class Animator : Behaviour
    {
        private Dictionary<int, object> parameters;
        private int parametersOwnerId;

        public float speed { get; set; } = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        // Stand-in only: the state hash, layer and normalized time of the last Play.
        public int playingStateHash { get; private set; }

        public int playingLayer { get; private set; }

        public float playingNormalizedTime { get; private set; }

        public static int StringToHash(string name)
        {
            // A stable hash of the name (CRC-32).
            uint crc = 0xFFFFFFFFu;
            foreach (char ch in name ?? string.Empty)
            {
                crc ^= (byte)ch;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
                }
            }
            return unchecked((int)(crc ^ 0xFFFFFFFFu));
        }

        private Dictionary<int, object> Parameters
        {
            get
            {
                // A copy made by Instantiate starts with its own, empty table (parameters are run-time state).
                if (parameters == null || parametersOwnerId != GetInstanceID())
                {
                    parameters = new Dictionary<int, object>();
                    parametersOwnerId = GetInstanceID();
                }
                return parameters;
            }
        }

        private T Get<T>(int id)
        {
            object value;
            return Parameters.TryGetValue(id, out value) && value is T typed ? typed : default(T);
        }

        public void SetBool(string name, bool value)
        {
            SetBool(StringToHash(name), value);
        }

        public void SetBool(int id, bool value)
        {
            Parameters[id] = value;
        }

        public bool GetBool(string name)
        {
            return GetBool(StringToHash(name));
        }

        public bool GetBool(int id)
        {
            return Get<bool>(id);
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(StringToHash(name), value);
        }

        public void SetFloat(int id, float value)
        {
            Parameters[id] = value;
        }

        public float GetFloat(string name)
        {
            return GetFloat(StringToHash(name));
        }

        public float GetFloat(int id)
        {
            return Get<float>(id);
        }

        public void SetInteger(string name, int value)
        {
            SetInteger(StringToHash(name), value);
        }

        public void SetInteger(int id, int value)
        {
            Parameters[id] = value;
        }

        public int GetInteger(string name)
        {
            return GetInteger(StringToHash(name));
        }

        public int GetInteger(int id)
        {
            return Get<int>(id);
        }

        // A trigger reads back through GetBool, as in Unity.
        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void SetTrigger(int id)
        {
            Parameters[id] = true;
        }

        public void ResetTrigger(string name)
        {
            ResetTrigger(StringToHash(name));
        }

        public void ResetTrigger(int id)
        {
            Parameters[id] = false;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            playingStateHash = stateNameHash;
            playingLayer = layer;
            playingNormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }
    }

    public class Animation : Behaviour
    {
        private float playStartedAt = float.NegativeInfinity;

        public AnimationClip clip { get; set; }

        public bool isPlaying
        {
            get { return clip != null && Time.time - playStartedAt < clip.length; }
        }

        // Plays the default clip; false when there is none.
        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            playStartedAt = Time.time;
            return true;
        }

        public void Stop()
        {
            playStartedAt = float.NegativeInfinity;
        }
    }
}
