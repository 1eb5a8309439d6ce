/*
 * Data for a trial drop in a level, and the slot numbering of gun parts.
 */
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.VO.drop;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// 关卡里的试用掉落：type 6 武器, 7 技能；status 0 未掉落, 1 已掉落
    /// </summary>
    public class WeaponDropVO
    {
        public int id;
        public int type;
        public int status;
        public List<int> partList;
        public List<int> skillIdList;
        public Transform weaponTr;
        public EquipVO weaponVo;
        public DropVO DropItem;
        public int skill_Id;
    }

    /// <summary>
    /// 枪配件的部位（物品表 subtype）
    /// </summary>
    public class EquipSubtype
    {
        /// <summary>
        /// WeaponUtils.MakeWeaponVO matches a part's goods subtype against these values to choose
        /// its slot; any other subtype fills no slot.
        /// </summary>
        public const int BUTTSTOCK = 0;
        public const int FINDERADAPTER = 1;
        public const int SAGGING = 2;
        public const int CARTRIDGE = 3;
        public const int MUFFLER = 4;
        public const int GUARDTIMBER = 5;
    }
}
