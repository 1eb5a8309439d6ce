/*
 * Plays a trial weapon through map 101. Monsters are killed until one of a given type drops the
 * weapon, the player walks onto it, and the tests check attack, HUD tips, the trial timer and the
 * buy dialog. The constructor copies the server's role before entering, and Dispose restores it
 * and logs in again, so a purchase does not carry into the next test. PickUp relies on Kill, and
 * TimeUp needs the timer that the pickup starts, so they run in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using BrateLix.HUD;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.VO.Player;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene.Characters.Monster;

public class TrialTests : GameTest
{
    private PlayerBaseVo saved;

    public TrialTests()
    {
        // The copy is taken before the stage is entered, so it holds the attack before any trial
        // weapon changes it.
        saved = GameServer.Instance.Copy(GameServer.Instance.role);
        SceneManager.Instance.EnterFuBen(1, 101, 1);
    }

    public override void Dispose()
    {
        // a bought weapon stays on the account: log in again with the account as it was
        GameServer.Instance.role = saved;
        NetManager.Instance.SendCommand(10001, new CCMD10001());
        base.Dispose();
    }

    /// <summary>Kills the monsters as they come, away from the player, until one of the type dies.</summary>
    private static Vector3 Kill(int type)
    {
        // Makes at most 500 passes, each followed by a 0.1 s step; each pass scans ids 0 to 499
        // for a live Monster_<i>.
        for (int t = 0; t < 500; t++, Game.Run(0.1f))
        {
            for (int i = 0; i < 500; i++)
            {
                GameObject go = Game.Find("Monster_" + i);
                if (go != null && !go.GetComponent<MonsterCharacter>().IsDeath)
                {
                    SceneManager.Instance.CurrentSence.Player.transform.position = go.transform.position + new Vector3(5, 0, 0);
                    // An empty HitedVo given to OnBleed does the killing here, and the 0.1 s step
                    // lets the death and any drop play out before the type is checked.
                    go.GetComponent<MonsterCharacter>().OnBleed(new HitedVo());
                    Game.Run(0.1f);
                    if (((MonsterVo)go.GetComponent<MonsterCharacter>().DataVo).type == type)
                    {
                        return go.transform.position;
                    }
                }
            }
        }
        // Reached only when no monster of the type died within the passes; PickUp's next assertion
        // then fails.
        return Vector3.zero;
    }

    private static void PickUp()
    {
        // After a type-6 monster dies, its weapon drop must exist, and moving the player onto that
        // spot picks it up.
        Vector3 pos = Kill(6);
        Assert.NotNull(Game.Find("weaponDropEffect/weapon"));
        SceneManager.Instance.CurrentSence.Player.transform.position = pos;
        Game.Run(0.1f);
    }

    private static List<string> Tips()
    {
        List<string> list = new List<string>();
        foreach (SmallTip tip in HUDManager.mRoot.GetComponentsInChildren<SmallTip>())
        {
            list.Add(tip.labMessage.text);
        }
        return list;
    }

    private static BuyTryWeaponWindow TimeUp()
    {
        // Cutting the timer to 0.05 s and running 0.5 s expires the trial without waiting the 30 s
        // the label starts at.
        Game.Find("TryWeaponTimer(Clone)").GetComponent<TryWeaponTimer>().time = 0.05f;
        Game.Run(0.5f);
        return Game.Find("BuyTryWeapon").GetComponent<BuyTryWeaponWindow>();
    }

    [Fact]
    public void TrialWeaponDropsSwapsAndShowsItsStats()
    {
        PickUp();
        // SCAR-H at star 3 with its parts at star 3 replaces the M4
        Assert.Equal(saved.attack - 100 + 195 + 13, RoleManager.Instance.roleBaseInfo.attack);
        Assert.Contains("[33ff00]Attack:+108[-]", Tips());
        Assert.Equal("You picked up a trial SCAR-H", Game.Find("EnterAreaWin/labMessage").GetComponent<UILabel>().text);
        Assert.True(Game.Find("ControlPanelWindow/btnTryWeapon/weaponGo").activeSelf);
        Assert.Equal("30", Game.Find("TryWeaponTimer(Clone)/labTime").GetComponent<UILabel>().text);

        Game.Click("ControlPanelWindow/btnTryWeapon");
        Game.Run(0.1f);
        BuyTryWeaponWindow dialog = Game.Find("BuyTryWeapon").GetComponent<BuyTryWeaponWindow>();
        Assert.Equal("SCAR-H", dialog.labWeaponName.text);
        // body at star 3, parts at star 3 - 2
        Assert.Equal("Attack:[66ff00]206[-]", dialog.WeapoProArr[0].text);
        Assert.Equal("Fire interval :[66ff00]0.15 s[-]", dialog.WeapoProArr[4].text);
        Assert.Equal("Bullets:[66ff00]35[-]", dialog.WeapoProArr[5].text);
        GameObject skill = Game.Find("BuyTryWeapon/skillContent/skill0");
        // Pressing the first skill icon shows SkillInfoTip, and closing the dialog must remove the
        // tip with it.
        UIEventListener.Get(skill).onPress(skill, true);
        Assert.Equal("Flame Burst", Game.Find("SkillInfoTip/labName").GetComponent<UILabel>().text);
        UIEventListener.Get(skill).onPress(skill, false);
        dialog.Close();
        Game.Run(0.1f);
        Assert.Null(Game.Find("SkillInfoTip"));

        // A type-7 kill leaves a skill drop; standing on it fills the joystick's temporary button
        // with a skill of acttype 2.
        Kill(7);
        SceneManager.Instance.CurrentSence.Player.transform.position = Game.Find("skilldrop(Clone)").transform.position;
        Game.Run(0.1f);
        SkillButton temp = Game.Find("Joystick").GetComponent<Joystick>().tempSkillBtn;
        Assert.True(temp.gameObject.activeSelf);
        Assert.Equal(2, temp.skillVo.acttype);
    }

    [Fact]
    public void TimeUpThenClosingGivesTheMainWeaponBack()
    {
        PickUp();
        BuyTryWeaponWindow dialog = TimeUp();
        Assert.Equal("Close it and the trial weapon is gone", dialog.labMessge.text);
        dialog.Close();
        Game.Run(0.1f);
        // Closing after time-up restores the saved attack and shows the matching red -108 tip.
        Assert.Equal(saved.attack, RoleManager.Instance.roleBaseInfo.attack);
        Assert.Contains("[ff3300]Attack:-108[-]", Tips());
    }

    [Fact]
    public void PayIsRefusedUnpaidAndBuysOncePaid()
    {
        PickUp();
        int items = GameServer.Instance.items.Count;
        int gold = GameServer.Instance.role.gold;
        Character player = SceneManager.Instance.CurrentSence.Player;
        BuyTryWeaponWindow dialog = TimeUp();
        // While unpaid, the pay button leaves the dialog open and the item count unchanged.
        Game.Click("BuyTryWeapon/btnPay");
        Game.Run(0.1f);
        Assert.True(dialog != null);
        Assert.Equal(items, GameServer.Instance.items.Count);

        // Once pay_10014 is marked paid, the same click closes the dialog, sets LiBao_10014 to 1,
        // adds items and 1000 gold, and posts a notice that links 10102 with the first new item.
        Payment.MarkPaid("pay_10014");
        Game.Click("BuyTryWeapon/btnPay");
        Game.Run(0.1f);
        Assert.True(dialog == null);
        Assert.Contains("Bought!", Tips());
        Assert.Equal(1, PlayerPrefs.GetInt("LiBao_10014"));
        // items was counted before the purchase, so items[items] is the first entry the purchase
        // added.
        string link = "10102|" + GameServer.Instance.items[items].id;
        Assert.Contains(GameServer.Instance.notices, n => n.goodsinfo == link);
        Assert.Equal(gold + 1000, GameServer.Instance.role.gold);
        // the account holds the SCAR-H with its parts (star 0), and OnOKEvent rebuilt the player from it
        PlayerBaseVo role = (PlayerBaseVo)SceneManager.Instance.CurrentSence.Player.DataVo;
        // The old player object was destroyed, so Unity's == reports it null, and the scene now
        // holds a new player.
        Assert.True(player == null);
        Assert.Equal(new int[] { 10102, 20301, 20201, 20101 }, new int[] { role.gunBodyId, role.mufflerId, role.cartridgeId, role.finderAdapterId });
        // With parts at star 0 the attack is the saved value minus 100, plus 150 and 10.
        Assert.Equal(saved.attack - 100 + 150 + 10, role.attack);
    }

    [Fact]
    public void OpenedAloneItTakesDrop10014AndAnimatesIn()
    {
        BuyTryWeaponWindow dialog = HUDManager.Instance.ShowWindow("BuyTryWeapon").GetComponent<BuyTryWeaponWindow>();
        Game.Run(0.1f);
        // Opened without a pickup, the name is still empty after 0.1 s; by 0.6 s the window has
        // filled from drop 10014.
        Assert.Equal("", dialog.labWeaponName.text);
        Game.Run(0.5f);
        Assert.Equal("Hit:[66ff00]113[-]", dialog.WeapoProArr[1].text);
        Assert.Equal("x1000", Game.Find("BuyTryWeapon/goodsList/1/labCount").GetComponent<UILabel>().text);
        // Goods entry 1 opens no WeaponTip, while entry 20101 opens one showing the sight's name.
        Game.Click("BuyTryWeapon/goodsList/1");
        Assert.Null(Game.Find("WeaponTip"));
        Game.Click("BuyTryWeapon/goodsList/20101");
        Assert.Equal("Red Dot Sight", Game.Find("WeaponTip/labName").GetComponent<UILabel>().text);
        Game.Find("WeaponTip").GetComponent<WeaponTip>().Close();
        dialog.Close();
    }
}
