// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode: nothing is pressed unless a test
// says so through the stand-in-only Set* calls below. A press made between frames shows in the next
// frame; "Down"/"Up" states, typed text and scroll last one frame, a touch that began or moved is
// stationary the frame after and an ended touch is gone; everything clears on Engine.Reset.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        A = 97,
        H = 104
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private const float MouseSensitivity = 0.1f;

        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> releaseNextFrame = new HashSet<KeyCode>();
        private static readonly bool[] mouseHeld = new bool[3];
        private static readonly bool[] mouseDown = new bool[3];
        private static readonly bool[] mouseUp = new bool[3];
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly List<Touch> touchList = new List<Touch>();
        private static Vector3 mousePositionValue;
        private static Vector3 lastFrameMousePosition;
        private static string typed = string.Empty;

        static Input()
        {
            Engine.Resetting += Clear;
        }

        // ---- Unity's reading side ----

        public static Vector3 mousePosition
        {
            get { return mousePositionValue; }
        }

        public static bool anyKeyDown
        {
            get { return down.Count > 0 || mouseDown[0] || mouseDown[1] || mouseDown[2]; }
        }

        public static string inputString
        {
            get { return typed; }
        }

        public static int touchCount
        {
            get { return touchList.Count; }
        }

        public static Touch[] touches
        {
            get { return touchList.ToArray(); }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchList.Count)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return touchList[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return ValidButton(button) && (mouseHeld[button] || mouseDown[button]);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return ValidButton(button) && mouseDown[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return ValidButton(button) && mouseUp[button];
        }

        // "Mouse X" / "Mouse Y" follow the mouse's move since the last frame; other axes hold what
        // SetAxis gave them (a scroll lasts one frame).
        public static float GetAxis(string axisName)
        {
            if (axes.TryGetValue(axisName, out float value))
            {
                return value;
            }
            if (axisName == "Mouse X")
            {
                return (mousePositionValue.x - lastFrameMousePosition.x) * MouseSensitivity;
            }
            if (axisName == "Mouse Y")
            {
                return (mousePositionValue.y - lastFrameMousePosition.y) * MouseSensitivity;
            }
            return 0f;
        }

        // ---- stand-in-only: what a test presses ----

        // A key press: down (and held) for one frame, released (up) the frame after.
        public static void SetKeyDown(KeyCode key)
        {
            down.Add(key);
            held.Add(key);
            releaseNextFrame.Add(key);
            Track();
        }

        // Holds or releases a key until changed; the change shows as Down / Up for one frame.
        public static void SetKey(KeyCode key, bool pressed)
        {
            releaseNextFrame.Remove(key);
            if (pressed && !held.Contains(key))
            {
                held.Add(key);
                down.Add(key);
            }
            else if (!pressed && held.Contains(key))
            {
                held.Remove(key);
                up.Add(key);
            }
            Track();
        }

        // Text typed this frame (Input.inputString); also counts as a key press for anyKeyDown.
        public static void SetInputString(string text)
        {
            typed = text ?? string.Empty;
            if (typed.Length > 0)
            {
                down.Add(KeyCode.None);
            }
            Track();
        }

        // Holds or releases a mouse button (0 left, 1 right, 2 middle); the change shows as Down / Up for one frame.
        public static void SetMouseButton(int button, bool pressed)
        {
            if (!ValidButton(button))
            {
                throw new ArgumentException("Invalid mouse button index.");
            }
            if (pressed && !mouseHeld[button])
            {
                mouseHeld[button] = true;
                mouseDown[button] = true;
            }
            else if (!pressed && mouseHeld[button])
            {
                mouseHeld[button] = false;
                mouseUp[button] = true;
            }
            Track();
        }

        public static void SetMousePosition(Vector3 position)
        {
            mousePositionValue = position;
            Track();
        }

        // The touches on screen from the next frame on (replacing any before).
        public static void SetTouches(params Touch[] newTouches)
        {
            touchList.Clear();
            if (newTouches != null)
            {
                touchList.AddRange(newTouches);
            }
            Track();
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
            Track();
        }

        // ---- frame bookkeeping ----

        private static bool ValidButton(int button)
        {
            return button >= 0 && button < 3;
        }

        private static void Track()
        {
            StandInRunner.Get<InputRunner>();
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyCode key in releaseNextFrame)
            {
                if (held.Remove(key))
                {
                    up.Add(key);
                }
            }
            releaseNextFrame.Clear();
            for (int i = 0; i < 3; i++)
            {
                mouseDown[i] = false;
                mouseUp[i] = false;
            }
            typed = string.Empty;
            axes.Remove("Mouse ScrollWheel");
            lastFrameMousePosition = mousePositionValue;
            for (int i = touchList.Count - 1; i >= 0; i--)
            {
                Touch touch = touchList[i];
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    touchList.RemoveAt(i);
                    continue;
                }
                touch.phase = TouchPhase.Stationary;
                touch.deltaPosition = Vector2.zero;
                touchList[i] = touch;
            }
        }

        private static void Clear()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            releaseNextFrame.Clear();
            for (int i = 0; i < 3; i++)
            {
                mouseHeld[i] = false;
                mouseDown[i] = false;
                mouseUp[i] = false;
            }
            axes.Clear();
            touchList.Clear();
            mousePositionValue = Vector3.zero;
            lastFrameMousePosition = Vector3.zero;
            typed = string.Empty;
        }
    }

    // Ends each input frame after every script has run (at the end of the frame).
    internal sealed class InputRunner : MonoBehaviour
    {
        private void Awake()
        {
            StartCoroutine(EndOfFrames());
        }

        private IEnumerator EndOfFrames()
        {
            WaitForEndOfFrame endOfFrame = new WaitForEndOfFrame();
            while (true)
            {
                yield return endOfFrame;
                Input.EndFrame();
            }
        }
    }
}
