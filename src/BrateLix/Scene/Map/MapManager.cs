/*
 * Builds the city, map, area and area-monster settings from four tables into one linked tree the
 * first time Instance is read. Afterwards it overwrites each map's progress fields from the 10001
 * reply. The tables must load in this order, because each row attaches to a parent that an earlier
 * table created.
 */
using System.Collections.Generic;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene.VO.map;

namespace BrateLix.Scene.Map
{
    /// <summary>
    /// 城市和关卡的配置，以及帐号的关卡进度
    /// </summary>
    public class MapManager
    {
        private static MapManager _instance;

        public static MapManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MapManager();
                }
                return _instance;
            }
        }

        private Dictionary<int, CityVO> cityDic = new Dictionary<int, CityVO>();
        private Dictionary<int, MapVO> mapDic = new Dictionary<int, MapVO>();

        private MapManager()
        {
            foreach (CityVO city in ResourcesManager.Instance.LoadTable<CityVO>("City"))
            {
                // If two rows share an id, the last one wins.
                cityDic[city.id] = city;
            }
            foreach (MapVO map in ResourcesManager.Instance.LoadTable<MapVO>("Map"))
            {
                mapDic[map.id] = map;
                // A map whose cityId has no City row makes the dictionary indexer throw; otherwise
                // the map can be reached both by its id and through its city.
                cityDic[map.cityId].maps.Add(map);
            }
            foreach (AreaVO area in ResourcesManager.Instance.LoadTable<AreaVO>("Area"))
            {
                // Areas attach to maps by mapId, so the Map table must already be loaded.
                mapDic[area.mapId].areas.Add(area);
            }
            foreach (AreaMonsterVO am in ResourcesManager.Instance.LoadTable<AreaMonsterVO>("AreaMonster"))
            {
                // A row without pos gets the origin; otherwise the text is parsed once here into
                // vets.
                am.vets = am.pos == null ? UnityEngine.Vector3.zero : BralaVio.FightCorpse.Utils.VectorUtils.String2Vet3(am.pos);
                // The area is found through the row's own map, so the same areaId on different
                // maps stays separate.
                mapDic[am.mapId].GetAreaVO(am.areaId).monsters.Add(am);
            }
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
        }

        public CityVO GetCityVOById(int cityId)
        {
            CityVO city;
            // Returns null for an unknown city id.
            cityDic.TryGetValue(cityId, out city);
            return city;
        }

        /// <summary>
        /// 登录(10001)带回各关卡的进度
        /// </summary>
        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            if (cmd != 10001 || ((SCMD10001)data).maps == null)
            {
                return;
            }
            foreach (MapVO vo in ((SCMD10001)data).maps)
            {
                // The table objects are changed in place, so anything already holding a MapVO sees
                // the new progress. An id that is not in the Map table makes the indexer throw.
                MapVO map = mapDic[vo.id];
                map.status_1 = vo.status_1;
                map.status_2 = vo.status_2;
                map.status_3 = vo.status_3;
                map.star_1 = vo.star_1;
                map.star_2 = vo.star_2;
                map.star_3 = vo.star_3;
            }
        }
    }
}
