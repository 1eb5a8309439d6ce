/*
 * Builds and re-equips character models: CreateRole instantiates the prefab named by the model,
 * adds the upper-body clothing and optionally the gun under it, and ChangeRole replaces the child
 * named gun with a new weapon model. Both put the result on the UI effect layer when isUI.
 */
using UnityEngine;
using BrateLix.General;
using BrateLix.Resources;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.Role;

namespace BralaVio.FightCorpse.Utils
{
    public static class RoleUtils
    {
        /// <summary>
        /// 角色和怪物共用的材质 shader
        /// </summary>
        public static Shader mShader = Shader.Find("Custom/Role");

        /// <summary>
        /// 建角色模型（身体、衣服，withWeapon 时加枪），isUI 时放在 UI 特效层
        /// </summary>
        public static GameObject CreateRole(RoleVO roleVo, Transform parent, bool isUI, bool withWeapon)
        {
            GameObject role = ResourcesManager.Instance.InstantiateGameObject(ResourcesManager.Role_Prefab_Path + roleVo.model);
            role.transform.parent = parent;
            // Clothing is added only when bodyUp.basic is set, which loadBasic does from basicId.
            if (roleVo.bodyUp.basic != null)
            {
                ResourcesManager.Instance.InstantiateGameObject(ResourcesManager.Role_Prefab_Path + roleVo.bodyUp.basicId).transform.parent = role.transform;
            }
            if (withWeapon && roleVo.weapon.equip != null)
            {
                WeaponUtils.GetWeaponByVO(roleVo.weapon.equip, role.transform);
            }
            if (isUI)
            {
                NGUITools.SetLayer(role, LayerType.LayerUIEffect);
            }
            return role;
        }

        /// <summary>
        /// 换角色手上的枪
        /// </summary>
        public static void ChangeRole(EquipVO weapon, GameObject roleGo, bool isUI, bool withWeapon)
        {
            Transform old = roleGo.transform.FindChild("gun");
            if (old != null)
            {
                // Destroy takes effect at the end of the frame, so the old gun is renamed first;
                // otherwise a lookup of "gun" later in this frame could still find it.
                old.name = "oldGun";
                Object.Destroy(old.gameObject);
            }
            if (withWeapon)
            {
                GameObject gun = WeaponUtils.GetWeaponByVO(weapon, roleGo.transform);
                if (isUI)
                {
                    NGUITools.SetLayer(gun, LayerType.LayerUIEffect);
                }
            }
        }
    }
}
