/*
 * Drives the player character in a live scene through its joystick and HUD, then checks bullet
 * text, health, position and speed. Each test enters map 102 and steps game time with Game.Run.
 * The static helpers share no state and act on whatever scene SceneManager currently holds, so
 * Enter must run before AddMonster, Press or Drag can find their objects. Input goes through the
 * UIEventListener callbacks on named joystick objects, so these are the same press and drag
 * handlers that the HUD buttons raise.
 */
using UnityEngine;
using Xunit;
using BrateLix.HUD;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Monster;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Fight;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.Scene.Characters.Player;
using BralaVio.FightCorpse.Scene.Drop;

public class PlayerTests : GameTest
{
    /// <summary>
    /// Runs one 0.04 s step after entering so the scene's player exists before it is read, and uses
    /// an explicit cast, so a player of another type fails the test at once.
    /// </summary>
    static PlayerCharacter Enter()
    {
        SceneManager.Instance.EnterFuBen(1, 102, 1);
        Game.Run(0.04f);
        return (PlayerCharacter)SceneManager.Instance.CurrentSence.Player;
    }

    /// <summary>
    /// Takes the MonsterVo returned for (1001, 1), overwrites its id and position and adds it to
    /// the scene; the object is then found again by the name Monster_&lt;id&gt;. The position's z
    /// goes into vo.y.
    /// </summary>
    static Character AddMonster(int id, Vector3 pos)
    {
        MonsterVo vo = MonsterManager.Instance.GetMonsterVo(1001, 1);
        vo.id = id;
        vo.x = pos.x;
        vo.y = pos.z;
        SceneManager.Instance.CurrentSence.OnAddMonster(vo);
        return Game.Find("Monster_" + id).GetComponent<Character>();
    }

    /// <summary>
    /// One hit of 9999 damage with a null attacker; it serves for monsters and for the player
    /// alike.
    /// </summary>
    static void Kill(Character character)
    {
        HitedVo kill = new HitedVo();
        kill.damage = 9999;
        character.OnBeHiter(null, kill);
    }

    /// <summary>
    /// Invokes the onPress callback registered on Joystick/&lt;stick&gt;; isPress false is the
    /// release.
    /// </summary>
    static void Press(string stick, bool isPress)
    {
        GameObject go = Game.Find("Joystick/" + stick);
        UIEventListener.Get(go).onPress(go, isPress);
    }

    static void Drag(float dx)
    {
        GameObject go = Game.Find("Joystick/move");
        UIEventListener.Get(go).onDrag(go, new Vector2(dx, 0));
    }

    /// <summary>
    /// The label reads "current/max", e.g. "29/30" after one shot from a full clip.
    /// </summary>
    static string Bullets()
    {
        return Game.Find("Joystick/labBullet").GetComponent<UILabel>().text;
    }

    [Fact]
    public void FiringRaisesTheGunThenEachShotCostsABulletAndHitsTheNearestMonster()
    {
        PlayerCharacter p = Enter();
        Character m = AddMonster(901, p.tr.position + new Vector3(3, 0, 0));
        int hp = m.DataVo.hp;
        Press("fire", true);
        // Holding fire for 0.3 s only raises the gun, so no bullet is spent yet.
        Game.Run(0.3f);
        Assert.Equal("30/30", Bullets());
        // At 0.4 s held, exactly one bullet is gone (30 to 29), and the monster 3 units out on +x
        // has lost health.
        Game.Run(0.1f);
        Assert.Equal("29/30", Bullets());
        Assert.True(m.DataVo.hp < hp);
        // Speed stays at half of baseSpeed only while fire is held; release restores it at once,
        // with no further step run.
        Assert.Equal(p.baseSpeed / 2, p.moveSpeed);
        Press("fire", false);
        Assert.Equal(p.baseSpeed, p.moveSpeed);
    }

