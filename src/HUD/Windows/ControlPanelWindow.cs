/*
 * Runs the in-battle HUD. Initialize shows or hides the exit and auto-fight buttons by scene type,
 * starts the elapsed-time clock and subscribes to drop events; OnClose drops that subscription.
 * Each drop recounts gold and items over the whole drop list and flies a popup from the effect
 * anchor to the gold or box icon. SetAutoFlight keeps the player's flag, the button's two faces
 * and isAutoFlight in step. A trial weapon can be shown on btnTryWeapon; buying it re-adds the
 * main player and removes the display weapon.
 */
using System;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.Characters.Player;
using BralaVio.FightCorpse.Scene.Drop;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.Utils;
using System.Collections.Generic;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{

    public class ControlPanelWindow : BaseWindow
    {
        /// <summary>
        /// 战斗，退出
        /// </summary>
        public UIButton btnFuBen;

        /// <summary>
        /// 自动战斗
        /// </summary>
        public UIButton btnAutoAttack;

        /// <summary>
        /// 玩家信息
        /// </summary>
        public PlayerInfoBar playerInfoBar;

        /// <summary>
        /// BOSS血条
        /// </summary>
        public BossInfoBar bossInfoBar1;

        /// <summary>
        /// Fetched lazily from the current scene; PlayerShow and SetAutoFlight refresh it.
        /// </summary>
        private PlayerCharacter player;
        /// <summary>
        /// Set in Initialize; FixedUpdate shows the time since then in labTimer.
        /// </summary>
        private DateTime beginTime;
        public UILabel labTimer;
        public UILabel labGold;
        public UILabel labGoodsNum;
        public GameObject goldIcon;
        public GameObject boxIcon;
        public GameObject iconBg;
        public GameObject goldIconBg;
        /// <summary>
        /// 爆出金币特效锚点
        /// </summary>
        public GameObject effectAnchor;

        /// <summary>
        /// 试用武器按钮
        /// </summary>
        public UIButton btnTryWeapon;
        /// <summary>
        /// Holds the last value passed to SetAutoFlight.
        /// </summary>
        [HideInInspector]
        public bool isAutoFlight;

        /// <summary>
        /// Set by ShowTryTempWeapon, read by OnShowWeaponTryWindow, and cleared after a successful
        /// purchase.
        /// </summary>
        private WeaponDropVO curTryWeapon;
        #region ==========页面初始化==========

        /// <summary>
        /// 页面初始化－
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            playerInfoBar.playerVo = RoleManager.Instance.roleBaseInfo;
            //如果结界战,锁妖塔不显示退出按钮,不显示自动战斗按钮
            if (SceneManager.Instance.CurSceneInfoVo.type != 2 && SceneManager.Instance.CurSceneInfoVo.type != 5)
            {
                btnFuBen.gameObject.AddComponent<UIEventListener>().onClick = OnShowExitWin;
            }
            else
            {
                btnFuBen.gameObject.SetActive(false);
                btnAutoAttack.gameObject.SetActive(false);
            }

            // The handler is attached even when the button was hidden above. The button starts on
            // its manual face.
            btnAutoAttack.gameObject.AddComponent<UIEventListener>().onClick = OnAutoAttack;
            btnAutoAttack.transform.FindChild("menual").gameObject.SetActive(true);
            btnAutoAttack.transform.FindChild("auto").gameObject.SetActive(false);
            //开始计时
            beginTime = System.DateTime.Now;
            labGold.text = "0";
            labGoodsNum.text = "0";
            // Paired with the removal in OnClose; without that removal, AddDropArr would keep
            // running for a closed panel.
            DropManager.Instance.OnDropDelegateEvent += AddDropArr;

            // Scene type 3 hides the item counter and box icons and shows only gold; every other
            // type hides goldIconBg.
            if (SceneManager.Instance.CurSceneInfoVo.type == 3)
            {
                iconBg.SetActive(false);
                boxIcon.SetActive(false);
                labGoodsNum.gameObject.SetActive(false);
                goldIconBg.SetActive(true);
            }
            else
            {
                goldIconBg.SetActive(false);
            }

            // The trial weapon button stays hidden until ShowTryTempWeapon is called.
            btnTryWeapon.gameObject.SetActive(false);
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        #endregion

        #region ==========战斗，退出==========

        /// <summary>
        /// 战斗，退出
        /// </summary>
        /// <param name="go"></param>
        private void OnShowExitWin(GameObject go)
        {
            // The game is paused before the exit dialog opens.
            MainManager.Instance.PauseGame();
            ShowWindow("ExitWindow");
        }

        private void OnAutoAttack(GameObject go)
        {
            //获取当前副本
            bool isPass = false;

            // Types 1 and 4 allow auto-fight only once the current map is cleared, status above 1,
            // at the current difficulty. Types 2 and 3 always allow it, and any other type never
            // does. For example, on MIDDLE with status_2 1 the alert is shown instead.
            if (SceneManager.Instance.CurSceneInfoVo.type == 1 || SceneManager.Instance.CurSceneInfoVo.type == 4)
            {
                CityVO city = MapManager.Instance.GetCityVOById(SceneManager.Instance.CurCityId);
                MapVO map = city.GetMapVo(SceneManager.Instance.CurMapId);

                switch (SceneManager.Instance.CurFubenLevel)
                {
                    case MapLevelType.EASY:
                        if (map.status_1 > 1)
                        {
                            isPass = true;
                        }
                        break;
                    case MapLevelType.MIDDLE:
                        if (map.status_2 > 1)
                        {
                            isPass = true;
                        }
                        break;
                    case MapLevelType.HARD:
                        if (map.status_3 > 1)
                        {
                            isPass = true;
                        }
                        break;
                }
            }

            if (isPass || SceneManager.Instance.CurSceneInfoVo.type == 2 || SceneManager.Instance.CurSceneInfoVo.type == 3)
            {
                if (player == null)
                {
                    player = (PlayerCharacter)SceneManager.Instance.CurrentSence.Player;
                }
                // Toggles from the player's own flag, not from isAutoFlight.
                SetAutoFlight(!player.isAutoFlight);
            }
            else
            {
                AlertMessageTip(LanguageManager.Instance.GetValueByKey("AUTO_FILGHT_OPEN"));
            }
        }

        public void SetAutoFlight(bool isAuto)
        {
            // Fetches the player again when none is cached or the cached one's transform reads as
            // null.
            if (player == null || player.transform == null)
            {
                player = (PlayerCharacter)SceneManager.Instance.CurrentSence.Player;
            }
            player.SetAutoFlight(isAuto);
            if (isAuto)
            {
                btnAutoAttack.transform.FindChild("menual").gameObject.SetActive(false);
                btnAutoAttack.transform.FindChild("auto").gameObject.SetActive(true);
                // tweenTarget follows the visible face, so the press effect plays on the sprite
                // that is shown.
                btnAutoAttack.tweenTarget = btnAutoAttack.transform.FindChild("auto").gameObject;
            }
            else
            {
                btnAutoAttack.transform.FindChild("menual").gameObject.SetActive(true);
                btnAutoAttack.transform.FindChild("auto").gameObject.SetActive(false);
                btnAutoAttack.tweenTarget = btnAutoAttack.transform.FindChild("menual").gameObject;
            }
            isAutoFlight = isAuto;
        }

        #endregion

        /// <summary>
        /// 重新初始化玩家血条
        /// </summary>
        public void ResetPlayerInfoBar()
        {
            playerInfoBar.playerVo = RoleManager.Instance.roleBaseInfo;
        }

        /// <summary>
        /// 玩家显示
        /// </summary>
        public void PlayerShow()
        {
            // Whenever the player appears, auto-fight is reset to manual for the new character.
            player = (PlayerCharacter)SceneManager.Instance.CurrentSence.Player;
            SetAutoFlight(false);
        }

        /// <summary>
        /// 设置BOSS血条
        /// </summary>
        /// <param name="monsterVo"></param>
        public void ShowBossBlood(MonsterVo monsterVo)
        {
            bossInfoBar1.Show(monsterVo);
        }

        /// <summary>
        /// 玩家战死
        /// </summary>
        public void OnPlayerDeath()
        {
            // Invoke calls the method by name, so renaming ShowReLiveWin breaks this call without
            // any compile error. The revive window opens 3 seconds after death.
            Invoke("ShowReLiveWin", 3);
        }
        /// <summary>
        /// 显示复活窗口
        /// </summary>
        public void ShowReLiveWin()
        {
            ShowWindow("ReLifePanel");
        }

        private void FixedUpdate()
        {
            // Refreshes the elapsed time on every physics step.
            labTimer.text = TimerUtils.GetIntervalTime(beginTime, false, true, true);
        }

        /// <summary>
        /// Totals come from the whole DropList, not from vo. Gold drops of 10 and 5 plus one item
        /// of 1 show 15 and 1; drops of other types are not counted.
        /// </summary>
        private void AddDropArr(ItemVO vo)
        {
            List<ItemVO> dropArr = DropManager.Instance.DropList;
            int gold = 0;
            int num = 0;

            if (dropArr != null)
            {
                int curNum = 0;
                foreach (ItemVO itemVo in dropArr)
                {
                    curNum = itemVo.num;
                    switch (itemVo.type)
                    {
                        case (int)DropItemTypeEnum.GOLD://金币
                            gold += curNum;
                            break;
                        case (int)DropItemTypeEnum.ITEM: //物品
                            num += curNum;
                            break;
                    }
                }
            }

            labGold.text = gold.ToString();
            labGoodsNum.text = num.ToString();

            // Only gold and item drops get a popup. It starts at effectAnchor and gets the
            // matching icon's world position and that icon parent's ValueItem.
            if (vo.type == (int)DropItemTypeEnum.GOLD || vo.type == (int)DropItemTypeEnum.ITEM)
            {
                PopGoodsItem popGoods = InstantiateHUDObject("PopGoodsItem").GetComponent<PopGoodsItem>();
                popGoods.transform.parent = effectAnchor.transform;
                NGUITools.SetLayer(popGoods.gameObject, effectAnchor.layer);
                NGUITools.SetChildLayer(popGoods.transform, effectAnchor.layer);
                popGoods.transform.localPosition = Vector3.zero;
                popGoods.transform.localScale = Vector3.one;
                Vector3 curPos = Vector3.zero;
                ValueItem curValue = null;
                switch (vo.type)
                {
                    case (int)DropItemTypeEnum.GOLD:
                        curPos = goldIcon.transform.position;
                        curValue = goldIcon.transform.parent.GetComponent<ValueItem>();
                        break;
                    case (int)DropItemTypeEnum.ITEM:
                        curPos = boxIcon.transform.position;
                        curValue = boxIcon.transform.parent.GetComponent<ValueItem>();
                        break;
                }

                popGoods.SetData(curPos, vo.type, curValue, vo.num);
            }
        }

        public void ShowTryTempWeapon(WeaponDropVO weaponDropVO)
        {

            // Replaces any earlier trial weapon reference; the old object is removed below only if
            // it is still a child of the button named weaponGo.
            curTryWeapon = weaponDropVO;
            GameObject weaponObj = curTryWeapon.weaponTr.gameObject;
            weaponObj.SetActive(true);
            MeshRenderer[] mrArr = weaponObj.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer mr in mrArr)
            {
                // Each mesh gets a looping white-to-red flash, 0.2 seconds each way.
                TweenColor tc = mr.gameObject.AddComponent<TweenColor>();
                tc.from = Color.white;
                tc.to = Color.red;
                tc.duration = 0.2f;
                tc.style = UITweener.Style.PingPong;
                tc.ResetToBeginning();
            }

            // Moves the weapon and its children onto this panel's layer, so the camera that draws
            // the HUD renders it.
            NGUITools.SetLayer(weaponObj, this.gameObject.layer);
            NGUITools.SetChildLayer(weaponObj.transform, this.gameObject.layer);
            btnTryWeapon.gameObject.SetActive(true);

            Transform weaponGo = btnTryWeapon.transform.FindChild("weaponGo");
            if (weaponGo != null)
            {
                // Destroy takes effect at the end of the frame, and the old child is looked up
                // before the new object takes the same name.
                GameObject.Destroy(weaponGo.gameObject);
            }
            weaponObj.name = "weaponGo";

            weaponObj.transform.parent = btnTryWeapon.transform;
            weaponObj.transform.localRotation = Quaternion.Euler(0, 180, 0);
            weaponObj.transform.localScale = Vector3.one;
            // The world position is set here; the tween then moves the local position to (0, 0,
            // 50) over one second.
            weaponObj.transform.position = Vector3.zero;

            TweenPosition.Begin(weaponObj, 1f, new Vector3(0, 0, 50));
            // Over one second the weapon grows to 150 on each axis.
            TweenScale.Begin(weaponObj, 1f, Vector3.one * 150);
            // Reuses an existing listener, so repeated calls don't add more listeners to the
            // button.
            UIEventListener listener = btnTryWeapon.GetComponent<UIEventListener>();
            if (listener == null)
            {
                listener = btnTryWeapon.gameObject.AddComponent<UIEventListener>();
            }
            listener.onClick = OnShowWeaponTryWindow;
        }

        private void OnShowWeaponTryWindow(GameObject go)
        {
            BuyTryWeaponWindow win = ShowWindow("BuyTryWeapon").GetComponent<BuyTryWeaponWindow>();
            win.DropItem = curTryWeapon.DropItem;
            // A successful purchase runs OnBuyTryWeaponSuccess through OnOKEvent.
            win.OnOKEvent = OnBuyTryWeaponSuccess;
        }

        /// <summary>
        /// 购买试验场武器成功
        /// </summary>
        private void OnBuyTryWeaponSuccess()
        {
            // Adds the main player again at the current player's position, then destroys the
            // display weapon and hides the button. curTryWeapon is cleared last because the
            // Destroy line still reads it.
            SceneManager.Instance.CurrentSence.AddMainPlayer(SceneManager.Instance.CurrentSence.Player.transform.position);
            UnityEngine.Object.Destroy(curTryWeapon.weaponTr.gameObject);
            btnTryWeapon.gameObject.SetActive(false);
            curTryWeapon = null;
        }

        /// <summary>
        /// Boss出场是否显示武器
        /// </summary>
        public void BossAppear(bool b)
        {
            if (curTryWeapon != null)
            {
            }
        }

        public override void OnClose(GameObject button)
        {
            // Removes the drop subscription added in Initialize.
            DropManager.Instance.OnDropDelegateEvent -= AddDropArr;
            base.OnClose(button);
        }
    }
}
