using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    /// <summary>
    /// 技能操作：type 0 升级, 1 一键升级, 3 装备/卸下
    /// </summary>
    public class CCMD15303 : BaseCommand
    {
        public int id;
        public int type;
    }

    /// <summary>
    /// 技能操作的回复(命令号 15303)：技能现在的等级、状态和角色的金币
    /// </summary>
    public class SCMD15010 : BaseCommand
    {
        public int type;
        public int id;
        public int level;
        public int status;
        public int gold;
    }

    /// <summary>
    /// 已装备的技能 id
    /// </summary>
    public class SCMD30014 : BaseCommand
    {
        public List<int> ids = new List<int>();
    }
}
