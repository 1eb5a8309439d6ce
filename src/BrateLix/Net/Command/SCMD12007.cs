/*
 * Server payload for a monster spawn, giving its position, type id and level.
 */
namespace BrateLix.Net.Command
{
    /// <summary>
    /// 怪物出生: 怪物id、坐标、等级
    /// </summary>
    public class SCMD12007 : BaseCommand
    {
        public ushort a_x;
        public ushort b_y;
        public int c_typeId;
        public ushort h_lev;
    }
}
