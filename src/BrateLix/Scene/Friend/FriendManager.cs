/*
 * Keeps the friends who fight alongside the player, taken from the 10001 reply, plus a shared
 * follow distance. Each reply that carries friends replaces the whole list; nothing is merged.
 */
using System.Collections.Generic;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.VO.Player;

namespace BrateLix.Scene.Friend
{
    /// <summary>
    /// 出战好友: 登录(10001)带回，进副本时跟随主角作战
    /// </summary>
    public class FriendManager
    {
        private static FriendManager _instance;

        public static FriendManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FriendManager();
                }
                return _instance;
            }
        }

        /** 好友跟随主角的距离(加在攻击距离上) **/
        public static float followDistance = 2f;

        public List<PlayerBaseVo> FightFriends = new List<PlayerBaseVo>();

        private FriendManager()
        {
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            // A 10001 without a friends field keeps the previous list rather than clearing it.
            if (cmd == 10001 && ((SCMD10001)data).friends != null)
            {
                // The reply's own list object is stored, so later edits through either reference
                // show up in both.
                this.FightFriends = ((SCMD10001)data).friends;
            }
        }
    }
}
