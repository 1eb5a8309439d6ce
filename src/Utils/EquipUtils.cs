/*
 * Turns goods rows into equipment stats and applies them to a player: stats grow with star, can be
 * added to or removed from a role, and two player states can be compared into localized label to
 * display text for the stats that rose or fell. ShowGoodsTipsByGoodsId opens the weapon tip for a
 * zero-star item.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Player;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.Utils
{
    public static class EquipUtils
    {
        /// <summary>
        /// 装备属性：物品表的属性，攻击、命中、暴击每星加 10%；没有属性的物品为 null
        /// </summary>
        public static EquipVO CalculateEquipProperties(int goodsId, int star)
        {
            GoodsBasic basic = GoodsListManage.Instance.getBasicGood(goodsId);
            // && binds tighter than ||, so null comes back when the row is missing or when attack,
            // hit, crit and bullets sum to zero and range and speed also sum to zero.
            if (basic == null || basic.attack + basic.hit + basic.crit + basic.bullet_num == 0 && basic.att_distan + basic.weapon_speed == 0)
            {
                return null;
            }
            // grow is in tenths: star 3 gives 13, so attack 50 becomes 50*13/10 = 65; integer
            // division drops fractions (7 at star 1 gives 77/10 = 7); negative stars count as 0.
            int grow = 10 + Mathf.Max(star, 0);
            EquipVO vo = new EquipVO();
            vo.basic = basic;
            vo.star = star;
            vo.subtype = basic.subtype;
            vo.attack = basic.attack * grow / 10;
            vo.hit = basic.hit * grow / 10;
            vo.crit = basic.crit * grow / 10;
            // Range, speed and bullets are copied unscaled.
            vo.att_distan = basic.att_distan;
            vo.weapon_speed = basic.weapon_speed;
            vo.bullet_num = basic.bullet_num;
            return vo;
        }

        /// <summary>
        /// 把装备属性加到(add)或移出角色属性
        /// </summary>
        public static void RetPlayerProperty(PlayerBaseVo role, EquipVO equip, bool add)
        {
            // Calling with false after true for the same equipment restores the role's stats.
            int sign = add ? 1 : -1;
            role.attack += sign * equip.attack;
            role.hit += sign * equip.hit;
            role.crit += sign * equip.crit;
            role.att_distan += sign * equip.att_distan;
            role.weapon_speed += sign * equip.weapon_speed;
            role.bullet_num += sign * equip.bullet_num;
        }

        /// <summary>
        /// 属性变化：isAdd 时为增加的属性，否则为减少的属性；属性名 → 变化值
        /// </summary>
        public static Dictionary<string, string> MakeValueChangeDiff(PlayerBaseVo newVo, PlayerBaseVo oldVo, bool isAdd)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            AddDiff(dic, "LABEL21", newVo.attack - oldVo.attack, isAdd);
            AddDiff(dic, "LABEL24", newVo.hit - oldVo.hit, isAdd);
            AddDiff(dic, "LABEL26", newVo.crit - oldVo.crit, isAdd);
            AddDiff(dic, "SHE_CHENG", newVo.att_distan - oldVo.att_distan, isAdd);
            AddDiff(dic, "LABEL30", newVo.bullet_num - oldVo.bullet_num, isAdd);
            return dic;
        }

        private static void AddDiff(Dictionary<string, string> dic, string key, float diff, bool isAdd)
        {
            // Only rises are kept when isAdd, only falls otherwise, and a zero change is never
            // listed; the value keeps its sign, so a fall shows as -5.
            if (isAdd ? diff > 0 : diff < 0)
            {
                dic[LanguageManager.Instance.GetValueByKey(key)] = MakeEquipPropertyValue(diff, false);
            }
        }

        /// <summary>
        /// 属性值的显示，isPercent 时为百分数
        /// </summary>
        public static string MakeEquipPropertyValue(float value, bool isPercent)
        {
            // "0.##" keeps up to two decimals, so 3 shows as 3; as a percent 0.125 shows as 12.5%.
            return isPercent ? (value * 100).ToString("0.#") + "%" : value.ToString("0.##");
        }

        /// <summary>
        /// 显示物品的装备提示，没有属性的物品不显示
        /// </summary>
        public static void ShowGoodsTipsByGoodsId(int goodsId)
        {
            EquipVO vo = CalculateEquipProperties(goodsId, 0);
            if (vo != null)
            {
                HUDManager.Instance.ShowWindow("WeaponTip").GetComponent<WeaponTip>().ShowTipMsg(vo, 0);
            }
        }
    }
}
