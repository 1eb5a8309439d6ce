using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.Scene.Characters.Props
{
    /// <summary>
    /// 道具: 场景里的物件(第0波)，不算在波次和箭头里
    /// </summary>
    public class PropsCharacter : Character
    {
    }
}
