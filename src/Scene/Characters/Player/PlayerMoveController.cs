/*
 * Passes joystick directions to the owner while enabled and unlocked. The lock is one bool, so one
 * UnLock clears any number of Lock calls.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.Scene.Characters.Player
{
    /// <summary>
    /// 移动摇杆的输入，锁定时不移动
    /// </summary>
    public class PlayerMoveController : MonoBehaviour
    {
        public PlayerCharacter owner;

        private bool isLock;

        public void Lock()
        {
            isLock = true;
        }

        public void UnLock()
        {
            isLock = false;
        }

        public void Move(Vector3 dir)
        {
            if (enabled && !isLock)
            {
                owner.OnPlayerMoveByJoy(dir);
            }
        }
    }
}
