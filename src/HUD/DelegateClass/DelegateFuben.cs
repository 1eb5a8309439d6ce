/*
 * Event hub for the boss entrance: handlers register with AddToAppear and RemoveAppear, and
 * BossAppear passes true or false to all of them. BoosAppearPanel sends false when its animation
 * ends.
 */
namespace BralaVio.FightCorpse.HUD.DelegateClass
{
    public delegate void BossAppearDelegateEvent(bool isAppear);

    /// <summary>
    /// 副本事件: Boss 登场开始(true)和结束(false)
    /// </summary>
    public class DelegateFuben
    {
        private static DelegateFuben _instance;

        public static DelegateFuben Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DelegateFuben();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Private so outside code can only add, remove or fire through the methods below.
        /// </summary>
        private BossAppearDelegateEvent OnBossAppear;

        public void AddToAppear(BossAppearDelegateEvent handler)
        {
            this.OnBossAppear += handler;
        }

        public void RemoveAppear(BossAppearDelegateEvent handler)
        {
            // Removing a handler that was never added leaves the list unchanged.
            this.OnBossAppear -= handler;
        }

        public void BossAppear(bool isAppear)
        {
            // Guards the case with no handler, since invoking a null delegate throws.
            if (this.OnBossAppear != null)
            {
                this.OnBossAppear(isAppear);
            }
        }
    }
}
