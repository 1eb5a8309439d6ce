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

        private RoleManager()
        {
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            if (cmd == 10001)
            {
                roleBaseInfo = ((SCMD10001)data).role;
            }
        }

        /// <summary>
        /// 新的主角满血出场
        /// </summary>
        public void ResetPlayerData()
        {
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
