/*
 * Tooltip that copies an equipment item's name, star level, attack, hit and crit into labels.
 */
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 武器提示：名称、星级和属性
    /// </summary>
    public class WeaponTip : BaseWindow
    {
        /// <summary>
        /// 身上的装备
        /// </summary>
        public const int TYPE_ONBODY = 1;

        public UILabel labName;
        public UILabel labStar;
        public UILabel labAttack;
        public UILabel labHit;
        public UILabel labCrit;

        /// <summary>
        /// 只查看（别人的物品）
        /// </summary>
        public bool viewOnly;

        public void ShowTipMsg(EquipVO equipVo, int type)
        {
            // Every value is written with plain ToString, without any formatting.
            labName.text = equipVo.basic.goods_name;
            labStar.text = equipVo.star.ToString();
            labAttack.text = equipVo.attack.ToString();
            labHit.text = equipVo.hit.ToString();
            labCrit.text = equipVo.crit.ToString();
        }
    }
}
