// Stand-in for UnityEngine.GameObject: a named, tagged, layered object holding components, with
// SetActive (running OnEnable/OnDisable, and Awake on first activation), AddComponent (with
// RequireComponent), the GetComponent* searches (interface types allowed) and Find.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool activeSelfValue = true;
        internal SceneData sceneData;
        // A prefab template, or an object still being built: it is in no scene and gets no messages.
        internal bool isTemplate;
        private string goName;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool template)
        {
            goName = name;
            isTemplate = template;
            transformComponent = new Transform();
            transformComponent.gameObjectRef = this;
            this.components.Add(transformComponent);
            if (!template)
            {
                Engine.Register(this, SceneManager.ActiveSceneData);
            }
        }

        internal override string GetObjectName()
        {
            return goName;
        }

        internal override void SetObjectName(string value)
        {
            goName = value;
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any string is stored as the tag in this stub, while Unity throws when the tag is not
        /// defined in the project's tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is stored as the layer in this stub, while Unity accepts only 0 to 31 and logs
        /// an error for other values.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfValue)
                {
                    return false;
                }
                Transform parent = transformComponent.parentTransform;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }
            activeSelfValue = value;
            Engine.RefreshActivation(this);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component component = AddComponentUnawake(componentType, true);
            if (!isTemplate)
            {
                Engine.RefreshComponent(component);
            }
            return component;
        }

        // Adds the component (and, if asked, what its [RequireComponent] names) without running any
        // message; loading and cloning use this.
        internal Component AddComponentUnawake(Type componentType, bool withRequired)
        {
            if (withRequired)
            {
                foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                {
                    // Only the first type named by each [RequireComponent] is added in this stub,
                    // while Unity also adds the second and third types the attribute can name.
                    Type needed = req.m_Type0;
                    if (needed != null && !needed.IsAbstract && GetComponent(needed) == null)
                    {
                        Component extra = AddComponentUnawake(needed, true);
                        if (!isTemplate)
                        {
                            Engine.RefreshComponent(extra);
                        }
                    }
                }
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(transformComponent))
                {
                    return transformComponent;
                }
                Transform replacement = (Transform)Activator.CreateInstance(componentType, true);
                replacement.gameObjectRef = this;
                transformComponent.MoveStateTo(replacement);
                components[components.IndexOf(transformComponent)] = replacement;
                transformComponent.isDestroyed = true;
                transformComponent = replacement;
                return replacement;
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.gameObjectRef = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.isDestroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            CollectComponents(typeof(T), result);
            return result.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> result = new List<Component>();
            CollectComponents(type, result);
            return result.ToArray();
        }

        internal void CollectComponents<T>(Type type, List<T> result)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.isDestroyed)
                {
                    result.Add((T)(object)c);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T), false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return null;
            }
            Component own = GetComponent(type);
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in transformComponent.children)
            {
                Component found = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(typeof(T), includeInactive, result);
            return result.ToArray();
        }

        private void CollectInChildren<T>(Type type, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            CollectComponents(type, result);
            foreach (Transform child in transformComponent.children)
            {
                child.gameObject.CollectInChildren(type, includeInactive, result);
            }
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T), false);
        }

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Component found = t.gameObject.GetComponent(type);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // ---- finding ----

        // A plain name matches any active object; a path "A/B" (leading "/" allowed) starts at a root.
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in Engine.LiveObjects())
                {
                    if (go.goName == name && go.activeInHierarchy)
                    {
                        return go;
                    }
                }
                return null;
            }
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string rootName = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? "" : path.Substring(slash + 1);
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.transformComponent.parentTransform != null || go.goName != rootName)
                {
                    continue;
                }
                Transform found = rest.Length == 0 ? go.transformComponent : go.transformComponent.Find(rest);
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }
    }
}
