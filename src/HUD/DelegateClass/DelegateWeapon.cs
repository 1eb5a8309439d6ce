/*
 * Relays a find-target request: handlers are added and removed on the single instance, and
 * FindTarget calls every registered one.
 */
namespace BralaVio.FightCorpse.HUD.DelegateClass
{
    /// <summary>
    /// 武器：自动瞄准最近的怪物
    /// </summary>
    public class DelegateWeapon
    {
        public delegate void DelegateFindTarget();

        private static DelegateWeapon _instance;

        public static DelegateWeapon Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DelegateWeapon();
                }
                return _instance;
            }
        }

        private DelegateFindTarget onFindTarget;

        public void AddFindTarget(DelegateFindTarget fun)
        {
            // A handler added twice runs twice per FindTarget.
            onFindTarget += fun;
        }

        public void RemoveFindTarget(DelegateFindTarget fun)
        {
            onFindTarget -= fun;
        }

        public void FindTarget()
        {
            // With no handlers the call does nothing instead of throwing.
            if (onFindTarget != null)
            {
                onFindTarget();
            }
        }
    }
}
