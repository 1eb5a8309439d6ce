/*
 * Drop kinds and one drop on the ground. OnTouch applies HP, ATTACK or DEFENSE straight to the
 * current player's data. It records GOLD, ITEM or CASH in the drop manager's list and raises its
 * event. Any type missing from the switch, such as BOX, changes nothing, but in every case the
 * object is removed.
 */
using UnityEngine;
using BrateLix.Scene;
using BrateLix.Scene.VO;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.drop;

namespace BralaVio.FightCorpse.Scene.Drop
{
    /// <summary>
    /// 掉落的种类，金币和物品与 ItemVO.type 相同
    /// </summary>
    public enum DropItemTypeEnum
    {
        GOLD = 1,
        ATTACK = 2,
        HP = 3,
        DEFENSE = 4,
        ITEM = 6,
        CASH = 7,
        BOX = 8
    }

    /// <summary>
    /// 地上的一个掉落：主角碰到时生效并消失
    /// </summary>
    public class DropItem
    {
        public int type;
        public int count;
        public ItemVO itemVo;
        public DropVO dropVo;
        public GameObject go;

        /// <summary>
        /// 加血、攻击、防御给主角，金币、物品、钻石记入掉落列表
        /// </summary>
        public void OnTouch(Vector3 targetPos)
        {
            // Reads the player of the scene that is current at the moment of touch.
            LiveThingVo vo = SceneManager.Instance.CurrentSence.Player.DataVo;
            switch (type)
            {
                case (int)DropItemTypeEnum.HP:
                    // Hp is capped at max: 80 hp, max 100 and count 30 give 100.
                    vo.hp = Mathf.Min(vo.maxHp, vo.hp + count);
                    break;
                case (int)DropItemTypeEnum.ATTACK:
                    // Attack and defense are added with no cap.
                    vo.attack += count;
                    break;
                case (int)DropItemTypeEnum.DEFENSE:
                    vo.defense += count;
                    break;
                case (int)DropItemTypeEnum.GOLD:
                case (int)DropItemTypeEnum.ITEM:
                case (int)DropItemTypeEnum.CASH:
                    // The item goes into the list first, so the event handler already sees it
                    // there.
                    DropManager.Instance.DropList.Add(itemVo);
                    if (DropManager.Instance.OnDropDelegateEvent != null)
                    {
                        DropManager.Instance.OnDropDelegateEvent(itemVo);
                    }
                    break;
            }
            // The data component is destroyed at frame end. The object itself stays 0.4 s longer
            // before it is destroyed.
            GameObject.Destroy(go.GetComponent<DropItemType>());
            GameObject.Destroy(go, 0.4f);
        }
    }
}
