// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour): plain C# written
// from what the game calls. Lifecycle, invokes and coroutines are driven by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.destroyed = false;
            return copy;
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        // As in Unity, a destroyed object compares equal to null and is false as a bool.
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        /// <summary>
        /// Compares references only, so a destroyed object is not Equal to null here, though
        /// Unity's Equals follows the same rules as ==.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return Host.Clone(original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Host.Clone(original, position, rotation);
        }
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Host.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.transform.root.gameObject.keptOnLoad = true;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            IEnumerable<object> found = type == typeof(GameObject)
                ? Host.ActiveObjects().Cast<object>()
                : Host.ActiveObjects().SelectMany(g => g.components).Where(type.IsInstanceOfType).Cast<object>();
            object[] list = found.ToArray();
            Array result = Array.CreateInstance(type, list.Length);
            Array.Copy(list, result, list.Length);
            return (Object[])result;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectsOfType(typeof(T)).FirstOrDefault(); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.Register(this);
        }
        internal GameObject(string name, Transform t)
        {
            this.name = name;
            transform = t;
            t.gameObject = this;
            components.Add(t);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only Awake is run, on first activation; OnEnable and OnDisable, which Unity calls on
        /// each change, are never called by this stub.
        /// </summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;
            if (!wasActive && activeInHierarchy) Host.AwakeTree(this);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>()
        {
            return TreeComponents<T>(this, false).FirstOrDefault();
        }
        public T[] GetComponentsInChildren<T>() { return TreeComponents<T>(this, false).ToArray(); }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        static IEnumerable<T> TreeComponents<T>(GameObject go, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) yield break;
            foreach (T c in go.components.OfType<T>()) yield return c;
            foreach (Transform child in go.transform.children.ToList())
                foreach (T c in TreeComponents<T>(child.gameObject, includeInactive)) yield return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && Host.InScene(this)) Host.Awake(c as MonoBehaviour);
            return c;
        }

        // Calls the named method on every script of this object, as Unity's physics and renderer messages do.
        public void SendMessage(string methodName, object value)
        {
            // A name that no script has is skipped silently, whereas Unity's SendMessage by
            // default logs an error for a message with no receiver.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                Host.Call(b, methodName, value);
        }
        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        /// <summary>
        /// Matches the whole name only, while Unity also accepts a slash-separated path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return Host.ActiveObjects().FirstOrDefault(g => g.name == name); }
        /// <summary>
        /// A tag that is not defined simply finds nothing here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return Host.ActiveObjects().FirstOrDefault(g => g.tag == tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.ActiveObjects().Where(g => g.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public bool CompareTag(string t) { return gameObject.CompareTag(t); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        // A copy keeps its own state; components holding collections override this.
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so changing it calls nothing, where Unity's enabled property runs
        /// OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// A method name the script lacks is ignored without a message, where Unity logs an error.
        /// </summary>
        public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Host.CancelInvokes(this, null); }
        public void CancelInvoke(string methodName) { Host.CancelInvokes(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine); }
        // Only coroutines started by name can be stopped by name, and this stand-in starts none by name.
        public void StopCoroutine(string methodName) { }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingFor;
        internal float resumeAt;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForFixedUpdate : YieldInstruction { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
