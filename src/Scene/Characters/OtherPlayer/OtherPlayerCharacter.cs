using UnityEngine;
using BrateLix.Scene.Animations;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.Player;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.Scene.State;

namespace BralaVio.FightCorpse.Scene.Characters.OtherPlayer
{
    /// <summary>
    /// 其他玩家(出战好友): 由 FriendAIController 带着跟随主角作战
    /// </summary>
    public class OtherPlayerCharacter : Character
    {
        public FriendAIController playerAIController;

        public override float moveSpeed
        {
            get { return ((PlayerBaseVo)_dataVo).speed; }
        }

        public override void Awake()
        {
            base.Awake();
            if (this.GetComponent<CapsuleCollider>() == null)
            {
                this.gameObject.AddComponent<CapsuleCollider>();
            }
            _animationContrl = new CharacterAnimationCtrl();
            _animationContrl.Initialize(this);
        }

        public override void DoMove(Vector3 target)
        {
            Vector3 dir = target - tr.position;
            dir.y = 0;
            tr.position += dir.normalized * moveSpeed * Time.deltaTime;
            LookTo(target);
            _animationContrl.Move(MOVE_TYPE.RUN);
        }

        public override void StopMove()
        {
            _animationContrl.StopMove();
        }

        /// <summary>
        /// 打射程内最近的敌人
        /// </summary>
        public override void DoAttack()
        {
            Character target = SkillAction.Nearest(tr.position, _dataVo.att_distan + 0.5f, _enmenyLayer, _enmenyTag);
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
        }
    }
}
