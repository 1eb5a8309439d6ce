using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.Scene.Characters.NPC
{
    /// <summary>
    /// 场景里的 NPC
    /// </summary>
    public class NPCCharacter : Character
    {
    }
}
