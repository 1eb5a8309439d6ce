/*
 * Loads the BuffEffect table once, when the singleton is first read, and looks up entries by id
 * and level together.
 */
using System.Collections.Generic;
using BrateLix.Resources;
using BrateLix.Scene.VO.Fight;

namespace BrateLix.Scene.Skill
{
    /// <summary>
    /// buff 特效表
    /// </summary>
    public class BuffEffectManager
    {
        private static BuffEffectManager _instance;

        public static BuffEffectManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BuffEffectManager();
                }
                return _instance;
            }
        }

        private List<BuffEffectVO> buffList = ResourcesManager.Instance.LoadTable<BuffEffectVO>("BuffEffect");

        /// <summary>
        /// 没有该 buff 时为 null
        /// </summary>
        public BuffEffectVO GetBuffEffectVO(int buffEffectId, int level)
        {
            // A linear scan: the first row that matches both id and level is returned, so later
            // duplicates are never reached.
            foreach (BuffEffectVO vo in buffList)
            {
                if (vo.id == buffEffectId && vo.level == level)
                {
                    return vo;
                }
            }
            return null;
        }
    }
}
