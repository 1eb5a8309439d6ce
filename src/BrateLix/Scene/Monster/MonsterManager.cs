/*
 * Loads the Monster table into a dictionary by id the first time Instance is read. On request, it
 * returns a new object built from a row, with hp and attack scaled to the given level.
 */
using System.Collections.Generic;
using BrateLix.Resources;
using BrateLix.Scene.VO;

namespace BrateLix.Scene.Monster
{
    /// <summary>
    /// 怪物配置: 配置表 Monster
    /// </summary>
    public class MonsterManager
    {
        private static MonsterManager _instance;

        public static MonsterManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MonsterManager();
                }
                return _instance;
            }
        }

        private Dictionary<int, MonsterVo> monsterDic = new Dictionary<int, MonsterVo>();

        private MonsterManager()
        {
            foreach (MonsterVo vo in ResourcesManager.Instance.LoadTable<MonsterVo>("Monster"))
            {
                // If two rows share an id, the last row wins.
                this.monsterDic[vo.id] = vo;
            }
        }

        /// <summary>
        /// 该等级的怪物(新的一份)，每升一级加 hpUp 血、attackUp 攻击；没有该怪物时为null
        /// </summary>
        public MonsterVo GetMonsterVo(int monsterId, int level)
        {
            MonsterVo basic;
            if (!this.monsterDic.TryGetValue(monsterId, out basic))
            {
                return null;
            }
            MonsterVo vo = basic.Clone();
            vo.level = level;
            // Growth is linear from level 1. For example, hp 100, hpUp 20 and level 3 give 100 +
            // 20 × 2 = 140. Level 1 gives the base values, and a level below 1 subtracts.
            vo.hp = basic.hp + basic.hpUp * (level - 1);
            // The monster starts at full health for its level.
            vo.maxHp = vo.hp;
            vo.attack = basic.attack + basic.attackUp * (level - 1);
            return vo;
        }
    }
}
