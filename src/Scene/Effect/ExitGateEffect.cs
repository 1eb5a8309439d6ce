/*
 * Exit gate trigger. Awake adds a trigger sphere with a radius of 1.5. Any entering collider that
 * has a PlayerCharacter component raises the delegate.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.Scene.Effect
{
    /// <summary>
    /// Signature for the single callback raised when the player enters the gate.
    /// </summary>
    public delegate void HitExitGateDelegateEvent();

    /// <summary>
    /// 出口门锁: 主角碰到时触发
    /// </summary>
    public class ExitGateEffect : MonoBehaviour
    {
        public HitExitGateDelegateEvent OnHitExitGateDelegateEvent;

        private void Awake()
        {
            SphereCollider trigger = this.gameObject.AddComponent<SphereCollider>();
            trigger.isTrigger = true;
            // The radius is in the object's local units.
            trigger.radius = 1.5f;
        }

        private void OnTriggerEnter(Collider other)
        {
            // It fires on every entry, so leaving and entering again calls the delegate again.
            if (other.GetComponent<BralaVio.FightCorpse.Scene.Characters.Player.PlayerCharacter>() != null && this.OnHitExitGateDelegateEvent != null)
            {
                this.OnHitExitGateDelegateEvent();
            }
        }
    }
}
