using UnityEngine;

namespace BralaVio.FightCorpse.HUD.ExtendNGUI
{
    /// <summary>
    /// 可拖动的技能图标
    /// </summary>
    public class SkillDragDropItem : MonoBehaviour
    {
    }
}
