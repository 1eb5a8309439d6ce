// Stand-in for the game server's chat service: broadcasts chat lines (11001), hands out the notices the client
// has not had yet (11002) and answers item look-ups from the account's item store (30002).
using System.Collections.Generic;
using BrateLix.Net.Command;
using BrateLix.Scene.Chat.Model.Vo;
using BrateLix.Scene.VO.BackPack;

public partial class GameServer
{
    /// <summary>The account's item store.</summary>
    public List<GoodsInfo> items;

    /// <summary>All notices (type-0 lines) in order; an item notice carries "goodsId|itemId".</summary>
    public List<ChatVo> notices;

    private int noticeSent;

    partial void RegisterChat()
    {
        items = LoadAccount<GoodsInfo>("Items");
        notices = LoadAccount<ChatVo>("Notices");
        handlers[11001] = OnChat;
        handlers[11002] = OnNotice;
        handlers[30002] = OnGoodsInfo;
    }

    private void OnChat(BaseCommand data)
    {
        CCMD11001 request = (CCMD11001)data;
        SCMD11001 reply = new SCMD11001();
        reply.chatVo = new ChatVo();
        reply.chatVo.type = request.type;
        reply.chatVo.uid = role.id;
        reply.chatVo.nickname = role.name;
        reply.chatVo.vip = role.vip;
        reply.chatVo.content = request.content;
        Reply(11001, reply);
    }

    private void OnNotice(BaseCommand data)
    {
        SCMD11002 reply = new SCMD11002();
        reply.notices = notices.GetRange(noticeSent, notices.Count - noticeSent);
        noticeSent = notices.Count;
        Reply(11002, reply);
    }

    private void OnGoodsInfo(BaseCommand data)
    {
        CCMD30002 request = (CCMD30002)data;
        SCMD30002 reply = new SCMD30002();
        reply.goodsInfo = items.Find(delegate(GoodsInfo info) { return info.id == request.gid; });
        Reply(30002, reply);
    }
}
