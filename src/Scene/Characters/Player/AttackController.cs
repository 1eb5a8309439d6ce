/*
 * Gate between player input and the PlayerCharacter. lockType is a set of bits: LockInput adds the
 * given bits and UnLockInput clears only those bits. Input passes only while the component is
 * enabled, an owner is set and none of the requested bits are locked. Fire and UseSkill both check
 * ATTACK_MAIN.
 */
using UnityEngine;
using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.Scene.Characters.Player
{
    /// <summary>
    /// 射击摇杆和技能按钮的输入，按输入类型锁定
    /// </summary>
    public class AttackController : MonoBehaviour
    {
        public PlayerCharacter owner;
        public AttackType AttackType;

        private InputType lockType;

        public void LockInput(InputType type)
        {
            // Example: lock A|B, then unlock A, and B stays locked.
            lockType |= type;
        }

        public void UnLockInput(InputType type)
        {
            lockType &= ~type;
        }

        /// <summary>
        /// 死亡时断开输入
        /// </summary>
        public void Unload()
        {
            // With no owner, CanInput fails for every type until an owner is set again.
            owner = null;
        }

        public bool CanInput(InputType type)
        {
            return enabled && owner != null && (lockType & type) == 0;
        }

        public void Fire(float angle)
        {
            if (CanInput(InputType.ATTACK_MAIN))
            {
                owner.SendFireStatus(angle);
            }
        }

        public bool UseSkill(int skillId, int level)
        {
            if (CanInput(InputType.ATTACK_MAIN))
            {
                owner.UseSkill(skillId, level);
                // True only when the skill was passed to the owner. Joystick starts a cooldown
                // only then.
                return true;
            }
            return false;
        }
    }
}
