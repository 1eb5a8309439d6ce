/*
 * Request and reply payloads for chat: sending a message, receiving a broadcast, asking for
 * notices and receiving the list, plus looking up one goods item by gid. All derive from
 * BaseCommand, so each also carries gotGoodsDic.
 */
using System.Collections.Generic;
using BrateLix.Scene.Chat.Model.Vo;
using BrateLix.Scene.VO.BackPack;

namespace BrateLix.Net.Command
{
    /// <summary>
    /// 发送聊天
    /// </summary>
    public class CCMD11001 : BaseCommand
    {
        public string content;
        public int type;
    }

    /// <summary>
    /// 聊天广播
    /// </summary>
    public class SCMD11001 : BaseCommand
    {
        public ChatVo chatVo;
    }

    /// <summary>
    /// 请求公告
    /// </summary>
    public class CCMD11002 : BaseCommand
    {
    }

    /// <summary>
    /// 尚未收到的公告
    /// </summary>
    public class SCMD11002 : BaseCommand
    {
        public List<ChatVo> notices;
    }

    /// <summary>
    /// 查看物品
    /// </summary>
    public class CCMD30002 : BaseCommand
    {
        public int gid;
    }

    public class SCMD30002 : BaseCommand
    {
        public GoodsInfo goodsInfo;
    }
}
