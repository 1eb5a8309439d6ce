/*
 * One row in the skill list. SetData stores the skill and renames the row's GameObject from its
 * id, so id 5 gives "SkillListItem5". ReFresh rebuilds the label text from skillVo again.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.VO.Skill;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 技能窗口列表中的一项
    /// </summary>
    public class SkillListItem : MonoBehaviour
    {
        public UILabel labName;
        public UILabel labLevel;
        public GameObject selected;        //选中框
        public GameObject equiped;         //已装备标记

        public SkillVo skillVo;

        public void SetData(SkillVo vo)
        {
            skillVo = vo;
            name = "SkillListItem" + vo.id;
            // Call ReFresh again after the skill's level or status changes, because the labels do
            // not update themselves.
            ReFresh();
        }

        public void ReFresh()
        {
            labName.text = skillVo.name;
            // The localized prefix is joined directly to the level number, with no separator
            // added.
            labLevel.text = LanguageManager.Instance.GetValueByKey("SKILL_WINDOW_LEVEL") + skillVo.level;
            // Only status 1 shows the equipped mark; every other value hides it.
            equiped.SetActive(skillVo.status == 1);
        }

        public void OnSelect(bool isSelected)
        {
            selected.SetActive(isSelected);
        }
    }
}
