using System.Collections.Generic;

namespace BralaVio.FightCorpse.VO.drop
{
    /// <summary>
    /// 掉落：配置表 Drop 的一行（价格、支付id、提示）和它的物品
    /// </summary>
    public class DropVO
    {
        public int id;
        public float price;
        public string payid;
        public string msg1;
        public List<ItemVO> items;
    }

    /// <summary>
    /// 掉落物品：配置表 DropItem 的一行；type 1 金币, 6 物品
    /// </summary>
    public class ItemVO
    {
        public int id;
        public int dropId;
        public int goods_id;
        public string name;
        public string icon;
        public int num;
        public int star;
        public int type;
    }
}
