// Stand-in only (no Unity counterpart): drives the stand-in engine. Holds every live GameObject,
// steps frames in Unity's order (Start, FixedUpdate, Update, coroutines, finished async
// operations, LateUpdate, end-of-frame coroutines, pending Destroys), and sends Unity messages
// found by name through reflection (cached per type).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        // Raised at the start of Reset (Strange clears its root context here).
        public static event Action Resetting;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();

        public static bool QuitRequested { get; internal set; }

        // Folder holding Resources/ and Scenes/.
        public static string DataPath { get; set; } = AppContext.BaseDirectory;

        // Destroys every object and scene (without messages), clears coroutines, caches and time,
        // sets the scripts' static fields back as a new process would, sets
        // Application.persistentDataPath (argument, else GAME_PERSISTENT_DATA_PATH, else
        // <base directory>/PersistentData) and reloads PlayerPrefs from there.
        public static void Reset(string persistentDataPath = null)
        {
            Resetting?.Invoke();
            foreach (GameObject go in objects)
            {
                MarkDestroyed(go);
            }
            objects.Clear();
            pendingDestroys.Clear();
            Coroutines.Clear();
            AsyncOperation.ClearAll();
            Resources.ClearCache();
            SceneManager.ResetScenes();
            Time.ResetTime();
            // Each reset seeds Random with 0, so random sequences repeat from run to run, unlike
            // Unity, which seeds its generator with a varying value at startup.
            Random.InitState(0);
            QuitRequested = false;
            // Reachability is always set to the local-network value here, whereas Unity reports
            // the device's actual connection.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.persistentDataPath = DefaultPersistentDataPath(persistentDataPath);
            PlayerPrefs.Reload();
            ReloadScriptStatics();
        }

        // A restart starts the scripts' static state over, as Unity's domain reload does: in every
        // loaded assembly built against the engine, each static field that is not readonly goes
        // back to its default and the static constructor runs again to set its initial value.
        private static void ReloadScriptStatics()
        {
            string engine = typeof(Engine).Assembly.GetName().Name;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Static fields of assemblies that do not reference the engine, such as plain
                // libraries, keep their values across a reset, whereas a domain reload starts
                // every assembly over.
                if (assembly.GetName().Name == engine || !Array.Exists(assembly.GetReferencedAssemblies(), a => a.Name == engine))
                {
                    continue;
                }
                foreach (Type type in assembly.GetTypes())
                {
                    // Generic type definitions are skipped, and GetTypes returns no closed generic
                    // types, so the statics of generic classes survive a reset, unlike a domain
                    // reload.
                    if (type.ContainsGenericParameters)
                    {
                        continue;
                    }
                    bool reset = false;
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsInitOnly && !field.IsLiteral)
                        {
                            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                            reset = true;
                        }
                    }
                    // A type whose static fields are all readonly or const is not reset and its
                    // initializer does not rerun, so the state held through those fields survives,
                    // unlike a domain reload.
                    if (reset && type.TypeInitializer != null)
                    {
                        // Invoking a type initializer by reflection does not run it again, a call
                        // emitted to it does.
                        DynamicMethod rerun = new DynamicMethod("Rerun" + type.Name, null, Type.EmptyTypes, type.Module, true);
                        ILGenerator il = rerun.GetILGenerator();
                        il.Emit(OpCodes.Call, type.TypeInitializer);
                        il.Emit(OpCodes.Ret);
                        rerun.Invoke(null, null);
                    }
                }
            }
        }

        internal static string DefaultPersistentDataPath(string given)
        {
            string path = given;
            if (string.IsNullOrEmpty(path))
            {
                path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
            }
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
            }
            return path;
        }

        // Steps until Application.Quit was called or maxFrames frames ran (<= 0: no limit).
        public static int Run(int maxFrames)
        {
            int frames = 0;
            while (!QuitRequested && (maxFrames <= 0 || frames < maxFrames))
            {
                Step();
                frames++;
            }
            return frames;
        }

        // Runs one frame.
        public static void Step()
        {
            Time.BeginFrame();
            List<Component> live = new List<Component>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.isDestroyed || go.isTemplate || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (Messages.For(c.GetType()).HasFrameMessages)
                    {
                        live.Add(c);
                    }
                }
            }
            foreach (Component c in live)
            {
                if (!c.started && IsRunning(c))
                {
                    c.started = true;
                    object result = Send(c, Messages.For(c.GetType()).Start);
                    if (result is IEnumerator routine && c is MonoBehaviour mb)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
            // Each step runs exactly one FixedUpdate pass, or none at timeScale 0, whereas Unity
            // runs as many fixed steps as the elapsed time calls for, which can be none or several
            // in one frame.
            if (Time.timeScale > 0f)
            {
                RunMessage(live, m => m.FixedUpdate);
            }
            // This call runs even at timeScale 0, so coroutines waiting on WaitForFixedUpdate
            // still resume, whereas Unity runs no fixed step then and they keep waiting.
            Coroutines.Resume(Coroutines.Phase.FixedUpdate);
            RunMessage(live, m => m.Update);
            Coroutines.Resume(Coroutines.Phase.Frame);
            AsyncOperation.CompleteReady();
            RunMessage(live, m => m.LateUpdate);
            Coroutines.Resume(Coroutines.Phase.EndOfFrame);
            ProcessDestroys();
        }

        private static void RunMessage(List<Component> live, Func<Messages, MethodInfo> pick)
        {
            foreach (Component c in live)
            {
                MethodInfo method = pick(Messages.For(c.GetType()));
                if (method != null && c.started && IsRunning(c))
                {
                    Send(c, method);
                }
            }
        }

        private static bool IsRunning(Component c)
        {
            GameObject go = c.gameObjectRef;
            return !c.isDestroyed && c.awoken && go != null && !go.isDestroyed && !go.isTemplate
                && go.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }

        internal static object Send(Component c, MethodInfo method, params object[] args)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                int count = method.GetParameters().Length;
                return method.Invoke(c, count == 0 ? null : args.Length == count ? args : new object[] { false });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // Sends a message that takes no argument or the given one (OnApplicationPause(bool)) to every live component.
        internal static void Broadcast(string message, params object[] args)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.isDestroyed || go.isTemplate || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    MethodInfo method = Messages.For(c.GetType()).Find(message);
                    if (method != null && IsRunning(c))
                    {
                        Send(c, method, args);
                    }
                }
            }
        }

        // ---- life cycle ----

        internal static void Register(GameObject go, SceneData scene)
        {
            go.sceneData = scene;
            objects.Add(go);
        }

        // Makes built hierarchies (loaded or cloned, still marked template) live in the scene, then
        // runs Awake and OnEnable over their active objects, parents first.
        internal static void BringToLife(List<GameObject> roots, SceneData scene)
        {
            foreach (GameObject root in roots)
            {
                List<GameObject> all = new List<GameObject>();
                CollectTree(root, all);
                foreach (GameObject go in all)
                {
                    go.isTemplate = false;
                    Register(go, scene);
                }
            }
            foreach (GameObject root in roots)
            {
                RefreshActivation(root);
            }
        }

        internal static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children)
            {
                CollectTree(child.gameObject, into);
            }
        }

        // Brings every component under go up to date with its object's activity: Awake on first
        // activation, OnEnable / OnDisable as it goes live or not; coroutines stop when inactive.
        internal static void RefreshActivation(GameObject go)
        {
            if (go.isTemplate || go.isDestroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                RefreshComponent(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                RefreshActivation(child.gameObject);
            }
        }

        internal static void RefreshComponent(Component c)
        {
            GameObject go = c.gameObjectRef;
            if (go == null || go.isTemplate || go.isDestroyed || c.isDestroyed)
            {
                return;
            }
            Messages messages = Messages.For(c.GetType());
            if (!c.awoken && go.activeInHierarchy)
            {
                c.awoken = true;
                Send(c, messages.Awake);
            }
            bool live = !c.isDestroyed && go.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
            if (live && !c.enableState)
            {
                c.enableState = true;
                Send(c, messages.OnEnable);
            }
            else if (!live && c.enableState)
            {
                c.enableState = false;
                Send(c, messages.OnDisable);
            }
            if (!go.activeInHierarchy && c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
            }
        }

        // ---- destroying ----

        private struct PendingDestroy
        {
            public Object Target;
            public double Time;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new PendingDestroy { Target = obj, Time = UnityEngine.Time.timeAsDouble + delay });
        }

        private static void ProcessDestroys()
        {
            List<PendingDestroy> due = pendingDestroys.FindAll(p => p.Time <= UnityEngine.Time.timeAsDouble);
            pendingDestroys.RemoveAll(p => p.Time <= UnityEngine.Time.timeAsDouble);
            foreach (PendingDestroy p in due)
            {
                if (!Object.IsNull(p.Target))
                {
                    DestroyNow(p.Target);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(go, tree);
                if (!go.isTemplate)
                {
                    foreach (GameObject g in tree)
                    {
                        foreach (Component c in g.components.ToArray())
                        {
                            if (c.enableState)
                            {
                                c.enableState = false;
                                Send(c, Messages.For(c.GetType()).OnDisable);
                            }
                        }
                    }
                    foreach (GameObject g in tree)
                    {
                        foreach (Component c in g.components.ToArray())
                        {
                            if (c.awoken)
                            {
                                Send(c, Messages.For(c.GetType()).OnDestroy);
                            }
                        }
                    }
                }
                go.transform.parentTransform?.children.Remove(go.transform);
                go.transform.parentTransform = null;
                foreach (GameObject g in tree)
                {
                    MarkDestroyed(g);
                }
                objects.RemoveAll(o => o.isDestroyed);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying a Transform is not allowed; destroy its GameObject instead.");
            }
            else if (obj is Component component)
            {
                if (component.enableState)
                {
                    component.enableState = false;
                    Send(component, Messages.For(component.GetType()).OnDisable);
                }
                if (component.awoken)
                {
                    Send(component, Messages.For(component.GetType()).OnDestroy);
                }
                if (component is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                }
                component.gameObjectRef?.components.Remove(component);
                component.isDestroyed = true;
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                }
                c.isDestroyed = true;
            }
            go.isDestroyed = true;
        }

        // ---- searching ----

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.isDestroyed && !go.isTemplate)
                {
                    yield return go;
                }
            }
        }

        internal static List<Object> FindObjects(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                    }
                }
            }
            return found;
        }

        internal static int RootIndex(GameObject go)
        {
            int index = 0;
            foreach (GameObject other in LiveObjects())
            {
                if (other == go)
                {
                    return index;
                }
                if (other.transform.parentTransform == null && other.sceneData == go.sceneData)
                {
                    index++;
                }
            }
            return 0;
        }
    }

    // The Unity messages of one component type, looked up once by name (any access level,
    // walking up the base types; invoking a base virtual dispatches to the override).
    internal sealed class Messages
    {
        private static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
        private readonly Type type;
        private readonly Dictionary<string, MethodInfo> others = new Dictionary<string, MethodInfo>();

        public readonly MethodInfo Awake;
        public readonly MethodInfo OnEnable;
        public readonly MethodInfo Start;
        public readonly MethodInfo FixedUpdate;
        public readonly MethodInfo Update;
        public readonly MethodInfo LateUpdate;
        public readonly MethodInfo OnDisable;
        public readonly MethodInfo OnDestroy;
        public readonly bool HasFrameMessages;

        private Messages(Type type)
        {
            this.type = type;
            Awake = Find("Awake");
            OnEnable = Find("OnEnable");
            Start = Find("Start");
            FixedUpdate = Find("FixedUpdate");
            Update = Find("Update");
            LateUpdate = Find("LateUpdate");
            OnDisable = Find("OnDisable");
            OnDestroy = Find("OnDestroy");
            HasFrameMessages = Start != null || FixedUpdate != null || Update != null || LateUpdate != null;
        }

        public static Messages For(Type type)
        {
            if (!cache.TryGetValue(type, out Messages messages))
            {
                messages = new Messages(type);
                cache[type] = messages;
            }
            return messages;
        }

        public MethodInfo Find(string name)
        {
            if (others.TryGetValue(name, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == name && !m.IsGenericMethodDefinition && (ps.Length == 0 || (ps.Length == 1 && ps[0].ParameterType == typeof(bool))))
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            others[name] = found;
            return found;
        }
    }
}
