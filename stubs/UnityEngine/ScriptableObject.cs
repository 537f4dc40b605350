// Stand-in for UnityEngine.ScriptableObject (a data asset; Resources fills it from JSON) and
// TextAsset (a text file's contents).
using System;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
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

        public byte[] bytes => Encoding.UTF8.GetBytes(content);

        public override string ToString()
        {
            return content;
        }
    }
}
