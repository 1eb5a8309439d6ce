/*
 * A flying pickup icon. SetData picks a sprite, tweens the icon to pos over 0.5 s and schedules
 * OnArrive after the same 0.5 s. OnArrive makes the target counter bump and then destroys the
 * icon.
 */
using UnityEngine;
using BralaVio.FightCorpse.Scene.Drop;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 掉落飞向计数图标，到达后计数跳动
    /// </summary>
    public class PopGoodsItem : MonoBehaviour
    {
        public UISprite icon;
        public UILabel labNum;
        private ValueItem target;

        public void SetData(Vector3 pos, int type, ValueItem valueItem, int num)
        {
            target = valueItem;
            // Any type other than GOLD gets the box sprite.
            icon.spriteName = type == (int)DropItemTypeEnum.GOLD ? "gold" : "box";
            labNum.text = "+" + num;
            iTween.MoveTo(gameObject, pos, 0.5f);
            Invoke("OnArrive", 0.5f);
        }

        private void OnArrive()
        {
            // With no target the icon is still destroyed, just without a bump.
            if (target != null)
            {
                target.Bump();
            }
            Destroy(gameObject);
        }
    }
}
