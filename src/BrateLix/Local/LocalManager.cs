/*
 * Builds data the client makes for itself: drop codes sent to the server, a trial weapon's parts
 * and skills read from the goods table, and a PlayerPrefs mark for a claimed gift pack. The shared
 * instance holds no state of its own. MakeTryWeapon depends on GoodsListManage having a row for
 * the goods id.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Net.Command;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;

namespace BrateLix.Local
{
    /// <summary>
    /// 本地生成的数据：掉落码、试用武器，和本地记录
    /// </summary>
    public class LocalManager
    {
        private static LocalManager _instance;

        public static LocalManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LocalManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 掉落码 "掉落id:物品id,物品id"，服务器(30005)按它发放物品
        /// </summary>
        public string MakeLocalDrop(int dropId, List<int> ids)
        {
            // E.g. dropId 7 with ids [3, 4] gives "7:3,4", and an empty list gives "7:".
            return dropId + ":" + string.Join(",", ids);
        }

        /// <summary>
        /// 按物品表生成一把枪的配件和技能
        /// </summary>
        public SCMD30012 MakeTryWeapon(int goods_id)
        {
            SCMD30012 data = new SCMD30012();
            data.goods_id = goods_id;
            // An id missing from the goods table leaves basic null, and reading its fields then
            // throws NullReferenceException.
            GoodsBasic basic = GoodsListManage.Instance.getBasicGood(goods_id);
            AddIds(data.partList, basic.parts);
            AddIds(data.skillIdList, basic.skills);
            return data;
        }

        private void AddIds(List<int> list, string ids)
        {
            // Ids are comma-separated, e.g. "11,12" adds 11 then 12. A null or empty string adds
            // nothing, and a non-numeric id throws FormatException.
            if (!string.IsNullOrEmpty(ids))
            {
                foreach (string id in ids.Split(','))
                {
                    list.Add(int.Parse(id));
                }
            }
        }

        /// <summary>
        /// 记下已领取的礼包
        /// </summary>
        public void SaveGetLiBao(int dropId)
        {
            // The key joins the prefix and the id, e.g. LiBao_7, and is set to 1.
            PlayerPrefs.SetInt("LiBao_" + dropId, 1);
        }
    }
}
