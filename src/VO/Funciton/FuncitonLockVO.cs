namespace BralaVio.FightCorpse.VO.Funciton
{
    /// <summary>
    /// 功能开放: 角色达到 level 级时开放功能 id (配置表 FunctionLock)
    /// </summary>
    public class FuncitonLockVO
    {
        public int id;
        public int level;
    }
}
