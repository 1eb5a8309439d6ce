using BrateLix.Scene.Animations;

namespace BralaVio.FightCorpse.Scene.Animations.Player
{
    /// <summary>
    /// 主角动画控制
    /// </summary>
    public class PlayerAnimationCtrl : CharacterAnimationCtrl
    {
    }
}
