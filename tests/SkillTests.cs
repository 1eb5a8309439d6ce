/*
 * Opens the skill window once per test in the constructor and waits 0.5 s for its list to fill.
 * The tests then work it through list-item clicks and named buttons and check the labels it
 * redraws. Select raises onClick on every list item whose skill id matches, which is the same path
 * a tap takes.
 */
using UnityEngine;
using Xunit;
using BrateLix.HUD;
using BralaVio.FightCorpse.HUD.Windows;

public class SkillTests : GameTest
{
    private SkillWindow window;

    public SkillTests()
    {
        window = HUDManager.Instance.ShowWindow("SkillWindow").GetComponent<SkillWindow>();
        Game.Run(0.5f);
    }

    private void Select(int id)
    {
        foreach (SkillListItem item in window.listContent.GetComponentsInChildren<SkillListItem>())
        {
            if (item.skillVo.id == id)
            {
                UIEventListener.Get(item.gameObject).onClick(item.gameObject);
            }
        }
    }

    [Fact]
    public void UpgradeRaisesTheShownLevel()
    {
        Select(4);
        Assert.Equal("Swift Feet", window.labName.text);
        Assert.Equal("Level [34a4e0]1[-]", window.txtNowLV.text);
        Assert.False(window.btnEquip.gameObject.activeSelf);
        // The upgrade goes through the button, and one 0.1 s step later the level reads 2 with its
        // new description.
        Game.Click("SkillWindow/Anchor/offset/right/btnUpgrd");
        Game.Run(0.1f);
        Assert.Equal("Level [34a4e0]2[-]", window.txtNowLV.text);
        Assert.Equal("Speed +3%", window.labNowDes.text);
    }

    [Fact]
    public void OneKeyGoldRoundsEachLevelUpWithAFloorOfOne()
    {
        Select(2);
        // the role (level 3) can reach level 4: levels 2..4 cost 0, 450 and 600 gold: 1 + 3 + 3
        Assert.Equal("7", window.txtNeedGold2.text);
        // The single-step cost shows only the next level's price, which is 0 for level 2.
        Assert.Equal("0", window.txtNeedGold.text);
    }

    [Fact]
    public void EquipKeepsTheSkillSelectedSoItsDetailFollowsTheNextReply()
    {
        Select(2);
        // The first click equips, and the button turns to Unequip; after the second click the
        // detail still shows Grenade because the selection survives the reply.
        Game.Click("SkillWindow/Anchor/offset/right/btnEquip");
        Game.Run(0.1f);
        Assert.Equal("Unequip", window.btnEquip.transform.FindChild("labeNxt").GetComponent<UILabel>().text);
        Game.Click("SkillWindow/Anchor/offset/right/btnEquip");
        Game.Run(0.1f);
        Assert.Equal("Grenade", window.labName.text);
        Assert.Equal("Equip", window.btnEquip.transform.FindChild("labeNxt").GetComponent<UILabel>().text);
    }
}
