/*
 * Holds the main character's data in a singleton that is created the first time Instance is read.
 * When command 10001 arrives, the character it carries is kept as the server copy and is cloned
 * into roleBaseInfo at once. Scenes change that clone, and RestoreRole clones the server copy
 * again to drop those changes.
 */
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.VO.Player;

namespace BrateLix.Scene.Characters
{
    /// <summary>
    /// 主角数据：登录时取得，进副本时还原
    /// </summary>
    public class RoleManager
    {
        private static RoleManager _instance;

        public static RoleManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RoleManager();
                }
                return _instance;
            }
        }

        public PlayerBaseVo roleBaseInfo;

        /** 服务器最后发来的主角 **/
        private PlayerBaseVo serverRole;

        private RoleManager()
        {
            // The handler is attached only once the singleton exists, so a 10001 that arrives
            // earlier is not captured here.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            if (cmd == 10001)
            {
                serverRole = ((SCMD10001)data).role;
                RestoreRole();
            }
        }

        /// <summary>
        /// 还原为服务器最后发来的主角，丢掉副本里的改动
        /// </summary>
        public void RestoreRole()
        {
            // Needs a 10001 to have arrived first; until then serverRole is null.
            roleBaseInfo = serverRole.Clone();
        }

        /// <summary>
        /// 新的主角满血出场
        /// </summary>
        public void ResetPlayerData()
        {
            // Only hp changes; every other field keeps what the last restore or clone gave it.
            roleBaseInfo.hp = roleBaseInfo.maxHp;
        }

        /// <summary>
        /// 主角属性的快照
        /// </summary>
        public PlayerBaseVo CloneMainProperties()
        {
            return roleBaseInfo.Clone();
        }
    }
}
