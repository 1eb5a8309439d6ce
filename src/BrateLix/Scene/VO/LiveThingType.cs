/*
 * Kinds of living thing; only Player is defined, and LiveThingVo.LType holds one.
 */
namespace BrateLix.Scene.VO
{
    public enum LiveThingType
    {
        Player
    }
}
