using BrateLix.Scene.Animations;

namespace BralaVio.FightCorpse.Scene.Animations.Monster
{
    /// <summary>
    /// 怪物动画控制: 记下移动、攻击、死亡状态
    /// </summary>
    public class MonsterAnimationCtrl : CharacterAnimationCtrl
    {
    }
}
