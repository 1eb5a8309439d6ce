/*
 * Plays a sound described by a config row on a given GameObject. The shared instance, created on
 * first use, loads the clip named in the row from Resources under Sound/ and plays it on the
 * object's AudioSource, adding one when the object has none.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.Audio
{
    /// <summary>
    /// 播放声音
    /// </summary>
    public class AudioManager
    {
        private static AudioManager _instance;

        public static AudioManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AudioManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 在物体的 AudioSource 上播放声音
        /// </summary>
        public void PlaySound(AudioVo audio, GameObject go)
        {
            AudioSource source = go.GetComponent<AudioSource>();
            if (source == null)
            {
                source = go.AddComponent<AudioSource>();
            }
            // Each call reloads the clip and replaces the source's clip, so a sound still playing
            // on that source is cut off.
            source.clip = Resources.Load<AudioClip>("Sound/" + audio.clip);
            source.Play();
        }
    }
}
