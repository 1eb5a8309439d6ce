using System.Collections.Generic;
using BralaVio.FightCorpse.VO.drop;

namespace BrateLix.Net.Command
{
    /// <summary>
    /// 所有请求和回复的基类
    /// </summary>
    public class BaseCommand
    {
        /// <summary>
        /// 本次获得的物品
        /// </summary>
        public Dictionary<int, ItemVO> gotGoodsDic = new Dictionary<int, ItemVO>();
    }
}
