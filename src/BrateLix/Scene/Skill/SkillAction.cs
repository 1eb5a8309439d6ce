/*
 * Times one character's actions from the SkillAction table, which is loaded once into a static
 * dictionary shared by every instance. Every action goes through Play, which ends a running skill,
 * cancels a pending clip change and sets an end time. Update must run each frame to notice that
 * the end time has passed; it then ends the skill and, for a clip change, tells the owner to reset
 * its clip. A shot hits the nearest live enemy in range, and a skill hits all of them, with damage
 * from FightCalculate.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Resources;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Scene.Flight;

namespace BrateLix.Scene.Skill
{
    /// <summary>
    /// 角色的动作：上枪、射击、换弹夹、放技能，时长取自配置表 SkillAction
    /// </summary>
    public class SkillAction
    {
        public bool playing;

        /// <summary>
        /// Static, so the table is loaded when the first instance is created and reused after that.
        /// </summary>
        private static Dictionary<int, ActionVo> actionDic;
        private Character owner;
        private float endTime;
        private bool isClip;
        private bool isSkill;

        public SkillAction(Character owner)
        {
            this.owner = owner;
            if (actionDic == null)
            {
                actionDic = new Dictionary<int, ActionVo>();
                foreach (ActionVo vo in ResourcesManager.Instance.LoadTable<ActionVo>("SkillAction"))
                {
                    actionDic[vo.id] = vo;
                }
            }
        }

        public void Stop()
        {
            playing = false;
            // Update never calls ResetClip for a clip change that Stop interrupts.
            isClip = false;
            EndSkill();
        }

        public void ResetWeapon()
        {
            Stop();
        }

        /// <summary>
        /// 只做动作，不射击
        /// </summary>
        public void JustAct(int actId)
        {
            Play(actId);
        }

        /// <summary>
        /// 开一枪：耗一颗子弹，打中射程内最近的敌人
        /// </summary>
        public void UseAction(int skillId, Vector3 weaponPos, Vector3 firePos, bool moving)
        {
            ActionVo vo = Play(skillId);
            owner.CurBullet();
            // Range comes from the action row or, when its distance is not positive, from the
            // owner's attack distance.
            Character target = Nearest(owner.tr.position, Range(vo), owner.EnmenyLayer, owner.EnmenyTag);
            if (target != null)
            {
                target.OnBeHiter(null, FightCalculate.Damage(owner, target, vo.hurt));
            }
        }

        /// <summary>
        /// 换弹夹：动作结束时角色 ResetClip
        /// </summary>
        public void ChangeClip(int actId)
        {
            Play(actId);
            // Set after Play, because Play clears isClip.
            isClip = true;
        }

        /// <summary>
        /// 技能：打中范围内的全部敌人，结束时清掉角色的 isSkilling
        /// </summary>
        public void UseSkill(int skillId)
        {
            ActionVo vo = Play(skillId);
            // Set after Play, because Play's call to EndSkill would clear it at once.
            isSkill = true;
            foreach (Character target in Enemies(owner.tr.position, Range(vo), owner.EnmenyLayer, owner.EnmenyTag))
            {
                target.OnBeHiter(null, FightCalculate.Damage(owner, target, vo.hurt));
            }
        }

        public void Update()
        {
            // Time.time is scaled game time, so a smaller timeScale stretches the action.
            if (playing && Time.time >= endTime)
            {
                playing = false;
                EndSkill();
                if (isClip)
                {
                    isClip = false;
                    owner.ResetClip();
                }
            }
        }

        private ActionVo Play(int actId)
        {
            // A new action ends any running skill first, which also clears the owner's isSkilling.
            EndSkill();
            isClip = false;
            // An id that is not in the table makes the indexer throw.
            ActionVo vo = actionDic[actId];
            playing = true;
            // For example, a 0.5 action started at 10.0 ends on the first Update at or after 10.5.
            endTime = Time.time + vo.time;
            return vo;
        }

        private void EndSkill()
        {
            if (isSkill)
            {
                isSkill = false;
                owner.isSkilling = false;
            }
        }

        private float Range(ActionVo vo)
        {
            return vo.distance > 0 ? vo.distance : owner.DataVo.att_distan;
        }

        /// <summary>
        /// 范围内活着的敌人
        /// </summary>
        public static List<Character> Enemies(Vector3 pos, float range, int layer, string tag)
        {
            List<Character> list = new List<Character>();
            // Only colliders on the given layer mask and within range of pos are returned.
            foreach (Collider c in Physics.OverlapSphere(pos, range, layer))
            {
                CharacterTran tran = c.GetComponent<CharacterTran>();
                // Skips colliders without CharacterTran, colliders with another tag, and
                // characters that are dead or still being born.
                if (tran != null && c.CompareTag(tag) && !tran.character.IsDeath && !tran.character.IsBirth)
                {
                    list.Add(tran.character);
                }
            }
            return list;
        }

        public static Character Nearest(Vector3 pos, float range, int layer, string tag)
        {
            Character nearest = null;
            // Starting at range with a <= test lets a target exactly at the edge win; among equal
            // distances, the later one wins.
            float min = range;
            foreach (Character c in Enemies(pos, range, layer, tag))
            {
                float dis = Vector3.Distance(c.tr.position, pos);
                if (dis <= min)
                {
                    min = dis;
                    nearest = c;
                }
            }
            return nearest;
        }
    }

    /// <summary>
    /// 配置表 SkillAction 的一行：时长，伤害百分比，射程(0 为角色射程)
    /// </summary>
    public class ActionVo
    {
        public int id;
        public float time;
        public int hurt;
        public float distance;
    }

    /// <summary>
    /// 角色手上的武器和弹夹
    /// </summary>
    public class CharacterWeapon
    {
        public int type;
        public int CurBullet;
        public int TotalBullet;
    }
}
