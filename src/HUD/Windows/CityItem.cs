/*
 * Drives one city button on the map. Awake hides the stars, looks up the city's data by cityId and
 * hooks up the click. ShowData picks a mode, 1, 2 or 3, and rebuilds the look from that mode's
 * per-map status and star fields. A locked city shows bg and loses its button and click; an
 * unlocked one shows up to three lit stars. One special city id also gets its name replaced by an
 * opening-level text while its function is still closed, and clicks forward the CityVO through
 * OnCityClickDelegateEvent.
 */
using System;
using UnityEngine;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.OpenFunction;
using BralaVio.FightCorpse.VO.Funciton;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class CityItem : MonoBehaviour
    {
        /// <summary>
        /// The one city id that SetData treats as special, compared against cityVO.id.
        /// </summary>
        private int s_cityId = 9999;

        /// <summary>
        /// 城市ID
        /// </summary>
        public int cityId;

        /// <summary>
        /// 第几个模式1,2,3
        /// </summary>
        public int curModel;

        public GameObject bg;

        /// <summary>
        /// 城市名称
        /// </summary>
        public UILabel labName;

        /// <summary>
        /// 星级组合
        /// </summary>
        public UISprite[] starArr;

        [HideInInspector]
        public CityVO cityVO;

        [HideInInspector]
        public CityClickDelegateEvent OnCityClickDelegateEvent;

        private void Awake()
        {
            foreach (var sprite in starArr)
            {
                sprite.gameObject.SetActive(false);
            }

            // cityId has to be set before Awake, because cityVO is looked up only here and
            // ShowData reuses it.
            cityVO = MapManager.Instance.GetCityVOById(cityId);
            gameObject.AddComponent<UIEventListener>().onClick = OnClickHandler;
        }

        /// <summary>
        /// isUnlocked turns true once any map in the mode has status above 0 (unlocked), and isPass
        /// once any has status above 1 (cleared). Stars are the minimum over maps from the first
        /// unlocked map on, starting at 3. An unlocked but uncleared map drops stars to 0.
        /// </summary>
        private void SetData(CityVO vo)
        {
            cityVO = vo;
            bool isUnlocked = false;
            bool isPass = false;
            // Example in mode 1 with two maps, status_1 2 and 2, star_1 2 and 3: the first map
            // lowers star to 2 and the second keeps it, so two stars light. If the first map had
            // status_1 1, star would drop to 0 there and could never rise again.
            int star = 3;

            if (cityVO != null)
            {
                foreach (MapVO map in cityVO.maps)
                {
                    // A curModel outside 1 to 3 matches no case, so the city stays locked.
                    switch (curModel)
                    {
                        case 1:
                            if (map.status_1 > 0)
                            {
                                isUnlocked = true;
                            }

                            if (map.status_1 > 1)
                            {
                                isPass = true;
                            }
                            break;
                        case 2:
                            if (map.status_2 > 0)
                            {
                                isUnlocked = true;
                            }

                            if (map.status_2 > 1)
                            {
                                isPass = true;
                            }
                            break;
                        case 3:
                            if (map.status_3 > 0)
                            {
                                isUnlocked = true;
                            }

                            if (map.status_3 > 1)
                            {
                                isPass = true;
                            }
                            break;
                    }

                    // isUnlocked and isPass are never reset inside the loop. Once any map has
                    // passed, each later map only feeds its star value into the minimum, whatever
                    // its own status.
                    if (isUnlocked)
                    {
                        if (isPass)
                        {
                            switch (curModel)
                            {
                                case 1:
                                    if (star > map.star_1)
                                    {
                                        star = map.star_1;
                                    }
                                    break;
                                case 2:
                                    if (star > map.star_2)
                                    {
                                        star = map.star_2;
                                    }
                                    break;
                                case 3:
                                    if (star > map.star_3)
                                    {
                                        star = map.star_3;
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            star = 0;
                        }
                    }
                }
            }

            if (cityVO != null)
            {
                labName.text = cityVO.name;

                // The lock text replaces the city name, but the city stays clickable here. Locking
                // it still depends on isUnlocked further down.
                if (cityVO.id == s_cityId)
                {
                    // Marks the CityVO object itself, not only this view.
                    cityVO.IsSpecCity = true;
                    if (!OpenFunctionManager.Instance.CheckFunctionOpen((int)IDEnum.FOREST))
                    {
                        FuncitonLockVO lockVO = OpenFunctionManager.Instance.GetFuncitonLockVO((int)IDEnum.FOREST);
                        string levelDesc = LanguageManager.Instance.GetValueByKey("OPEN_LEVEL");
                        // Every # in the OPEN_LEVEL text becomes the lock level; with level 20, #
                        // reads 20.
                        levelDesc = levelDesc.Replace("#", lockVO.level.ToString());
                        labName.text = levelDesc;
                    }

                    // The lock check below sets this handler again.
                    gameObject.GetComponent<UIEventListener>().onClick = OnClickHandler;
                }

                // All three stars are reset to the unlit sprite first, so starArr needs at least
                // three entries.
                for (int i = 0; i < 3; i++)
                {
                    starArr[i].spriteName = "winstar02";
                }
                if (!isUnlocked)
                {
                    bg.SetActive(true);
                    GetComponent<UIButton>().enabled = false;
                    foreach (UISprite star1 in starArr)
                    {
                        star1.gameObject.SetActive(false);
                    }
                    gameObject.GetComponent<UIEventListener>().onClick = null;
                }
                else
                {
                    bg.SetActive(false);
                    GetComponent<UIButton>().enabled = true;
                    foreach (UISprite star1 in starArr)
                    {
                        star1.gameObject.SetActive(true);
                    }
                    // star is at most 3 here, because it starts at 3 and only goes down; a value
                    // of 0 leaves every star unlit.
                    for (int i = 0; i < star; i++)
                    {
                        starArr[i].spriteName = "winstar01";
                    }
                    gameObject.GetComponent<UIEventListener>().onClick = OnClickHandler;
                }
            }
            else
            {
                // Without data the city cannot be clicked, and its stars stay hidden as Awake left
                // them.
                bg.SetActive(false);
                GetComponent<UIButton>().enabled = false;
                gameObject.GetComponent<UIEventListener>().onClick = null;
            }
        }

        private void OnClickHandler(GameObject go)
        {
            // The null check lets a click with no subscriber do nothing instead of throwing.
            if (OnCityClickDelegateEvent != null)
            {
                OnCityClickDelegateEvent(cityVO);
            }
        }

        /// <summary>
        /// Rebuilds from the cityVO loaded in Awake, using the new mode.
        /// </summary>
        public void ShowData(int model)
        {
            curModel = model;
            SetData(cityVO);
        }

        public delegate void CityClickDelegateEvent(CityVO vo);
    }
}
