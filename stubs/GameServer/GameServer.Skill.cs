// Stand-in for the game server's skill service: upgrades and equips the account's skills (15303) by the
// client's skill tables, and answers which skills are equipped (30014).
using System.Collections.Generic;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene.VO.Skill;

public partial class GameServer
{
    private List<LevelVo> skillLevels;

    partial void RegisterSkill()
    {
        skillLevels = ResourcesManager.Instance.LoadTable<LevelVo>("SkillLevel");
        handlers[15303] = OnSkillOperate;
        handlers[30014] = OnGetEquipSkill;
    }

    private void OnSkillOperate(BaseCommand data)
    {
        CCMD15303 request = (CCMD15303)data;
        SkillVo skill = skills.Find(delegate(SkillVo vo) { return vo.id == request.id; });
        if (request.type == 3)
        {
            skill.status = skill.status == 1 ? 0 : 1;
        }
        else
        {
            while (UpgradeSkill(skill) && request.type == 1)
            {
            }
        }
        SCMD15010 reply = new SCMD15010();
        reply.type = request.type;
        reply.id = skill.id;
        reply.level = skill.level;
        reply.status = skill.status;
        reply.gold = role.gold;
        Reply(15303, reply);
    }

    /// <summary>Raises the skill one level when the role's level and gold allow the next level.</summary>
    private bool UpgradeSkill(SkillVo skill)
    {
        LevelVo next = skillLevels.Find(delegate(LevelVo vo) { return vo.skill_id == skill.skill_id && vo.level == skill.level + 1; });
        if (next == null || next.playerLevel > role.level || next.gold > role.gold)
        {
            return false;
        }
        role.gold -= next.gold;
        skill.level++;
        return true;
    }

    private void OnGetEquipSkill(BaseCommand data)
    {
        SCMD30014 reply = new SCMD30014();
        foreach (SkillVo skill in skills)
        {
            if (skill.status == 1)
            {
                reply.ids.Add(skill.id);
            }
        }
        Reply(30014, reply);
    }
}
