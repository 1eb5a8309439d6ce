namespace BralaVio.FightCorpse.Scene.State
{
    /// <summary>
    /// 主角挂机：手动模式下锁住
    /// </summary>
    public class PlayerAIController : BaseAIController
    {
    }
}
