// Stand-in for UnityEngine.ScriptableObject (a data asset; Resources fills it from JSON) and
// TextAsset (a text file's contents).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }

    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            content = text ?? "";
        }

        public string text => content;

        public override string ToString()
        {
            return content;
        }
    }
}
