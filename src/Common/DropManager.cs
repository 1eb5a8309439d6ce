/*
 * Monster death drops: MakeDrop picks one random item from the drop table in dropId, spawns a drop
 * object, links it to a DropItem and stores it under the next index in dropObjs. DropList collects
 * picked-up items for the fight-over panel, and Reset clears both that list and the objects still
 * on the ground. MakeDrop reads dropId at the time of the call.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Resources;
using BralaVio.FightCorpse.Scene.Drop;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.drop;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// Handler type for OnDropDelegateEvent, passing the item concerned.
    /// </summary>
    public delegate void DropDelegateEvent(ItemVO vo);

    /// <summary>
    /// 副本掉落：怪物死亡时按关卡的掉落表生成掉落物，记下本次拾取的金币和物品
    /// </summary>
    public class DropManager
    {
        private static DropManager _instance;

        public static DropManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DropManager();
                }
                return _instance;
            }
        }

        /** 当前难度的掉落表 **/
        public int dropId;
        /** 本次拾取的物品 **/
        public List<ItemVO> DropList = new List<ItemVO>();
        public DropDelegateEvent OnDropDelegateEvent;
        /** 地上的掉落物 **/
        public Dictionary<int, GameObject> dropObjs = new Dictionary<int, GameObject>();

        /// <summary>
        /// 怪物死亡：在它的位置掉落掉落表中随机的一件
        /// </summary>
        public void MakeDrop(Vector3 pos)
        {
            List<ItemVO> items = DropUtils.GetDropVO(dropId, 6).items;
            // Unity's integer Random.Range excludes the upper bound, so with 4 items the index is
            // 0 to 3, each equally likely.
            ItemVO vo = items[Random.Range(0, items.Count)];
            GameObject go = ResourcesManager.Instance.InstantiateDrop("DropItem", pos);
            DropItem drop = new DropItem();
            drop.type = vo.type;
            drop.count = vo.num;
            drop.itemVo = vo;
            // A box carries a second drop table, looked up by its goods_id, so its contents can be
            // listed later, as DropBoxWindow does.
            if (vo.type == (int)DropItemTypeEnum.BOX)
            {
                drop.dropVo = DropUtils.GetDropVO(vo.goods_id, 6);
            }
            drop.go = go;
            // The DropItemType component on the object holds the DropItem, which is how the object
            // leads back to its data.
            go.GetComponent<DropItemType>().classType = drop;
            // Keys run 0, 1, 2 as drops are made and start again at 0 after Clean empties the
            // dictionary.
            dropObjs[dropObjs.Count] = go;
        }

        /// <summary>
        /// 新的副本：清空拾取记录和掉落物
        /// </summary>
        public void Reset()
        {
            DropList.Clear();
            Clean();
        }

        /// <summary>
        /// 清掉地上还没拾取的掉落物
        /// </summary>
        public void Clean()
        {
            foreach (GameObject go in dropObjs.Values)
            {
                if (go != null)
                {
                    // Skips entries whose object is already gone, since destroyed Unity objects
                    // compare equal to null.
                    Object.Destroy(go);
                }
            }
            dropObjs.Clear();
        }
    }
}
