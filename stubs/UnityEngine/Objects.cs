// Stand-in of the Unity engine: Object, GameObject, Component, MonoBehaviour and RequireComponent.
// Objects live in the scene the host builds (EngineHost); Instantiate copies a prefab with its
// components and children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, Object does not overload == here, so a destroyed object still compares as
    /// non-null.
    /// </summary>
    public class Object
    {
        /// <summary>
        /// A component keeps its own name here, which stays null after AddComponent or Instantiate.
        /// In Unity, a component's name is its GameObject's name.
        /// </summary>
        public string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, true, position, rotation);
        }

        // Keeps the object's whole hierarchy through scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.kept = true;
        }

        // Copies a GameObject into the scene, as the engine does: the copy's own parts are remapped,
        // references to anything else stay shared; the copy's Awake runs once it is complete.
        static GameObject Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject;
            // Unity also instantiates a component by cloning its whole GameObject and returning
            // the copied component; this stub throws ArgumentException for anything but a
            // GameObject.
            if (source == null)
            {
                throw new ArgumentException("The engine stand-in instantiates only GameObjects");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> sources = new List<Component>();
            GameObject copy = CopyTree(source, null, map, sources);
            copy.name = source.name + "(Clone)";
            if (place)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            List<MonoBehaviour> added = new List<MonoBehaviour>();
            foreach (Component c in sources)
            {
                CopyFields(c, map[c], map);
                if (map[c] is MonoBehaviour b)
                {
                    added.Add(b);
                }
            }
            EngineHost.Register(added);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            Transform from = source.transform;
            Transform to = copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if (parent != null)
            {
                to.Attach(parent);
            }
            map[source] = copy;
            map[from] = to;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(n);
                    map[c] = n;
                    sources.Add(c);
                }
            }
            foreach (Transform child in from.children)
            {
                CopyTree(child.gameObject, to, map, sources);
            }
            return copy;
        }

        // What the engine serializes: a script's public fields, all data of the engine's own parts.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = from.GetType(); t != typeof(object) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    // Script fields are copied only when public and not readonly. Unlike Unity,
                    // private [SerializeField] fields are skipped here, and public [NonSerialized]
                    // ones are copied.
                    if (engine || (f.IsPublic && !f.IsInitOnly))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        // Arrays and [Serializable] classes of the scripts are copied, objects remapped if copied.
        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object copy) ? copy : o;
            }
            if (value is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    n.SetValue(CopyValue(a.GetValue(i), map), i);
                }
                return n;
            }
            Type type = value?.GetType();
            // A List<T> field is returned as is, so the original and the clone share one list.
            // Unity serializes lists and gives the clone its own.
            if (type != null && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false)
                && type.Assembly != typeof(object).Assembly)
            {
                object n = Activator.CreateInstance(type, true);
                CopyFields(value, n, map);
                return n;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        internal bool asset;
        internal bool kept;

        public string tag = "Untagged";

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            EngineHost.objects.Add(this);
        }

        // The first object of the scene with that name, or null.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.objects)
            {
                // The name is compared whole, so unlike Unity's Find, a path containing '/' is not
                // followed down the hierarchy.
                if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        // Adds first the components that [RequireComponent] asks for and the object lacks.
        public T AddComponent<T>() where T : Component
        {
            return (T)Add(typeof(T));
        }

        Component Add(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Exists(c => required.type.IsInstanceOfType(c)))
                {
                    Add(required.type);
                }
            }
            Component added = (Component)Activator.CreateInstance(type, true);
            Attach(added);
            if (added is MonoBehaviour b)
            {
                EngineHost.Register(new List<MonoBehaviour> { b });
            }
            return added;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        // Calls the parameterless method of that name on every script of the object.
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    received |= EngineHost.Send(b, methodName);
                }
            }
            if (!received)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        // These three search the object itself first, as the engine does.
        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            foreach (Component c in t.gameObject.components)
            {
                if (c is T match)
                {
                    found.Add(match);
                }
            }
            foreach (Transform child in t.children)
            {
                Collect(child, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awakened;
        internal bool started;

        // Runs the coroutine up to its first yield now; the frame loop resumes it.
        public void StartCoroutine(IEnumerator routine)
        {
            // Returns nothing here, while Unity returns a Coroutine handle that StopCoroutine can
            // take.
            EngineHost.StartRoutine(this, routine);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type requiredComponent)
        {
            type = requiredComponent;
        }
    }
}
