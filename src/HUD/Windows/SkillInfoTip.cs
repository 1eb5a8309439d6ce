/*
 * Shows a skill's name and the detail text of its level data. A skill at level 0 reads the level-1
 * entry because of the Max.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.Skill;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 技能提示：名称和效果（未学的技能按 1 级）
    /// </summary>
    public class SkillInfoTip : BaseWindow
    {
        public UILabel labName;
        public UILabel labDes;

        public void SetData(SkillVo vo)
        {
            labName.text = vo.name;
            labDes.text = SkillManager.Instance.GetLevelVo(vo, Mathf.Max(vo.level, 1)).deatil;
        }
    }
}
