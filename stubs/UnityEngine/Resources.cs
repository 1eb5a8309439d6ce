// Stand-in for Unity's Resources: views (Resources/<path>.prefab), text assets (.txt), blank placeholders for art.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        static Dictionary<string, Type> s_Types;

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>A view as an inactive template tree, a TextAsset, or (art with no file) a blank object named after the path.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.Name + ":" + path, file = Path.Combine(Root, path);
            Object o;
            if (s_Loaded.TryGetValue(key, out o)) return o;
            bool any = systemTypeInstance == typeof(Object), go = any || systemTypeInstance == typeof(GameObject);
            // With no file only TextAsset gives null, and other types get a new blank object,
            // where Unity's Resources.Load returns null for a missing path.
            if (go && File.Exists(file + ".prefab")) o = ReadView(file + ".prefab");
            else if ((any || systemTypeInstance == typeof(TextAsset)) && File.Exists(file + ".txt")) o = new TextAsset { text = File.ReadAllText(file + ".txt") };
            else if (systemTypeInstance == typeof(TextAsset)) return null;
            else o = go ? new GameObject("", false) : (Object)Activator.CreateInstance(systemTypeInstance);
            o.name = Path.GetFileName(path);
            return s_Loaded[key] = o;
        }

        /// <summary>Reads "name [: Comp Comp(field=value; …)] [#tag=t] [#inactive]" lines, two spaces of indent a level.</summary>
        static GameObject ReadView(string file)
        {
            List<Transform> stack = new List<Transform>();
            List<KeyValuePair<Component, string>> binds = new List<KeyValuePair<Component, string>>();
            foreach (string raw in File.ReadAllLines(file))
            {
                string s = raw.Trim();
                if (s.Length == 0) continue;
                int depth = (raw.Length - raw.TrimStart().Length) / 2;
                int h = s.IndexOf(" #", Math.Max(s.LastIndexOf(')'), 0));
                string flags = h < 0 ? " " : s.Substring(h) + " ";
                if (h >= 0) s = s.Substring(0, h);
                int colon = s.IndexOf(':'), tag = flags.IndexOf(" #tag=");
                GameObject g = new GameObject((colon < 0 ? s : s.Substring(0, colon)).Trim(), false);
                g.m_Active = !flags.Contains(" #inactive ");
                if (tag >= 0) g.tag = flags.Substring(tag + 6, flags.IndexOf(' ', tag + 6) - tag - 6);
                stack.RemoveRange(depth, stack.Count - depth);
                if (depth > 0) g.transform.AttachTo(stack[depth - 1]);
                stack.Add(g.transform);
                string rest = colon < 0 ? "" : s.Substring(colon + 1);
                for (int p = 0; p < rest.Length; )
                {
                    if (rest[p] == ' ') { p++; continue; }
                    int start = p;
                    while (p < rest.Length && rest[p] != ' ' && rest[p] != '(') p++;
                    string type = rest.Substring(start, p - start);
                    Component c = type == "Transform" ? g.transform : g.Attach((Component)Activator.CreateInstance(ComponentType(type)));
                    if (p == rest.Length || rest[p] != '(') continue;
                    int open = p, level = 0;
                    do { level += rest[p] == '(' ? 1 : rest[p] == ')' ? -1 : 0; p++; } while (level > 0);
                    foreach (string a in rest.Substring(open + 1, p - open - 2).Split(';'))
                        if (a.Trim().Length > 0) binds.Add(new KeyValuePair<Component, string>(c, a));
                }
            }
            GameObject root = stack[0].gameObject;
            foreach (KeyValuePair<Component, string> b in binds)
            {
                int eq = b.Value.IndexOf('=');
                SetMember(b.Key, b.Value.Substring(0, eq).Trim(), b.Value.Substring(eq + 1).Trim(), root);
            }
            return root;
        }

        static Type ComponentType(string name)
        {
            if (s_Types == null)
            {
                s_Types = new Dictionary<string, Type>();
                Assembly engine = typeof(Component).Assembly;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    bool uses = a == engine;
                    foreach (AssemblyName r in a.GetReferencedAssemblies()) uses |= r.Name == engine.GetName().Name;
                    if (uses) foreach (Type t in a.GetTypes()) if (typeof(Component).IsAssignableFrom(t)) s_Types[t.Name] = t;
                }
            }
            return s_Types[name];
        }

        static void SetMember(Component target, string member, string value, GameObject root)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, all);
                if (f != null) { f.SetValue(target, Parse(value, f.FieldType, root)); return; }
                PropertyInfo p = t.GetProperty(member, all);
                if (p != null) { p.SetValue(target, Parse(value, p.PropertyType, root)); return; }
            }
            throw new MissingMemberException(target.GetType().Name, member);
        }

        /// <summary>A path from the view's root for GameObject/Transform/component fields, a comma list for arrays and
        /// lists, a Resources path for other assets, else a number, string, bool or enum.</summary>
        static object Parse(string s, Type type, GameObject root)
        {
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type e = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                string[] parts = s.Length == 0 ? new string[0] : s.Split(',');
                IList list = type.IsArray ? (IList)Array.CreateInstance(e, parts.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < parts.Length; i++)
                {
                    object v = Parse(parts[i].Trim(), e, root);
                    if (type.IsArray) list[i] = v; else list.Add(v);
                }
                return list;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                Transform t = root.transform.Find(s);
                if (t == null) throw new ArgumentException("view " + root.name + ": no object " + s);
                return type == typeof(GameObject) ? (object)t.gameObject : t.gameObject.GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type)) return Load(s, type);
            return type.IsEnum ? Enum.Parse(type, s) : Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
        }
    }
}
