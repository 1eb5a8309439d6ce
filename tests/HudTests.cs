/*
 * Tests of the in-stage HUD and the end-of-stage windows, each starting from the home screen.
 * EnterStage enters stage mapId through SceneManager and returns its ControlPanelWindow after 0.1
 * s of frames, Tip reads the last SmallTip under the HUD root, and Die hits the player for 9999
 * and waits for the revive panel. The tests cover drops and counters, auto-fight rules, the pause
 * window, revive, restart, the card draw and star recording at stage end.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using BrateLix.HUD;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.CameraControll;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Scene.Characters.Player;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.VO.drop;

public class HudTests : GameTest
{
    static ControlPanelWindow EnterStage(int mapId)
    {
        SceneManager.Instance.EnterFuBen(1, mapId, 1);
        Game.Run(0.1f);
        return Game.Find("UI Root/ControlPanelWindow").GetComponent<ControlPanelWindow>();
    }

    static string Tip()
    {
        string text = null;
        // Keeps the text of the last SmallTip found, or null if none is shown.
        foreach (SmallTip tip in HUDManager.mRoot.GetComponentsInChildren<SmallTip>())
        {
            text = tip.labMessage.text;
        }
        return text;
    }

    static PlayerCharacter Player()
    {
        return (PlayerCharacter)SceneManager.Instance.CurrentSence.Player;
    }

    /// <summary>Kills the player; the revive panel comes 3 s later.</summary>
    static void Die()
    {
        HitedVo kill = new HitedVo();
        kill.damage = 9999;
        // A null attacker with 9999 damage kills the player; the extra 0.1 s past the 3 s delay
        // lets the panel's frame run.
        Player().OnBeHiter(null, kill);
        Game.Run(3.1f);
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
        // Gold is the num of type 1 drops and goods that of type 6, which the panel's two counters
        // must show.
        foreach (ItemVO vo in DropManager.Instance.DropList)
        {
            gold += vo.type == 1 ? vo.num : 0;
            goods += vo.type == 6 ? vo.num : 0;
        }
        Assert.Equal(2, DropManager.Instance.DropList.Count);
        Assert.Equal(gold.ToString(), panel.labGold.text);
        Assert.Equal(goods.ToString(), panel.labGoodsNum.text);
        Assert.NotNull(panel.effectAnchor.transform.Find("PopGoodsItem(Clone)"));
        // Only about 0.2 s of stage time has passed, so the timer still reads a single-digit
        // second.
        Assert.Matches("^00:0[0-9]$", panel.labTimer.text);
    }

    [Fact]
    public void AutoFightNeedsThisDifficultyClearedExceptInChallenges()
    {
        ControlPanelWindow panel = EnterStage(102);
        MapVO map = MapManager.Instance.GetCityVOById(1).GetMapVo(102);
        PlayerCharacter player = Player();
        int status = map.status_1;
        // status_1 is restored in finally because the MapVO belongs to MapManager and outlives
        // this test.
        try
        {
            // Status 1 is not cleared at this difficulty, so the click only shows a tip.
            map.status_1 = 1;
            Game.Click("ControlPanelWindow/btnAutoAttack");
            Game.Run(0.02f);
            Assert.Equal("Clear this stage at this difficulty to unlock auto-fight", Tip());
            Assert.False(player.isAutoFlight);

            // Status 2 counts as cleared, so the click turns auto-fight on for panel and player
            // alike.
            map.status_1 = 2;
            Game.Click("ControlPanelWindow/btnAutoAttack");
            Assert.True(panel.isAutoFlight && player.isAutoFlight);
            Assert.True(Game.Find("ControlPanelWindow/btnAutoAttack/auto").activeSelf);

            // Uncleared again but in a challenge (scene type 3): the click is accepted and toggles
            // auto-fight off.
            map.status_1 = 1;
            SceneManager.Instance.CurSceneInfoVo.type = 3;
            Game.Click("ControlPanelWindow/btnAutoAttack");
            Assert.False(panel.isAutoFlight || player.isAutoFlight);
        }
        finally
        {
            map.status_1 = status;
        }
    }

    [Fact]
    public void LeavingThroughThePauseWindowGoesHomeAndTheNextStageStartsClean()
    {
        EnterStage(101);
        int attack = RoleManager.Instance.roleBaseInfo.attack;
        // The weapon drop changes attack, which the next stage must undo.
        SceneManager.Instance.CurrentSence.TryWeaponDrop(0);
        Assert.NotEqual(attack, RoleManager.Instance.roleBaseInfo.attack);
        Game.Click("ControlPanelWindow/btnFuBen");
        // The pause window stops time; OK sets timeScale back to 1 and returns home.
        Assert.Equal(0, Time.timeScale);
        Game.Click("ExitWindow/btnOk");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Game.Find("ControlPanelWindow"));
        Assert.IsType<HomeScene>(SceneManager.Instance.CurrentSence);
        Assert.NotNull(Game.Find("HomeInfoWindow"));

        EnterStage(102);
        // The second stage must start clean: full magazine, camera on the new player, one drop
        // handler rather than one per stage entered, attack restored and the player sharing
        // roleBaseInfo.
        Assert.Equal("30/30", Game.Find("Joystick/labBullet").GetComponent<UILabel>().text);
        Assert.Same(Player().transform, Camera.main.GetComponent<CameraFollow>().target);
        Assert.Single(DropManager.Instance.OnDropDelegateEvent.GetInvocationList());
        Assert.Equal(attack, RoleManager.Instance.roleBaseInfo.attack);
        Assert.Same(RoleManager.Instance.roleBaseInfo, Player().DataVo);
    }

    [Fact]
    public void CancelInThePauseWindowResumesTheStage()
    {
        EnterStage(102);
        Game.Click("ControlPanelWindow/btnFuBen");
        // With timeScale 0 each frame adds 0.02 × 0 to the time, so the 50 frames of Run(1) leave
        // Time.time unchanged.
        float time = Time.time;
        Game.Run(1);
        Assert.Equal(time, Time.time);
        Game.Click("ExitWindow/btnClose");
        Game.Run(1);
        Assert.True(Time.time > time);
        Assert.Null(Game.Find("ExitWindow"));
        Assert.NotNull(Game.Find("ControlPanelWindow"));
    }

    [Fact]
    public void ReviveRebuildsThePlayerWhereHeFellAndCastsTheReviveSkill()
    {
        EnterStage(102);
        PlayerCharacter dead = Player();
        // Revive must rebuild the player at this position.
        Vector3 pos = dead.tr.position;
        Die();
        Assert.Equal("You died", Game.Find("ReLifePanel/labMessage").GetComponent<UILabel>().text);
        Game.Click("ReLifePanel/btnRelive");
        PlayerCharacter player = Player();
        Assert.True(player != dead && player.IsReLive);
        Assert.Equal(pos, player.tr.position);
        Assert.Equal(player.DataVo.maxHp, player.DataVo.hp);
        Assert.False(SceneManager.Instance.isDeath);
        // The revive skill's buff_rush effect is absent 0.4 s after reviving and present by 0.6 s.
        Game.Run(0.4f);
        Assert.Null(player.tr.Find("buff_rush(Clone)"));
        Game.Run(0.2f);
        Assert.NotNull(player.tr.Find("buff_rush(Clone)"));
        Assert.Null(Game.Find("ReLifePanel"));
    }

    [Fact]
    public void RestartPutsTheStageBackAtWaveOneWithAFullPlayer()
    {
        EnterStage(102);
        NGameSence scene = (NGameSence)SceneManager.Instance.CurrentSence;
        // A later wave number, so the restart's reset can be seen.
        scene.CurMonsterTimes = 3;
        Die();
        Game.Click("ReLifePanel/btnRestart");
        Game.Run(0.02f);
        // wave 1 is fetched again: the count holds the next wave's number
        Assert.Equal(2, scene.CurMonsterTimes);
        Assert.False(Player().IsDeath);
        Assert.Equal(Player().DataVo.maxHp, Player().DataVo.hp);
        Assert.Null(Game.Find("ReLifePanel"));
    }

    [Fact]
    public void CardPickMarksTheClickedCardWithThePrizeAndOpensTheOthers()
    {
        string got = null, first = null;
        ReceiveServerDataDelegateEvent reply = delegate(int cmd, BaseCommand data)
        {
            foreach (ItemVO item in data.gotGoodsDic.Values)
            {
                got = item.name + "x" + item.num;
            }
        };
        NetManager.Instance.OnReceiveServerData += reply;
        // the draw is card 0 mostly; repeat until another card is drawn
        for (int t = 0; t < 60 && got == first; t++)
        {
            HUDManager.Instance.ShowWindow("DRemakeWindow");
            // 3 s of frames lets the draw finish and the close button show.
            Game.Run(3);
            Assert.True(Game.Find("DRemakeWindow/btnClose").activeSelf);
            first = Game.Find("DRemakeWindow/cards/card0/Label").GetComponent<UILabel>().text;
            Game.Click("DRemakeWindow/cards/card0");
            Game.Run(0.04f);
            Assert.Equal("Reward claimed", Tip());
            Assert.Equal(got, Game.Find("DRemakeWindow/cards/card0/Label").GetComponent<UILabel>().text);
            // Only the clicked card gets labGet, and every card's bg is gone, so all six are face
            // up.
            for (int i = 0; i < 6; i++)
            {
                Assert.Equal(i == 0, Game.Find("DRemakeWindow/cards/card" + i + "/labGet") != null);
                Assert.Null(Game.Find("DRemakeWindow/cards/card" + i + "/bg"));
            }
            Game.Click("DRemakeWindow/btnPay");
            Game.Run(0.04f);
            Assert.NotNull(Game.Find("DRemakeWindow"));
            Game.Find("DRemakeWindow").GetComponent<DRemakeWindow>().Close();
            Game.Run(0.02f);
        }
        NetManager.Instance.OnReceiveServerData -= reply;
        Assert.NotEqual(first, got);
    }

    [Fact]
    public void StageEndRecordsStarsThenCardsCloseToTheFightOverPanel()
    {
        EnterStage(102);
        MapVO map = MapManager.Instance.GetCityVOById(1).GetMapVo(102);
        // Uncleared with one star before the stage ends; the gold drop of 7 must reach the
        // fight-over panel.
        map.status_1 = 1;
        map.star_1 = 1;
        ItemVO gold = new ItemVO();
        gold.type = 1;
        gold.num = 7;
        DropManager.Instance.DropList.Add(gold);
        FightCalculate.FightOver(0.6f, map.star2, map.star3);
        // Submit records the result: status 2, two stars, shown as star2 without star3.
        FuBenEndTimerWin.Instance.Submit();
        Assert.Equal(2, map.status_1);
        Assert.Equal(2, map.star_1);
        Assert.False(Game.Find("FuBenEndTimerWin/stars/star2") == null || Game.Find("FuBenEndTimerWin/stars/star3") != null);
        // The AI stays stopped from submit until the card window closes.
        Assert.True(BaseAIController.isStop);
        // 4.7 s of frames lets the card window open.
        Game.Run(4.7f);
        Game.Click("DRemakeWindow/btnClose");
        Game.Run(0.02f);
        Assert.Null(Game.Find("DRemakeWindow"));
        Assert.Equal("7", Game.Find("FuBenEndTimerWin/fightOverPanel/labGold").GetComponent<UILabel>().text);
        Assert.False(BaseAIController.isStop);
    }
}
