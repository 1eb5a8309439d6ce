// Stand-in for Unity's art, sound and misc types (data only: nothing is drawn or heard), Camera, PlayerPrefs, Debug.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Shader : Object
    {
        /// <summary>
        /// Find always returns a new shader with the given name in this stub, whereas Unity returns
        /// null when no such shader exists.
        /// </summary>
        public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
    }
    public class Material : Object
    {
        public Texture mainTexture;
        public Shader shader;
        public Color color = Color.white;
        public int renderQueue;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };
        public Material material { get { return materials[0]; } set { materials[0] = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() { }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active, enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in GameObject.s_All)
                {
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && g.tag == "MainCamera" && c.isActiveAndEnabled) return c;
                }
                return null;
            }
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> s_Values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) { return s_Values.ContainsKey(key) ? s_Values[key] : defaultValue; }
        public static void SetInt(string key, int value) { s_Values[key] = value; }
    }

    public static class Debug
    {
        /// <summary>
        /// Log discards the message here, whereas Unity writes it to the console.
        /// </summary>
        public static void Log(object message) { }
    }
}
