// Host: starts the game as Unity would (the boot object with MainManager), then plays one command a line from stdin.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using BralaVio.FightCorpse;
using BrateLix.HUD;
using BrateLix.Scene;

static class Program
{
    /// <summary>
    /// Creates the boot object and runs PlayerLoop for 0.1 (the unit the wait command reports as
    /// seconds) so start-up finishes. It then reads stdin until end of input, splitting each line
    /// on spaces into a command word and its arguments.
    /// </summary>
    static void Main()
    {
        new GameObject("MainManager").AddComponent<MainManager>();
        PlayerLoop.Run(0.1f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] a = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) continue;
            // The second word is looked up as an object path. go is null when there is no second
            // word or nothing is found, and input is null then too, so click, press and drag print
            // "nothing to do" instead of invoking.
            GameObject go = a.Length > 1 ? GameObject.Find(a[1]) : null;
            UIEventListener input = go != null ? go.GetComponent<UIEventListener>() : null;
            try
            {
                switch (a[0])
                {
                    case "open": Console.WriteLine(HUDManager.Instance.ShowWindow(a[1]) != null ? "opened " + a[1] : "no window " + a[1]); break;
                    // A missing word throws IndexOutOfRangeException and a non-numeric one
                    // FormatException; the catch below prints either.
                    case "fuben": SceneManager.Instance.EnterFuBen(int.Parse(a[1]), int.Parse(a[2]), int.Parse(a[3])); Console.WriteLine("entered stage " + a[2]); break;
                    case "click": if (input != null && input.onClick != null) input.onClick(go); Console.WriteLine(Did("clicked", a[1], input != null && input.onClick != null)); break;
                    // A third word of "1" means pressed; any other value means released.
                    case "press": if (input != null && input.onPress != null) input.onPress(go, a[2] == "1"); Console.WriteLine(Did("pressed " + a[2], a[1], input != null && input.onPress != null)); break;
                    case "drag": if (input != null && input.onDrag != null) input.onDrag(go, new Vector2(Number(a[2]), Number(a[3]))); Console.WriteLine(Did("dragged", a[1], input != null && input.onDrag != null)); break;
                    // The line is re-split into at most three parts so the typed text keeps its
                    // inner spaces, e.g. "type Input hello world" sets value to "hello world".
                    case "type": if (go != null) go.GetComponent<UIInput>().value = line.TrimStart().Split(new char[] { ' ' }, 3)[2]; Console.WriteLine(Did("typed into", a[1], go != null)); break;
                    case "wait": PlayerLoop.Run(Number(a[1])); Console.WriteLine("waited " + a[1] + "s"); break;
                    case "show": if (go != null) Show(go.transform, ""); else Console.WriteLine("no object " + a[1]); break;
                    // "scene" targets the current scene object; otherwise every MonoBehaviour on
                    // the found object is a target, or none when it was not found, in which case
                    // Call prints "no method".
                    case "call": Call(a[1] == "scene" ? new object[] { SceneManager.Instance.CurrentSence } : go != null ? go.GetComponents<MonoBehaviour>() : new object[0], a); break;
                    default: Console.WriteLine("unknown command " + a[0]); break;
                }
                // One extra loop step runs after each command except show, which only reads, and
                // wait, which already advanced the loop. This lets work deferred to the next frame
                // happen before the next line is read.
                if (a[0] != "show" && a[0] != "wait") PlayerLoop.Step();
            }
            catch (Exception e)
            {
                // Only the exception type, message and first stack-trace line are printed, and the
                // loop goes on with the next line.
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace.Split('\n')[0].Trim());
            }
        }
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same whatever the machine's locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static string Did(string what, string path, bool done) { return done ? what + " " + path : "nothing to do at " + path; }

    /// <summary>Prints the subtree: names, inactive flags, label texts, sprite names.</summary>
    static void Show(Transform t, string indent)
    {
        GameObject g = t.gameObject;
        UILabel label = g.GetComponent<UILabel>();
        UISprite sprite = g.GetComponent<UISprite>();
        Console.WriteLine(indent + g.name + (g.activeSelf ? "" : " (inactive)") + (label != null ? " \"" + label.text + "\"" : "")
            + (sprite != null ? " [" + sprite.spriteName + "]" : ""));
        // Recurses depth first, adding two spaces of indent per level; inactive children are still
        // listed.
        foreach (Transform child in t) Show(child, indent + "  ");
    }

    /// <summary>Calls the public method of that name and argument count on the first target that has one.</summary>
    static void Call(object[] targets, string[] a)
    {
        // Targets are tried in order, and each one's public methods, inherited ones included, are
        // scanned. The first method whose name equals the third word and whose parameter count
        // equals the number of words after it is invoked; then the method returns.
        foreach (object target in targets)
            foreach (MethodInfo m in target.GetType().GetMethods())
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name != a[2] || ps.Length != a.Length - 3) continue;
                object[] args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                    args[i] = Arg(ps[i].ParameterType, a[i + 3]);
                // DoNotWrapExceptions lets an exception from the called method surface as its own
                // type rather than TargetInvocationException, so the error line names it.
                object result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                // Void methods print just "called Name"; for others the result is appended through
                // string concatenation.
                Console.WriteLine("called " + a[2] + (m.ReturnType == typeof(void) ? "" : ": " + result));
                return;
            }
        Console.WriteLine("no method " + a[2] + " at " + a[1]);
    }

    /// <summary>Parses an argument to the parameter's type; a value object is given as field=value,field=value.</summary>
    static object Arg(Type type, string text)
    {
        // Enum.Parse accepts a member name or a numeric string.
        if (type.IsEnum) return Enum.Parse(type, text);
        // Primitives and string implement IConvertible and are converted with the invariant
        // culture.
        if (typeof(IConvertible).IsAssignableFrom(type)) return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        // Any other type is created with its parameterless constructor and filled field by field,
        // each value parsed recursively with the field's type; e.g. "x=1,y=2" sets public fields x
        // and y.
        object vo = Activator.CreateInstance(type);
        foreach (string pair in text.Split(','))
        {
            string[] kv = pair.Split('=');
            FieldInfo field = type.GetField(kv[0]);
            field.SetValue(vo, Arg(field.FieldType, kv[1]));
        }
        return vo;
    }
}
