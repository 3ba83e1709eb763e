// Stand-in of the Unity engine: immediate-mode GUI (GUI, GUIStyle, GUISkin, GUIContent,
// GUIUtility) without drawing. Each control is recorded for the host (EngineHost.Gui); a click the
// host gives is taken, through GUI.matrix and the window origin, by the first Button or Toggle
// drawn under it in that frame. GUILayout and GUILayoutOption are names only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle
    {
        Normal,
        Bold
    }

    public enum TextAnchor
    {
        UpperLeft,      // a new style's alignment, as in the engine
        MiddleLeft
    }

    public enum ScaleMode
    {
        StretchToFill
    }

    public class GUIStyle
    {
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;

        // For the host's skins.
        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            alignment = other.alignment;
        }
    }

    public class GUISkin : Object
    {
        public GUIStyle window = new GUIStyle();
        public GUIStyle button = new GUIStyle();
        public GUIStyle box = new GUIStyle();
        public GUIStyle[] customStyles = new GUIStyle[0];
    }

    public class GUIContent
    {
        internal string text;
        internal Texture image;

        public GUIContent(string text, Texture image)
        {
            this.text = text;
            this.image = image;
        }
    }

    public static class GUIUtility
    {
        // Nonzero in a frame whose click lies on a Button or Toggle drawn in the previous frame.
        public static int hotControl { get; internal set; }
    }

    public static class GUILayout
    {
    }

    public sealed class GUILayoutOption
    {
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        static List<EngineHost.GuiControl> drawn = new List<EngineHost.GuiControl>();
        static bool clickTaken;
        static string window;     // caption of the window being drawn, or null
        static Vector2 origin;    // its top-left corner, before GUI.matrix
        static Rect clip;         // its rect on the screen

        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        // Calls func at once, with the window's rect as the origin of the controls it draws.
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            Draw("Window", clientRect, text, null, false, false);
            string outerWindow = window;
            Vector2 outerOrigin = origin;
            Rect outerClip = clip;
            window = text;
            origin = new Vector2(clientRect.x, clientRect.y);
            clip = drawn[drawn.Count - 1].Rect;
            try
            {
                func(id);
            }
            finally
            {
                window = outerWindow;
                origin = outerOrigin;
                clip = outerClip;
            }
            return clientRect;
        }

        public static void Box(Rect position, string text)
        {
            Draw("Box", position, text, null, false, false);
        }

        public static void Box(Rect position, string text, GUIStyle style)
        {
            Draw("Box", position, text, null, false, false);
        }

        public static bool Button(Rect position, string text)
        {
            return Draw("Button", position, text, null, false, true);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return Draw("Button", position, text, null, false, true);
        }

        public static bool Button(Rect position, Texture image)
        {
            return Draw("Button", position, null, image, false, true);
        }

        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            return Draw("Button", position, content.text, content.image, false, true);
        }

        public static void Label(Rect position, string text)
        {
            Draw("Label", position, text, null, false, false);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Draw("Label", position, text, null, false, false);
        }

        public static void Label(Rect position, Texture image)
        {
            Draw("Label", position, null, image, false, false);
        }

        public static void Label(Rect position, GUIContent content)
        {
            Draw("Label", position, content.text, content.image, false, false);
        }

        // Returns the value flipped when clicked.
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            return Draw("Toggle", position, text, null, value, true) ? !value : value;
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
        {
            Draw("DrawTexture", position, null, image, false, false);
        }

        // Records the control with its rect on the screen; true if it takes this frame's click.
        static bool Draw(string kind, Rect r, string text, Texture image, bool value, bool clickable)
        {
            Vector2 o = kind == "Window" ? Vector2.zero : origin;
            Vector3 a = matrix.MultiplyPoint3x4(new Vector3(o.x + r.x, o.y + r.y, 0f));
            Vector3 b = matrix.MultiplyPoint3x4(new Vector3(o.x + r.x + r.width, o.y + r.y + r.height, 0f));
            float left = Math.Min(a.x, b.x);
            float top = Math.Min(a.y, b.y);
            float right = Math.Max(a.x, b.x);
            float bottom = Math.Max(a.y, b.y);
            if (window != null && kind != "Window")
            {
                left = Math.Max(left, clip.x);
                top = Math.Max(top, clip.y);
                right = Math.Max(left, Math.Min(right, clip.x + clip.width));
                bottom = Math.Max(top, Math.Min(bottom, clip.y + clip.height));
            }
            EngineHost.GuiControl control = new EngineHost.GuiControl
            {
                Kind = kind,
                Window = kind == "Window" ? text : window,
                Rect = new Rect(left, top, right - left, bottom - top),
                Text = text,
                Image = image?.name,
                Value = value,
                ClickPoint = new Vector2((left + right) / 2f, Screen.height - (top + bottom) / 2f)
            };
            bool taken = clickable && !clickTaken && Input.clicked && Takes(control, Input.mousePosition);
            if (taken)
            {
                clickTaken = true;
                control.Value = kind == "Toggle" ? !value : value;
            }
            drawn.Add(control);
            return taken;
        }

        // Whether a Button or Toggle lies under a click point given in input coordinates.
        internal static bool Takes(EngineHost.GuiControl control, Vector3 point)
        {
            return (control.Kind == "Button" || control.Kind == "Toggle")
                && control.Rect.Contains(new Vector2(point.x, Screen.height - point.y));
        }

        internal static void BeginFrame()
        {
            drawn = new List<EngineHost.GuiControl>();
            clickTaken = false;
        }

        internal static IReadOnlyList<EngineHost.GuiControl> EndFrame()
        {
            return drawn;
        }
    }
}
