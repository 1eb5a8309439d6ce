/*
 * Lists the kinds of character in a scene, plus player input bits that combine with bitwise OR.
 */
using System;

namespace BrateLix.Scene.Characters
{
    public enum CharacterType
    {
        PLAYER,
        OTHER_PLAYER,
        MONSTER,
        PROPS
    }

    /// <summary>
    /// 玩家操作：可组合，ALL 为移动加全部攻击
    /// </summary>
    [Flags]
    public enum InputType
    {
        MOVE = 1,
        ATTACK_MAIN = 2,
        ATTACK_JINZHANG = 4,
        ATTACK_GUNDONG = 8,
        /// <summary>
        /// Each member has its own bit, so ALL comes to 15 and any mix fits in one value.
        /// </summary>
        ATTACK_ALL = ATTACK_MAIN | ATTACK_JINZHANG | ATTACK_GUNDONG,
        ALL = MOVE | ATTACK_ALL
    }
}
