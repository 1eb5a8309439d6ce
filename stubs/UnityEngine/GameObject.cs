// Stand-in for Unity's GameObject and Transform (the scene hierarchy, Find, Instantiate's cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>The world's objects (views loaded by Resources are templates outside it).</summary>
        internal static readonly List<GameObject> s_All = new List<GameObject>();
        static readonly object Skip = new object();
        internal readonly List<Component> m_Components = new List<Component>();
        readonly Transform m_Transform;
        internal bool m_Active = true;
        readonly bool m_InWorld;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inWorld)
        {
            this.name = name;
            m_InWorld = inWorld;
            m_Transform = (Transform)Attach(new Transform());
            if (inWorld) s_All.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { return m_Active && !m_Destroyed && ((object)m_Transform.m_Parent != null ? m_Transform.m_Parent.gameObject.activeInHierarchy : m_InWorld); }
        }
        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy) Activate(value);
        }

        /// <summary>Sends Awake/OnEnable or OnDisable down the part of the tree whose activity changed.</summary>
        internal void Activate(bool on)
        {
            foreach (Component c in m_Components.ToArray()) if (c && activeInHierarchy == on) c.OnActivate(on);
            foreach (Transform t in m_Transform.m_Children.ToArray()) if (t.gameObject.m_Active) t.gameObject.Activate(on);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            Component c = Attach((Component)Activator.CreateInstance(componentType));
            if (activeInHierarchy) c.OnActivate(true);
            return c;
        }
        internal Component Attach(Component c) { c.m_GameObject = this; m_Components.Add(c); return c; }

        public T GetComponent<T>() { T[] all = GetComponents<T>(); return all.Length > 0 ? all[0] : default(T); }
        public Component GetComponent(Type type) { return m_Components.Find(c => type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { List<T> list = new List<T>(); foreach (Component c in m_Components) if (c is T) list.Add((T)(object)c); return list.ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            if (includeInactive || activeInHierarchy) list.AddRange(GetComponents<T>());
            foreach (Transform t in m_Transform.m_Children) list.AddRange(t.gameObject.GetComponentsInChildren<T>(includeInactive));
            return list.ToArray();
        }

        /// <summary>An active object by name, or by the path "a/b/c" starting at any active object named a.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split(new char[] { '/' }, 2);
            foreach (GameObject g in s_All)
            {
                if (g.name != parts[0] || !g.activeInHierarchy) continue;
                if (parts.Length == 1) return g;
                Transform t = g.m_Transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (activeInHierarchy) { m_Active = false; Activate(false); }
            // Only OnDisable reaches the scripts of the destroyed tree here, whereas Unity also
            // calls OnDestroy on each script that had been awoken.
            Kill();
            if ((object)m_Transform.m_Parent != null) m_Transform.m_Parent.m_Children.Remove(m_Transform);
        }
        void Kill()
        {
            foreach (Transform t in m_Transform.m_Children.ToArray()) t.gameObject.Kill();
            foreach (Component c in m_Components) c.m_Destroyed = true;
            m_Destroyed = true;
            s_All.Remove(this);
        }

        /// <summary>Builds a fresh tree from original: the clone's references into the tree point into the copy.</summary>
        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            Component oc = original as Component;
            GameObject src = (object)oc != null ? oc.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = src.CloneNode(map);
            root.name = src.name + "(Clone)";
            if (place) { root.m_Transform.position = position; root.m_Transform.rotation = rotation; }
            foreach (KeyValuePair<Object, Object> p in map)
                if (p.Key is Component && !(p.Key is Transform)) CopyFields((Component)p.Key, (Component)p.Value, map);
            if (root.activeInHierarchy) root.Activate(true);
            return map[original];
        }

        GameObject CloneNode(Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(name);
            g.tag = tag;
            g.layer = layer;
            g.m_Active = m_Active;
            map[this] = g;
            map[m_Transform] = g.m_Transform;
            g.m_Transform.localPosition = m_Transform.localPosition;
            g.m_Transform.localRotation = m_Transform.localRotation;
            g.m_Transform.localScale = m_Transform.localScale;
            foreach (Component c in m_Components)
                if (!(c is Transform)) map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform t in m_Transform.m_Children) t.gameObject.CloneNode(map).m_Transform.AttachTo(g.m_Transform);
            return g;
        }

        /// <summary>Copies what Unity serializes: public and [SerializeField] fields (values, references, arrays, lists).</summary>
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour) ((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    object v = Copy(f.GetValue(src), map);
                    if (v != Skip) f.SetValue(dst, v);
                }
        }
        static object Copy(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            Object mapped;
            if ((object)o != null) return map.TryGetValue(o, out mapped) ? mapped : o;
            if (v == null || v is string || v.GetType().IsValueType) return v;
            // Any other reference value, such as an instance of a [Serializable] class, is skipped
            // and keeps the clone's own initial value here, whereas Unity copies its serialized
            // fields into the clone.
            if (!(v is Array || v is IList && v.GetType().IsGenericType)) return Skip;
            IList list = v is Array ? (IList)((Array)v).Clone() : (IList)Activator.CreateInstance(v.GetType());
            for (int i = 0; i < ((IList)v).Count; i++) if (v is Array) list[i] = Copy(list[i], map); else list.Add(Copy(((IList)v)[i], map));
            return list;
        }
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        public Vector3 localPosition, localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            if ((object)m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = null;
            if ((object)parent != null) AttachTo(parent);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = Div(scale, (object)parent != null ? parent.lossyScale : Vector3.one);
            }
            if (was != gameObject.activeInHierarchy) gameObject.Activate(!was);
        }
        internal void AttachTo(Transform parent) { m_Parent = parent; parent.m_Children.Add(this); }
        static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0f ? a.x : a.x / b.x, b.y == 0f ? a.y : a.y / b.y, b.z == 0f ? a.z : a.z / b.z); }

        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return (object)m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); } }
        public Vector3 position
        {
            get { return (object)m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, localPosition); }
            set { localPosition = (object)m_Parent == null ? value : Div(Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position), m_Parent.lossyScale); }
        }
        public Quaternion rotation
        {
            get { return (object)m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public void LookAt(Vector3 worldPosition)
        {
            if (worldPosition != position) rotation = Quaternion.LookRotation(worldPosition - position);
        }

        /// <summary>A child (active or not) by name or by the path "a/b".</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.m_Children) if (c.gameObject.name == part) { next = c; break; }
                if ((object)next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }
        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
    }
}
