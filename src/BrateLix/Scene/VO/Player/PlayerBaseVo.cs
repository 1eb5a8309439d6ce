/*
 * Player row built on LiveThingVo, with gun part ids, per-gun resistances and an AttributeVo of
 * equipment bonuses; Clone gives a copy whose AttributeVo is its own.
 */
namespace BrateLix.Scene.VO.Player
{
    /// <summary>
    /// 玩家数据：账号的角色行
    /// </summary>
    public class PlayerBaseVo : LiveThingVo
    {
        public int sex;
        public int vip;
        public bool isVip;
        public int gold;
        public int Cloth;
        /// <summary>
        /// This id and the six part ids below are what EquipManager.GetMainWeapon passes to
        /// WeaponUtils.MakeWeaponVO, in this field order.
        /// </summary>
        public int gunBodyId;
        public int mufflerId;
        public int cartridgeId;
        public int buttstockId;
        public int saggingId;
        public int finderAdapterId;
        public int guardTimberId;
        public float speed;
        public float weapon_speed;
        public int bullet_num;
        public int hit;
        public int crit;
        public int tjbq_anti;
        public int wxcfq_anti;
        public int sdq_anti;
        public int qjq_anti;
        public int jjbq_anti;
        public int cfq_anti;
        public AttributeVo attributeVo = new AttributeVo();

        public PlayerBaseVo Clone()
        {
            // MemberwiseClone is shallow: value fields and strings are copied, but reference
            // fields such as the inherited passive skill list are shared with the source.
            PlayerBaseVo vo = (PlayerBaseVo)MemberwiseClone();
            // Replaced with its own clone so changing the copy's bonuses leaves the source's
            // untouched.
            vo.attributeVo = attributeVo.Clone();
            return vo;
        }
    }

    /// <summary>
    /// 装备加成的属性
    /// </summary>
    public class AttributeVo
    {
        public int bullet_num;

        public AttributeVo Clone()
        {
            // AttributeVo has only value fields, so this shallow copy shares nothing with the
            // source.
            return (AttributeVo)MemberwiseClone();
        }
    }
}
