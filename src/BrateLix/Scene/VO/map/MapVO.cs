/*
 * A map row holding its areas in order and, per difficulty, a progress status and a star count
 * that the clear screen updates.
 */
using System.Collections.Generic;

namespace BrateLix.Scene.VO.map
{
    /// <summary>
    /// 关卡: 配置表 Map，三个模式的进度(status 0 未开启, 1 已开启, 2 已通关)和星级来自登录
    /// </summary>
    public class MapVO
    {
        public int id;
        public int cityId;
        /// <summary>
        /// status_1..3 and star_1..3 go with EASY, MIDDLE and HARD in MapLevelType, as
        /// FuBenEndTimerWin.Submit writes them.
        /// </summary>
        public int status_1;
        public int status_2;
        public int status_3;
        public int star_1;
        public int star_2;
        public int star_3;
        public string name;
        /** 1 普通 3 挑战 **/
        public int type;
        public int dropid;
        public int dropid1;
        public int dropid2;
        /** 中等、困难难度怪物加的等级 **/
        public int middle;
        public int difficult;
        public int bgSound;
        public int bossAppear;
        /** 两星、三星要的剩余血量百分比 **/
        public int star2;
        public int star3;
        public List<AreaVO> areas = new List<AreaVO>();

        /// <summary>
        /// 第几区域(从1开始)，没有时为null
        /// </summary>
        public AreaVO GetAreaVO(int areaCount)
        {
            // Areas are counted from 1: areaCount 1 gives areas[0], and with 3 areas areaCount 4
            // gives null.
            return areaCount <= this.areas.Count ? this.areas[areaCount - 1] : null;
        }
    }
}
