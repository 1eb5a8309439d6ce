/*
 * Moves a character each frame, either sliding its transform straight to a set target point or,
 * while the joystick gives a direction and nothing locks or stops it, moving its rigidbody at the
 * current speed and turning it to face the run. Joystick input also switches the run animation on
 * or off, and AttackRoteTo can pin the facing to an attack angle.
 */
using UnityEngine;
using BrateLix.Scene.Animations;
using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.Scene.State
{
    /// <summary>
    /// 摇杆移动和攻击朝向
    /// </summary>
    public class CharacterMoveState : MonoBehaviour
    {
        public Character owner;
        /** 攻击时朝向锁定的目标 **/
        public bool attackRote;
        /** 锁定移动后要去的位置 **/
        public Vector3 movementTarget;
        /** 自动寻路中，不由摇杆跑动 **/
        public bool stopRun;

        private bool isLock;
        private bool isAiming;
        private float speed;
        private Vector3 moveDir;

        private void Start()
        {
            // Start copies moveSpeed once; later changes come only through SetSpeed.
            speed = owner.moveSpeed;
        }

        public void Lock()
        {
            isLock = true;
            DoMoveByJoy(Vector3.zero);
        }

        public void UnLock()
        {
            isLock = false;
        }

        public void DoMoveByJoy(Vector3 dir)
        {
            moveDir = dir.normalized;
            if (moveDir == Vector3.zero)
            {
                owner._animationContrl.StopMove();
            }
            else
            {
                owner._animationContrl.Move(MOVE_TYPE.RUN);
            }
        }

        public void LookTo(Vector3 point)
        {
            point.y = owner.tr.position.y;
            owner.tr.LookAt(point);
        }

        public void AttackRoteTo(float rote)
        {
            // Any angle but the STOP_ATTACK marker means aiming; the int cast drops the fraction
            // first, so 1000.4 also ends aiming.
            isAiming = (int)rote != TileUtil.STOP_ATTACK;
            if (isAiming && !attackRote)
            {
                owner.tr.rotation = Quaternion.Euler(0, rote, 0);
            }
        }

        public void SetSpeed(float speed)
        {
            this.speed = speed;
        }

        private void Update()
        {
            if (movementTarget != Vector3.zero)
            {
                // The target trip uses baseSpeed and moves the transform directly, not the
                // rigidbody or SetSpeed's value.
                owner.tr.position = Vector3.MoveTowards(owner.tr.position, movementTarget, owner.baseSpeed * Time.deltaTime);
                // MoveTowards returns the target exactly on the last step, so this equality ends
                // the trip; Vector3.zero stands for no target.
                if (owner.tr.position == movementTarget)
                {
                    movementTarget = Vector3.zero;
                }
            }
            else if (!isLock && !stopRun && moveDir != Vector3.zero)
            {
                owner.GetComponent<Rigidbody>().MovePosition(owner.tr.position + moveDir * speed * Time.deltaTime);
                // While aiming, the facing stays on the attack angle.
                if (!isAiming)
                {
                    owner.tr.LookAt(owner.tr.position + moveDir);
                }
            }
        }
    }
}
