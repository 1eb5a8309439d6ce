/*
 * Sends chat text to the server and collects incoming messages. A reply to command 11001 adds one
 * message, and a reply to 11002 adds each notice in order. Every message is appended to
 * messageList before the delegate is invoked, so a listener already finds it in the list. The
 * network handler is attached when Instance is first read.
 */
using System.Collections.Generic;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.Chat.Model.Vo;

namespace BrateLix.Scene.Chat
{
    public delegate void ReciveChatMessageDelegateEvent(ChatVo chatVo);

    /// <summary>
    /// 聊天频道
    /// </summary>
    public enum MessageType
    {
        PUBLIC = 1
    }

    /// <summary>
    /// 聊天管理：保存启动以来收到的所有消息（聊天和公告），新消息逐条通知
    /// </summary>
    public class ChatManager
    {
        private static ChatManager _instance;

        public static ChatManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ChatManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// A public delegate field rather than an event, so an assignment here replaces all
        /// existing listeners.
        /// </summary>
        public ReciveChatMessageDelegateEvent OnReciveChatMessageDelegateEvent;

        public List<ChatVo> messageList = new List<ChatVo>();

        private ChatManager()
        {
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
        }

        public void SendMessage(string content, MessageType type)
        {
            CCMD11001 ccmd11001 = new CCMD11001();
            ccmd11001.content = content;
            // The enum's integer value is what is sent, so PUBLIC goes out as 1.
            ccmd11001.type = (int)type;
            NetManager.Instance.SendCommand(11001, ccmd11001);
        }

        private void AddMessage(ChatVo chatVo)
        {
            messageList.Add(chatVo);
            // With no subscriber the message is still stored; it is just not announced.
            if (OnReciveChatMessageDelegateEvent != null)
            {
                OnReciveChatMessageDelegateEvent(chatVo);
            }
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 11001:
                    AddMessage(((SCMD11001)data).chatVo);
                    break;
                case 11002:
                    // A batch of notices raises the delegate once for each notice, in the reply's
                    // order.
                    foreach (ChatVo chatVo in ((SCMD11002)data).notices)
                    {
                        AddMessage(chatVo);
                    }
                    break;
            }
        }
    }
}
