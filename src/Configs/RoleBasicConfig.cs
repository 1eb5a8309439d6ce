/*
 * Looks up a role's starting look by role id and sex in the RoleBasic table.
 */
using System.Collections.Generic;
using BrateLix.Resources;
using BralaVio.FightCorpse.VO.Role;

namespace BralaVio.FightCorpse.Configs
{
    /// <summary>
    /// 角色表 Config/RoleBasic
    /// </summary>
    public class RoleBasicConfig
    {
        private static RoleBasicConfig _instance;

        public static RoleBasicConfig Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RoleBasicConfig();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 新的角色外形，没有该性别时为 null
        /// </summary>
        public RoleVO GetBasicRoleById(int roleId, int sex)
        {
            // The table is fetched from ResourcesManager on each call; List.Find returns the first
            // row matching both id and sex, or null if none does.
            return ResourcesManager.Instance.LoadTable<RoleVO>("RoleBasic").Find(delegate(RoleVO vo) { return vo.id == roleId && vo.sex == sex; });
        }
    }
}
