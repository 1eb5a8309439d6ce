/*
 * Shared holder for skill change handlers taking a skill id and a position; code adds and removes
 * its handlers through the two methods on the single instance.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.DelegateClass
{
    /// <summary>
    /// 技能拖放的事件中心
    /// </summary>
    public class DelegateSkill
    {
        public delegate void DelegateChangeSkill(int skillid, Vector3 vec3);

        private static DelegateSkill _instance;

        public static DelegateSkill Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DelegateSkill();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Multicast: each added handler is kept, and adding the same one twice keeps two entries.
        /// </summary>
        private DelegateChangeSkill onChangeSkill;

        public void AddChangeSkillFun(DelegateChangeSkill fun)
        {
            onChangeSkill += fun;
        }

        public void RemoveChangeFun(DelegateChangeSkill fun)
        {
            // Removes the last added occurrence of that handler; one that is absent is ignored.
            onChangeSkill -= fun;
        }
    }
}
