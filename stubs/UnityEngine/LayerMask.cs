// Stand-in for UnityEngine.LayerMask and the project's layer names. Unity's built-in layers keep
// their numbers; a project layer name (set in Unity's tag manager, which is not part of the code)
// gets the next free number from 8 the first time it is asked for, and keeps it for the run.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };
        private static int nextLayer = 8;

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            if (!layers.TryGetValue(layerName, out int layer))
            {
                if (nextLayer > 31)
                {
                    return -1;
                }
                layer = nextLayer++;
                layers[layerName] = layer;
            }
            return layer;
        }

        public static int GetMask(params string[] layerNames)
        {
            int result = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0)
                {
                    result |= 1 << layer;
                }
            }
            return result;
        }
    }
}
