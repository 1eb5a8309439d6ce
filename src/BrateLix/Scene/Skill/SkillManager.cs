/*
 * Keeps the Skill and SkillLevel tables and the player's own skills, keyed by the player's skill
 * id rather than the table skill id. Three server replies change the player's skills: 10001
 * replaces the whole set, 15303 updates one skill and the gold, and 30014 marks which skills are
 * equipped. After any of these, ZDSkillIds and BDSkillIds are rebuilt from scratch; other commands
 * return early and leave both lists unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Skill;

namespace BrateLix.Scene.Skill
{
    /// <summary>
    /// 技能管理：技能表、等级表，以及登录和技能操作回复里角色的技能
    /// </summary>
    public class SkillManager
    {
        private static SkillManager _instance;

        public static SkillManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SkillManager();
                }
                return _instance;
            }
        }

        public List<int> ZDSkillIds = new List<int>();     //已装备的主动技能
        public List<int> BDSkillIds = new List<int>();     //被动技能
        /// <summary>
        /// Keyed by the player's skill id; each value starts as a Clone of a Skill table row.
        /// </summary>
        public Dictionary<int, SkillVo> PlayerSkillList = new Dictionary<int, SkillVo>();

        private Dictionary<int, SkillVo> skillDic = new Dictionary<int, SkillVo>();
        private List<LevelVo> levelList;

        private SkillManager()
        {
            foreach (SkillVo vo in ResourcesManager.Instance.LoadTable<SkillVo>("Skill"))
            {
                // Keyed by the table's skill_id; if two rows share one, the last row wins.
                skillDic[vo.skill_id] = vo;
            }
            levelList = ResourcesManager.Instance.LoadTable<LevelVo>("SkillLevel");
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 10001:
                    // 只带主角的 10001（换装备后）不动技能
                    if (((SCMD10001)data).skills == null)
                    {
                        break;
                    }
                    // Cleared first so that skills missing from the reply disappear; SetSkill then
                    // creates a fresh object for each skill listed.
                    PlayerSkillList.Clear();
                    foreach (SkillVo vo in ((SCMD10001)data).skills)
                    {
                        SetSkill(vo.id, vo.skill_id, vo.level, vo.status);
                    }
                    break;
                case 15303:
                    // Command 15303 carries an SCMD15010 payload. The skill must already be in
                    // PlayerSkillList, or the indexer throws.
                    SCMD15010 scmd = (SCMD15010)data;
                    SetSkill(scmd.id, PlayerSkillList[scmd.id].skill_id, scmd.level, scmd.status);
                    // roleBaseInfo must already exist, which means an earlier 10001 must have
                    // arrived.
                    RoleManager.Instance.roleBaseInfo.gold = scmd.gold;
                    break;
                case 30014:
                    foreach (SkillVo vo in PlayerSkillList.Values)
                    {
                        // A skill is equipped when its id is listed in the reply: status 1 if
                        // listed, 0 if not.
                        vo.status = ((SCMD30014)data).ids.Contains(vo.id) ? 1 : 0;
                    }
                    break;
                default:
                    // This is return, not break, so the id lists are rebuilt only for the three
                    // handled commands.
                    return;
            }
            ZDSkillIds.Clear();
            BDSkillIds.Clear();
            foreach (SkillVo vo in PlayerSkillList.Values)
            {
                // acttype 0 is always listed as passive, and acttype 1 is listed only when its
                // status is 1; any other acttype goes to neither list.
                if (vo.acttype == 0)
                {
                    BDSkillIds.Add(vo.id);
                }
                else if (vo.acttype == 1 && vo.status == 1)
                {
                    ZDSkillIds.Add(vo.id);
                }
            }
        }

        /// <summary>
        /// 角色的技能，保持同一个对象，只改等级和状态
        /// </summary>
        private void SetSkill(int id, int skillId, int level, int status)
        {
            SkillVo vo;
            if (!PlayerSkillList.TryGetValue(id, out vo))
            {
                // The first time an id is seen, the table row is cloned and given the player id.
                // Later calls change that same object, so references held elsewhere stay current.
                vo = skillDic[skillId].Clone();
                vo.id = id;
                PlayerSkillList[id] = vo;
            }
            vo.level = level;
            // nextLevel is always one above the current level; level 3 gives 4.
            vo.nextLevel = level + 1;
            vo.status = status;
        }

        public SkillVo GetPlayerSkillById(int id)
        {
            SkillVo vo;
            // Returns null for an id the player does not have.
            PlayerSkillList.TryGetValue(id, out vo);
            return vo;
        }

        public SkillVo GetSkillVOByTypeId(int skillTypeId)
        {
            SkillVo vo;
            // Returns null for an unknown table id.
            skillDic.TryGetValue(skillTypeId, out vo);
            return vo;
        }

        /// <summary>
        /// 技能某一级的数据，没有该级时为 null
        /// </summary>
        public LevelVo GetLevelVo(SkillVo skill, int level)
        {
            // A linear scan that matches the table skill_id, not the player id; the first match
            // wins.
            foreach (LevelVo vo in levelList)
            {
                if (vo.skill_id == skill.skill_id && vo.level == level)
                {
                    return vo;
                }
            }
            return null;
        }

        /// <summary>
        /// 向服务器查询已装备的技能，回复为 30014
        /// </summary>
        public void GetEquipSkill()
        {
            // Sends a plain BaseCommand body; the 30014 reply updates each skill's status in
            // OnReceiveServerData.
            NetManager.Instance.SendCommand(30014, new BaseCommand());
        }

        /// <summary>
        /// 角色的被动技能
        /// </summary>
        public List<SkillVo> bdSkills()
        {
            List<SkillVo> list = new List<SkillVo>();
            foreach (int id in BDSkillIds)
            {
                // Keeps the order of BDSkillIds, which follows PlayerSkillList's enumeration
                // order.
                list.Add(PlayerSkillList[id]);
            }
            return list;
        }

        /// <summary>
        /// 随机一个武器技能
        /// </summary>
        public int GetZBSkillByRandom()
        {
            // Looks through the whole Skill table, not the player's skills; only acttype 2 rows
            // count.
            List<int> ids = new List<int>();
            foreach (SkillVo vo in skillDic.Values)
            {
                if (vo.acttype == 2)
                {
                    ids.Add(vo.skill_id);
                }
            }
            // UnityEngine.Random.Range with int arguments excludes the maximum, so any index from
            // 0 to Count-1 can come up. With no acttype 2 rows, Range returns 0 and the indexer
            // throws.
            return ids[Random.Range(0, ids.Count)];
        }
    }
}
