using UnityEngine;
using Xunit;
using BrateLix.HUD;
using BralaVio.FightCorpse.HUD.Windows;

public class SkillTests
{
    private static SkillWindow Open()
    {
        Game.Boot();
        SkillWindow window = HUDManager.Instance.ShowWindow("SkillWindow").GetComponent<SkillWindow>();
        Game.Run(0.5f);
        return window;
    }

    private static void Select(SkillWindow window, int id)
    {
        foreach (SkillListItem item in window.listContent.GetComponentsInChildren<SkillListItem>())
        {
            if (item.skillVo.id == id)
            {
                UIEventListener.Get(item.gameObject).onClick(item.gameObject);
            }
        }
    }

    private static void Close(SkillWindow window)
    {
        window.Close();
        Game.Run(0.02f);
    }

    [Fact]
    public void UpgradeRaisesTheShownLevel()
    {
        SkillWindow window = Open();
        Select(window, 4);
        Assert.Equal("Swift Feet", window.labName.text);
        Assert.Equal("Level [34a4e0]1[-]", window.txtNowLV.text);
        Assert.False(window.btnEquip.gameObject.activeSelf);
        Game.Click("SkillWindow/Anchor/offset/right/btnUpgrd");
        Game.Run(0.1f);
        Assert.Equal("Level [34a4e0]2[-]", window.txtNowLV.text);
        Assert.Equal("Speed +3%", window.labNowDes.text);
        Close(window);
    }

    [Fact]
    public void OneKeyGoldRoundsEachLevelUpWithAFloorOfOne()
    {
        SkillWindow window = Open();
        Select(window, 2);
        // the role (level 3) can reach level 4: levels 2..4 cost 0, 450 and 600 gold: 1 + 3 + 3
        Assert.Equal("7", window.txtNeedGold2.text);
        Assert.Equal("0", window.txtNeedGold.text);
        Close(window);
    }

    [Fact]
    public void UpgradeBeyondTheRoleLevelIsRefused()
    {
        SkillWindow window = Open();
        Select(window, 3);
        Assert.Equal("30", window.txtNeedLV.text);
        Game.Click("SkillWindow/Anchor/offset/right/btnUpgrd");
        Game.Run(0.1f);
        Assert.Equal("Level [34a4e0]1[-]", window.txtNowLV.text);
        Close(window);
    }
}
