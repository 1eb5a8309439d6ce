namespace BrateLix.Scene.VO.Fight
{
    /// <summary>
    /// 一次打击的结果：伤害和被击者剩下的血
    /// </summary>
    public class HitedVo
    {
        public int damage;
        public int hitedhp;
    }

    /// <summary>
    /// 配置表 BuffEffect 的一行：buff 的特效和回血
    /// </summary>
    public class BuffEffectVO
    {
        public int id;
        public int level;
        public string effect;
        public int hp;
    }
}
