using UnityEngine;
using BrateLix.Scene;
using BrateLix.Scene.Animations;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO;
using BralaVio.FightCorpse.Scene.Animations.Monster;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.Scene.State;

namespace BralaVio.FightCorpse.Scene.Characters.Monster
{
    /// <summary>
    /// 怪物: AI 追最近的玩家，进入攻击距离就打；死亡时通知场景并掉落，死亡时间过后移除
    /// </summary>
    public class MonsterCharacter : Character
    {
        protected BaseAIController mAIController;

        public MonsterAnimationCtrl AnimationContrl
        {
            get { return (MonsterAnimationCtrl)_animationContrl; }
            set
            {
                _animationContrl = value;
                _animationContrl.Initialize(this);
            }
        }

        protected MonsterVo monsterVo
        {
            get { return (MonsterVo)_dataVo; }
        }

        public override void Awake()
        {
            base.Awake();
            this.gameObject.AddComponent<CapsuleCollider>();
            _enmenyLayer = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Robot");
            _enmenyTag = "Player";
        }

        public override void Start()
        {
            mAIController = AddState<BaseAIController>();
            mAIController.isMonster = true;
            mAIController.moveSpeed = monsterVo.speed;
            mAIController.attackDistance = monsterVo.att_distan;
            mAIController.attackSpeed = monsterVo.weapon_speed;
            // 出生时从地下升起，升到地面前不动也不会被打
            if (isShowBirth)
            {
                _isBirth = true;
                mAIController.Lock();
            }
        }

        protected override void Update()
        {
            base.Update();
            if (_isBirth)
            {
                Vector3 pos = tr.position;
                pos.y = Mathf.Min(TileUtil.CharacterBottom, pos.y + 10f / monsterVo.retime * Time.deltaTime);
                tr.position = pos;
                if (pos.y >= TileUtil.CharacterBottom)
                {
                    _isBirth = false;
                    mAIController.UnLock();
                }
            }
        }

        public override void DoMove(Vector3 target)
        {
            Vector3 dir = target - tr.position;
            dir.y = 0;
            tr.position += dir.normalized * monsterVo.speed * Time.deltaTime;
            LookTo(target);
            _animationContrl.Move(MOVE_TYPE.RUN);
        }

        public override void StopMove()
        {
            _animationContrl.StopMove();
        }

        /// <summary>
        /// 打攻击距离内最近的玩家
        /// </summary>
        public override void DoAttack()
        {
            Character target = SkillAction.Nearest(tr.position, monsterVo.att_distan + 0.5f, _enmenyLayer, _enmenyTag);
            if (target != null)
            {
                _animationContrl.Attacking = true;
                target.OnBeHiter(null, FightCalculate.Damage(this, target, 100));
            }
        }

        public override void OnDie()
        {
            base.OnDie();
            _animationContrl.OnDie();
            GameScene scene = SceneManager.Instance.CurrentSence;
            BralaVio.FightCorpse.Common.DropManager.Instance.MakeDrop(tr.position);
            if (monsterVo.type == 6 || monsterVo.type == 7)
            {
                scene.WeaponDrop(tr.position, monsterVo.type);
            }
            scene.OnMonsterBeginDeath(Id);
            scene.OnMonsterDeath(Id);
            Invoke("RemoveMonster", monsterVo.deathTime);
        }

        private void RemoveMonster()
        {
            SceneManager.Instance.CurrentSence.OnRemoveMonster(Id);
        }
    }
}
