// Stand-in for Unity's Object, Component, Behaviour and MonoBehaviour (destroyed-is-null, messages by name).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        readonly int m_Id = ++s_NextId;
        string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get { Component c = this as Component; return (object)c != null ? c.gameObject.name : m_Name; }
            set { Component c = this as Component; if ((object)c != null) c.gameObject.name = value; else m_Name = value; }
        }

        public int GetInstanceID() { return m_Id; }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return m_Id; }

        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, null) ? !b : ReferenceEquals(b, null) ? a.m_Destroyed : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

        /// <summary>Destroys obj at the end of the frame (after t seconds of game time).</summary>
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t - PlayerLoop.Slack)); }
        /// <summary>
        /// This stub does nothing here, whereas Unity marks the object to survive loading a new
        /// scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        internal static void RunDestroys()
        {
            for (int i = 0; i < s_Destroys.Count; )
            {
                if (s_Destroys[i].Value > Time.time) { i++; continue; }
                Object o = s_Destroys[i].Key;
                s_Destroys.RemoveAt(i);
                if (o) o.DestroyNow();
            }
        }
        internal virtual void DestroyNow() { m_Destroyed = true; }

        public static Object Instantiate(Object original) { return GameObject.Clone(original, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return GameObject.Clone(original, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject g in GameObject.s_All)
                if (g.activeInHierarchy)
                    foreach (Component c in g.m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public bool CompareTag(string tag) { return m_GameObject.tag == tag; }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        /// <summary>The object became active (Awake, OnEnable) or inactive (OnDisable).</summary>
        internal virtual void OnActivate(bool on) { m_Awoken = true; }
        internal override void DestroyNow()
        {
            // Only OnDisable is sent here, whereas Unity also calls OnDestroy on a script that had
            // been awoken.
            if (m_GameObject.activeInHierarchy) OnActivate(false);
            m_Destroyed = true;
            m_GameObject.m_Components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_Awoken && m_GameObject.activeInHierarchy) OnToggle(value);
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && !m_Destroyed && m_GameObject.activeInHierarchy; } }
        internal virtual void OnToggle(bool on) { }
    }

    public class MonoBehaviour : Behaviour
    {
        class Call { public MonoBehaviour target; public string method; public float time; }
        static readonly List<Call> s_Invokes = new List<Call>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        internal bool m_Started;

        /// <summary>Calls the method of that name (private ones too) after time seconds of game time.</summary>
        public void Invoke(string methodName, float time) { s_Invokes.Add(new Call { target = this, method = methodName, time = Time.time + time - PlayerLoop.Slack }); }
        public void CancelInvoke() { s_Invokes.RemoveAll(c => c.target == this); }
        public void CancelInvoke(string methodName) { s_Invokes.RemoveAll(c => c.target == this && c.method == methodName); }

        internal static void RunInvokes()
        {
            for (int i = 0; i < s_Invokes.Count; )
            {
                Call c = s_Invokes[i];
                if (c.time > Time.time) { i++; continue; }
                s_Invokes.RemoveAt(i);
                if (c.target) c.target.Send(c.method, null);
            }
        }

        /// <summary>Sends a Unity message: the method of that name, public or private, found once per type.</summary>
        internal void Send(string message, object arg)
        {
            string key = GetType().FullName + "." + message;
            MethodInfo m;
            if (!s_Methods.TryGetValue(key, out m))
            {
                for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (x.Name == message && x.GetParameters().Length == (arg == null ? 0 : 1)) { m = x; break; }
                s_Methods[key] = m;
            }
            if (m != null) m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new object[] { arg }, null);
        }

        internal override void OnActivate(bool on)
        {
            if (!on) { if (m_Enabled && m_Awoken) Send("OnDisable", null); return; }
            if (!m_Awoken) { m_Awoken = true; Send("Awake", null); }
            if (m_Enabled && m_GameObject.activeInHierarchy) Send("OnEnable", null);
        }
        internal override void OnToggle(bool on) { Send(on ? "OnEnable" : "OnDisable", null); }
    }

    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
}
