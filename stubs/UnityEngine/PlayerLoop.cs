// Stand-in for Unity's player loop (the one stand-in-only API: the host and the tests drive frames with it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float FrameTime = 0.02f;
        /// <summary>Calls due within a small part of a frame count as due (float times).</summary>
        internal const float Slack = 0.001f;

        /// <summary>One frame: Start for new behaviours (and for those their Start creates), FixedUpdate, physics (agents,
        /// triggers), Update, due Invoke calls, then the frame's destroys. Only enabled behaviours on active objects get messages.</summary>
        public static void Step()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.s_Time += 0.02 * Time.timeScale;
            List<MonoBehaviour> list = Behaviours();
            for (bool started = true; started; list = Behaviours())
            {
                started = false;
                foreach (MonoBehaviour b in list)
                    if (!b.m_Started && b.isActiveAndEnabled) { b.m_Started = started = true; b.Send("Start", null); }
            }
            Send(list, "FixedUpdate");
            Physics.Simulate();
            Send(list, "Update");
            MonoBehaviour.RunInvokes();
            Object.RunDestroys();
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / FrameTime - 0.001f); n > 0; n--) Step();
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in GameObject.s_All)
                if (g.activeInHierarchy)
                    foreach (Component c in g.m_Components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        static void Send(List<MonoBehaviour> list, string message)
        {
            foreach (MonoBehaviour b in list) if (b.m_Started && b.isActiveAndEnabled) b.Send(message, null);
        }
    }
}
