/*
 * Holds one piece of equipment: its goods row, star, the star-scaled stats from EquipUtils and,
 * for a gun, the goods id of the part in each slot, zero when the slot is empty.
 */
using BrateLix.Scene.VO.BackPack;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// 一件装备：物品配置、星级和按星级算出的属性
    /// </summary>
    public class EquipVO
    {
        public GoodsBasic basic;
        public int star;
        public int attack;
        public int hit;
        public int crit;
        public float att_distan;
        public float weapon_speed;
        public int bullet_num;
        public int subtype;
        public int buttstockId;
        public int finderAdapterId;
        public int saggingId;
        public int cartridgeId;
        public int mufflerId;
        public int guardTimberId;
    }
}
