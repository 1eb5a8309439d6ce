/*
 * A friend AI that, unless locked or dead, walks toward its follow target while it is farther than
 * traceDistance and not stopped, and otherwise falls back to the base AI's update.
 */
using UnityEngine;
using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.Scene.State
{
    /// <summary>
    /// 好友 AI: 离跟随目标超过 traceDistance 时跟上，否则打附近的敌人
    /// </summary>
    public class FriendAIController : BaseAIController
    {
        public float traceDistance;
        public Character followTarget;

        protected override void Update()
        {
            if (isLock || owner.IsDeath)
            {
                return;
            }
            if (!isStop && followTarget != null && Vector3.Distance(owner.tr.position, followTarget.tr.position) > traceDistance)
            {
                owner.DoMove(followTarget.tr.position);
            }
            else
            {
                base.Update();
            }
        }
    }
}
