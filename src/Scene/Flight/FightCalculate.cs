/*
 * Static fight helpers. Reset stamps killTime with the current time. Damage turns attack, hurt
 * percent and defense into a hit result without changing either character. FightOver turns the
 * share of hp left into a star count.
 */
using UnityEngine;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Fight;

namespace BralaVio.FightCorpse.Scene.Flight
{
    /// <summary>
    /// 战斗计算
    /// </summary>
    public static class FightCalculate
    {
        public static bool isPvP;

        /** 本区域开始杀怪的时间 **/
        public static float killTime;

        public static void Reset()
        {
            // Uses scaled game time, the same clock as Time.time elsewhere.
            killTime = Time.time;
        }

        /// <summary>
        /// 一次打击：攻击的 hurt% 减去防御，至少 1 点
        /// </summary>
        public static HitedVo Damage(Character attacker, Character target, int hurt)
        {
            HitedVo vo = new HitedVo();
            // Attack 50 at 150% gives 75, and defense 20 brings it to 55. With defense 100 the
            // result would be -25, which becomes 1.
            vo.damage = Mathf.Max(1, attacker.DataVo.attack * hurt / 100 - target.DataVo.defense);
            // Can go below zero; this is the hp after the hit, not clamped.
            vo.hitedhp = target.DataVo.hp - vo.damage;
            return vo;
        }

        /// <summary>
        /// 本次通关的星级
        /// </summary>
        public static int star;

        /// <summary>
        /// 通关评星：剩余血量百分比达到 star3 为三星，达到 star2 为两星，否则一星
        /// </summary>
        public static void FightOver(float hpPer, float star2, float star3)
        {
            // hpPer is a fraction and the thresholds are percent. For example, 0.65 with star2 =
            // 50 and star3 = 80 gives 2 stars.
            float per = hpPer * 100;
            star = per >= star3 ? 3 : (per >= star2 ? 2 : 1);
        }
    }
}
