// Stand-in for UnityEngine.Resources: assets read from <Engine.DataPath>/Resources/<path>.json.
// A GameObject is a prefab, kept as a template outside every scene (Instantiate copies it); a
// component type gives that component of the prefab; a ScriptableObject type is filled by
// Newtonsoft from the JSON (the type's own [JsonProperty] names); TextAsset gives the text (a
// .txt file is read too); any other engine type gives a named placeholder filled from the JSON.
// Loaded assets are cached. Missing gives null.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static void ClearCache()
        {
            cache.Clear();
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = (GameObject)Load(path, typeof(GameObject));
                return prefab == null ? null : prefab.GetComponent(type);
            }
            string file = FindFile(path);
            if (file == null)
            {
                return null;
            }
            string text = File.ReadAllText(file);
            if (type == typeof(Object))
            {
                type = LooksLikePrefab(file, text) ? typeof(GameObject) : typeof(TextAsset);
            }
            string key = type.FullName + ":" + path;
            if (cache.TryGetValue(key, out Object cached) && cached != null)
            {
                return cached;
            }
            Object asset = Create(path, type, file, text);
            if (asset != null)
            {
                cache[key] = asset;
            }
            return asset;
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest request = new ResourceRequest { path = path, type = type };
            request.Begin(request.LoadNow);
            return request;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            // Nothing is unloaded in this stub: the cache still holds every loaded asset, whereas
            // Unity frees assets that nothing references any more.
            op.Begin(null);
            return op;
        }

        private static string FindFile(string path)
        {
            string baseName = Path.Combine(Engine.DataPath, "Resources", path);
            foreach (string extension in new[] { ".json", ".txt" })
            {
                if (File.Exists(baseName + extension))
                {
                    return baseName + extension;
                }
            }
            return null;
        }

        private static bool LooksLikePrefab(string file, string text)
        {
            if (!file.EndsWith(".json"))
            {
                return false;
            }
            try
            {
                return JToken.Parse(text) is JObject o && (o["components"] != null || o["children"] != null);
            }
            catch (JsonException)
            {
                return false;
            }
        }

        private static Object Create(string path, Type type, string file, string text)
        {
            string name = Path.GetFileName(path);
            try
            {
                if (type == typeof(GameObject))
                {
                    return ObjectLoader.BuildTemplate(JObject.Parse(text));
                }
                if (typeof(TextAsset).IsAssignableFrom(type))
                {
                    return new TextAsset(text) { name = name };
                }
                if (typeof(ScriptableObject).IsAssignableFrom(type))
                {
                    ScriptableObject data = ScriptableObject.CreateInstance(type);
                    JsonConvert.PopulateObject(text, data, ObjectLoader.CreateSettings());
                    data.name = name;
                    return data;
                }
                Object placeholder = ObjectLoader.Placeholder(type, name);
                if (placeholder != null && text.TrimStart().StartsWith("{"))
                {
                    JsonConvert.PopulateObject(text, placeholder, ObjectLoader.CreateSettings());
                    placeholder.name = name;
                }
                return placeholder;
            }
            catch (JsonException e)
            {
                Debug.LogError("Resources: cannot read '" + file + "' as " + type.FullName + ": " + e.Message);
                return null;
            }
        }
    }
}
