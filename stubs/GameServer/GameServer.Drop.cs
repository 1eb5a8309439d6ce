// Stand-in for the game server's drop service: 30005 grants the drop items that the client's code
// (LocalManager.MakeLocalDrop, "dropId:itemId,itemId") names: gold to the role, goods to the item store with a notice.
using System.Collections.Generic;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene.Chat.Model.Vo;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.VO.drop;

public partial class GameServer
{
    partial void RegisterDrop()
    {
        handlers[30005] = OnGetDrop;
    }

    private void OnGetDrop(BaseCommand data)
    {
        string[] code = ((CCMD30005)data).code.Split(':');
        List<string> ids = new List<string>(code[1].Split(','));
        BaseCommand reply = new BaseCommand();
        foreach (ItemVO item in ResourcesManager.Instance.LoadTable<ItemVO>("DropItem"))
        {
            if (item.dropId.ToString() != code[0] || !ids.Contains(item.id.ToString()))
            {
                continue;
            }
            reply.gotGoodsDic[item.id] = item;
            if (item.type == 1)
            {
                role.gold += item.num;
                continue;
            }
            GoodsInfo info = new GoodsInfo();
            info.id = items.Count == 0 ? 1 : items[items.Count - 1].id + 1;
            info.goods_id = item.goods_id;
            info.star = item.star;
            items.Add(info);
            ChatVo notice = new ChatVo();
            notice.content = role.name + " got " + item.name + "!";
            notice.goodsinfo = info.goods_id + "|" + info.id;
            notices.Add(notice);
        }
        Reply(30005, reply);
    }
}
