/*
 * A city row with its list of maps, searched by map id.
 */
using System.Collections.Generic;

namespace BrateLix.Scene.VO.map
{
    /// <summary>
    /// 城市: 配置表 City，关卡由 MapManager 按 cityId 放入
    /// </summary>
    public class CityVO
    {
        public int id;
        public string name;
        public List<MapVO> maps = new List<MapVO>();
        public bool IsSpecCity;

        /// <summary>
        /// Linear search that returns the first map with the id, or null when none matches, so
        /// callers that chain on the result need the id to exist.
        /// </summary>
        public MapVO GetMapVo(int mapId)
        {
            foreach (MapVO map in maps)
            {
                if (map.id == mapId)
                {
                    return map;
                }
            }
            return null;
        }
    }
}
