/*
 * Holds the WeaponType table keyed by weapon type, built once when Instance is first read, so
 * later lookups are dictionary reads with no further table loads.
 */
using System.Collections.Generic;
using BrateLix.Resources;
using BralaVio.FightCorpse.VO.Goods;

namespace BrateLix.Scene.Skill
{
    /// <summary>
    /// 武器类型对应的射击技能、换弹夹和上枪动作
    /// </summary>
    public class Type2SkillIdManager
    {
        private static Type2SkillIdManager _instance;

        public static Type2SkillIdManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Type2SkillIdManager();
                }
                return _instance;
            }
        }

        private Dictionary<int, WeaponTypeVO> typeDic = new Dictionary<int, WeaponTypeVO>();

        private Type2SkillIdManager()
        {
            foreach (WeaponTypeVO vo in ResourcesManager.Instance.LoadTable<WeaponTypeVO>("WeaponType"))
            {
                // Keyed by type rather than row order, so if two rows share a type the later row
                // replaces the earlier one.
                typeDic[vo.type] = vo;
            }
        }

        public WeaponTypeVO GetVOByType(int weaponType)
        {
            // The dictionary indexer throws KeyNotFoundException for a type with no row; it does
            // not return null.
            return typeDic[weaponType];
        }
    }
}
