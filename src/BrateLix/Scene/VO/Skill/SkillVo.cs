/*
 * Skill table rows and skill level rows; SkillVo.Clone gives an independent copy, and its
 * buffEffect with level is the pair LiveThingVo uses to find a kill buff.
 */
namespace BrateLix.Scene.VO.Skill
{
    /// <summary>
    /// 技能：配置表 Skill 的一行；角色的技能另有 id、等级和装备状态(status 1 已装备)
    /// </summary>
    public class SkillVo
    {
        public int id;
        public int skill_id;
        public string name;
        public string icon;
        public int acttype;                 //0 被动, 1 主动, 2 武器技能
        public int buffEffect;
        public int level;
        public int nextLevel;
        public int status;

        public SkillVo Clone()
        {
            // All fields are ints or strings, so the shallow copy shares nothing that can change.
            return (SkillVo)MemberwiseClone();
        }
    }

    /// <summary>
    /// 技能等级：配置表 SkillLevel 的一行，升到该级需要的角色等级和金币
    /// </summary>
    public class LevelVo
    {
        /// <summary>
        /// One row per skill_id and level pair.
        /// </summary>
        public int skill_id;
        public int level;
        public float cd;
        public string deatil;
        public int playerLevel;
        public int gold;
    }
}