    [Fact]
    public void TwoLocksOfAnInputNeedTwoUnlocks()
    {
        PlayerCharacter p = Enter();
        float x = p.tr.position.x;
        // MOVE is locked twice, once directly and once through ALL; the single MOVE unlock still
        // leaves the ALL lock, so the 30-unit drag moves nothing.
        p.LockPlayerInput(InputType.MOVE);
        p.LockPlayerInput(InputType.ALL);
        p.UnLockPlayerInput(InputType.MOVE);
        Drag(30);
        Game.Run(0.2f);
        Assert.Equal(x, p.tr.position.x);
        // With no lock left, the same drag now moves the player along +x.
        p.UnLockPlayerInput(InputType.ALL);
        Drag(30);
        Game.Run(0.2f);
        Assert.True(p.tr.position.x > x);
    }

    [Fact]
    public void ReloadNeedsManualModeIdleAndAClipNotFull()
    {
        PlayerCharacter p = Enter();
        AddMonster(902, p.tr.position + new Vector3(8, 0, 0));
        // In manual mode with a full clip, the reload button starts no skill.
        Game.Click("Joystick/btnReload");
        Assert.False(p.isInSkill);
        Press("fire", true);
        Game.Run(0.4f);
        Press("fire", false);
        Game.Run(0.1f);
        Assert.Equal("29/30", Bullets());
        // With auto flight on, reload is refused even at 29/30.
        p.SetAutoFlight(true);
        Game.Click("Joystick/btnReload");
        Assert.False(p.isInSkill);
        p.SetAutoFlight(false);
        // Back in manual mode, idle and short of a full clip, reload starts the skill, and 1.6 s
        // later the clip reads 30/30.
        Game.Click("Joystick/btnReload");
        Assert.True(p.isInSkill);
        Game.Run(1.6f);
        Assert.Equal("30/30", Bullets());
    }

    [Fact]
    public void TargetStaysOnTheLiveMonsterWhenADeadOneIsNearer()
    {
        PlayerCharacter p = Enter();
        AddMonster(903, p.tr.position + new Vector3(6, 0, 0));
        // The live monster is 6 units out on +x and the dead one only 2 units on -z; facing +x
        // (forward.x above 0.99) shows that the nearer dead one was passed over.
        Kill(AddMonster(904, p.tr.position + new Vector3(0, 0, -2)));
        DelegateWeapon.Instance.FindTarget();
        Assert.True(p.tr.forward.x > 0.99f);
    }

    [Fact]
    public void WalkingOverAnHpDropHealsAndShowsItsText()
    {
        PlayerCharacter p = Enter();
        // Health is lowered to 100 first so that the +50 shows as exactly 150.
        p.DataVo.hp = 100;
        GameObject go = ResourcesManager.Instance.InstantiateGameObject("Prefab/Drop/DropItem");
        go.transform.position = p.tr.position;
        // The drop is built by hand: DropItem data (type HP, count 50) is attached to the prefab's
        // DropItemType, and the prefab sits at the player's position, so one 0.04 s step is enough
        // for the pickup.
        DropItem drop = new DropItem();
        drop.type = (int)DropItemTypeEnum.HP;
        drop.count = 50;
        drop.go = go;
        go.GetComponent<DropItemType>().classType = drop;
        Game.Run(0.04f);
        Assert.Equal(150, p.DataVo.hp);
        Assert.Contains(HUDManager.mRoot.GetComponentsInChildren<UILabel>(), l => l.text == "HP +50");
    }

    [Fact]
    public void AtZeroHpThePlayerDiesLockedTheSceneIsToldAndKillsDontHealHim()
    {
        PlayerCharacter p = Enter();
        float x = p.tr.position.x;
        Kill(p);
        Assert.True(p.IsDeath);
        Assert.True(SceneManager.Instance.isDeath);
        // The dead player's input is locked, so a drag leaves x unchanged.
        Drag(30);
        Game.Run(0.2f);
        Assert.Equal(x, p.tr.position.x);
        // A kill made after death must leave the player's health at 0.
        Kill(AddMonster(905, p.tr.position + new Vector3(8, 0, 0)));
        Assert.Equal(0, p.DataVo.hp);
    }
}
