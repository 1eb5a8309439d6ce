/*
 * Holds the current scene and which city, map and level are being played. EnterFuBen disposes the
 * previous scene and restores the main character from the last server copy; only then does it
 * create and load the new scene. OnAddMonster turns a spawn message into a level-scaled monster
 * with a new local id and hands it to the current scene.
 */
using BrateLix.Net.Command;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Map;
using BrateLix.Scene.Monster;
using BrateLix.Scene.VO;

namespace BrateLix.Scene
{
    /// <summary>
    /// 场景类型
    /// </summary>
    public class SceneType
    {
        public const int SceneHome = 0;
    }

    /// <summary>
    /// 当前场景信息: 关卡id、城市id、关卡类型
    /// </summary>
    public class SceneInfoVo
    {
        public int id;
        public int cityId;
        public int type;
    }

    /// <summary>
    /// 场景管理: 当前场景、当前副本和怪物出生
    /// </summary>
    public class SceneManager
    {
        private static SceneManager _instance;

        public static SceneManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SceneManager();
                }
                return _instance;
            }
        }

        public GameScene CurrentSence;
        public SceneInfoVo CurSceneInfoVo;
        public int CurCityId;
        public int CurMapId;
        public int CurFubenLevel;
        public bool isBack;
        public bool isDeath;

        /// <summary>
        /// Only ever incremented, never reset, so monster ids keep rising across scenes.
        /// </summary>
        private int monsterId;

        /// <summary>
        /// 进入副本
        /// </summary>
        public void EnterFuBen(int cityId, int mapId, int level)
        {
            CurSceneInfoVo = new SceneInfoVo();
            CurSceneInfoVo.id = mapId;
            CurSceneInfoVo.cityId = cityId;
            // An unknown cityId makes GetCityVOById return null, and this line then throws before
            // the old scene is disposed.
            CurSceneInfoVo.type = MapManager.Instance.GetCityVOById(cityId).GetMapVo(mapId).type;
            CurCityId = cityId;
            CurMapId = mapId;
            CurFubenLevel = level;
            // On the first entry there is no scene to dispose.
            if (CurrentSence != null)
            {
                CurrentSence.Dispose();
            }
            // Discards changes that the previous scene made to the main character.
            RoleManager.Instance.RestoreRole();
            CurrentSence = new BralaVio.FightCorpse.Scene.NGameSence();
            CurrentSence.OnSceneLoaded();
        }

        /// <summary>
        /// 怪物出生(12007)
        /// </summary>
        public void OnAddMonster(SCMD12007 cmd)
        {
            MonsterVo monsterVo = MonsterManager.Instance.GetMonsterVo(cmd.c_typeId, cmd.h_lev);
            if (monsterVo == null)
            {
                return;
            }
            // The counter is incremented before use, so the first monster gets id 1.
            monsterVo.id = ++monsterId;
            // The message's a_x and b_y become the monster's x and y.
            monsterVo.x = cmd.a_x;
            monsterVo.y = cmd.b_y;
            // CurrentSence must already be set; nothing here checks it.
            CurrentSence.OnAddMonster(monsterVo);
        }
    }
}
