/*
 * Keeps the Sounds config table in memory keyed by id. The shared instance is built on first
 * access by reading every row through ResourcesManager.LoadTable, and GetAudioVoById looks rows up
 * by that id.
 */
using System.Collections.Generic;
using BrateLix.Resources;

namespace BralaVio.FightCorpse.Audio
{
    /// <summary>
    /// 声音：配置表 Sounds 的一行
    /// </summary>
    public class AudioVo
    {
        public int id;
        public string clip;
    }

    /// <summary>
    /// 声音配置
    /// </summary>
    public class SoundsManager
    {
        private static SoundsManager _instance;

        public static SoundsManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SoundsManager();
                }
                return _instance;
            }
        }

        private Dictionary<int, AudioVo> soundDic = new Dictionary<int, AudioVo>();

        private SoundsManager()
        {
            foreach (AudioVo vo in ResourcesManager.Instance.LoadTable<AudioVo>("Sounds"))
            {
                // A repeated id keeps the last row read.
                soundDic[vo.id] = vo;
            }
        }

        public AudioVo GetAudioVoById(int id)
        {
            // The dictionary indexer throws KeyNotFoundException for an id that is not in the
            // table.
            return soundDic[id];
        }
    }
}
