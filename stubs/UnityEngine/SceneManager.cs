// Stand-in for UnityEngine.SceneManagement: Scene, SceneManager and LoadSceneMode. A scene is read
// from <Engine.DataPath>/Scenes/<name>.json (shape in ObjectLoader.cs); a scene without a file
// loads empty and says so in the log. Async loads and unloads complete on a later frame.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        internal int handle;
        internal string name;
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal readonly SceneData data;

        internal Scene(SceneData data)
        {
            this.data = data;
        }

        public string name => data?.name;

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.transform.parentTransform == null && go.sceneData == data)
                {
                    roots.Add(go);
                }
            }
            return roots.ToArray();
        }

        public override bool Equals(object other) => other is Scene s && s.data == data;
        public override int GetHashCode() => data?.handle ?? 0;
    }

    public static class SceneManager
    {
        private static readonly List<SceneData> scenes = new List<SceneData>();
        private static SceneData active;
        private static SceneData dontDestroyOnLoad;
        private static int nextHandle;

        internal static SceneData ActiveSceneData
        {
            get
            {
                if (active == null)
                {
                    ResetScenes();
                }
                return active;
            }
        }

        internal static void ResetScenes()
        {
            scenes.Clear();
            dontDestroyOnLoad = null;
            active = NewScene("Untitled");
        }

        private static SceneData NewScene(string name)
        {
            SceneData data = new SceneData { handle = ++nextHandle, name = name };
            scenes.Add(data);
            return data;
        }

        internal static void MoveToDontDestroyOnLoad(GameObject root)
        {
            if (dontDestroyOnLoad == null)
            {
                dontDestroyOnLoad = new SceneData { handle = ++nextHandle, name = "DontDestroyOnLoad" };
            }
            List<GameObject> tree = new List<GameObject>();
            Engine.CollectTree(root, tree);
            foreach (GameObject go in tree)
            {
                go.sceneData = dontDestroyOnLoad;
            }
        }

        public static int sceneCount
        {
            get { return scenes.Count; }
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene(scenes[index]);
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData data in scenes)
            {
                if (data.name == name)
                {
                    return new Scene(data);
                }
            }
            return new Scene(null);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        // Loads at once (Unity finishes this on the next frame; nothing here depends on the delay).
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            LoadNow(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            op.Begin(() => LoadNow(sceneName, mode));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            SceneData data = scene.data;
            if (data == null || !scenes.Contains(data))
            {
                Debug.LogWarning("UnloadSceneAsync: the scene is not loaded.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            op.Begin(() => Unload(data));
            return op;
        }

        private static void Unload(SceneData data)
        {
            if (!scenes.Contains(data))
            {
                return;
            }
            foreach (GameObject root in new Scene(data).GetRootGameObjects())
            {
                Engine.DestroyNow(root);
            }
            scenes.Remove(data);
            if (active == data)
            {
                // Unloading the last scene here leaves a new empty 'Untitled' scene active, while
                // Unity refuses to unload the last loaded scene.
                active = scenes.Count > 0 ? scenes[0] : NewScene("Untitled");
            }
        }

        private static void LoadNow(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in scenes.ToArray())
                {
                    Unload(old);
                }
            }
            SceneData data = NewScene(sceneName);
            scenes.Remove(data);
            if (mode == LoadSceneMode.Single)
            {
                scenes.Clear();
                active = data;
            }
            scenes.Add(data);
            string file = Path.Combine(Engine.DataPath, "Scenes", sceneName + ".json");
            if (!File.Exists(file))
            {
                // A scene with no file still becomes a loaded, empty scene in this stub, and in
                // Single mode the old scenes are already gone; Unity instead logs an error and
                // loads nothing for a scene it cannot find.
                Debug.Log("Scene '" + sceneName + "' has no file (" + file + "); it loads empty.");
                return;
            }
            ObjectLoader.LoadScene(File.ReadAllText(file), data);
        }
    }
}
