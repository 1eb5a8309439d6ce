/*
 * Describes how a character looks: the model name, the clothing piece and the gun, whose goods
 * rows and stats loadBasic fills in from the stored ids.
 */
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.VO.Role
{
    /// <summary>
    /// 角色外形：配置表 RoleBasic 的一行（模型），和身上的衣服、枪
    /// </summary>
    public class RoleVO
    {
        public int id;
        public int sex;
        public string model;
        public RolePartVO bodyUp = new RolePartVO();
        public RoleWeaponVO weapon = new RoleWeaponVO();
        public bool isVip;
    }

    /// <summary>
    /// 角色身上的一件物品
    /// </summary>
    public class RolePartVO
    {
        public int basicId;
        public GoodsBasic basic;

        public virtual void loadBasic()
        {
            basic = GoodsListManage.Instance.getBasicGood(basicId);
        }
    }

    /// <summary>
    /// 角色的枪：枪身和配件，loadBasic 后 equip 为枪的属性（没有枪时为 null）
    /// </summary>
    public class RoleWeaponVO : RolePartVO
    {
        public int gunBodyId;
        public int mufflerId;
        public int cartridgeId;
        public int buttstockId;
        public int saggingId;
        public int finderAdapterId;
        public int guardTimberId;
        public EquipVO equip;

        public override void loadBasic()
        {
            base.loadBasic();
            // With gunBodyId 0, equip is left as it was, null on a fresh object; otherwise the
            // stats are those of star 0 and each part is filed by its own subtype, not by the
            // order of this array.
            if (gunBodyId != 0)
            {
                equip = WeaponUtils.MakeWeaponVO(gunBodyId, 0, new int[] { mufflerId, cartridgeId, buttstockId, saggingId, finderAdapterId, guardTimberId });
            }
        }
    }
}
