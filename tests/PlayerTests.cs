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

public class PlayerTests
{
    static PlayerCharacter Enter()
    {
        Game.Boot();
        SceneManager.Instance.EnterFuBen(1, 102, 1);
        Game.Run(0.04f);
        return (PlayerCharacter)SceneManager.Instance.CurrentSence.Player;
    }

    static void Leave()
    {
        SceneManager.Instance.CurrentSence.Dispose();
        SceneManager.Instance.CurrentSence = null;
        Game.Run(0.02f);
    }

    static Character AddMonster(int id, Vector3 pos)
    {
        MonsterVo vo = MonsterManager.Instance.GetMonsterVo(1001, 1);
        vo.id = id;
        vo.x = pos.x;
        vo.y = pos.z;
        SceneManager.Instance.CurrentSence.OnAddMonster(vo);
        return Game.Find("Monster_" + id).GetComponent<Character>();
    }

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
        Game.Run(0.3f);
        Assert.Equal("30/30", Bullets());
        Game.Run(0.1f);
        Assert.Equal("29/30", Bullets());
        Assert.True(m.DataVo.hp < hp);
        Assert.Equal(p.baseSpeed / 2, p.moveSpeed);
        Press("fire", false);
        Assert.Equal(p.baseSpeed, p.moveSpeed);
        Leave();
    }

    [Fact]
    public void TwoLocksOfAnInputNeedTwoUnlocks()
    {
        PlayerCharacter p = Enter();
        float x = p.tr.position.x;
        p.LockPlayerInput(InputType.MOVE);
        p.LockPlayerInput(InputType.ALL);
        p.UnLockPlayerInput(InputType.MOVE);
        Drag(30);
        Game.Run(0.2f);
        Assert.Equal(x, p.tr.position.x);
        p.UnLockPlayerInput(InputType.ALL);
        Drag(30);
        Game.Run(0.2f);
        Assert.True(p.tr.position.x > x);
        Leave();
    }

    [Fact]
    public void ReloadNeedsManualModeIdleAndAClipNotFull()
    {
        PlayerCharacter p = Enter();
        AddMonster(902, p.tr.position + new Vector3(8, 0, 0));
        Game.Click("Joystick/btnReload");
        Assert.False(p.isInSkill);
        Press("fire", true);
        Game.Run(0.4f);
        Press("fire", false);
        Game.Run(0.1f);
        Assert.Equal("29/30", Bullets());
        p.SetAutoFlight(true);
        Game.Click("Joystick/btnReload");
        Assert.False(p.isInSkill);
        p.SetAutoFlight(false);
        Game.Click("Joystick/btnReload");
        Assert.True(p.isInSkill);
        Game.Run(1.6f);
        Assert.Equal("30/30", Bullets());
        Leave();
    }

    [Fact]
    public void TargetStaysOnTheLiveMonsterWhenADeadOneIsNearer()
    {
        PlayerCharacter p = Enter();
        AddMonster(903, p.tr.position + new Vector3(6, 0, 0));
        Character dead = AddMonster(904, p.tr.position + new Vector3(0, 0, -2));
        HitedVo kill = new HitedVo();
        kill.damage = 999;
        dead.OnBeHiter(null, kill);
        DelegateWeapon.Instance.FindTarget();
        Assert.True(p.tr.forward.x > 0.99f);
        Leave();
    }

    [Fact]
    public void WalkingOverAnHpDropHealsAndShowsItsText()
    {
        PlayerCharacter p = Enter();
        p.DataVo.hp = 100;
        GameObject go = ResourcesManager.Instance.InstantiateGameObject("Prefab/Drop/DropItem");
        go.transform.position = p.tr.position;
        DropItem drop = new DropItem();
        drop.type = (int)DropItemTypeEnum.HP;
        drop.count = 50;
        drop.go = go;
        go.GetComponent<DropItemType>().classType = drop;
        Game.Run(0.04f);
        Assert.Equal(150, p.DataVo.hp);
        Assert.Contains(HUDManager.mRoot.GetComponentsInChildren<UILabel>(), l => l.text == "HP +50");
        Leave();
    }

    [Fact]
    public void AtZeroHpThePlayerDiesOnceLockedAndTheSceneIsTold()
    {
        PlayerCharacter p = Enter();
        float x = p.tr.position.x;
        HitedVo kill = new HitedVo();
        kill.damage = 999;
        p.OnBeHiter(null, kill);
        Assert.True(p.IsDeath);
        Assert.True(SceneManager.Instance.isDeath);
        Drag(30);
        Game.Run(0.2f);
        Assert.Equal(x, p.tr.position.x);
        Leave();
    }

    [Fact]
    public void AutoFightWalksToTheMonsterAndShoots()
    {
        PlayerCharacter p = Enter();
        Character m = AddMonster(905, p.tr.position + new Vector3(16, 0, 0));
        int hp = m.DataVo.hp;
        p.SetAutoFlight(true);
        Game.Run(1.5f);
        Assert.True(m.DataVo.hp < hp);
        Leave();
    }
}
