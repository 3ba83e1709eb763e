// Stand-in of the Unity engine: EngineHost is NOT Unity API. It is what the host program uses to
// drive the stand-in: registered scenes and their loading, the frame loop (messages, coroutines,
// OnGUI), input and screen size for the next frame, script execution order, prefab assets and the
// record of the controls drawn with GUI in the last frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        // One control drawn with GUI in a frame.
        public sealed class GuiControl
        {
            public string Kind;         // Window, Box, Button, Label, Toggle or DrawTexture
            public string Window;       // caption of the window it is in (a Window's own), or null
            public Rect Rect;           // on the screen in GUI coordinates (pixels, origin top-left), clipped to its window
            public string Text;
            public string Image;        // name of the texture shown, or null
            public bool Value;          // a Toggle's value
            public Vector2 ClickPoint;  // where to click it, in input coordinates (origin bottom-left)
        }

        // A running coroutine and what it waits for.
        sealed class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public object Wait;
            public double Until;
            public int Frame;
        }

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<GameObject> objects = new List<GameObject>();   // live, creation order
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();    // live, creation order
        static readonly List<Routine> routines = new List<Routine>();
        static List<MonoBehaviour> pendingAwake;  // not null while a scene builder runs
        static string pendingLoad;
        static AsyncOperation pendingOperation;
        static int frameCount;
        static IReadOnlyList<GuiControl> lastGui = new GuiControl[0];

        // Set by Application.Quit; the host ends its loop.
        public static bool QuitRequested { get; internal set; }

        // The controls drawn in the last frame, in drawing order.
        public static IReadOnlyList<GuiControl> Gui
        {
            get { return lastGui; }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // Loads a scene at once (the first one): as Application.LoadLevel does at the end of a frame.
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded: it is not registered");
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (!Root(go).kept)
                {
                    go.destroyed = true;
                }
            }
            objects.RemoveAll(go => go.destroyed);
            behaviours.RemoveAll(b => b.gameObject.destroyed);

            // What the builder creates gets its Awake only when the builder has set it all up.
            pendingAwake = new List<MonoBehaviour>();
            try
            {
                build();
            }
            finally
            {
                List<MonoBehaviour> created = pendingAwake;
                pendingAwake = null;
                AwakeAll(created);
            }
        }

        // Runs one frame: Time.time advances by deltaSeconds, then pending Starts, Update,
        // coroutines, LateUpdate, OnGUI and a scene load requested in the frame; the input given
        // for the frame is cleared at its end.
        public static void Frame(float deltaSeconds)
        {
            frameCount++;
            Time.now += deltaSeconds;
            GUIUtility.hotControl = Input.clicked && lastGui.Any(c => GUI.Takes(c, Input.mousePosition)) ? 1 : 0;

            List<MonoBehaviour> starting;
            while ((starting = Ordered(b => b.awakened && !b.started)).Count > 0)
            {
                foreach (MonoBehaviour b in starting)
                {
                    if (!b.gameObject.destroyed && !b.started)
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
                }
            }
            Broadcast("Update");
            RunRoutines();
            Broadcast("LateUpdate");

            GUI.BeginFrame();
            foreach (MonoBehaviour b in Ordered(b => b.started))
            {
                if (!b.gameObject.destroyed)
                {
                    GUI.matrix = Matrix4x4.identity;
                    Send(b, "OnGUI");
                }
            }
            lastGui = GUI.EndFrame();

            if (pendingLoad != null)
            {
                string name = pendingLoad;
                AsyncOperation operation = pendingOperation;
                pendingLoad = null;
                pendingOperation = null;
                LoadScene(name);
                if (operation != null)
                {
                    operation.isDone = true;
                }
            }
            Input.Clear();
        }

        // Like Unity's Project Settings > Script Execution Order: lower runs first, the same order
        // runs in creation order. Applies to Awake, Start, Update, LateUpdate and OnGUI.
        public static void SetExecutionOrder(Type type, int order)
        {
            executionOrder[type] = order;
        }

        public static void SetScreenSize(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        // Input for the next frame.
        public static void PressKey(KeyCode key)
        {
            Input.keys.Add(Input.KeyName(key));
        }

        public static void PressKey(string name)
        {
            Input.keys.Add(name);
        }

        // A click of mouse button 0 at a screen point in input coordinates (pixels, origin bottom-left).
        public static void Click(Vector2 point)
        {
            Input.clicked = true;
            Input.mousePosition = new Vector3(point.x, point.y, 0f);
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input.touches = touches;
        }

        // Makes root and its children a prefab asset: out of the scene, not found by Find, given no
        // messages, kept through scene loads; Object.Instantiate copies it into the scene. Call it
        // in a scene builder (before Awake runs) or on objects without scripts.
        public static void MakeAsset(GameObject root)
        {
            root.asset = true;
            objects.Remove(root);
            behaviours.RemoveAll(b => b.gameObject == root);
            if (pendingAwake != null)
            {
                pendingAwake.RemoveAll(b => b.gameObject == root);
            }
            foreach (Transform child in root.transform.children)
            {
                MakeAsset(child.gameObject);
            }
        }

        internal static void RequestLoad(string name, AsyncOperation operation)
        {
            pendingLoad = name;
            pendingOperation = operation;
        }

        internal static GameObject Root(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            return t.gameObject;
        }

        // New scripts of a live object: Awake now, or when the scene builder returns.
        internal static void Register(List<MonoBehaviour> added)
        {
            added.RemoveAll(b => b.gameObject.asset);
            behaviours.AddRange(added);
            if (pendingAwake != null)
            {
                pendingAwake.AddRange(added);
            }
            else
            {
                AwakeAll(added);
            }
        }

        static void AwakeAll(List<MonoBehaviour> list)
        {
            foreach (MonoBehaviour b in list.OrderBy(OrderOf).ToList())
            {
                if (!b.gameObject.destroyed && !b.awakened)
                {
                    b.awakened = true;
                    Send(b, "Awake");
                }
            }
        }

        static int OrderOf(MonoBehaviour b)
        {
            return executionOrder.TryGetValue(b.GetType(), out int order) ? order : 0;
        }

        static List<MonoBehaviour> Ordered(Func<MonoBehaviour, bool> which)
        {
            return behaviours.Where(which).OrderBy(OrderOf).ToList();
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Ordered(b => b.started))
            {
                if (!b.gameObject.destroyed)
                {
                    Send(b, message);
                }
            }
        }

        // The parameterless method of that name, of any access, declared by the script's class or
        // a base class below MonoBehaviour; null if none.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        // Calls a message method if the script has it; an exception is logged, as the engine does.
        internal static bool Send(MonoBehaviour b, string name)
        {
            MethodInfo method = FindMethod(b.GetType(), name);
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
            return true;
        }

        // Runs a new coroutine up to its first yield.
        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { Owner = owner, Body = body };
            if (Step(r))
            {
                routines.Add(r);
            }
        }

        static bool Step(Routine r)
        {
            try
            {
                if (!r.Body.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return false;
            }
            r.Wait = r.Body.Current;
            r.Frame = frameCount;
            if (r.Wait is WaitForSeconds w)
            {
                r.Until = Time.now + w.seconds;
            }
            return true;
        }

        // Resumes, once a frame after the one they yielded in, the coroutines whose wait is over:
        // yield null at once, WaitForSeconds when Time.time has reached it, AsyncOperation when done.
        static void RunRoutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.Owner.gameObject.destroyed)
                {
                    routines.Remove(r);
                    continue;
                }
                if (r.Frame == frameCount
                    || (r.Wait is WaitForSeconds && Time.now < r.Until)
                    || (r.Wait is AsyncOperation op && !op.isDone))
                {
                    continue;
                }
                if (!Step(r))
                {
                    routines.Remove(r);
                }
            }
        }
    }
}
