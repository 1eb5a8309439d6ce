/*
 * Shared stats for players and monsters, plus a list of passive skills that AddKillMstBuff walks
 * to heal on a kill, looking up each skill's buff through BuffEffectManager by buff id and skill
 * level.
 */
using System.Collections.Generic;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.VO.Skill;

namespace BrateLix.Scene.VO
{
    /// <summary>
    /// 有生命的东西的数据：玩家、怪物
    /// </summary>
    public class LiveThingVo
    {
        public int id;
        public string name;
        public int level;
        public int hp;
        public int maxHp;
        public int attack;
        public int defense;
        public float att_distan;
        public float x;
        public float y;
        public LiveThingType LType;
        /** 对各类枪的抗性 **/
        public int anti_1;
        public int anti_2;
        public int anti_3;
        public int anti_4;
        public int anti_5;
        public int anti_6;

        /// <summary>
        /// Starts empty, so AddKillMstBuff heals nothing until AddPassiveSkill is called.
        /// </summary>
        private List<SkillVo> passiveSkills = new List<SkillVo>();

        /// <summary>
        /// Replaces the whole list with the caller's own list object rather than appending, so
        /// later changes to that list are seen here.
        /// </summary>
        public void AddPassiveSkill(List<SkillVo> skills)
        {
            passiveSkills = skills;
        }

        /// <summary>
        /// 杀怪时被动技能的 buff 回血，死了不回
        /// </summary>
        public void AddKillMstBuff()
        {
            if (hp <= 0)
            {
                return;
            }
            // Heals from several skills add up in list order, each step capped at maxHp.
            foreach (SkillVo skill in passiveSkills)
            {
                // Skills with no matching buff give null and are skipped.
                BuffEffectVO buff = BuffEffectManager.Instance.GetBuffEffectVO(skill.buffEffect, skill.level);
                if (buff != null)
                {
                    // With hp 80, maxHp 100 and a buff hp of 30, the result is 100, not 110.
                    hp = System.Math.Min(maxHp, hp + buff.hp);
                }
            }
        }
    }

    /// <summary>
    /// 创建角色时可选的职业
    /// </summary>
    public class BaseRoleVo
    {
    }

    /// <summary>
    /// 服务器列表的一项
    /// </summary>
    public class ServerInfoVo
    {
    }
}
