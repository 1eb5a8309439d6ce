/*
 * Drives the stage scene on maps 101 and 102 through real frames. Tests enter a map, often freeze
 * the monsters with StopAllAI, then spawn and kill waves and check how the scene answers. Monsters
 * are read through reflection from GameScene's private _monsterDic, so the tests see the same set
 * the scene counts as live. The helpers build on each other: BossIntro enters map 102, uses
 * ClearWave on its first wave and then waits for the intro panel, and later tests run further time
 * from that point.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Fight;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Scene.Effect;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.Scene.Characters.Monster;

/// <summary>The stage scene (NGameSence): waves, areas, the exit gate, the arrow, NPCs, the boss intro and the stage's end.</summary>
public class SceneTests : GameTest
{
    static NGameSence Enter(int mapId)
    {
        // No frame is run after entering, so callers step time before they rely on the player or
        // the wave.
        SceneManager.Instance.EnterFuBen(1, mapId, 1);
        return (NGameSence)SceneManager.Instance.CurrentSence;
    }

    static Dictionary<int, Character> Monsters(NGameSence scene)
    {
        // Returns the scene's own dictionary rather than a snapshot, which is why ClearWave copies
        // its values into a list before killing.
        return (Dictionary<int, Character>)typeof(GameScene).GetField("_monsterDic", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scene);
    }

    static void Kill(Character monster)
    {
        HitedVo hit = new HitedVo();
        // Damage equals the current health exactly, so health lands on 0 with no overshoot.
        hit.damage = monster.DataVo.hp;
        monster.OnBeHiter(null, hit);
    }

    /// <summary>Spawns the rest of the current wave (AI stopped) and kills every monster.</summary>
    static void ClearWave(NGameSence scene)
    {
        Game.Run(5);
        foreach (Character monster in new List<Character>(Monsters(scene).Values))
        {
            Kill(monster);
        }
        // The short step afterwards lets the scene react to the deaths before the caller checks
        // anything.
        Game.Run(0.1f);
    }

    /// <summary>Clears map 102's first wave; the boss of the second comes with its intro.</summary>
    static NGameSence BossIntro()
    {
        NGameSence scene = Enter(102);
        scene.StopAllAI(true);
        ClearWave(scene);
        // Polls at most 100 steps of 0.05 s (5 s of game time) for BoosAppearPanel, so a missing
        // intro cannot hang the test; the caller's asserts fail instead.
        for (int i = 0; i < 100 && GameObject.Find("BoosAppearPanel") == null; i++)
        {
            Game.Run(0.05f);
        }
        return scene;
    }

    /// <summary>
    /// Holds fire for the given time, releases it and returns the bullet label; an unchanged
    /// "30/30" means no shot was fired.
    /// </summary>
    static string Fire(float seconds)
    {
        GameObject go = GameObject.Find("Joystick/fire");
        UIEventListener.Get(go).onPress(go, true);
        Game.Run(seconds);
        UIEventListener.Get(go).onPress(go, false);
        return GameObject.Find("Joystick/labBullet").GetComponent<UILabel>().text;
    }

    [Fact]
    public void BossIntroLocksInputBehindItsMaskUntilItEnds()
    {
        BossIntro();
        Assert.NotNull(GameObject.Find("BossEffectMask"));
        // While the mask is up, 0.6 s of fire spends no bullet, which shows input is locked.
        Assert.Equal("30/30", Fire(0.6f));
        Game.Run(2);
        Assert.Null(GameObject.Find("BoosAppearPanel"));
        Assert.Null(GameObject.Find("BossEffectMask"));
        // Two seconds later the panel and mask are gone, and the same 0.6 s of fire now spends
        // bullets.
        Assert.NotEqual("30/30", Fire(0.6f));
    }

    [Fact]
    public void AfterTheIntroMonstersHitTheFriend()
    {
        NGameSence scene = BossIntro();
        // 2.1 s carries play past the end of the intro before the characters are placed.
        Game.Run(2.1f);
        Character friend = GameObject.Find("other_player_20001").GetComponent<Character>();
        Vector3 boss = GameObject.FindObjectOfType<RugbyBoss>().tr.position;
        // The friend stands 1 unit from the boss and the player 4 units away; 1.5 s later the
        // friend must have lost health.
        friend.tr.position = boss + new Vector3(1, 0, 0);
        scene.Player.tr.position = boss + new Vector3(4, 0, 0);
        int hp = friend.DataVo.hp;
        Game.Run(1.5f);
        Assert.True(friend.DataVo.hp < hp);
    }

    [Fact]
    public void AutoFightPlaysStageToItsEnd()
    {
        NGameSence scene = Enter(102);
        scene.SetAutoFlight(true);
        // Allows at most 60 one-second steps for the win panel while auto fight plays on with no
        // input from the test.
        for (int i = 0; i < 60 && GameObject.Find("FuBenEndTimerWin") == null; i++)
        {
            Game.Run(1);
        }
        Assert.Empty(Monsters(scene));
        Assert.False(scene.CanNextArea);
        // Stars follow the health percentage, computed with integer division: 80 or more gives 3,
        // 50 or more gives 2, anything lower gives 1. For example, 79 of 100 hp gives 79 and 2
        // stars.
        int hpPer = scene.Player.DataVo.hp * 100 / scene.Player.DataVo.maxHp;
        Assert.Equal(hpPer >= 80 ? 3 : hpPer >= 50 ? 2 : 1, FightCalculate.star);
        // The stars array starts at 0, so star n lights element n - 1.
        Assert.True(FuBenEndTimerWin.Instance.stars[FightCalculate.star - 1].activeSelf);
    }

    [Fact]
    public void NextWaveComesOnceLiveCountFallsToLeastMonster()
    {
        NGameSence scene = Enter(101);
        scene.StopAllAI(true);
        Game.Run(5);
        // wave 1: three raiders and a gunrunner, leastMonster 1; the crate (wave 0) is not counted
        List<Character> wave = new List<Character>(Monsters(scene).Values);
        Assert.Equal(4, wave.Count);
        Assert.NotNull(GameObject.Find("Props_10000"));
        Kill(wave[0]);
        Kill(wave[1]);
        // After two kills two monsters still live, which is above leastMonster, and the counter
        // reads 2; the third kill leaves one and moves it to 3.
        Assert.Equal(2, scene.CurMonsterTimes);
        Kill(wave[2]);
        Assert.Equal(3, scene.CurMonsterTimes);
    }

    [Fact]
    public void ClearedAreaOpensExitGateAndTheLockLeadsToArea2()
    {
        // The gate objects exist before the scene is entered so it can find them by name. lock1 at
        // (30, 0, 20) is where the player is moved to later.
        GameObject door = new GameObject("door");
        GameObject door1 = new GameObject("door1");
        GameObject lock1 = new GameObject("lock1");
        door1.transform.parent = door.transform;
        lock1.transform.parent = door.transform;
        lock1.transform.position = new Vector3(30, 0, 20);
        NGameSence scene = Enter(101);
        scene.StopAllAI(true);
        ClearWave(scene);
        // One cleared wave is not enough; the area counts as cleared only after the second
        // ClearWave.
        Assert.False(scene.CanNextArea);
        ClearWave(scene);
        Assert.True(scene.CanNextArea);
        Game.Run(0.5f);
        // Half a second later door1 has sunk to y = -5, checked to 2 decimal places.
        Assert.Equal(-5f, door1.transform.position.y, 2);

        // Standing on lock1 moves play into area 2: the flag drops, the lock is hidden, the camera
        // offset changes, the friend arrives 3 units from (60, 0, 20) and the area banner shows.
        scene.Player.tr.position = lock1.transform.position;
        Game.Run(0.1f);
        Assert.False(scene.CanNextArea);
        Assert.False(lock1.activeSelf);
        Assert.Equal(new Vector3(0, 14, -12), Camera.main.GetComponent<BrateLix.Scene.CameraControll.CameraFollow>().offset);
        Assert.Equal(3f, Vector3.Distance(GameObject.Find("other_player_20001").transform.position, new Vector3(60, 0, 20)), 2);
        Assert.Equal("Rail Yard: area 2", GameObject.Find("EnterAreaWin").GetComponent<EnterAreaWin>().labMessage.text);
        // door was created by the test outside the scene, so the test destroys it itself.
        GameObject.Destroy(door);
    }

    [Fact]
    public void ArrowAimsAtTheNearestFarMonster()
    {
        NGameSence scene = Enter(101);
        scene.StopAllAI(true);
        Game.Run(2.5f);
        List<Character> monsters = new List<Character>(Monsters(scene).Values);
        Vector3 player = scene.Player.tr.position;
        // One monster is moved 15 units out on +x and another 20 units on +z; the arrow must point
        // along +x, at the nearer of the two.
        monsters[0].tr.position = player + new Vector3(15, 0, 0);
        monsters[1].tr.position = player + new Vector3(0, 0, 20);
        Game.Run(0.05f);
        GameObject arrow = GameObject.Find("xunlujiantou(Clone)");
        Assert.True(arrow.activeSelf);
        Assert.True(arrow.transform.forward.x > 0.99f);
    }

    [Fact]
    public void KnownNpcIdIsRebuiltAndAtMostFourStay()
    {
        NGameSence scene = Enter(102);
        for (int id = 1; id <= 5; id++)
        {
            NPCVo npc = new NPCVo();
            // The second NPC reuses id 1, so NPC_1 ends up at the later position x = 22 (20 + 2)
            // rather than 21.
            npc.id = id == 2 ? 1 : id;
            npc.x = 20 + id;
            npc.y = 24;
            scene.OnAddNPC(npc);
            Game.Run(0.05f);
        }
        Assert.Equal(22f, GameObject.Find("NPC_1").transform.position.x);
        Assert.NotNull(GameObject.Find("NPC_4"));
        // A default NPCVo has id 0 and would be a fifth NPC; NPC_0 must not appear.
        scene.OnAddNPC(new NPCVo());
        Game.Run(0.05f);
        Assert.Null(GameObject.Find("NPC_0"));
    }
}
