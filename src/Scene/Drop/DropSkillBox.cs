namespace BralaVio.FightCorpse.Scene.Drop
{
    /// <summary>
    /// 地上的试用技能箱：主角碰到时得到临时技能（拾取同试用武器）
    /// </summary>
    public class DropSkillBox : DropWeapon
    {
    }
}
