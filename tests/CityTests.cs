/*
 * Tests of CityItem on the CityMap window: ShowData with a state number sets the name label, star
 * sprites, lock background and click handling. City and Map build a CityVO from maps with only
 * status_2 and star_2 set.
 */
using System;
using UnityEngine;
using Xunit;
using BrateLix.HUD;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.HUD.Windows;

public class CityTests : GameTest
{
    private GameObject view;
    private CityItem city;

    public CityTests()
    {
        view = HUDManager.Instance.ShowWindow("CityMap");
        city = view.transform.Find("city1").GetComponent<CityItem>();
    }

    [Fact]
    public void CityShowsStarsOrLockAndClickHandsItsCity()
    {
        CityItem forest = view.transform.Find("city9999").GetComponent<CityItem>();
        CityVO clicked = null;
        city.OnCityClickDelegateEvent = delegate(CityVO vo) { clicked = vo; };
        city.ShowData(2);
        forest.ShowData(1);
        Assert.Equal("Riverside", city.labName.text);
        Assert.Equal("winstar01 winstar01 winstar02", Stars(city));
        Assert.Equal("Opens at level 10", forest.labName.text);
        // The click must hand the very CityVO that MapManager holds to the delegate.
        Game.Click("CityMap/city1");
        Assert.Same(MapManager.Instance.GetCityVOById(1), clicked);

        // State 3 locks the city: background shown, button disabled, stars hidden and no click
        // handler left.
        city.ShowData(3);
        Assert.True(city.bg.activeSelf);
        Assert.False(city.GetComponent<UIButton>().enabled);
        Assert.False(city.starArr[0].gameObject.activeSelf);
        Assert.Null(UIEventListener.Get(city.gameObject).onClick);
    }

    [Fact]
    public void NoStarsWhileAMapIsOpenButNotCleared()
    {
        // One map has status 1 and no stars, so state 2 shows three winstar02 sprites and no
        // background.
        city.cityVO = City(Map(1, 0), Map(0, 0));
        city.ShowData(2);
        Assert.False(city.bg.activeSelf);
        Assert.Equal("winstar02 winstar02 winstar02", Stars(city));
    }

    private static string Stars(CityItem item)
    {
        return string.Join(" ", Array.ConvertAll(item.starArr, delegate(UISprite s) { return s.spriteName; }));
    }

    private static MapVO Map(int status, int star)
    {
        MapVO map = new MapVO();
        map.status_2 = status;
        map.star_2 = star;
        return map;
    }

    private static CityVO City(params MapVO[] maps)
    {
        CityVO vo = new CityVO();
        vo.name = "test";
        vo.maps.AddRange(maps);
        return vo;
    }
}
