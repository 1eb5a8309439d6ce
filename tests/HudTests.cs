using UnityEngine;
using Xunit;
using BrateLix.HUD;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.VO.Player;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Scene.Characters.Player;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.VO.drop;

public class HudTests
{
    static ControlPanelWindow EnterStage(int mapId)
    {
        Game.Boot();
        SceneManager.Instance.EnterFuBen(1, mapId, 1);
        Game.Run(0.1f);
        return Game.Find("UI Root/ControlPanelWindow").GetComponent<ControlPanelWindow>();
    }

    static void LeaveStage()
    {
        SceneManager.Instance.CurrentSence.Dispose();
        SceneManager.Instance.CurrentSence = null;
        Game.Run(0.02f);
    }

    static string Tip()
    {
        string text = null;
        foreach (SmallTip tip in HUDManager.mRoot.GetComponentsInChildren<SmallTip>())
        {
            text = tip.labMessage.text;
        }
        return text;
    }

    [Fact]
    public void DropsFallWherePickedUpAndFillTheCounters()
    {
        ControlPanelWindow panel = EnterStage(102);
        Vector3 pos = SceneManager.Instance.CurrentSence.Player.transform.position;
        DropManager.Instance.MakeDrop(pos);
        DropManager.Instance.MakeDrop(pos);
        Game.Run(0.1f);
        int gold = 0, goods = 0;
        foreach (ItemVO vo in DropManager.Instance.DropList)
        {
            gold += vo.type == 1 ? vo.num : 0;
            goods += vo.type == 6 ? vo.num : 0;
        }
        Assert.Equal(2, DropManager.Instance.DropList.Count);
        Assert.Equal(gold.ToString(), panel.labGold.text);
        Assert.Equal(goods.ToString(), panel.labGoodsNum.text);
        Assert.NotNull(panel.effectAnchor.transform.Find("PopGoodsItem(Clone)"));
        Assert.Matches("^00:0[0-9]$", panel.labTimer.text);
        LeaveStage();
    }

    [Fact]
    public void AutoFightNeedsThisDifficultyClearedExceptInChallenges()
    {
        ControlPanelWindow panel = EnterStage(102);
        MapVO map = MapManager.Instance.GetCityVOById(1).GetMapVo(102);
        PlayerCharacter player = (PlayerCharacter)SceneManager.Instance.CurrentSence.Player;
        map.status_1 = 1;
        Game.Click("ControlPanelWindow/btnAutoAttack");
        Game.Run(0.02f);
        Assert.Equal("Clear this stage at this difficulty to unlock auto-fight", Tip());
        Assert.False(player.isAutoFlight);

        map.status_1 = 2;
        Game.Click("ControlPanelWindow/btnAutoAttack");
        Assert.True(panel.isAutoFlight && player.isAutoFlight);
        Assert.True(Game.Find("ControlPanelWindow/btnAutoAttack/auto").activeSelf);

        map.status_1 = 1;
        SceneManager.Instance.CurSceneInfoVo.type = 3;
        Game.Click("ControlPanelWindow/btnAutoAttack");
        Assert.False(panel.isAutoFlight || player.isAutoFlight);
        map.status_1 = 2;
        LeaveStage();
    }

    [Fact]
    public void BoughtTrialWeaponRespawnsThePlayerAndRemovesTheButton()
    {
        EnterStage(101);
        PlayerBaseVo saved = RoleManager.Instance.roleBaseInfo.Clone();
        SceneManager.Instance.CurrentSence.TryWeaponDrop(0);
        Game.Run(0.1f);
        Game.Click("ControlPanelWindow/btnTryWeapon");
        Game.Run(0.1f);
        Character old = SceneManager.Instance.CurrentSence.Player;
        Game.Find("BuyTryWeapon").GetComponent<DOverZJ>().OnOKEvent();
        Game.Run(0.02f);
        Assert.Null(Game.Find("ControlPanelWindow/btnTryWeapon"));
        Assert.True(old == null && SceneManager.Instance.CurrentSence.Player != null);
        Game.Find("BuyTryWeapon").GetComponent<DOverZJ>().Close();
        Object.Destroy(Game.Find("TryWeaponTimer(Clone)"));
        LeaveStage();
        RoleManager.Instance.roleBaseInfo = saved;
    }

    [Fact]
    public void CardPickClaimsThePrizeAndOpensTheOthers()
    {
        Game.Boot();
        SceneManager.Instance.CurrentSence = new HomeScene();
        HUDManager.Instance.ShowWindow("DRemakeWindow");
        Game.Run(3);
        Assert.True(Game.Find("DRemakeWindow/btnClose").activeSelf);
        Game.Click("DRemakeWindow/cards/card2");
        Game.Run(0.04f);
        Assert.Equal("Reward claimed", Tip());
        Assert.True(Game.Find("DRemakeWindow/cards/card2/labGet").activeSelf);
        for (int i = 0; i < 6; i++)
        {
            Assert.Null(Game.Find("DRemakeWindow/cards/card" + i + "/bg"));
        }
        Game.Click("DRemakeWindow/btnPay");
        Game.Run(0.04f);
        Assert.NotNull(Game.Find("DRemakeWindow"));
        Game.Find("DRemakeWindow").GetComponent<DRemakeWindow>().Close();
        SceneManager.Instance.CurrentSence = null;
        Game.Run(0.02f);
    }

    [Fact]
    public void StageEndRecordsStarsThenCardsCloseToTheFightOverPanel()
    {
        EnterStage(102);
        MapVO map = MapManager.Instance.GetCityVOById(1).GetMapVo(102);
        map.status_1 = 1;
        map.star_1 = 1;
        ItemVO gold = new ItemVO();
        gold.type = 1;
        gold.num = 7;
        DropManager.Instance.DropList.Add(gold);
        FightCalculate.FightOver(0.6f, map.star2, map.star3);
        FuBenEndTimerWin.Instance.Submit();
        Assert.Equal(2, map.status_1);
        Assert.Equal(2, map.star_1);
        Assert.False(Game.Find("FuBenEndTimerWin/stars/star2") == null || Game.Find("FuBenEndTimerWin/stars/star3") != null);
        Assert.True(BaseAIController.isStop);
        Game.Run(4.7f);
        Game.Click("DRemakeWindow/btnClose");
        Game.Run(0.02f);
        Assert.Null(Game.Find("DRemakeWindow"));
        Assert.Equal("7", Game.Find("FuBenEndTimerWin/fightOverPanel/labGold").GetComponent<UILabel>().text);
        Assert.False(BaseAIController.isStop);
        FuBenEndTimerWin.Instance.Close();
        LeaveStage();
    }
}
