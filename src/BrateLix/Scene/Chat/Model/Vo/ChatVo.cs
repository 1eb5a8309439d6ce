namespace BrateLix.Scene.Chat.Model.Vo
{
    /// <summary>
    /// 聊天消息：type 1 玩家发言，0 系统公告（goodsinfo 为 "goodsId|itemId" 的物品链接）
    /// </summary>
    public class ChatVo
    {
        public int type;
        public int uid;
        public string nickname;
        public int vip;
        public string content;
        public string goodsinfo = string.Empty;
    }
}
