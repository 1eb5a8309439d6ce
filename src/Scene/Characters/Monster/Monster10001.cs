namespace BralaVio.FightCorpse.Scene.Characters.Monster
{
    /// <summary>
    /// 普通怪
    /// </summary>
    public class Monster10001 : MonsterCharacter
    {
    }
}
