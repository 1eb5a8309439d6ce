/*
 * Map config for areas: MapLevelType names the three difficulty values, an AreaVO owns the monster
 * groups of all its waves, and GetAreaMonsterByTime picks out the groups of one wave.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrateLix.Scene.VO.map
{
    /// <summary>
    /// 副本难度
    /// </summary>
    public class MapLevelType
    {
        /// <summary>
        /// Compared with SceneManager.CurFubenLevel when a clear is recorded, to choose which
        /// status and star pair of MapVO is written.
        /// </summary>
        public const int EASY = 1;
        public const int MIDDLE = 2;
        public const int HARD = 3;
    }

    /// <summary>
    /// 关卡的区域: 配置表 Area，出口门和锁在场景的 door 下
    /// </summary>
    public class AreaVO
    {
        public int mapId;
        public int id;
        public string doorname;
        public string lockname;
        public string cameraoffset;
        public string playerPos;
        /** 波数，第0波是道具 **/
        public int totalTimes;
        /// <summary>
        /// Holds the groups of every wave together; each group's times field tells which wave it
        /// belongs to.
        /// </summary>
        public List<AreaMonsterVO> monsters = new List<AreaMonsterVO>();

        /// <summary>
        /// Builds a new list on each call, keeping table order, with every group whose times equals
        /// the given wave; a wave with no groups gives an empty list, not null.
        /// </summary>
        public List<AreaMonsterVO> GetAreaMonsterByTime(int times)
        {
            List<AreaMonsterVO> list = new List<AreaMonsterVO>();
            foreach (AreaMonsterVO vo in this.monsters)
            {
                if (vo.times == times)
                {
                    list.Add(vo);
                }
            }
            return list;
        }
    }

    /// <summary>
    /// 区域一波里的一组怪: 配置表 AreaMonster
    /// </summary>
    public class AreaMonsterVO
    {
        public int mapId;
        public int areaId;
        public int times;
        public int id;
        public int num;
        public int level;
        /** 出生点 "x,y,z"，空为主角周围 **/
        public string pos;
        public Vector3 vets;
        public float minDis;
        public float maxDis;
        public float inval;
        public float delay;
        public int leastMonster;
    }
}
