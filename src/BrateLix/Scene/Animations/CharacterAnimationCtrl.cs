/*
 * Tracks a character's movement and attack flags without playing any animation. Move and StopMove
 * toggle moving, StopAttack clears Attacking, and OnDie clears both. Move ignores its type
 * argument, and Initialize only stores the owner for subclasses.
 */
using BrateLix.Scene.Characters;

namespace BrateLix.Scene.Animations
{
    public enum MOVE_TYPE
    {
        WALK = 0,
        RUN = 1
    }

    /// <summary>
    /// 角色动画控制：记下当前的动作状态（没有美术资源，不播放）
    /// </summary>
    public class CharacterAnimationCtrl
    {
        protected Character owner;
        public bool Attacking;
        public bool moving;

        public virtual void Initialize(Character owner)
        {
            this.owner = owner;
        }

        public virtual void Move(MOVE_TYPE type)
        {
            moving = true;
        }

        public virtual void StopMove()
        {
            moving = false;
        }

        public virtual void StopAttack()
        {
            Attacking = false;
        }

        public virtual void OnDie()
        {
            moving = false;
            Attacking = false;
        }
    }
}
