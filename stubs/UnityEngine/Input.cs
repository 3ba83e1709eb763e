// Stand-in of the Unity engine: Input, Screen and Time. The host gives the input for one frame
// and the screen size through EngineHost; Time.time advances with the frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Tab,
        Escape
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<string> keys = new HashSet<string>();
        internal static bool clicked;
        internal static Touch[] touches = new Touch[0];

        // Where the last click was, in pixels from the bottom-left corner.
        public static Vector3 mousePosition { get; internal set; }

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(KeyName(key));
        }

        // By the engine's key name: "c", "tab", "escape".
        public static bool GetKeyDown(string name)
        {
            return keys.Contains(name);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && clicked;
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        internal static string KeyName(KeyCode key)
        {
            return key.ToString().ToLowerInvariant();
        }

        internal static void Clear()
        {
            keys.Clear();
            clicked = false;
            touches = new Touch[0];
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Time
    {
        internal static double now;

        // Seconds since the start, advanced by each EngineHost.Frame.
        public static float time
        {
            get { return (float)now; }
        }
    }
}
