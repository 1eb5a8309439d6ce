/*
 * Payloads for claiming or buying a drop and for one gun's parts and skills. SCMD30012's lists
 * start empty so LocalManager can add to them directly.
 */
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    /// <summary>
    /// 领取/购买掉落：code 由 LocalManager.MakeLocalDrop 生成，回复(30005)带 gotGoodsDic
    /// </summary>
    public class CCMD30005 : BaseCommand
    {
        public string code;
        public string price;
        public bool isEquip;
        public List<int> partList;
        public List<int> skillIdList;
    }

    /// <summary>
    /// 一把枪的配件和技能
    /// </summary>
    public class SCMD30012 : BaseCommand
    {
        public int goods_id;
        public List<int> partList = new List<int>();
        public List<int> skillIdList = new List<int>();
    }
}
