// The player's finger for the host: finds an object by its path from the scene root, calls a
// public method on its component as a tap on the UI wired to it would, taps or drags on an object
// in the 3D view, presses a key for a frame, and prints the object tree with what each label,
// slider, toggle and image shows.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static class Host
    {
        // Runs one command line (tap, click, key, run, show [path]: the tree, or that object's whole subtree); returns what went wrong, or null.
        public static string Execute(string line)
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return null;
            }
            int number;
            switch (words[0])
            {
                case "tap":
                    if (words.Length < 3 || words.Length > 4)
                    {
                        return "usage: tap <object path> <Method> [int]";
                    }
                    return Tap(words[1], words[2], words.Length == 4 ? words[3] : null);
                case "key":
                    KeyCode key;
                    if (words.Length != 2 || !Enum.TryParse(words[1], out key))
                    {
                        return "unknown key: " + (words.Length > 1 ? words[1] : "");
                    }
                    Input.SetKeyDown(key);
                    Engine.Step();
                    return null;
                case "run":
                    if (words.Length != 2 || !int.TryParse(words[1], out number))
                    {
                        return "usage: run <frames>";
                    }
                    Engine.Run(number);
                    return null;
                case "show":
                    if (words.Length == 1)
                    {
                        Show();
                        return null;
                    }
                    GameObject shown = Find(words[1]);
                    if (shown == null)
                    {
                        return "no object at " + words[1];
                    }
                    Print(shown.transform, 1, int.MaxValue);
                    return null;
                case "click":
                    float dx = 0f;
                    if (words.Length < 2 || words.Length > 3 || (words.Length == 3 && !float.TryParse(words[2], out dx)))
                    {
                        return "usage: click <object path> [pixels to drag right]";
                    }
                    return Click(words[1], dx);
                default:
                    return "unknown command: " + words[0];
            }
        }

        // Calls the public method on the component of the object at that path that has it, with
        // the int argument where the method takes one.
        public static string Tap(string path, string method, string argument)
        {
            GameObject target = Find(path);
            if (target == null)
            {
                return "no object at " + path;
            }
            int value = 0;
            if (argument != null && !int.TryParse(argument, out value))
            {
                return "not an int: " + argument;
            }
            foreach (Component component in target.GetComponents<Component>())
            {
                MethodInfo info = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (argument == null ? 0 : 1)
                        && (argument == null || m.GetParameters()[0].ParameterType == typeof(int)));
                if (info != null)
                {
                    try
                    {
                        info.Invoke(component, argument == null ? null : new object[] { value });
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException);
                    }
                    return null;
                }
            }
            return "no method " + method + (argument == null ? "()" : "(int)") + " on " + path;
        }

        // A finger on the screen: presses on the object at that path (its sphere collider's centre, or
        // its position) as the main camera sees it, drags dx pixels to the right over four frames,
        // and lifts, a frame each.
        public static string Click(string path, float dx)
        {
            GameObject target = Find(path);
            if (target == null || Camera.main == null)
            {
                return target == null ? "no object at " + path : "no main camera";
            }
            SphereCollider sphere = target.GetComponent<SphereCollider>();
            Vector3 point = Camera.main.WorldToScreenPoint(sphere != null ? target.transform.TransformPoint(sphere.center) : target.transform.position);
            point.z = 0f;
            Input.SetMousePosition(point);
            Input.SetMouseButton(0, true);
            Engine.Step();
            for (int i = 1; dx != 0f && i <= 4; i++)
            {
                Input.SetMousePosition(point + new Vector3(dx * i / 4f, 0f, 0f));
                Engine.Step();
            }
            Input.SetMouseButton(0, false);
            Engine.Step();
            return null;
        }

        // The object at a path from the scene root, e.g. Main/ScreenManager/Screens/LobbyScreen(Clone).
        public static GameObject Find(string path)
        {
            int slash = path.IndexOf('/');
            string rootName = slash < 0 ? path : path.Substring(0, slash);
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                foreach (GameObject root in SceneManager.GetSceneAt(i).GetRootGameObjects())
                {
                    if (root.name != rootName)
                    {
                        continue;
                    }
                    Transform found = slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
                    if (found != null)
                    {
                        return found.gameObject;
                    }
                }
            }
            return null;
        }

        // Prints each loaded scene's object tree four levels deep.
        public static void Show()
        {
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                Scene loaded = SceneManager.GetSceneAt(i);
                Console.WriteLine("Scene " + loaded.name + ":");
                foreach (GameObject root in loaded.GetRootGameObjects())
                {
                    Print(root.transform, 1, 4);
                }
            }
        }

        // Prints a node and its children down to the given depth.
        private static void Print(Transform node, int depth, int maxDepth)
        {
            Console.WriteLine(new string(' ', depth * 2) + node.name + (node.gameObject.activeSelf ? "" : " (inactive)") + Shown(node.gameObject));
            if (depth < maxDepth)
            {
                foreach (Transform child in node)
                {
                    Print(child, depth + 1, maxDepth);
                }
            }
        }

        // What the node's label, slider, toggle and image show.
        private static string Shown(GameObject node)
        {
            string shown = "";
            TMP_Text label = node.GetComponent<TMP_Text>();
            if (label != null && !string.IsNullOrEmpty(label.text))
            {
                shown += " \"" + label.text + "\"";
            }
            Slider slider = node.GetComponent<Slider>();
            if (slider != null)
            {
                shown += " value=" + slider.value;
            }
            Toggle toggle = node.GetComponent<Toggle>();
            if (toggle != null)
            {
                shown += " isOn=" + toggle.isOn;
            }
            Image image = node.GetComponent<Image>();
            if (image != null && image.sprite != null)
            {
                shown += " sprite=" + image.sprite.name;
            }
            return shown;
        }
    }
}
