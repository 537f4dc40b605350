// Stand-in for what Object.Instantiate does: a fresh deep copy of a GameObject hierarchy (or of
// the hierarchy holding a component), whose references to objects and components inside the
// source hierarchy point at their copies (also inside arrays and lists); outside references stay.
// Fields copied: for the game's types, those Unity serializes (public or [SerializeField], of a
// serializable type); for the stand-ins' own types, every non-readonly field. Delegates are never
// copied. Awake and OnEnable run over the copy (parents first) once it is complete.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        private static readonly Assembly stubsAssembly = typeof(Object).Assembly;
        private static readonly HashSet<Type> engineBases = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform)
        };

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                return CloneAsset(original);
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CloneTree(sourceRoot, map, pairs);
            copy.name = sourceRoot.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            Transform source = sourceRoot.transform;
            if (source.parentTransform != null && (parent == null || worldPositionStays))
            {
                copy.transform.localPosition = source.position;
                copy.transform.localRotation = source.rotation;
                copy.transform.localScale = source.lossyScale;
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, worldPositionStays);
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation ?? Quaternion.identity;
            }
            SceneData scene = parent != null ? parent.root.gameObject.sceneData : SceneManager.ActiveSceneData;
            if (parent != null && parent.gameObject.isTemplate)
            {
                return Result(original, copy, map); // built into a template: stays a template
            }
            Engine.BringToLife(new List<GameObject> { copy }, scene);
            return Result(original, copy, map);
        }

        private static Object Result(Object original, GameObject copy, Dictionary<object, object> map)
        {
            return original is GameObject ? copy : (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            foreach (Component component in source.components)
            {
                if (component.isDestroyed)
                {
                    continue;
                }
                Component twin = copy.AddComponentUnawake(component.GetType(), false);
                if (component is Transform t)
                {
                    twin.transform.CopyLocalFrom(t);
                }
                if (component is Behaviour b)
                {
                    ((Behaviour)twin).enabled = b.enabled;
                }
                map[component] = twin;
                pairs.Add(new KeyValuePair<Component, Component>(component, twin));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map, pairs);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static Object CloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
            {
                bool stubType = t.Assembly == stubsAssembly;
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }
                    if (!stubType && !IsSerializedField(field))
                    {
                        continue;
                    }
                    field.SetValue(target, CopyValue(field.GetValue(source), map));
                }
            }
        }

        private static bool IsSerializedField(FieldInfo field)
        {
            if (field.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
            {
                return false;
            }
            return IsSerializableType(field.FieldType);
        }

        private static bool IsSerializableType(Type type)
        {
            if (type.IsArray)
            {
                return IsSerializableType(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(type.GetGenericArguments()[0]);
            }
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsInterface
                || typeof(Object).IsAssignableFrom(type) || IsCopiedClassOrStruct(type);
        }

        private static bool IsCopiedClassOrStruct(Type type)
        {
            bool systemType = type.Namespace != null && type.Namespace.StartsWith("System");
            return !systemType && (type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == stubsAssembly);
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object engineObject)
            {
                return map.TryGetValue(engineObject, out object twin) ? twin : engineObject;
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string || value is Delegate)
            {
                return value;
            }
            if (map.TryGetValue(value, out object done))
            {
                return done;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (IsCopiedClassOrStruct(type))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object fieldValue = field.GetValue(value);
                        field.SetValue(copy, typeof(Delegate).IsAssignableFrom(field.FieldType) ? fieldValue : CopyValue(fieldValue, map));
                    }
                }
                return copy;
            }
            return value;
        }
    }
}
