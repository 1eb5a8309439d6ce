/*
 * Carries commands between the game and the server. SendCommand forwards a request to GameServer,
 * Receive only queues incoming commands, and Dispatch hands the queued ones in arrival order to
 * the single OnReceiveServerData handler. Replies therefore reach listeners only when Dispatch
 * runs, never from inside Receive.
 */
using System.Collections.Generic;
using BrateLix.Net.Command;

namespace BrateLix.Net
{
    public delegate void ReceiveServerDataDelegateEvent(int cmd, BaseCommand data);

    /// <summary>
    /// 与服务器通讯：发出请求，收到的回复和推送在下一帧派发
    /// </summary>
    public class NetManager
    {
        private static NetManager _instance;

        public static NetManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NetManager();
                }
                return _instance;
            }
        }

        public ReceiveServerDataDelegateEvent OnReceiveServerData;

        /// <summary>
        /// 公告的请求间隔（秒）
        /// </summary>
        public float NOTICE_TIME_INTERVAL = 6;

        private List<KeyValuePair<int, BaseCommand>> receivedList = new List<KeyValuePair<int, BaseCommand>>();

        public void SendCommand(int cmd, BaseCommand data)
        {
            GameServer.Instance.Request(cmd, data);
        }

        public void Receive(int cmd, BaseCommand data)
        {
            receivedList.Add(new KeyValuePair<int, BaseCommand>(cmd, data));
        }

        public void Dispatch()
        {
            // The queue is swapped for a fresh list before the loop, so commands received while
            // handlers run wait for the next Dispatch instead of changing the list being iterated.
            List<KeyValuePair<int, BaseCommand>> list = receivedList;
            receivedList = new List<KeyValuePair<int, BaseCommand>>();
            foreach (KeyValuePair<int, BaseCommand> item in list)
            {
                // With no handler attached, the queued commands are dropped, because the old list
                // is not kept.
                if (OnReceiveServerData != null)
                {
                    OnReceiveServerData(item.Key, item.Value);
                }
            }
        }
    }
}
