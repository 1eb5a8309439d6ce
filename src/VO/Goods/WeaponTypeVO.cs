namespace BralaVio.FightCorpse.VO.Goods
{
    /// <summary>
    /// 配置表 WeaponType 的一行
    /// </summary>
    public class WeaponTypeVO
    {
        public int type;
        public int skillid;
        public int changeClipId;
        public int upgunid;
    }
}
