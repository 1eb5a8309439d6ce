/*
 * Runs one dungeon map as a chain of areas, each holding numbered waves of monsters. OnSceneLoaded
 * reads the map and difficulty, opens the HUD, camera and arrow, prepares try-weapon drops for the
 * whole map, places props, the main player and fight friends, then InitInfo starts wave 1 and
 * hooks MakeMonster and ShowArrow onto the fixed-update event. MakeMonster hands timed spawn
 * requests to SceneManager, and OnAddMonster turns monster data into characters kept in
 * _monsterDic. OnMonsterBeginDeath moves a dying monster to _removeMonsterDic and calls
 * CheckNextStep, which loads the next wave, opens the exit gate into the next area, or pulls in
 * drops and submits the result after a delay. The counters _curAreaCount, _curMonsterTimes,
 * _curWaveMonsterIndex and _curWaveMonsterCount are shared by all of these, and Dispose unhooks
 * the update handlers before clearing references.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BralaVio.FightCorpse.Scene
{
    /// <summary>
    /// Extends GameScene and relies on its shared members (_player, _monsterDic, _playerDic,
    /// _npcDic, _robotDic, _curArea, _curMapVO, _curCityVO, CanNextArea) as the live state of the
    /// running map.
    /// </summary>
    public class NGameSence : BrateLix.Scene.GameScene
    {

        /** 控制面板 **/
        protected BralaVio.FightCorpse.HUD.Windows.ControlPanelWindow mControlPanelWindow;

        /** 摇杆 **/
        protected BralaVio.FightCorpse.HUD.Windows.Joystick mJoystick;

        /** 摄像机 **/
        private GameObject cameraGo;

        /** 当前波怪物信息列表 **/
        protected List<BrateLix.Scene.VO.map.AreaMonsterVO> _curWaveMonsterVOList;

        /** 当前怪物信息 **/
        protected BrateLix.Scene.VO.map.AreaMonsterVO _curAreaMonsterVO;

        /** 箭头 **/
        private GameObject mArrow;

        /** Boss特效遮罩 **/
        private GameObject mBossEffectMask;

        /** 当前波次 **/
        protected int _curMonsterTimes;

        /** 当前几区 **/
        protected int _curAreaCount;

        /** 当前波怪物列表索引 **/
        protected int _curWaveMonsterIndex;

        /** 当前波怪物生成数量 **/
        protected int _curWaveMonsterCount;

        /** 上次生成区域时间 **/
        private float lastAreaTime;

        /** 上次生成怪物的时间 **/
        private float lastMakeMonsterTime;

        /** 玩家坐标 **/
        private Transform playerTr;

        /** 增加的角色等级 **/
        private int addLevel;

        /** 其他玩家对象 **/
        private BralaVio.FightCorpse.Scene.Characters.OtherPlayer.OtherPlayerCharacter otherPlayer;

        /** BOSS出场动画 **/
        private GameObject mBossAppera;

        /** BOSS出场动画 **/
        private BralaVio.FightCorpse.HUD.Windows.BoosAppearPanel bossAppera;

        /** boss信息 **/
        private BrateLix.Scene.VO.MonsterVo boss;

        /** 火箭炮车箱门 **/
        private GameObject doorObj;

        /** 火箭炮车箱门锁 **/
        private GameObject lockObj;

        /** 场景广播 **/
        private BralaVio.FightCorpse.HUD.Windows.EnterAreaWin enterAreaWin;

        /** 当前试用武器 **/
        private BralaVio.FightCorpse.VO.Equip.WeaponDropVO curTryWeapon;

        /** 进入场景后删除的怪物ID **/
        protected Dictionary<int, BrateLix.Scene.Characters.Character> _removeMonsterDic = new Dictionary<int, BrateLix.Scene.Characters.Character>();

        /** 比例 **/
        private float scale = 1.0f;

        /** 是否打开挂机的时候清掉掉落 **/
        protected bool isCleanGold = true;

        /** 最小距离 **/
        private float minDistance = 1000f;

        /// <summary>
        /// Does no setup; the scene state is filled in by the field initialisers and by
        /// OnSceneLoaded.
        /// </summary>
        public NGameSence()
        {

        }

        /// <summary>
        /// Every try-weapon and try-skill drop prepared by MakeTryEquip for the whole map. An
        /// entry's id equals its index, so entries are only appended. An entry's status is 0 until
        /// WeaponDrop places it in the world and 1 after, so each prepared entry can drop only
        /// once.
        /// </summary>
        private List<BralaVio.FightCorpse.VO.Equip.WeaponDropVO> tryWeaponList = new List<BralaVio.FightCorpse.VO.Equip.WeaponDropVO>();

        /// <summary>
        /// Holds the number of the next wave to load in the current area, counting from 1.
        /// GetNextWaveMonster reads it and then increments it, so after wave n loads it holds n +
        /// 1. A value above _curArea.totalTimes means every wave of the area has been loaded.
        /// </summary>
        public int CurMonsterTimes
        {
            get { return this._curMonsterTimes; }
            set { this._curMonsterTimes = value; }
        }



        /// <summary>
        /// 场景载入
        /// </summary>
        public override void OnSceneLoaded()
        {
            // Clears the static PvP flag on FightCalculate before anything in this scene fights;
            // as a static field it keeps whatever value an earlier scene left in it.
            BralaVio.FightCorpse.Scene.Flight.FightCalculate.isPvP = false;
            this._sceneType = 1;
            this._curCityVO = BrateLix.Scene.Map.MapManager.Instance.GetCityVOById(BrateLix.Scene.SceneManager.Instance.CurSceneInfoVo.cityId);
            this._curMapVO = this._curCityVO.GetMapVo(BrateLix.Scene.SceneManager.Instance.CurSceneInfoVo.id);
            // The isBack flag is false only for city id 1 together with map id 101, 102 or 103,
            // and true for every other city and map pair.
            if (this._curCityVO.id == 1 && (this._curMapVO.id == 101 || this._curMapVO.id == 102 || this._curMapVO.id == 103))
            {
                BrateLix.Scene.SceneManager.Instance.isBack = false;
            }
            else
            {
                BrateLix.Scene.SceneManager.Instance.isBack = true;
            }
            // Areas are numbered from 1, so GetAreaVO(1) is the first area. The door and lock
            // lookups read names from _curArea, so they must come after it is set.
            this._curAreaCount = 1;
            this._curArea = this._curMapVO.GetAreaVO(this._curAreaCount);
            // GameObject.Find returns null when no object matches the path, and ShowArrow and
            // ShowExitGate test doorObj and lockObj for null before using them.
            this.doorObj = GameObject.Find("door/" + this._curArea.doorname);
            this.lockObj = GameObject.Find("door/" + this._curArea.lockname);
            this._curMonsterTimes = 1;

            // addLevel is added to every spawned monster's level in MakeMonster, and dropId
            // selects the drop table for the difficulty. For example, a middle value of 5 makes a
            // wave entry of level 10 spawn at level 15. If CurFubenLevel matches none of the three
            // cases, addLevel keeps its previous value (0 on a fresh instance) and dropId is left
            // unchanged.
            switch (BrateLix.Scene.SceneManager.Instance.CurFubenLevel)
            {
                case BrateLix.Scene.VO.map.MapLevelType.EASY:
                    this.addLevel = 0;
                    Common.DropManager.Instance.dropId = this._curMapVO.dropid;
                break;
                case BrateLix.Scene.VO.map.MapLevelType.MIDDLE:
                    this.addLevel = this._curMapVO.middle;
                    Common.DropManager.Instance.dropId = this._curMapVO.dropid1;
                break;
                case BrateLix.Scene.VO.map.MapLevelType.HARD:
                    this.addLevel = this._curMapVO.difficult;
                    Common.DropManager.Instance.dropId = this._curMapVO.dropid2;
                break;
            }

            // The HUD windows are opened before AddProps, AddMainPlayer and InitInfo run, because
            // those paths use mControlPanelWindow and mJoystick: AddMainPlayer resets the info bar
            // and skill icons, and OnAddMonster shows the boss blood bar.
            this.ShowWindow("KillBoldPanel");

            //加载控制面板
            this.mControlPanelWindow = this.ShowWindow("ControlPanelWindow").GetComponent<BralaVio.FightCorpse.HUD.Windows.ControlPanelWindow>();

            //加载摇杆
            this.mJoystick = this.ShowWindow("Joystick").GetComponent<BralaVio.FightCorpse.HUD.Windows.Joystick>();

            //加载摄像机
            this.cameraGo = BrateLix.Resources.ResourcesManager.Instance.InstantiateGameObject("Prefab/Camera");
            // The camera offset comes from the area's cameraoffset string, parsed by String2Vet3.
            // OnGotoNextArea calls SetPosition again with each new area's offset, but lookAtOffset
            // is set only here.
            BrateLix.Scene.CameraControll.CameraFollow cameraFollow = this.cameraGo.GetComponent<BrateLix.Scene.CameraControll.CameraFollow>();
            Vector3 offset = BralaVio.FightCorpse.Utils.VectorUtils.String2Vet3(this._curArea.cameraoffset);
            cameraFollow.lookAtOffset = 1.0f;
            cameraFollow.SetPosition(offset);
            BrateLix.Scene.CameraControll.CameraShakeManager.Instance.SetCamera(this.cameraGo.transform);

            this.cameraGo.AddComponent<BrateLix.Scene.CameraControll.EffectCameraControll>();

            // iTween adds a full-screen fade overlay and then fades from fully covered to clear
            // over one second, so the scene appears gradually.
            iTween.CameraFadeAdd();
            iTween.CameraFadeFrom(1, 1);

            //箭头
            this.mArrow = BrateLix.Resources.ResourcesManager.Instance.InstantiateEffect("xunlujiantou", Vector3.zero);

            // MakeTryEquip scans every area of the map up front. It must run before any monster
            // can die, because WeaponDrop only hands out entries already in tryWeaponList.
            this.MakeTryEquip();

            // AddProps places the first area's time-0 entries, and AddFriend runs after
            // AddMainPlayer because it copies this.Player's enemy layer and tag and makes the main
            // player the friends' follow target.
            this.AddProps();
            this.AddMainPlayer();
            this.AddFriend();

            // InitInfo loads wave 1 and subscribes the spawner and arrow handlers.
            this.InitInfo();

            // StopAllAI writes a static flag, so this clears a stop left set by a previous boss
            // intro or tutorial step.
            StopAllAI(false);
            // The background sound is attached to the control panel object, so it is played only
            // when that panel is active in the hierarchy.
            if (this.mControlPanelWindow.gameObject.activeInHierarchy)
            {
                BralaVio.FightCorpse.Audio.AudioManager.Instance.PlaySound(BralaVio.FightCorpse.Audio.SoundsManager.Instance.GetAudioVoById(this._curMapVO.bgSound), this.mControlPanelWindow.gameObject);
            }

            // The drop manager is reset before base.OnSceneLoaded runs, so the map starts with no
            // leftover drop state.
            Common.DropManager.Instance.Reset();
            base.OnSceneLoaded();
        }

        public override void InitInfo()
        {
            // The monster spawn is started before base.InitInfo runs.
            this.StartShowMonster();
            base.InitInfo();
        }

        public override void StartShowMonster()
        {
            // Wave 1 is loaded first. MakeMonster is subscribed only when that wave has entries,
            // while ShowArrow is subscribed in every case. Dispose later removes both handlers.
            this.GetNextWaveMonster();
            if (this._curWaveMonsterVOList != null && this._curWaveMonsterVOList.Count > 0)
            {
                MainManager.Instance.OnFixedUpdateDelegateEvent += this.MakeMonster;
            }
            //显示箭头
            MainManager.Instance.OnFixedUpdateDelegateEvent += this.ShowArrow;

            // BossAppear is registered with DelegateFuben so the boss intro panel can be opened
            // and closed from outside. Dispose unregisters it.
            BralaVio.FightCorpse.HUD.DelegateClass.DelegateFuben.Instance.AddToAppear(this.BossAppear);

            // The %name% and %area% placeholders in the areaTip text are replaced with the map
            // name and area id. The message is shown after a 1 second delay and uses the default
            // show time of 1.3 seconds.
            this.ShowSceneMessage(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("areaTip").Replace("%name%", this._curMapVO.name).Replace("%area%", this._curArea.id.ToString()), 1);

            // Fight statistics start fresh for this run.
            BralaVio.FightCorpse.Scene.Flight.FightCalculate.Reset();
        }

        /// <summary>
        /// 显示场景走马灯消息
        /// </summary>
        /// <param name="msg"></param>
        public virtual void ShowSceneMessage(string msg)
        {
            // Uses a delay of 0 and a show time of 1.3 seconds.
            this.ShowSceneMessage(msg, 0, 1.3f);
        }

        /// <summary>
        /// 显示场景走马灯消息
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="delay"></param>
        public virtual void ShowSceneMessage(string msg, float delay)
        {
            // Keeps the caller's delay and uses the default show time of 1.3 seconds.
            this.ShowSceneMessage(msg, delay, 1.3f);
        }

        /// <summary>
        /// 显示场景走马灯消息
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="delay"></param>
        public virtual void ShowSceneMessage(string msg, float delay, float showTime)
        {
            // The EnterAreaWin window is opened on the first message and reused for every later
            // one, so overlapping messages go to the same window.
            if (this.enterAreaWin == null)
            {
                this.enterAreaWin = this.ShowWindow("EnterAreaWin").GetComponent<BralaVio.FightCorpse.HUD.Windows.EnterAreaWin>();
            }
            this.enterAreaWin.SetMessage(msg, delay, showTime);
        }

        /// <summary>
        /// 重新开始
        /// </summary>
        public override void ReEnterScene()
        {
            // Restarts the map at area 1: drops are cleared only when isCleanGold is set, the
            // current player is destroyed, and the city and map data are read again.
            // GetNextWaveMonster loads wave 1, which leaves _curMonsterTimes at 2, before the
            // player is rebuilt at the default position.
            if (this.isCleanGold)
            {
                Common.DropManager.Instance.Clean();
            }
            this._player.Destroy();
            this._curCityVO = BrateLix.Scene.Map.MapManager.Instance.GetCityVOById(BrateLix.Scene.SceneManager.Instance.CurSceneInfoVo.cityId);
            this._curMapVO = this._curCityVO.GetMapVo(BrateLix.Scene.SceneManager.Instance.CurSceneInfoVo.id);
            this._curAreaCount = 1;
            this._curArea = this._curMapVO.GetAreaVO(this._curAreaCount);
            this._curMonsterTimes = 1;
            this.GetNextWaveMonster();
            this.AddMainPlayer();
            BralaVio.FightCorpse.Scene.Flight.FightCalculate.Reset();
        }

        /// <summary>
        /// Boss登场
        /// </summary>
        public virtual void BossAppear(bool b)
        {
            // The intro panel opens only on the first true call while a boss is known, that is,
            // while mBossAppera is still null. The main player and the other player move to the DH
            // layer, and all AI is paused until a false call.
            if (b && this.boss != null)
            {
                if (this.mBossAppera == null)
                {
                    this.mBossAppera = this.ShowWindow("BoosAppearPanel");
                    this.bossAppera = this.mBossAppera.GetComponent<BralaVio.FightCorpse.HUD.Windows.BoosAppearPanel>();
                    this.bossAppera.Play(boss.name);
                    if (this.otherPlayer != null)
                    {
                        NGUITools.SetLayer(this.otherPlayer.gameObject, LayerMask.NameToLayer("DH"));
                    }
                    if (this._player != null)
                    {
                        NGUITools.SetLayer(this._player.gameObject, LayerMask.NameToLayer("DH"));
                    }
                    StopAllAI(true);
                }
            }
            else
            {
                // Unity's bool conversion is true only while the panel component still exists. On
                // close, boss is cleared, so a new intro needs OnAddMonster to record a new type-1
                // monster, and the characters go back to their Player and OtherPlayer layers.
                if (this.bossAppera)
                {
                    GameObject.Destroy(this.mBossAppera);
                    this.mBossAppera = null;
                    this.boss = null;
                    if (this.otherPlayer != null)
                    {
                        NGUITools.SetLayer(this.otherPlayer.gameObject, LayerMask.NameToLayer("OtherPlayer"));
                    }
                    if (this._player != null)
                    {
                        NGUITools.SetLayer(this._player.gameObject, LayerMask.NameToLayer("Player"));
                    }
                    StopAllAI(false);
                }
            }
        }

        /// <summary>
        /// 显示Boss打招呼的时候的遮罩
        /// </summary>
        /// <param name="isShow"></param>
        public override void ShowBossEffect(bool isShow)
        {
            // Locks all player input and fades the control panel and joystick to fully transparent
            // over half a second. The mask is created when none exists; hiding destroys it and
            // sets it to null, so the SetActive branch runs only when showing is called twice
            // without a hide in between.
            if (isShow)
            {
                this._player.LockPlayerInput(BrateLix.Scene.Characters.InputType.ALL);
                TweenAlpha.Begin(this.mControlPanelWindow.gameObject, 0.5f, 0);
                TweenAlpha.Begin(this.mJoystick.gameObject, 0.5f, 0);
                if (this.mBossEffectMask == null)
                {
                    this.mBossEffectMask = this.ShowWindow("BossEffectMask");
                }
                else
                {
                    this.mBossEffectMask.SetActive(true);
                }
            }
            else
            {
                // Restores the HUD alpha over the same half second, then destroys the mask and
                // unlocks input.
                TweenAlpha.Begin(this.mControlPanelWindow.gameObject, 0.5f, 1);
                TweenAlpha.Begin(this.mJoystick.gameObject, 0.5f, 1);
                GameObject.Destroy(this.mBossEffectMask);
                this.mBossEffectMask = null;
                this._player.UnLockPlayerInput(BrateLix.Scene.Characters.InputType.ALL);
            }
        }

        public override void SetAutoFlight(bool isAuto)
        {
            // Auto-fight state is held by the control panel; the scene only forwards the request.
            this.mControlPanelWindow.SetAutoFlight(isAuto);
        }

        public override void StopAllAI(bool isStop)
        {
            // A single static flag on BaseAIController, so one call applies to every controller
            // that reads it, whether it belongs to a monster, the player or a friend.
            BralaVio.FightCorpse.Scene.State.BaseAIController.isStop = isStop;
        }

        public virtual void MakeTryEquip()
        {
            // Walks every area and every monster entry of the map and looks up each entry's
            // monster data at level 1 to read its type. For types 6 and 7 it prepares one drop per
            // monster of that entry; for example, a type-6 entry with num 3 adds three weapon
            // drops.
            foreach (BrateLix.Scene.VO.map.AreaVO area in this.CurMapVO.areas)
            {
                foreach (BrateLix.Scene.VO.map.AreaMonsterVO aMVO in area.monsters)
                {
                    BrateLix.Scene.VO.MonsterVo mVo = BrateLix.Scene.Monster.MonsterManager.Instance.GetMonsterVo(aMVO.id, 1);
                    if (mVo.type == 6 || mVo.type == 7)
                    {
                        for (int j = 0; j < aMVO.num; j++)
                        {
                            AddWeaponDrop(mVo.type);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 加入手枪掉落物
        /// </summary>
        /// <param name="type"></param>
        private void AddWeaponDrop(int type)
        {
            // Builds one prepared drop. Type 6 gets a full weapon model and stats, type 7 gets a
            // random skill id, and any other type keeps only its type and id.
            BralaVio.FightCorpse.VO.Equip.WeaponDropVO dropVO = new BralaVio.FightCorpse.VO.Equip.WeaponDropVO();
            dropVO.type = type;
            if (type == 6)
            {
                int dropId = 10014;
                // Only the first item of drop table 10014 is used. MakeTryWeapon returns the part
                // list and skill list for that item's goods id.
                BralaVio.FightCorpse.VO.drop.DropVO drop = BralaVio.FightCorpse.Utils.DropUtils.GetDropVO(dropId, 30);
                BralaVio.FightCorpse.VO.drop.ItemVO item = drop.items[0];
                BrateLix.Net.Command.SCMD30012 data = BrateLix.Local.LocalManager.Instance.MakeTryWeapon(item.goods_id);
                dropVO.partList = data.partList;
                dropVO.skillIdList = data.skillIdList;
                BralaVio.FightCorpse.VO.Equip.EquipVO weaponVo = BralaVio.FightCorpse.Utils.EquipUtils.CalculateEquipProperties(data.goods_id, item.star);
                // The star is set on the weapon first so that each part's properties below are
                // computed at the same star.
                weaponVo.star = item.star;
                for (int i = 0; i < data.partList.Count; ++i)
                {
                    int partId = data.partList[i];
                    BralaVio.FightCorpse.VO.Equip.EquipVO equipVo = BralaVio.FightCorpse.Utils.EquipUtils.CalculateEquipProperties(partId, weaponVo.star);
                    // A part whose properties come back null adds no stats, but its id is still
                    // placed in a slot by the switch below.
                    if (equipVo != null)
                    {
                        weaponVo.attack += equipVo.attack;
                        weaponVo.hit += equipVo.hit;
                        weaponVo.crit += equipVo.crit;
                        weaponVo.att_distan += equipVo.att_distan;
                        weaponVo.weapon_speed += equipVo.weapon_speed;
                        weaponVo.bullet_num += equipVo.bullet_num;
                    }
                    BrateLix.Scene.VO.BackPack.GoodsBasic basicGood = BrateLix.Scene.BackPack.GoodsListManage.Instance.getBasicGood(partId);
                    // Each part id goes into the weapon slot that matches its subtype. A part
                    // whose subtype matches none of these cases still adds its stats but is not
                    // assigned to any slot.
                    switch (basicGood.subtype)
                    {
                        case BralaVio.FightCorpse.VO.Equip.EquipSubtype.BUTTSTOCK:
                            weaponVo.buttstockId = partId;
                            break ;
                        case BralaVio.FightCorpse.VO.Equip.EquipSubtype.FINDERADAPTER:
                            weaponVo.finderAdapterId = partId;
                            break;
                        case BralaVio.FightCorpse.VO.Equip.EquipSubtype.SAGGING:
                            weaponVo.saggingId = partId;
                            break;
                        case BralaVio.FightCorpse.VO.Equip.EquipSubtype.CARTRIDGE:
                            weaponVo.cartridgeId = partId;
                            break;
                        case BralaVio.FightCorpse.VO.Equip.EquipSubtype.MUFFLER:
                            weaponVo.mufflerId = partId;
                            break;
                        case BralaVio.FightCorpse.VO.Equip.EquipSubtype.GUARDTIMBER:
                            weaponVo.guardTimberId = partId;
                            break;
                    }
                }
                
                // The weapon model is built on a new root object and kept inactive until
                // WeaponDrop moves it under a drop effect. One such object exists for each type-6
                // monster on the map.
                GameObject weaponGo = new GameObject();
                weaponGo.name = "weapon";
                BralaVio.FightCorpse.Utils.WeaponUtils.GetWeaponByVO(weaponVo, weaponGo.transform);
                weaponGo.SetActive(false);

                dropVO.weaponTr = weaponGo.transform;
                dropVO.weaponVo = weaponVo;
                dropVO.DropItem = drop;
            }
            else if (type == 7)
            {
                dropVO.skill_Id = BrateLix.Scene.Skill.SkillManager.Instance.GetZBSkillByRandom();
            }
            // The id is the index in tryWeaponList. Entries are only ever appended, so
            // tryWeaponList[id] in TryWeaponDrop finds this entry.
            dropVO.id = this.tryWeaponList.Count;
            this.tryWeaponList.Add(dropVO);
        }

        /// <summary>
        /// 设置掉落
        /// </summary>
        /// <param name="position"></param>
        public override void WeaponDrop(Vector3 position, int type)
        {
            // Takes the first prepared entry that has not dropped yet (status 0) and matches the
            // given type, and marks it dropped. Only types 6 and 7 produce anything. When no free
            // entry of that type is left, nothing is spawned; for example, a fourth type-6 death
            // when only three entries were prepared spawns no weapon.
            foreach (BralaVio.FightCorpse.VO.Equip.WeaponDropVO dropVO in this.tryWeaponList)
            {
                if (dropVO.status == 0)
                {
                    if (dropVO.type == type && type == 6)
                    {
                        // The drop effect stores the list index as dataId, the same value
                        // TryWeaponDrop later uses to index tryWeaponList.
                        GameObject postGo = BrateLix.Resources.ResourcesManager.Instance.InstantiateDrop("jianqiang", position);
                        postGo.name = "weaponDropEffect";
                        postGo.GetComponent<BralaVio.FightCorpse.Scene.Drop.DropWeapon>().dataId = dropVO.id;
                        dropVO.weaponTr.parent = postGo.transform;
                        // The weapon model is parented to the drop effect, raised one unit above
                        // it, scaled to 1.5 and made visible.
                        Vector3 pos = postGo.transform.position;
                        pos.y += 1;
                        dropVO.weaponTr.position = pos;
                        dropVO.weaponTr.localScale = Vector3.one * 1.5f;
                        dropVO.weaponTr.gameObject.SetActive(true);
                        dropVO.status = 1;
                        // When the tutorial check for step "50" returns true, every AI is paused
                        // through the shared static flag.
                        if (BralaVio.FightCorpse.Scene.NewStep.NewStepManager.Instance.CheckNewStep("50", true))
                        {
                            this.StopAllAI(true);
                        }
                        break;
                    }
                    else if (dropVO.type == type && type == 7)
                    {
                        GameObject postGo = BrateLix.Resources.ResourcesManager.Instance.InstantiateDrop("skilldrop", position);
                        postGo.GetComponent<BralaVio.FightCorpse.Scene.Drop.DropSkillBox>().dataId = dropVO.id;
                        dropVO.status = 1;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 试用类型掉落
        /// </summary>
        /// <param name="id"></param>
        public override void TryWeaponDrop(int id)
        {
            // The id indexes tryWeaponList directly. For a weapon, the role properties are cloned
            // before and after the swap so that the difference covers exactly this change.
            BralaVio.FightCorpse.VO.Equip.WeaponDropVO dropVO = this.tryWeaponList[id];
            if (dropVO.type == 6)
            {
                BrateLix.Scene.VO.Player.PlayerBaseVo temp = BrateLix.Scene.Characters.RoleManager.Instance.CloneMainProperties();
                BralaVio.FightCorpse.VO.Equip.EquipVO armVo = null;
                // RetPlayerProperty is called with false on the weapon being replaced (the main
                // weapon when no trial is active, otherwise the previous trial weapon) and then
                // with true on the new one. ReStoreWeapon makes the mirror-image pair of calls.
                if (this.curTryWeapon == null)
                {
                    armVo = BralaVio.FightCorpse.Common.EquipManager.Instance.GetMainWeapon();
                    BralaVio.FightCorpse.Utils.EquipUtils.RetPlayerProperty(BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo, armVo, false);
                }
                else
                {
                    BralaVio.FightCorpse.Utils.EquipUtils.RetPlayerProperty(BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo, this.curTryWeapon.weaponVo, false);
                }
                BralaVio.FightCorpse.Utils.EquipUtils.RetPlayerProperty(BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo, dropVO.weaponVo, true);
                BrateLix.Scene.VO.Player.PlayerBaseVo newTemp  = BrateLix.Scene.Characters.RoleManager.Instance.CloneMainProperties();

                // The player's model and weapon type are switched to the trial weapon; the stat
                // changes are then shown as green NGUI-coloured lines with a "+" sign.
                BralaVio.FightCorpse.Utils.RoleUtils.ChangeRole(dropVO.weaponVo, this._player.gameObject, false, true);
                this._player.SwitchWeapon(dropVO.weaponVo.subtype);

                Dictionary<string, string> dic = BralaVio.FightCorpse.Utils.EquipUtils.MakeValueChangeDiff(newTemp, temp, true);
                foreach (string key in dic.Keys)
                {
                    this._player.ShowPText("[33ff00]" + key + ":+" + dic[key] + "[-]", "SmallTip");
                }
                // The trial weapon is recorded before its drop model is taken off the effect and
                // hidden. The control panel shows the trial weapon and a timer prefab is attached
                // above the player's head.
                this.curTryWeapon = dropVO;
                string tip = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("GET_TRY_WEAPON");
                tip = tip.Replace("#", dropVO.weaponVo.basic.goods_name);

                this.ShowSceneMessage(tip, 0, 1f);
                this.curTryWeapon.weaponTr.parent = null;
                this.curTryWeapon.weaponTr.gameObject.SetActive(false);
                this.mControlPanelWindow.ShowTryTempWeapon(this.curTryWeapon);

                GameObject timerGo = MainManager.Instance.ResourcesManager.InstantiateGameObject(BrateLix.Resources.ResourcesManager.HUD_Prefab_Path + "/TryWeaponTimer");
                this._player.ShowHeadText(timerGo);
            }
            else if (dropVO.type == 7)
            {
                // A skill drop adds no properties; its skill id is passed to the joystick as a
                // temporary skill.
                this.mJoystick.TryTempSkill(dropVO.skill_Id);
            }
        }

        /// <summary>
        /// 归还武器
        /// </summary>
        public override void ReStoreWeapon()
        {
            // Requires an active trial weapon, because curTryWeapon is read without a check.
            // BuyTryWeaponClose calls this before clearing it. The property calls, model change
            // and weapon switch return the player to the main weapon, and the differences are
            // shown as red lines without a "+" sign.
            BrateLix.Scene.VO.Player.PlayerBaseVo temp = BrateLix.Scene.Characters.RoleManager.Instance.CloneMainProperties();

            BralaVio.FightCorpse.Utils.EquipUtils.RetPlayerProperty(BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo, this.curTryWeapon.weaponVo, false);
            BralaVio.FightCorpse.VO.Equip.EquipVO armVo = BralaVio.FightCorpse.Common.EquipManager.Instance.GetMainWeapon();
            BralaVio.FightCorpse.Utils.EquipUtils.RetPlayerProperty(BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo, armVo, true);


            BralaVio.FightCorpse.Utils.RoleUtils.ChangeRole(armVo, this._player.gameObject, false, true);
            this._player.SwitchWeapon(armVo.subtype);

            BrateLix.Scene.VO.Player.PlayerBaseVo newTemp = BrateLix.Scene.Characters.RoleManager.Instance.CloneMainProperties();
            Dictionary<string, string> dic = BralaVio.FightCorpse.Utils.EquipUtils.MakeValueChangeDiff(newTemp, temp, false);
            foreach (string key in dic.Keys)
            {
                this._player.ShowPText("[ff3300]" + key + ":" + dic[key] + "[-]", "SmallTip");
            }
        }

        /// <summary>
        /// 获取下一个场景的出生地
        /// </summary>
        /// <returns></returns>
        public override Vector3 GetNextAreaPos()
        {
            // Reads the spawn point of the area after the current one. It returns Vector3.zero
            // whenever GetAreaVO gives null for that number.
            BrateLix.Scene.VO.map.AreaVO nextAreaVO = this._curMapVO.GetAreaVO(this._curAreaCount + 1);
            if (nextAreaVO != null)
            {
                return BralaVio.FightCorpse.Utils.VectorUtils.String2Vet3(nextAreaVO.playerPos);
            }
            else
            {
                return Vector3.zero;
            }
        }

        /// <summary>
        /// 增加道具
        /// </summary>
        public void AddProps()
        {
            // Places the current area's time-0 entries at the fixed positions stored in their
            // vets. Their ids count up from 10000 in list order. An entry whose monster data
            // lookup returns null is skipped without using up an id.
            List<BrateLix.Scene.VO.map.AreaMonsterVO> amList = this._curArea.GetAreaMonsterByTime(0);
            if (amList != null && amList.Count > 0)
            {
                BrateLix.Scene.VO.MonsterVo monsterVo = null;
                Vector3 pos = new Vector3();
                int tempId = 10000;
                foreach (BrateLix.Scene.VO.map.AreaMonsterVO am in amList)
                {
                    monsterVo = BrateLix.Scene.Monster.MonsterManager.Instance.GetMonsterVo(am.id, am.level);
                    if (monsterVo == null)
                    {
                        continue;
                    }
                    pos = am.vets;
                    monsterVo.id = tempId;
                    // Ground positions use the XZ plane, so the stored y coordinate takes the
                    // world z value.
                    monsterVo.x = pos.x;
                    monsterVo.y = pos.z;
                    this.OnAddMonster(monsterVo);
                    tempId++;
                }
            }
        }

        /// <summary>
        /// 增加主角色
        /// </summary>
        public override void AddMainPlayer(Vector3 pos)
        {
            // Rebuilds the main player at pos. The death flag is cleared, any existing player
            // object is destroyed, and the player data and info bar are reset before the new model
            // is assembled.
            BrateLix.Scene.SceneManager.Instance.isDeath = false;
            //销毁原主角
            if (this._player != null && this._player.transform != null)
            {
                GameObject.Destroy(this._player.gameObject);
            }
            BrateLix.Scene.Characters.RoleManager.Instance.ResetPlayerData();
            this.mControlPanelWindow.ResetPlayerInfoBar();
            Vector3 dir = Vector3.zero;

            // The model starts from the sex-specific basic role. Its clothing and every gun part
            // id are then copied from roleBaseInfo, so the rebuilt player always reflects the role
            // data as it stands now.
            BralaVio.FightCorpse.VO.Role.RoleVO roleVo = BralaVio.FightCorpse.Configs.RoleBasicConfig.Instance.GetBasicRoleById(1, BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.sex);
            roleVo.bodyUp.basicId = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.Cloth;
            roleVo.bodyUp.loadBasic();

            roleVo.weapon.basicId = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.gunBodyId;
            roleVo.weapon.gunBodyId = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.gunBodyId;
            roleVo.weapon.mufflerId = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.mufflerId;
            roleVo.weapon.cartridgeId = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.cartridgeId;
            roleVo.weapon.buttstockId = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.buttstockId;
            roleVo.weapon.saggingId = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.saggingId;
            roleVo.weapon.finderAdapterId = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.finderAdapterId;
            roleVo.weapon.guardTimberId = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.guardTimberId;
            roleVo.weapon.loadBasic();

            roleVo.isVip = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.isVip;

            // Rotation and euler angles are both set to zero, and the role is placed on the Player
            // tag and layer.
            GameObject roleGo = BralaVio.FightCorpse.Utils.RoleUtils.CreateRole(roleVo, null, false, true);
            roleGo.transform.localPosition = pos;
            roleGo.transform.localRotation = Quaternion.Euler(Vector3.zero);
            roleGo.transform.localScale = Vector3.one * this.scale;
            roleGo.transform.localEulerAngles = dir;
            roleGo.tag = "Player";
            NGUITools.SetLayer(roleGo, LayerMask.NameToLayer("Player"));
            this._player = roleGo.AddComponent<BralaVio.FightCorpse.Scene.Characters.Player.PlayerCharacter>();
            // The shared AI player list is rebuilt with only the main player; AddFriend appends
            // the friends after it.
            State.BaseAIController.playerList.Clear();
            State.BaseAIController.playerList.Add(this._player);
            this._player.DataVo = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo;
            this._player.DataVo.LType = BrateLix.Scene.VO.LiveThingType.Player;
            this._player.CharacterType = BrateLix.Scene.Characters.CharacterType.PLAYER;
            // The weapon type comes from the gun body's goods subtype; 100 is used when the role
            // has no gun body (id 0).
            if (BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.gunBodyId != 0)
            {
                BrateLix.Scene.VO.BackPack.GoodsBasic goodsBasic = BrateLix.Scene.BackPack.GoodsListManage.Instance.getBasicGood(BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.gunBodyId);
                this._player.SwitchWeapon(goodsBasic.subtype);
            }
            else
            {
                this._player.SwitchWeapon(100);
            }
            this._player.Id = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.id;
            // _playerDic is keyed by role id. If the key already exists, the stored character is
            // destroyed when not null and then replaced by the new player.
            if (!this._playerDic.ContainsKey(BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.id))
            {
                this._playerDic.Add(BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.id, this._player);
            }
            else
            {
                if (this._playerDic[BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.id] != null)
                {
                    this._playerDic[BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.id].Destroy();
                }
                this._playerDic[BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.id] = this._player;
            }
            this.playerTr = this._player.transform;
            //设置技能图标
            mJoystick.HideCD();
            mJoystick.ResetSkill();
            // The player AI is set up from the role's speed, attack range and weapon speed, then
            // locked, and stored on the PlayerCharacter for later access.
            BralaVio.FightCorpse.Scene.State.PlayerAIController _AI = this._player.AddState<BralaVio.FightCorpse.Scene.State.PlayerAIController>();
            _AI.isMonster = false;
            _AI.moveSpeed = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.speed;
            _AI.attackDistance = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.att_distan;
            _AI.attackSpeed = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.weapon_speed;
            _AI.EnmenyLayer = this._player.EnmenyLayer;
            _AI.EnmenyTag = this._player.EnmenyTag;
            _AI.Lock();
            ((BralaVio.FightCorpse.Scene.Characters.Player.PlayerCharacter)this._player).mPlayerAIController = _AI;
            this.mControlPanelWindow.PlayerShow();
        }

        public void AddFriend()
        {            
            // Each non-null fight friend is placed at the current area's player spawn point and
            // passed to OnAddPlayer. The following lines configure this.otherPlayer, the field
            // OnAddPlayer assigns when it builds a new character.
            foreach (BrateLix.Scene.VO.Player.PlayerBaseVo friend in BrateLix.Scene.Friend.FriendManager.Instance.FightFriends)
            {
                if (friend == null)
                {
                    continue;
                }
                Vector3 pos = BralaVio.FightCorpse.Utils.VectorUtils.String2Vet3(this._curArea.playerPos);
                friend.x = pos.x;
                friend.y = pos.z;
                this.OnAddPlayer(friend);
                this.otherPlayer.EnmenyLayer = this.Player.EnmenyLayer;
                this.otherPlayer.EnmenyTag = this.Player.EnmenyTag;
                NGUITools.SetLayer(this.otherPlayer.gameObject, LayerMask.NameToLayer("Robot")); //避免自己打到自己
                this.otherPlayer.tag = "Player";
                BralaVio.FightCorpse.Scene.State.FriendAIController friendController = this.otherPlayer.AddState<BralaVio.FightCorpse.Scene.State.FriendAIController>();
                friendController.isMonster = false;
                friendController.moveSpeed = this.otherPlayer.moveSpeed;
                friendController.attackDistance = friend.att_distan;
                // A friend starts chasing beyond its attack range plus the manager's follow
                // distance. For example, an att_distan of 8 with a follow distance of 3 gives a
                // trace distance of 11.
                friendController.traceDistance = friendController.attackDistance + BrateLix.Scene.Friend.FriendManager.followDistance;
                friendController.attackSpeed = friend.weapon_speed;
                friendController.EnmenyLayer = this.otherPlayer.EnmenyLayer;
                friendController.EnmenyTag = this.otherPlayer.EnmenyTag;
                // The friend AI follows the main player and joins the shared player list after the
                // main player.
                friendController.UnLock();
                this.otherPlayer.playerAIController = friendController;
                friendController.followTarget = this.Player;
                BralaVio.FightCorpse.Scene.State.BaseAIController.playerList.Add(this.otherPlayer);
            }
        }

        public void MoveFriend()
        {
            // Only friends that are in _playerDic, still have a transform and are alive are moved.
            if (BrateLix.Scene.Friend.FriendManager.Instance.FightFriends.Count > 0)
            {
                //把其他人移到主角位置
                foreach (BrateLix.Scene.VO.Player.PlayerBaseVo friend in BrateLix.Scene.Friend.FriendManager.Instance.FightFriends)
                {
                    int id = friend.id;
                    if (this._playerDic.ContainsKey(id))
                    {
                        if (this._playerDic[id].tr != null && this._playerDic[id].IsDeath == false)
                        {
                            // The offset direction is the player's forward turned 90 degrees about
                            // Y. A player facing +Z gives +X, so the friend lands 3 units to that
                            // side of the new area's spawn point.
                            Vector3 dir = Quaternion.Euler(0f, 90, 0f) * this._player.transform.forward;
                            this._playerDic[id].tr.position = BralaVio.FightCorpse.Utils.VectorUtils.String2Vet3(this._curArea.playerPos) + 3 * dir;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 添加玩家信息
        /// </summary>
        /// <param name="playerVo"></param>
        public override void OnAddPlayer(BrateLix.Scene.VO.Player.PlayerBaseVo playerVo)
        {
            // The base handler always runs first. The main player's own id returns early because
            // AddMainPlayer builds that character.
            base.OnAddPlayer(playerVo);
            if (playerVo.id == BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.id)
            {
                return;
            }
            // Coordinates are cast to int before tile conversion, so the fractional part is
            // dropped (12.7 becomes 12). The height is fixed at 0.01.
            Vector3 pos = new Vector3(TileUtil.changeXToPixs((int)playerVo.x), 0.01f, TileUtil.changeYToPixs((int)playerVo.y));

            // A new character is built only when the id is missing or its entry is null; a known
            // live player is just moved to the new position.
            if (!this._playerDic.ContainsKey(playerVo.id)||this._playerDic[playerVo.id]==null)
            {
                BralaVio.FightCorpse.VO.Role.RoleVO roleVo = BralaVio.FightCorpse.Configs.RoleBasicConfig.Instance.GetBasicRoleById(1, playerVo.sex);
                roleVo.bodyUp.basicId = playerVo.Cloth;
                roleVo.bodyUp.loadBasic();

                roleVo.weapon.basicId = playerVo.gunBodyId;
                roleVo.weapon.gunBodyId = playerVo.gunBodyId;
                roleVo.weapon.mufflerId = playerVo.mufflerId;
                roleVo.weapon.cartridgeId = playerVo.cartridgeId;
                roleVo.weapon.buttstockId = playerVo.buttstockId;
                roleVo.weapon.saggingId = playerVo.saggingId;
                roleVo.weapon.finderAdapterId = playerVo.finderAdapterId;
                roleVo.weapon.guardTimberId = playerVo.guardTimberId;
                roleVo.weapon.loadBasic();

                roleVo.isVip = playerVo.isVip;

                GameObject characterGo = BralaVio.FightCorpse.Utils.RoleUtils.CreateRole(roleVo, null, false, true);
                characterGo.name = "other_player_" + playerVo.id;
                characterGo.transform.localPosition = pos;
                characterGo.transform.localRotation = Quaternion.Euler(Vector3.zero);
                characterGo.transform.localScale = Vector3.one * this.scale;
                characterGo.transform.localEulerAngles = Vector3.zero;
                // The object first gets the Monster tag; AddFriend then changes it to Player and
                // moves it to the Robot layer.
                characterGo.tag = "Monster";
                this.otherPlayer = characterGo.AddComponent<Characters.OtherPlayer.OtherPlayerCharacter>();
                this.otherPlayer.CharacterType = BrateLix.Scene.Characters.CharacterType.OTHER_PLAYER;
                this.otherPlayer.NickName = playerVo.name;
                this.otherPlayer.Id = playerVo.id;
                this.otherPlayer.DataVo = playerVo;
                if (playerVo.gunBodyId != 0)
                {
                    BrateLix.Scene.VO.BackPack.GoodsBasic goodsBasic = BrateLix.Scene.BackPack.GoodsListManage.Instance.getBasicGood(playerVo.gunBodyId);
                    this.otherPlayer.SwitchWeapon(goodsBasic.subtype);
                }
                else
                {
                    this.otherPlayer.SwitchWeapon(100);
                }
                // A new character is added under its id, or it replaces an existing null entry for
                // that id.
                if (!this._playerDic.ContainsKey(playerVo.id))
                {
                    this._playerDic.Add(playerVo.id, this.otherPlayer);
                }
                else
                {
                    this._playerDic[playerVo.id] = this.otherPlayer;
                }
            }
            else
            {
                this._playerDic[playerVo.id].transform.position = pos;
            }
        }

        /// <summary>
        /// 玩家死亡
        /// </summary>
        /// <param name="id"></param>
        public override void OnPlayerDeath(int id)
        {
            // Only the main player's death reaches the control panel; the base handler runs for
            // every id.
            if (id == BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.id)
            {
                this.mControlPanelWindow.OnPlayerDeath();
            }
            base.OnPlayerDeath(id);
        }

        /// <summary>
        /// 添加怪物
        /// </summary>
        /// <param name="monsterVo"></param>
        public override void OnAddMonster(BrateLix.Scene.VO.MonsterVo monsterVo)
        {
            // A null record adds nothing. A monster that is not type 4 and has retime above 0
            // spawns at height -10 instead of CharacterBottom, and the same retime test sets
            // isShowBirth further down.
            if (monsterVo == null)
            {
                return;
            }
            float y = TileUtil.CharacterBottom;
            if (monsterVo.type != 4 && monsterVo.retime > 0)
            {
                y = -10f;
            }
            Vector3 pos = new Vector3(TileUtil.changeXToPixs((int)monsterVo.x), y, TileUtil.changeYToPixs((int)monsterVo.y));

            BrateLix.Scene.Characters.Character _character = null;

            // Nothing is created when the prefab named by modleId fails to load.
            GameObject newMonsterGo = AddSenceItem(BrateLix.Resources.ResourcesManager.Monster_Prefab_Path + "/" + monsterVo.modleId, pos, Vector3.zero, Vector3.one * this.scale);

            if (newMonsterGo == null)
            {
                return;
            }
            //设置皮肤
            SkinnedMeshRenderer[] skinMeshArray = newMonsterGo.GetComponentsInChildren<SkinnedMeshRenderer>();
            // The skin texture is replaced only when skinId is not empty. Every renderer's
            // materials then get RoleUtils.mShader and a white colour; reading Renderer.materials
            // in Unity returns per-renderer instances.
            if (monsterVo.skinId != string.Empty)
            {
                foreach (SkinnedMeshRenderer skinMesh in skinMeshArray)
                {
                    skinMesh.GetComponent<Renderer>().material.mainTexture = BrateLix.Resources.ResourcesManager.Instance.LoadMonsterSkin(monsterVo.skinId);
                }
            }
            foreach (Renderer render in newMonsterGo.GetComponentsInChildren<Renderer>())
            {
                foreach (Material mat in render.materials)
                {
                    mat.shader = BralaVio.FightCorpse.Utils.RoleUtils.mShader;
                    mat.color = Color.white;
                }
            }
            // Type-4 records become PropsCharacter objects tagged Props and are never added to
            // _monsterDic, so props do not count toward CheckNextStep's monster count or
            // ShowArrow's targets.
            if (monsterVo.type == 4)
            {
                _character = newMonsterGo.AddComponent<BralaVio.FightCorpse.Scene.Characters.Props.PropsCharacter>();
                _character.DataVo = monsterVo;
                _character.DataVo.hp = monsterVo.hp;
                _character.DataVo.maxHp = monsterVo.hp;
                _character.Id = monsterVo.id;
                newMonsterGo.name = "Props_" + monsterVo.id;
                newMonsterGo.tag = "Props";
                _character.CharacterType = BrateLix.Scene.Characters.CharacterType.PROPS;
                _character.isEnmeny = true;
                _character.NickName = monsterVo.name;
            }
            else
            {
                newMonsterGo.name = "Monster_" + monsterVo.id;
                newMonsterGo.tag = "Monster";                
                //怪物添加脚本
                if (monsterVo.type == 1)
                {
                    _character = newMonsterGo.AddComponent<BralaVio.FightCorpse.Scene.Characters.Monster.RugbyBoss>();
                    this.boss = monsterVo;
                    BralaVio.FightCorpse.Audio.AudioManager.Instance.PlaySound(BralaVio.FightCorpse.Audio.SoundsManager.Instance.GetAudioVoById(this._curMapVO.bossAppear), this.mControlPanelWindow.gameObject);
                    this.mControlPanelWindow.ShowBossBlood(monsterVo);
                }
                else
                {
                    _character = newMonsterGo.AddComponent<BralaVio.FightCorpse.Scene.Characters.Monster.Monster10001>();
                }
                _character.DataVo = monsterVo;
                _character.DataVo.hp = monsterVo.hp;
                _character.DataVo.maxHp = monsterVo.hp;
                _character.Id = monsterVo.id;
                _character.CharacterType = BrateLix.Scene.Characters.CharacterType.MONSTER;
                _character.isEnmeny = true;
                _character.NickName = monsterVo.name;
                ((BralaVio.FightCorpse.Scene.Characters.Monster.MonsterCharacter)_character).AnimationContrl = new BralaVio.FightCorpse.Scene.Animations.Monster.MonsterAnimationCtrl();
                _character.isShowBirth = monsterVo.retime > 0;
                _character.SwitchWeapon(0);
                NGUITools.SetLayer(newMonsterGo, LayerMask.NameToLayer("Monster"));
                //add to dic
                if (!this._monsterDic.ContainsKey(monsterVo.id))
                {
                    this._monsterDic.Add(monsterVo.id, _character);
                }
                else
                {
                    if (this._monsterDic[monsterVo.id] != null)
                    {
                        this._monsterDic[monsterVo.id].Destroy();
                    }
                    this._monsterDic[monsterVo.id] = _character;
                }
            }
        }

        /// <summary>
        /// 添加Npc
        /// </summary>
        /// <param name="nPCVo"></param>
        public override void OnAddNPC(BrateLix.Scene.VO.NPCVo nPCVo)
        {
            // A count above 3 blocks any further add, so at most four NPCs are held; with 3
            // present a fourth is still added.
            if (this._npcDic.Count > 3)
            {
                return;
            }
            Vector3 pos = new Vector3(TileUtil.changeXToPixs((int)nPCVo.x), 0.01f, TileUtil.changeYToPixs((int)nPCVo.y));
            BralaVio.FightCorpse.Scene.Characters.NPC.NPCCharacter _character = null;
            if (!this._npcDic.ContainsKey(nPCVo.id))
            {
                // Every NPC uses the same prefab "1002", scaled by 15 on each axis times scale.
                GameObject newNpcGo = AddSenceItem(BrateLix.Resources.ResourcesManager.NPC_Prefab_Path + "/1002", pos, Vector3.zero, new Vector3(15, 15, 15) * this.scale);
                newNpcGo.name = "NPC_" + nPCVo.id;
                newNpcGo.tag = "NPC";
                _character = newNpcGo.AddComponent<BralaVio.FightCorpse.Scene.Characters.NPC.NPCCharacter>();
                _character.NickName = nPCVo.name;
                _character.Id = nPCVo.id;
                this._npcDic.Add(nPCVo.id, _character);
            }
            else
            {
                // For a known NPC id, the old character is destroyed and a new one is built in its
                // place.
                if (this._npcDic[nPCVo.id] != null)
                {
                    this._npcDic[nPCVo.id].Destroy();
                }
                this._npcDic.Remove(nPCVo.id);
                // After the removal the count is one lower, so the recursive call passes the cap
                // check and takes the add branch for the same id.
                this.OnAddNPC(nPCVo);
            }
        }

        /// <summary>
        /// 显示箭头
        /// </summary>
        protected void ShowArrow()
        {
            // Runs on every fixed update while subscribed. With monsters present, minDistance is
            // reset to 1000; any monster within 10 units hides the arrow and stops the search, and
            // otherwise the arrow sits on the player and points at the nearest monster beyond 10
            // units. For example, monsters at 15 and 25 units give a target at 15, while one at 8
            // units hides the arrow.
            if (this.mArrow == null)
            {
                return;
            }
            bool isShow = false;
            Vector3 targetPos = Vector3.zero;
            if (this._monsterDic.Count > 0)
            {
                this.minDistance = 1000f;
                foreach (BrateLix.Scene.Characters.Character character in this._monsterDic.Values)
                {
                    float tempDistance = Vector3.Distance(character.tr.position, this.playerTr.position);
                    if (tempDistance > 10)
                    {
                        if (tempDistance < this.minDistance)
                        {
                            this.minDistance = tempDistance;
                            targetPos = character.tr.position;
                        }
                    }
                    else
                    {
                        this.minDistance = tempDistance;
                        isShow = false;
                        break;
                    }
                }

                // If every monster is 1000 units or more away, minDistance stays at 1000 and
                // targetPos keeps its zero x and z, so the arrow points toward the origin at
                // height 1.
                if (this.minDistance > 10)
                {
                    isShow = true;
                    mArrow.transform.position = this._player.transform.position;
                    targetPos.y = 1;
                    mArrow.transform.LookAt(targetPos);
                }
            }
            else
            {
                // With no monsters left, the arrow points at the exit lock only when wave data
                // exists, every wave of the area has been loaded and a later area exists. If
                // lockObj is null, the arrow is shown with its previous rotation.
                if (this._curAreaMonsterVO != null && this._curMonsterTimes > this._curArea.totalTimes && this._monsterDic.Count == 0 && this._curAreaCount < this._curMapVO.areas.Count)
                {
                    isShow = true;
                    mArrow.transform.position = this._player.transform.position;
                    if (this.lockObj != null)
                    {
                        targetPos = this.lockObj.transform.position;
                        targetPos.y = 0;
                        mArrow.transform.LookAt(targetPos);
                    }
                }
            }
            mArrow.SetActive(isShow);
        }

        /** 显示出口门 **/
        private void ShowExitGate()
        {
            // The door slides to world y -5 over 0.3 seconds, and the lock gets an ExitGateEffect
            // whose hit callback is OnCheckExit, which leads into the next area.
            if (this.doorObj != null)
            {
                iTween.MoveTo(this.doorObj, iTween.Hash("y", -5, "time", 0.3f));
                this.lockObj.AddComponent<BralaVio.FightCorpse.Scene.Effect.ExitGateEffect>().OnHitExitGateDelegateEvent = this.OnCheckExit;
            }
        }

        /** 查看当前武器是否为试用 **/
        public override void CheckTryEquip()
        {
            // A purchase offer is shown only while a trial weapon is active.
            if (this.curTryWeapon != null)
            {
                this.ShowBuyTryWeapon();
            }
        }

        /** 关闭购买窗口 **/
        private void BuyTryWeaponClose()
        {
            // ReStoreWeapon reads curTryWeapon, so it must run before the trial weapon is cleared.
            this.ReStoreWeapon();
            this.curTryWeapon = null;
        }

        /** 购买武器成功 **/
        private void OnBuyTryWeapon()
        {
            // The player is rebuilt at its current position from roleBaseInfo, and that rebuild
            // replaces the trial weapon's model and properties. After that the trial weapon is
            // cleared.
            this.AddMainPlayer(this._player.transform.position);
            this.curTryWeapon = null;
        }

        /** 显示购买试用武器 **/
        private void ShowBuyTryWeapon()
        {
            // The dialog shows the trial weapon's drop item. Closing it returns the main weapon,
            // and confirming it rebuilds the player.
            BralaVio.FightCorpse.HUD.Windows.BuyTryWeaponWindow dialog = this.ShowWindow("BuyTryWeapon").GetComponent<BralaVio.FightCorpse.HUD.Windows.BuyTryWeaponWindow>();
            dialog.DropItem = this.curTryWeapon.DropItem;
            dialog.OnCloseEvent = this.BuyTryWeaponClose;
            dialog.OnOKEvent = this.OnBuyTryWeapon;
        }

        /** 开锁成功 **/
        private void OnCheckExit()
        {
            // The door returns to world y 0 and the lock is hidden before the scene moves to the
            // next area.
            if (this.doorObj != null)
            {
                iTween.MoveTo(this.doorObj, iTween.Hash("y", 0, "time", 0.3f));
            }
            this.lockObj.SetActive(false);
            this.OnGotoNextArea();
        }

        /// <summary>
        /// 切换到下一个场景
        /// </summary>
        protected void OnGotoNextArea()
        {
            // The steps run in a fixed order. The area number is incremented before _curArea is
            // replaced, because MoveFriend, the camera offset, and the door and lock lookups all
            // read the new area. The wave counter is reset to 1 before the first wave is loaded.
            this.CanNextArea = false;
            this.ClearRobot();
            if (this.isCleanGold)
            {
                Common.DropManager.Instance.Clean();
            }
            this._curAreaCount++;
            this._curArea = this._curMapVO.GetAreaVO(this._curAreaCount);
            this.MoveFriend();

            BrateLix.Scene.CameraControll.CameraFollow cameraFollow = this.cameraGo.GetComponent<BrateLix.Scene.CameraControll.CameraFollow>();
            Vector3 offset = BralaVio.FightCorpse.Utils.VectorUtils.String2Vet3(this._curArea.cameraoffset);
            cameraFollow.SetPosition(offset);

            this.doorObj = GameObject.Find("door/" + this._curArea.doorname);
            this.lockObj = GameObject.Find("door/" + this._curArea.lockname);

            this._curMonsterTimes = 1;
            // Map type 1 shows the area tip and type 3 shows the challenge tip, with the area id
            // filling %wave%; other map types show no message.
            if (this._curMapVO.type == 1)
            {
                this.ShowSceneMessage(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("areaTip").Replace("%name%", this._curMapVO.name).Replace("%area%", this._curArea.id.ToString()));
            }
            else if (this._curMapVO.type == 3)
            {
                this.ShowSceneMessage(BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("challengeTip").Replace("%name%", this._curMapVO.name).Replace("%wave%", this._curArea.id.ToString()));
            }
            
            this.GetNextWaveMonster();

            // The kill timer restarts at the moment of entering the new area.
            BralaVio.FightCorpse.Scene.Flight.FightCalculate.killTime = Time.time;
        }

        /// <summary>
        /// 检查下一个步骤
        /// </summary>
        public virtual void CheckNextStep()
        {
            // Runs when a monster begins dying and does nothing until the current entry has
            // spawned all of its num monsters. Once every wave is loaded and no monster is alive,
            // it opens the exit gate when a later area exists; otherwise it pulls the drops to the
            // player and submits the result. While waves remain, a live count at or below
            // leastMonster loads the next wave early; for example, with leastMonster 2, a death
            // that brings the count from 3 to 2 triggers it.
            if (this._curWaveMonsterCount >= this._curAreaMonsterVO.num)
            {
                //刷完怪，进入下一区域
                if (this._curMonsterTimes > this._curArea.totalTimes && this._monsterDic.Count == 0)
                {

                    if (this._curAreaCount < this._curMapVO.areas.Count)
                    {
                        this.CanNextArea = true;
                        this.ShowExitGate();
                    }
                    else
                    {
                        //收掉落
                        Dictionary<int, GameObject> dropTempDic = Common.DropManager.Instance.dropObjs;
                        GameObject dropObj = null;
                        foreach (int key in dropTempDic.Keys)
                        {
                            dropObj = dropTempDic[key];
                            if (dropObj != null)
                            {
                                if (this._player != null)
                                {
                                    // Each non-null drop object is tweened to the player's
                                    // position over 0.5 seconds, just before the 0.6-second
                                    // delayed submission.
                                    iTween.MoveTo(dropObj, this._player.transform.position, 0.5f);
                                }
                            }
                        }

                        // A one-shot delayed call: SubmitFuben unsubscribes itself as its first
                        // step.
                        MainManager.Instance.OnDelayCallDelegateEvent += this.SubmitFuben;
                        MainManager.Instance.DelayCall(0.6f);
                    }
                }
                //当前区域存在未刷出的怪
                else if (this._monsterDic.Count <= this._curAreaMonsterVO.leastMonster)
                {
                    this.GetNextWaveMonster();
                }
            }
        }

        protected virtual void SubmitFuben()
        {
            MainManager.Instance.OnDelayCallDelegateEvent -= this.SubmitFuben;

            //提交通关
            float hpPer = (float)this._player.DataVo.hp / this._player.DataVo.maxHp;
            BralaVio.FightCorpse.Scene.Flight.FightCalculate.FightOver(hpPer, this._curMapVO.star2, this._curMapVO.star3);

            //计算评价
            BralaVio.FightCorpse.HUD.Windows.FuBenEndTimerWin.Instance.Submit();
        }

        /// <summary>
        /// 获取下一波怪物
        /// </summary>
        protected void GetNextWaveMonster()
        {
            // Does nothing when the current area is null. It loads wave _curMonsterTimes only
            // while that number is within totalTimes; the list index and spawn count are reset,
            // the first entry becomes current and the spawn timer restarts. With a totalTimes of
            // 3, calls load waves 1, 2 and 3, and a fourth call leaves _curMonsterTimes at 4.
            if (this._curArea == null)
            {
                return;
            }
            if (this._curMonsterTimes <= this._curArea.totalTimes)
            {
                this._curWaveMonsterVOList = this._curArea.GetAreaMonsterByTime(this._curMonsterTimes);
                this._curWaveMonsterIndex = 0;
                this._curWaveMonsterCount = 0;
                this._curAreaMonsterVO = this._curWaveMonsterVOList[this._curWaveMonsterIndex];
                this.lastMakeMonsterTime = Time.time;
                this._curMonsterTimes++;
            }
        }

        /// <summary>
        /// 生成怪物
        /// </summary>
        private void MakeMonster()
        {
            // Runs on every fixed update. Once the current entry has spawned num monsters, it
            // moves to the next entry in the wave list if there is one; otherwise it idles until
            // GetNextWaveMonster supplies a new list.
            if (this._curAreaMonsterVO == null)
            {
                return;
            }

            if (this._curWaveMonsterCount >= this._curAreaMonsterVO.num)
            {
                //生成下波怪物
                if (this._curWaveMonsterIndex < this._curWaveMonsterVOList.Count - 1)
                {
                    this._curWaveMonsterIndex++;
                    this._curAreaMonsterVO = this._curWaveMonsterVOList[this._curWaveMonsterIndex];
                    this._curWaveMonsterCount = 0;
                }
            }
            else if (Time.time > this.lastMakeMonsterTime + this._curAreaMonsterVO.inval)
            {
                BrateLix.Net.Command.SCMD12007 monsterInfo = new BrateLix.Net.Command.SCMD12007();
                monsterInfo.c_typeId = this._curAreaMonsterVO.id;
                Vector3 randomPos = Vector3.zero;
                // A zero vets value means the entry has no fixed spawn centre, so monsters appear
                // around the player's current position instead.
                if (this._curAreaMonsterVO.vets != Vector3.zero)
                {
                    randomPos = this.GetRandomPos(this._curAreaMonsterVO.vets, this._curAreaMonsterVO.minDis, this._curAreaMonsterVO.maxDis);
                }
                else
                {
                    randomPos = this.GetRandomPos(this._player.tr.position, this._curAreaMonsterVO.minDis, this._curAreaMonsterVO.maxDis);
                }
                // The ushort casts drop the fractional part of the coordinates (12.8 becomes 12).
                // The level sent is the entry's level plus the difficulty's addLevel.
                monsterInfo.a_x = (ushort)randomPos.x;
                monsterInfo.b_y = (ushort)randomPos.z;
                monsterInfo.h_lev = (ushort)(this._curAreaMonsterVO.level + this.addLevel);
                BrateLix.Scene.SceneManager.Instance.OnAddMonster(monsterInfo);
                this._curWaveMonsterCount++;
                this.lastMakeMonsterTime = Time.time + this._curAreaMonsterVO.delay;
            }
        }

        /// <summary>
        /// 获取一个随机坐标
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="maxRadius"></param>
        /// <returns></returns>
        private Vector3 GetRandomPos(Vector3 pos, float minRadius, float maxRadius)
        {
            // The integer overload of Random.Range gives a whole-degree heading from 0 to 359, and
            // the distance is a float between minRadius and maxRadius. A capsule 2 units tall with
            // radius 0.5 is swept from pos along that heading.
            Vector3 position = pos;
            //出生角度随机
            Vector3 dir = Quaternion.Euler(0f, Random.Range(0, 360), 0f) * Vector3.forward;
            //出生距离随机
            float dis = Random.Range(minRadius, maxRadius);
            //检查此位置有无东西挡住
            position = pos;
            RaycastHit hitInfo;
            // Each layer index becomes one bit through 1 << index, and the bits are OR-ed into a
            // single mask; << binds tighter than |, so each shift happens before the OR.
            int layer = (1 << LayerMask.NameToLayer("Monster") | 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("mapsystem"));
            // On a hit, the result is one unit short of the hit point, since dir has unit length;
            // otherwise it is the full random distance. For example, a roll of 5 with a wall hit
            // at 4 gives a point 3 units out.
            if (Physics.CapsuleCast(pos, pos + Vector3.up * 2, 0.5f, dir, out hitInfo, dis, layer))
            {
                position = hitInfo.point - dir;
            }
            else
            {
                position = pos + dir * dis;
            }
            return position;
        }

        /// <summary>
        /// 怪物开始死亡
        /// </summary>
        /// <param name="id"></param>
        public override void OnMonsterBeginDeath(int id)
        {
            // The dying monster leaves _monsterDic at once, so it no longer counts as alive for
            // CheckNextStep and ShowArrow, but its character is kept in _removeMonsterDic until
            // OnRemoveMonster destroys it. Dictionary.Add throws ArgumentException if the id is
            // already pending there.
            if (this._monsterDic.ContainsKey(id))
            {
                if (this._monsterDic[id] != null)
                {
                    this._removeMonsterDic.Add(id, this._monsterDic[id]);
                }
                this._monsterDic.Remove(id);
            }
            // Every monster that begins dying adds a kill buff to the player's data, and then the
            // area progression check runs.
            if (this._player != null && this._player.DataVo != null)
            {
                this._player.DataVo.AddKillMstBuff();
            }
            this.CheckNextStep();
        }

        /// <summary>
        /// 移除怪物
        /// </summary>
        public override void OnRemoveMonster(int id)
        {
            // A monster that went through OnMonsterBeginDeath is destroyed and removed here; any
            // other id is left to the base handler.
            if (this._removeMonsterDic.ContainsKey(id))
            {
                if (this._removeMonsterDic[id] != null)
                {
                    this._removeMonsterDic[id].Destroy();
                }
                this._removeMonsterDic.Remove(id);
            }
            else
            {
                base.OnRemoveMonster(id);
            }
        }

        public override void OnMonsterDeath(int id)
        {
            // The skill kill counter goes up before the base death handling runs.
            this._skill_monster_num++;

            base.OnMonsterDeath(id);
        }

        /// <summary>
        /// 人物升级
        /// </summary>
        /// <param name="oldLevel"></param>
        /// <param name="newLevel"></param>
        public override void OnPlayerLevelUp(int oldLevel, int newLevel)
        {
            // The level-up window gets the old and new levels and an empty third argument.
            BralaVio.FightCorpse.HUD.Windows.PlayerLevelUpWin winLvupWin = this.ShowWindow("PlayerLevelUpWin").GetComponent<BralaVio.FightCorpse.HUD.Windows.PlayerLevelUpWin>();
            winLvupWin.ShowData(oldLevel, newLevel, string.Empty);
        }

        /// <summary>
        /// 清除所有机器人
        /// </summary>
        private void ClearRobot()
        {
            // Every non-null robot character is destroyed, and the dictionary is then cleared so
            // no destroyed entries remain.
            foreach (BrateLix.Scene.Characters.Character character in this._robotDic.Values)
            {
                if (character != null)
                {
                    character.Destroy();
                }
            }
            this._robotDic.Clear();
        }

        public override void CheckBuyCash()
        {
            // Opens the shop's gift window with id 4 and the key "ZuanShiLiBao".
            BrateLix.Scene.Shop.ShopManager.Instance.ShowLiBaoWin(4, "ZuanShiLiBao");
        }

        public override void Dispose()
        {
            // Removing a handler that is not subscribed has no effect on a delegate, so
            // MakeMonster can be removed even when StartShowMonster never added it. The teardown
            // only drops references to the camera, arrow, windows, door and lock; it does not
            // destroy those objects.
            Common.EffectManager.Instance.Clean();

            MainManager.Instance.OnFixedUpdateDelegateEvent -= this.MakeMonster;
            MainManager.Instance.OnFixedUpdateDelegateEvent -= this.ShowArrow;

            BralaVio.FightCorpse.HUD.DelegateClass.DelegateFuben.Instance.RemoveAppear(this.BossAppear);

            this.mControlPanelWindow = null;
            this.mJoystick = null;
            this.cameraGo = null;
            // The wave list is cleared before its reference is dropped; base.Dispose runs last,
            // after the scene's own state is released.
            if (this._curWaveMonsterVOList != null)
            {
                this._curWaveMonsterVOList.Clear();
                this._curWaveMonsterVOList = null;
            }
            this._curAreaMonsterVO = null;
            this.mArrow = null;

            this.playerTr = null;
            this.mBossAppera = null;
            this.bossAppera = null;
            this.mBossEffectMask = null;
            this.boss = null;
            this.doorObj = null;
            this.lockObj = null;

            base.Dispose();
        }

    }
}
