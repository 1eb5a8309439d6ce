/*
 * Builds a drop from the Drop table row with the given id and fills it with the first num DropItem
 * rows for that id, capping each item's star at maxStar.
 */
using System.Collections.Generic;
using BrateLix.Resources;
using BralaVio.FightCorpse.VO.drop;

namespace BralaVio.FightCorpse.Utils
{
    public static class DropUtils
    {
        /// <summary>
        /// 取掉落表的一条掉落：最多 num 个物品，物品星级不超过 maxStar
        /// </summary>
        public static DropVO GetDropVO(int dropId, int num, int maxStar = 5)
        {
            DropVO drop = ResourcesManager.Instance.LoadTable<DropVO>("Drop").Find(delegate(DropVO vo) { return vo.id == dropId; });
            drop.items = new List<ItemVO>();
            foreach (ItemVO item in ResourcesManager.Instance.LoadTable<ItemVO>("DropItem"))
            {
                // Rows are taken in table order: with num 2 and three rows for the drop, the third
                // is skipped.
                if (item.dropId == dropId && drop.items.Count < num)
                {
                    if (item.star > maxStar)
                    {
                        item.star = maxStar;
                    }
                    drop.items.Add(item);
                }
            }
            return drop;
        }
    }
}
