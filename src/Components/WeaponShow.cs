/*
 * Builds a weapon model from an EquipVO under this object for UI display and spins it around its
 * vertical axis as the user drags.
 */
using UnityEngine;
using BrateLix.General;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.Components
{
    /// <summary>
    /// 界面上展示的枪模型，拖动时转动
    /// </summary>
    public class WeaponShow : MonoBehaviour
    {
        private GameObject model;

        public GameObject ShowWeapon(EquipVO vo, Vector3 pos, Vector3 scale)
        {
            model = WeaponUtils.GetWeaponByVO(vo, transform);
            model.transform.localPosition = pos;
            model.transform.localScale = scale;
            // NGUITools.SetLayer puts the model and all its children on the UI effect layer.
            NGUITools.SetLayer(model, LayerType.LayerUIEffect);
            return model;
        }

        public void OnDrag(Vector2 delta)
        {
            // Needs ShowWeapon first; a drag with delta.x of 10 turns the model 10 degrees the
            // other way around Y, and the other two angles stay fixed.
            model.transform.localEulerAngles += new Vector3(0, -delta.x, 0);
        }
    }
}
