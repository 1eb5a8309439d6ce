namespace BrateLix.Scene.VO.BackPack
{
    /// <summary>
    /// 玩家拥有的一件物品：id 物品实例，goods_id 物品表 id，star 星级
    /// </summary>
    public class GoodsInfo
    {
        public int id;
        public int goods_id;
        public int star;
    }
}
