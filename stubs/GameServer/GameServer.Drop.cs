// Stand-in for the game server's drop service: 30005 grants the drop items that the client's code
// (LocalManager.MakeLocalDrop, "dropId:itemId,itemId") names: gold to the role, goods to the item store with a notice;
// with isEquip the first gun granted is equipped with the request's parts, and the role goes out as 10001 first.
using System.Collections.Generic;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Chat.Model.Vo;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.drop;

public partial class GameServer
{
    partial void RegisterDrop()
    {
        handlers[30005] = OnGetDrop;
    }

    private void OnGetDrop(BaseCommand data)
    {
        CCMD30005 request = (CCMD30005)data;
        string[] code = request.code.Split(':');
        GoodsInfo gun = null;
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
            if (gun == null && GoodsListManage.Instance.getBasicGood(info.goods_id).subtype > 100)
            {
                gun = info;
            }
            ChatVo notice = new ChatVo();
            notice.content = role.name + " got " + item.name + "!";
            notice.goodsinfo = info.goods_id + "|" + info.id;
            notices.Add(notice);
        }
        if (request.isEquip && gun != null)
        {
            Equip(gun.goods_id, request.partList);
        }
        Reply(30005, reply);
    }

    /// <summary>Swaps the equipped gun's stats (body and parts, by the goods table) for the new one's and sends the role.</summary>
    private void Equip(int gunBodyId, List<int> parts)
    {
        EquipUtils.RetPlayerProperty(role, EquipManager.Instance.GetMainWeapon(role), false);
        EquipVO vo = WeaponUtils.MakeWeaponVO(gunBodyId, 0, parts.ToArray());
        EquipUtils.RetPlayerProperty(role, vo, true);
        role.gunBodyId = gunBodyId;
        role.mufflerId = vo.mufflerId;
        role.cartridgeId = vo.cartridgeId;
        role.buttstockId = vo.buttstockId;
        role.saggingId = vo.saggingId;
        role.finderAdapterId = vo.finderAdapterId;
        role.guardTimberId = vo.guardTimberId;
        SCMD10001 update = new SCMD10001();
        update.role = Copy(role);
        Reply(10001, update);
    }
}
