// Stand-in for Unity's engine (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and the inspector attributes, written from the calls in src/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed;
        string m_Name = "";
        public HideFlags hideFlags;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public int GetInstanceID() { return id; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
        public override int GetHashCode() { return id; }
        /// <summary>
        /// Uses the short type name, giving "Player (GameObject)", where Unity prints the
        /// namespace-qualified name, as in "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
        internal virtual void OnCloned() { }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { if (obj) Engine.QueueDestroy(obj, Time.time + t); }
        public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
            if (go) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = (T)Engine.Clone(original, null);
            Transform t = copy is GameObject ? ((GameObject)(Object)copy).transform : copy is Component ? ((Component)(Object)copy).transform : null;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }
        public static Object Instantiate(Object original) { return Engine.Clone(original, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate<Object>(original, position, rotation); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.AllObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => type == typeof(GameObject) ? new Object[] { g } : g.components.Where(c => type.IsInstanceOfType(c)).Cast<Object>())
                .ToArray();
        }
    }

    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool dontDestroy;
        internal SceneManagement.Scene ownScene;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.Register(this);
            foreach (Type t in types) AddComponent(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get { return activeSelfFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public bool active { get { return activeSelf; } set { SetActive(value); } }
        public SceneManagement.Scene scene { get { return transform.root.gameObject.ownScene; } }
        /// <summary>
        /// Only compares strings; Unity logs an error when the tag is not defined in the project's
        /// tag list.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            List<Component> all = transform.SubTree().SelectMany(t => t.gameObject.components).ToList();
            var before = all.ToDictionary(c => c, c => c.gameObject.activeInHierarchy);
            activeSelfFlag = value;
            foreach (Component c in all)
            {
                bool now = c.gameObject.activeInHierarchy;
                if (now != before[c]) Engine.ActiveChanged(c, now);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { rc.m_Type0, rc.m_Type1 })
                    if (t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed); }
        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return transform.SubTree().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.GetComponents(type)).ToArray();
        }
        /// <summary>
        /// Walks every ancestor whatever its active state; Unity's GetComponentInParent without
        /// includeInactive returns components only from active GameObjects, so a component on an
        /// inactive parent is found here but not in Unity.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) found |= Engine.Call(c, method, value, value != null);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }
        /// <summary>
        /// options is never read: every object is sent DontRequireReceiver, so a broadcast that
        /// nobody handles logs nothing, whereas Unity logs a no-receiver error under
        /// RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (Transform t in transform.SubTree().Where(t => t.gameObject.activeInHierarchy).ToArray())
                t.gameObject.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject g in Engine.AllObjects())
            {
                if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
                Transform t = g.transform; int i = parts.Length - 1;
                while (i > 0 && t.parent != null && t.parent.name == parts[i - 1]) { t = t.parent; i--; }
                if (i == 0 && (!name.StartsWith("/") || t.parent == null)) return g;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// A tag that is not defined just gives an empty array in this stub, while Unity throws a
        /// UnityException for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.AllObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public bool CompareTag(string t) { return gameObject.tag == t; }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public void SendMessage(string method) { gameObject.SendMessage(method); }
        public void SendMessage(string method, object value) { gameObject.SendMessage(method, value); }
        public void SendMessage(string method, object value, SendMessageOptions options) { gameObject.SendMessage(method, value, options); }
        public void BroadcastMessage(string method, object value = null) { gameObject.BroadcastMessage(method, value); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        internal bool awoken, started, enableSent;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy && awoken)
                    Engine.Message(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy && !destroyed; } }
        internal override void OnCloned() { awoken = started = enableSent = false; }
    }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout = true;
        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value != null);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, value != null ? new[] { value } : null), methodName);
        }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.Routine == routine); }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.MethodName == methodName); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Unity's attribute also has m_Type2 and a three-type constructor; this stub holds at most
        /// two required types.
        /// </summary>
        public Type m_Type0, m_Type1;
        public RequireComponent(Type type) { m_Type0 = type; }
        public RequireComponent(Type type, Type type2) { m_Type0 = type; m_Type1 = type2; }
    }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    /// <summary>
    /// These attribute constructors drop their arguments; Unity's Header, Tooltip and Range keep
    /// them in public fields (header, tooltip, min and max), so nothing here can read them back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    /// <summary>
    /// Nothing reads this attribute, so AddComponent adds a second instance of such a class, where
    /// Unity refuses the duplicate.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
}
