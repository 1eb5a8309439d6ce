/*
 * Asks the server for notices by sending command 11002 with an empty request body. The reply is
 * not handled here: ChatManager stores each notice as a message.
 */
using BrateLix.Net;
using BrateLix.Net.Command;

namespace BrateLix.Scene.Chat
{
    /// <summary>
    /// 公告：向服务器请求新公告，公告作为 type 0 的消息进入 ChatManager
    /// </summary>
    public class NoticeManager
    {
        private static NoticeManager _instance;

        public static NoticeManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NoticeManager();
                }
                return _instance;
            }
        }

        public void GetAllNotice()
        {
            // Nothing is kept here, so ChatManager.Instance must already exist for the reply to be
            // stored.
            NetManager.Instance.SendCommand(11002, new CCMD11002());
        }
    }
}
