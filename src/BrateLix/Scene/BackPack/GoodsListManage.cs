/*
 * Keeps the Goods config table in memory keyed by goods id. The shared instance reads every row
 * through ResourcesManager.LoadTable on first access. getBasicGood looks rows up, returning null
 * rather than throwing for an unknown id.
 */
using System.Collections.Generic;
using BrateLix.Resources;
using BrateLix.Scene.VO.BackPack;

namespace BrateLix.Scene.BackPack
{
    /// <summary>
    /// 物品表
    /// </summary>
    public class GoodsListManage
    {
        private static GoodsListManage _instance;

        public static GoodsListManage Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GoodsListManage();
                }
                return _instance;
            }
        }

        private Dictionary<int, GoodsBasic> goodsDic = new Dictionary<int, GoodsBasic>();

        private GoodsListManage()
        {
            foreach (GoodsBasic goods in ResourcesManager.Instance.LoadTable<GoodsBasic>("Goods"))
            {
                // A later row with the same id replaces an earlier one.
                goodsDic[goods.id] = goods;
            }
        }

        /// <summary>
        /// 物品配置，没有时为 null
        /// </summary>
        public GoodsBasic getBasicGood(int goodsId)
        {
            GoodsBasic goods;
            goodsDic.TryGetValue(goodsId, out goods);
            return goods;
        }
    }
}
