/*
 * Simple chase-and-attack AI. Each frame, unless locked or the owner is dead, it picks a target.
 * It stops when there is none, moves toward one that is farther than attackDistance, and otherwise
 * stops, faces the target and attacks at most once per attackSpeed seconds. Non-monsters look for
 * the nearest enemy within 30 units on their layer and tag. Monsters scan the static playerList,
 * which every AI shares. The static isStop pauses every AI at once.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Skill;

namespace BralaVio.FightCorpse.Scene.State
{
    /// <summary>
    /// AI：走向最近的敌人，进入攻击距离后按攻击速度攻击。怪物的敌人是 playerList，其他人的敌人在 EnmenyLayer 上
    /// </summary>
    public class BaseAIController : MonoBehaviour
    {
        /** 暂停全部 AI **/
        public static bool isStop;
        /** 我方角色，主角在第一个 **/
        public static List<Character> playerList = new List<Character>();

        /// <summary>
        /// Taken from the same GameObject in Awake.
        /// </summary>
        public Character owner;
        public bool isMonster;
        public float moveSpeed;
        public float attackDistance;
        /// <summary>
        /// Seconds between attacks, not a rate: 1.5 allows at most one attack every 1.5 s.
        /// </summary>
        public float attackSpeed;
        public int EnmenyLayer;
        public string EnmenyTag;

        protected bool isLock;
        /// <summary>
        /// Starts far in the past so the first attack in range happens at once.
        /// </summary>
        private float lastAttackTime = -1000;

        protected virtual void Awake()
        {
            owner = GetComponent<Character>();
        }

        public virtual void Lock()
        {
            isLock = true;
        }

        public virtual void UnLock()
        {
            isLock = false;
        }

        protected virtual void Update()
        {
            // A locked or dead AI neither moves nor stops; it leaves the character as it is.
            if (isLock || owner.IsDeath)
            {
                return;
            }
            // With isStop set, every AI stops moving even if an enemy is in range.
            Character target = isStop ? null : FindTarget();
            if (target == null)
            {
                owner.StopMove();
            }
            else if (Vector3.Distance(owner.tr.position, target.tr.position) > attackDistance)
            {
                owner.DoMove(target.tr.position);
            }
            else
            {
                owner.StopMove();
                owner.LookTo(target.tr.position);
                if (Time.time - lastAttackTime >= attackSpeed)
                {
                    lastAttackTime = Time.time;
                    owner.DoAttack();
                }
            }
        }

        protected virtual Character FindTarget()
        {
            if (!isMonster)
            {
                return SkillAction.Nearest(owner.tr.position, 30, EnmenyLayer, EnmenyTag);
            }
            Character nearest = null;
            float min = float.MaxValue;
            foreach (Character c in playerList)
            {
                // Null or dead entries are skipped. The strict comparison keeps the earlier entry
                // when two are equally close.
                if (c != null && !c.IsDeath && Vector3.Distance(c.tr.position, owner.tr.position) < min)
                {
                    min = Vector3.Distance(c.tr.position, owner.tr.position);
                    nearest = c;
                }
            }
            return nearest;
        }
    }
}
