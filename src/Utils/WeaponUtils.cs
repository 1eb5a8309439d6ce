/*
 * Builds guns from equipment data: MakeWeaponVO sums the stats of a gun body and its parts at one
 * star level and records each part under its slot, and GetWeaponByVO instantiates the body prefab
 * under a parent and each set part under the body. RoleVO.loadBasic and RoleUtils use these to
 * give a character its gun.
 */
using UnityEngine;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.Utils
{
    public static class WeaponUtils
    {
        /// <summary>
        /// 建枪的模型（枪身和配件），放在 parent 下
        /// </summary>
        public static GameObject GetWeaponByVO(EquipVO weapon, Transform parent)
        {
            GameObject gun = ResourcesManager.Instance.InstantiateGameObject(ResourcesManager.Weapon_Prefab_Path + weapon.basic.id);
            // The name gun is what RoleUtils.ChangeRole looks up to remove the old weapon.
            gun.name = "gun";
            gun.transform.parent = parent;
            gun.transform.localPosition = Vector3.zero;
            foreach (int part in new int[] { weapon.buttstockId, weapon.finderAdapterId, weapon.saggingId, weapon.cartridgeId, weapon.mufflerId, weapon.guardTimberId })
            {
                // A zero part id means the slot is empty.
                if (part != 0)
                {
                    ResourcesManager.Instance.InstantiateGameObject(ResourcesManager.Weapon_Prefab_Path + part).transform.parent = gun.transform;
                }
            }
            return gun;
        }

        /// <summary>
        /// 枪身加配件的属性，配件放进它的部位
        /// </summary>
        public static EquipVO MakeWeaponVO(int gunBodyId, int star, int[] parts)
        {
            EquipVO vo = EquipUtils.CalculateEquipProperties(gunBodyId, star);
            foreach (int part in parts)
            {
                EquipVO evo = EquipUtils.CalculateEquipProperties(part, star);
                // Parts without stats, and unknown ids, give null and are skipped, so they add
                // nothing and fill no slot.
                if (evo == null)
                {
                    continue;
                }
                vo.attack += evo.attack;
                vo.hit += evo.hit;
                vo.crit += evo.crit;
                vo.att_distan += evo.att_distan;
                vo.weapon_speed += evo.weapon_speed;
                vo.bullet_num += evo.bullet_num;
                // A later part of the same subtype overwrites the slot id, though its stats were
                // already added.
                switch (evo.subtype)
                {
                    case EquipSubtype.BUTTSTOCK: vo.buttstockId = part; break;
                    case EquipSubtype.FINDERADAPTER: vo.finderAdapterId = part; break;
                    case EquipSubtype.SAGGING: vo.saggingId = part; break;
                    case EquipSubtype.CARTRIDGE: vo.cartridgeId = part; break;
                    case EquipSubtype.MUFFLER: vo.mufflerId = part; break;
                    case EquipSubtype.GUARDTIMBER: vo.guardTimberId = part; break;
                }
            }
            return vo;
        }
    }
}
