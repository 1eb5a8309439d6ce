/*
 * Base class for a scene. It tracks the scene's characters by id in four dictionaries, records
 * every window and prop it spawns, and offers virtual hooks that subclasses override; most hooks
 * do nothing here. The parameterless AddMainPlayer reads the spawn point from the current area and
 * passes it to the overridable positional overload. Dispose tears things down in a fixed order:
 * characters, then spawned objects, then the main camera, and last the player reference.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.VO.map;

namespace BrateLix.Scene
{
    /// <summary>
    /// A callback with no arguments, run by PayMentCheck.
    /// </summary>
    public delegate void PayMentDelegateEvent();

    /// <summary>
    /// 场景基类: 场景里的角色、怪物、NPC，和场景打开的窗口、物体
    /// </summary>
    public class GameScene
    {
        protected int _sceneType;
        protected CityVO _curCityVO;
        protected MapVO _curMapVO;
        protected AreaVO _curArea;
        protected Character _player;
        /// <summary>
        /// Each dictionary is keyed by character id, and Dispose walks all four.
        /// </summary>
        protected Dictionary<int, Character> _playerDic = new Dictionary<int, Character>();
        protected Dictionary<int, Character> _monsterDic = new Dictionary<int, Character>();
        protected Dictionary<int, Character> _npcDic = new Dictionary<int, Character>();
        protected Dictionary<int, Character> _robotDic = new Dictionary<int, Character>();
        protected int _skill_monster_num;

        /** 场景打开的窗口和物体，Dispose时销毁 **/
        private List<GameObject> _sceneObjs = new List<GameObject>();

        /** 出口已开，可以进入下一区域 **/
        public bool CanNextArea;

        public int SceneType
        {
            get { return this._sceneType; }
        }

        public MapVO CurMapVO
        {
            get { return this._curMapVO; }
        }

        public Character Player
        {
            get { return this._player; }
        }

        /// <summary>
        /// Recording the window lets Dispose close it along with the scene.
        /// </summary>
        public GameObject ShowWindow(string windowName)
        {
            GameObject go = HUDManager.Instance.ShowWindow(windowName);
            this._sceneObjs.Add(go);
            return go;
        }

        /// <summary>
        /// Position is set in world space, while rotation and scale are set as local values on the
        /// new instance.
        /// </summary>
        protected GameObject AddSenceItem(string path, Vector3 position, Vector3 eulerAngles, Vector3 scale)
        {
            GameObject go = ResourcesManager.Instance.InstantiateGameObject(path);
            go.transform.position = position;
            go.transform.localEulerAngles = eulerAngles;
            go.transform.localScale = scale;
            // Tracked so that Dispose deactivates and destroys it.
            this._sceneObjs.Add(go);
            return go;
        }

        /// <summary>
        /// 在当前区域的出生点加入主角
        /// </summary>
        public void AddMainPlayer()
        {
            // A subclass must set _curArea first; playerPos is a text position parsed into a
            // Vector3.
            this.AddMainPlayer(BralaVio.FightCorpse.Utils.VectorUtils.String2Vet3(this._curArea.playerPos));
        }

        /// <summary>
        /// 支付成功才回调
        /// </summary>
        public void PayMentCheck(string payid, PayMentDelegateEvent callback)
        {
            // The callback runs at once and only when the check passes; otherwise nothing happens
            // and nothing is reported.
            if (Payment.Check(payid))
            {
                callback();
            }
        }

        public virtual void OnSceneLoaded() { }
        public virtual void InitInfo() { }
        public virtual void StartShowMonster() { }
        public virtual void ReEnterScene() { }
        public virtual void ShowBossEffect(bool isShow) { }
        public virtual void SetAutoFlight(bool isAuto) { }
        public virtual void StopAllAI(bool isStop) { }
        public virtual void WeaponDrop(Vector3 position, int type) { }
        public virtual void TryWeaponDrop(int id) { }
        public virtual void ReStoreWeapon() { }
        public virtual Vector3 GetNextAreaPos() { return Vector3.zero; }
        /// <summary>
        /// The base does nothing, so the parameterless AddMainPlayer adds no one unless a subclass
        /// overrides this.
        /// </summary>
        public virtual void AddMainPlayer(Vector3 pos) { }
        public virtual void OnAddPlayer(PlayerBaseVo playerVo) { }
        public virtual void OnAddMonster(MonsterVo monsterVo) { }
        public virtual void OnAddNPC(NPCVo nPCVo) { }
        public virtual void CheckTryEquip() { }
        public virtual void OnMonsterBeginDeath(int id) { }
        public virtual void OnMonsterDeath(int id) { }
        public virtual void OnPlayerLevelUp(int oldLevel, int newLevel) { }
        public virtual void CheckBuyCash() { }

        /// <summary>
        /// The flag is set on the manager; an override that skips base leaves it unset.
        /// </summary>
        public virtual void OnPlayerDeath(int id)
        {
            SceneManager.Instance.isDeath = true;
        }

        /// <summary>
        /// 销毁并移除怪物
        /// </summary>
        public virtual void OnRemoveMonster(int id)
        {
            Character monster;
            // An unknown id is ignored, and a null entry is still removed from the dictionary.
            if (this._monsterDic.TryGetValue(id, out monster))
            {
                if (monster != null)
                {
                    monster.Destroy();
                }
                this._monsterDic.Remove(id);
            }
        }

        /// <summary>
        /// 离开场景: 销毁角色、场景物体、窗口和摄像机
        /// </summary>
        public virtual void Dispose()
        {
            // Order is players, monsters, NPCs, then robots; each dictionary is cleared only after
            // its own loop ends, so none changes while it is being enumerated.
            foreach (Dictionary<int, Character> dic in new Dictionary<int, Character>[] { this._playerDic, this._monsterDic, this._npcDic, this._robotDic })
            {
                foreach (Character character in dic.Values)
                {
                    if (character != null)
                    {
                        character.gameObject.SetActive(false);
                        character.Destroy();
                    }
                }
                dic.Clear();
            }
            // 立即隐藏，新场景就找不到它们；窗口放开各自的监听，但不回调关闭事件
            foreach (GameObject go in this._sceneObjs)
            {
                // Objects already destroyed elsewhere compare equal to null in Unity, so they are
                // skipped.
                if (go == null)
                {
                    continue;
                }
                go.SetActive(false);
                BaseWindow window = go.GetComponent<BaseWindow>();
                if (window != null)
                {
                    window.OnCloseEvent = null;
                    window.Close();
                }
                else
                {
                    GameObject.Destroy(go);
                }
            }
            this._sceneObjs.Clear();
            // Camera.main returns the first enabled camera tagged MainCamera, or null when there
            // is none.
            Camera camera = Camera.main;
            if (camera != null)
            {
                // Unity's Destroy takes effect at the end of the frame, so deactivating first
                // stops Camera.main from returning this camera for the rest of the frame.
                camera.gameObject.SetActive(false);
                GameObject.Destroy(camera.gameObject);
            }
            // After this, Player returns null until a subclass adds a new main character.
            this._player = null;
        }
    }
}
