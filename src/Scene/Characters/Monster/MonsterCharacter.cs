/*
 * A monster driven by a BaseAIController that Start adds and fills from MonsterVo speed, attack
 * range and attack speed. If the birth flag is set, the AI starts locked and Update raises the
 * monster until it reaches ground height, then unlocks it. OnDie spawns drops, and also a weapon
 * drop for types 6 and 7. It notifies the scene and removes the monster after deathTime.
 */
using UnityEngine;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO;
using BralaVio.FightCorpse.Scene.Animations.Monster;
using BralaVio.FightCorpse.Scene.State;

namespace BralaVio.FightCorpse.Scene.Characters.Monster
{
    /// <summary>
    /// 怪物: AI 追最近的玩家，进入攻击距离就打；死亡时通知场景并掉落，死亡时间过后移除
    /// </summary>
    public class MonsterCharacter : Character
    {
        /// <summary>
        /// Assigned in Start; its fields are copied from monsterVo only once.
        /// </summary>
        protected BaseAIController mAIController;

        public MonsterAnimationCtrl AnimationContrl
        {
            get { return (MonsterAnimationCtrl)_animationContrl; }
            set
            {
                // The setter initializes the controller with this monster, so assign through the
                // property and not through the field.
                _animationContrl = value;
                _animationContrl.Initialize(this);
            }
        }

        protected MonsterVo monsterVo
        {
            get { return (MonsterVo)_dataVo; }
        }

        public override float moveSpeed
        {
            get { return monsterVo.speed; }
        }

        public override void Awake()
        {
            base.Awake();
            this.gameObject.AddComponent<CapsuleCollider>();
            // Each layer index becomes a bit. For example, layers 8, 9 and 10 would give a mask of
            // 1792.
            _enmenyLayer = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Robot") | 1 << LayerMask.NameToLayer("OtherPlayer");
            _enmenyTag = "Player";
        }

        public override void Start()
        {
            // AddState's Awake sets the owner. The fields below are set afterwards.
            mAIController = AddState<BaseAIController>();
            mAIController.isMonster = true;
            mAIController.moveSpeed = monsterVo.speed;
            mAIController.attackDistance = monsterVo.att_distan;
            mAIController.attackSpeed = monsterVo.weapon_speed;
            // 出生时从地下升起，升到地面前不动也不会被打
            if (isShowBirth)
            {
                _isBirth = true;
                // The AI does nothing while locked, until Update reaches ground height.
                mAIController.Lock();
            }
        }

        protected override void Update()
        {
            base.Update();
            if (_isBirth)
            {
                Vector3 pos = tr.position;
                // Rises 10 / retime units per second and is clamped to ground height so it never
                // overshoots. Example: a retime of 2 gives 5 units per second.
                pos.y = Mathf.Min(TileUtil.CharacterBottom, pos.y + 10f / monsterVo.retime * Time.deltaTime);
                tr.position = pos;
                if (pos.y >= TileUtil.CharacterBottom)
                {
                    _isBirth = false;
                    mAIController.UnLock();
                }
            }
        }

        public override void OnDie()
        {
            base.OnDie();
            _animationContrl.OnDie();
            GameScene scene = SceneManager.Instance.CurrentSence;
            BralaVio.FightCorpse.Common.DropManager.Instance.MakeDrop(tr.position);
            // Types 6 and 7 get a weapon drop in addition to the normal drop.
            if (monsterVo.type == 6 || monsterVo.type == 7)
            {
                scene.WeaponDrop(tr.position, monsterVo.type);
            }
            scene.OnMonsterBeginDeath(Id);
            // Both scene callbacks run in the same frame, with the begin-death one first.
            scene.OnMonsterDeath(Id);
            // Invoke uses scaled time, so removal waits deathTime seconds of game time.
            Invoke("RemoveMonster", monsterVo.deathTime);
        }

        private void RemoveMonster()
        {
            SceneManager.Instance.CurrentSence.OnRemoveMonster(Id);
        }
    }
}
