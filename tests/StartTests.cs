/*
 * Checks the title screen at boot and two small HUD behaviours, finding objects by name and
 * stepping game time.
 */
using UnityEngine;
using Xunit;
using BrateLix.HUD;
using BralaVio.FightCorpse.HUD.Windows;

public class StartTests : GameTest
{
    [Fact]
    public void TitleScreenOpensAtBoot()
    {
        GameObject window = Game.Find("UI Root/StartWindow");
        Assert.Equal("Tap to start the game", window.GetComponent<StartWindow>().labClick.text);
        Assert.Equal("", window.GetComponent<StartWindow>().labVersion.text);
        Assert.NotNull(window.transform.Find("uikaichang"));
    }

    [Fact]
    public void TribeChoiceClosesOnAnyButton()
    {
        HUDManager.Instance.ShowWindow("ChooseTribalWindow");
        Game.Run(1);
        Assert.NotNull(Game.Find("ChooseTribalWindow"));
        // btn2 stands in for any of the buttons; one 0.02 s step is enough for the window to
        // close.
        Game.Click("ChooseTribalWindow/btn2");
        Game.Run(0.02f);
        Assert.Null(Game.Find("ChooseTribalWindow"));
    }

    [Fact]
    public void SmallTipLastsFiveSeconds()
    {
        Game.Find("StartWindow").GetComponent<StartWindow>().AlertMessageTip("hello");
        SmallTip[] tips = HUDManager.mRoot.GetComponentsInChildren<SmallTip>();
        SmallTip tip = tips[tips.Length - 1];
        Game.Run(0.02f);
        Assert.Equal("hello", tip.labMessage.text);
        Game.Run(4.9f);
        // Unity's overloaded == reports a destroyed object as null: the tip is still alive at 4.92
        // s and gone by 5.04 s.
        Assert.True(tip != null);
        Game.Run(0.12f);
        Assert.True(tip == null);
    }
}
