/*
 * Maps one goods table row; the icon texture and gun part data are fetched on demand through
 * ResourcesManager and PartVO rather than stored on the row.
 */
using UnityEngine;
using BrateLix.Resources;

namespace BrateLix.Scene.VO.BackPack
{
    /// <summary>
    /// 物品表 Config/Goods 的一行
    /// </summary>
    public class GoodsBasic
    {
        public int id;
        public string goods_name;
        public int subtype;
        public string icon;
        public int attack;
        public int hit;
        public int crit;
        public float att_distan;
        public float weapon_speed;
        public int bullet_num;
        public string parts;                //枪的配件 id，逗号分隔
        public string skills;               //枪的技能 id，逗号分隔

        public Texture goodsIcon()
        {
            // Nothing is cached here, so each call asks ResourcesManager for the texture again.
            return ResourcesManager.Instance.LoadGoodsIcon(icon);
        }

        /// <summary>
        /// 枪的配件数据，没有时为 null
        /// </summary>
        public PartVO GetPartById(int partId)
        {
            // Goes straight to the shared PartVO cache; partId is not checked against this row's
            // parts string.
            return PartVO.GetById(partId);
        }
    }
}
