namespace BralaVio.FightCorpse.Scene
{
    /// <summary>
    /// 地图坐标: 记录里的 x、y 就是世界坐标 x、z
    /// </summary>
    public class TileUtil
    {
        /** 停止攻击的角度标记 **/
        public const int STOP_ATTACK = 1000;

        /** 角色站立的地面高度 **/
        public const float CharacterBottom = 0.01f;

        public static float changeXToPixs(int x)
        {
            return x;
        }

        public static float changeYToPixs(int y)
        {
            return y;
        }
    }
}
