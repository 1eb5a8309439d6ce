/*
 * Turns equipment data into EquipVO objects: a server goods entry goes through EquipUtils with its
 * goods id and star level, and a role's main weapon is built by WeaponUtils from its gun body id
 * and six part ids. The no-argument GetMainWeapon reads the current role from RoleManager.
 */
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Player;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// 装备
    /// </summary>
    public class EquipManager
    {
        private static EquipManager _instance;

        public static EquipManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new EquipManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 由服务器的物品信息得到装备（物品表配置和该星级的属性）
        /// </summary>
        public EquipVO GetEquipByGoodsInfo(GoodsInfo goodsInfo)
        {
            // The instance id in goodsInfo.id is not used; only the table id and star decide the
            // result, so two copies with the same goods and star give the same stats.
            return EquipUtils.CalculateEquipProperties(goodsInfo.goods_id, goodsInfo.star);
        }

        /// <summary>
        /// 角色装备着的主武器（枪身和配件）
        /// </summary>
        public EquipVO GetMainWeapon()
        {
            return GetMainWeapon(RoleManager.Instance.roleBaseInfo);
        }

        /// <summary>
        /// 该角色装备着的主武器
        /// </summary>
        public EquipVO GetMainWeapon(PlayerBaseVo role)
        {
            // The part ids go in field order: mufflerId, cartridgeId, buttstockId, saggingId,
            // finderAdapterId, guardTimberId.
            return WeaponUtils.MakeWeaponVO(role.gunBodyId, 0, new int[] { role.mufflerId, role.cartridgeId, role.buttstockId, role.saggingId, role.finderAdapterId, role.guardTimberId });
        }
    }
}
