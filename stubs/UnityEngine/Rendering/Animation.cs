// Stand-in for UnityEngine's Animator, Animation and AnimationClip: nothing is animated. An
// Animator stores the parameters it is given, by name; an Animation's Play answers whether it has
// a clip.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }

    public class Animator : Behaviour
    {
        // Readonly, so each Instantiate copy keeps parameters of its own.
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        // A trigger stays set, as nothing here consumes it.
        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }

        // Plays the default clip; false when there is none.
        public bool Play()
        {
            return clip != null;
        }
    }
}
