// Stand-in for the iTween plug-in: MoveTo moves the object (linearly) over game time; camera fades draw nothing here.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    static GameObject cameraFade;
    Vector3 from, to;
    float time, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    /// <summary>Keys: "position", "x", "y", "z" (world space), "time" (default 1).</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 start = target.transform.position, pos = args.Contains("position") ? (Vector3)args["position"] : start;
        if (args.Contains("x")) pos.x = Convert.ToSingle(args["x"]);
        if (args.Contains("y")) pos.y = Convert.ToSingle(args["y"]);
        if (args.Contains("z")) pos.z = Convert.ToSingle(args["z"]);
        iTween tween = target.GetComponent<iTween>();
        if (tween == null) tween = target.AddComponent<iTween>();
        tween.from = start;
        tween.to = pos;
        // Only these keys are read; keys such as delay, easetype and oncomplete that the real
        // plug-in honours are ignored here.
        tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.elapsed = 0f;
        tween.enabled = true;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        transform.position = Vector3.Lerp(from, to, time > 0f ? elapsed / time : 1f);
        if (elapsed >= time) enabled = false;
    }

    public static GameObject CameraFadeAdd()
    {
        if (!cameraFade) cameraFade = new GameObject("iTween Camera Fade");
        return cameraFade;
    }

    public static void CameraFadeFrom(float amount, float time) { }
}
