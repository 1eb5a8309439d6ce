/*
 * Clear screen for a map. Submit shows the stars from FightCalculate.star, marks the current
 * difficulty of the current map cleared, keeps its best star count, stops all AI and opens
 * DRemakeWindow after 1.5 seconds. ShowFightOverPanel later totals gold and item counts from
 * DropManager.DropList. Instance opens the window through HUDManager on first use and is dropped
 * again on close, so the next use opens a fresh one.
 */
using UnityEngine;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.Drop;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.VO.drop;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 副本结算：评星，记录关卡进度，翻牌奖励后显示战斗结束面板
    /// </summary>
    public class FuBenEndTimerWin : BaseWindow
    {
        private static FuBenEndTimerWin _instance;

        public static FuBenEndTimerWin Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The first read opens the window through HUDManager.ShowWindow and caches its
                    // component for later reads.
                    _instance = HUDManager.Instance.ShowWindow("FuBenEndTimerWin").GetComponent<FuBenEndTimerWin>();
                }
                return _instance;
            }
        }

        public GameObject[] stars;
        public GameObject fightOverPanel;
        public UILabel labGold;
        public UILabel labGoods;

        /// <summary>
        /// 提交通关：显示星级，记下本难度的通关和最好星级，停下AI，打开翻牌
        /// </summary>
        public void Submit()
        {
            ShowStars();
            int star = FightCalculate.star;
            // The chain needs the current city and map ids to exist, since GetMapVo returns null
            // otherwise.
            MapVO map = MapManager.Instance.GetCityVOById(SceneManager.Instance.CurCityId).GetMapVo(SceneManager.Instance.CurMapId);
            // A level other than the three MapLevelType values records nothing.
            switch (SceneManager.Instance.CurFubenLevel)
            {
                case MapLevelType.EASY:
                    // 2 marks the map cleared, per MapVO's status values.
                    map.status_1 = 2;
                    // Only ever raises stars: a stored 2 with star 3 becomes 3, with star 1 it
                    // stays 2.
                    map.star_1 = Mathf.Max(map.star_1, star);
                    break;
                case MapLevelType.MIDDLE:
                    map.status_2 = 2;
                    map.star_2 = Mathf.Max(map.star_2, star);
                    break;
                case MapLevelType.HARD:
                    map.status_3 = 2;
                    map.star_3 = Mathf.Max(map.star_3, star);
                    break;
            }
            SceneManager.Instance.CurrentSence.StopAllAI(true);
            // Invoke finds ShowRemake by name, so renaming that method stops the delayed window.
            Invoke("ShowRemake", 1.5f);
        }

        private void ShowRemake()
        {
            ShowWindow("DRemakeWindow");
        }

        private void ShowStars()
        {
            for (int i = 0; i < stars.Length; i++)
            {
                // The first star-count objects are on: with star 2 and three objects, 0 and 1 are
                // on and 2 is off.
                stars[i].SetActive(i < FightCalculate.star);
            }
        }

        /// <summary>
        /// 战斗结束面板：星级和本次拾取的金币、物品
        /// </summary>
        public void ShowFightOverPanel()
        {
            ShowStars();
            int gold = 0;
            int goods = 0;
            foreach (ItemVO vo in DropManager.Instance.DropList)
            {
                // Sums num by type: gold drops of 50 and 30 plus one item of num 1 show 80 and 1;
                // other types, such as boxes, are not counted.
                if (vo.type == (int)DropItemTypeEnum.GOLD)
                {
                    gold += vo.num;
                }
                else if (vo.type == (int)DropItemTypeEnum.ITEM)
                {
                    goods += vo.num;
                }
            }
            labGold.text = gold.ToString();
            labGoods.text = goods.ToString();
            fightOverPanel.SetActive(true);
        }

        public override void OnClose(GameObject button)
        {
            // Cleared so the next Instance read opens a new window rather than keeping this closed
            // one.
            _instance = null;
            base.OnClose(button);
        }
    }
}
