/*
 * A friend character that fights beside the player. Awake makes sure it has a capsule collider and
 * gives it a plain animation controller bound to itself. Start restores full hp. OnDie passes the
 * death to the animation controller.
 */
using UnityEngine;
using BrateLix.Scene.Animations;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Player;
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
            // A collider already on the prefab is kept, and a second one is never added.
            if (this.GetComponent<CapsuleCollider>() == null)
            {
                this.gameObject.AddComponent<CapsuleCollider>();
            }
            _animationContrl = new CharacterAnimationCtrl();
            // The controller is initialized in Awake, before Start and before any death can reach
            // OnDie.
            _animationContrl.Initialize(this);
        }

        /// <summary>
        /// 每次进副本满血出战
        /// </summary>
        public override void Start()
        {
            base.Start();
            // Runs after base.Start, so the hp it sets is the value left after Start.
            _dataVo.hp = _dataVo.maxHp;
        }

        public override void OnDie()
        {
            base.OnDie();
            _animationContrl.OnDie();
        }
    }
}
