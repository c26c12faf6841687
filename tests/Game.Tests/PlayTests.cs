using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Playing a level: started from the menu's start button with a save at that level, driven with
// the joystick, watched through the tanks, bars, floating numbers and the world objects.
public class PlayTests
{
    static Player Play(int level, int bullet = 0, GameData save = null)
    {
        save = save ?? GameWorld.Saved();
        save.level = level;
        save.bulletId = bullet;
        GameWorld.Start(save);
        GameWorld.Click("StartGame");
        Engine.Run(3.5f);
        return App.GameManager.player;
    }

    static bool RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 0.1f) Engine.Run(0.1f);
        return done();
    }

    // Holds the joystick pushed by (dx, dy) screen pixels for a while.
    static void Drive(float dx, float dy, float seconds)
    {
        Engine.TouchDown(400, 400);
        Engine.Step();
        Engine.TouchMove(400 + dx, 400 + dy);
        Engine.Run(seconds);
        Engine.TouchUp();
        Engine.Step();
    }

    static IEnumerable<T> Under<T>(string path) where T : Component { return GameObject.Find(path).GetComponentsInChildren<T>(); }
    static string[] Floating() { return Under<Text>("Canvas/xueTiao").Select(t => t.text).ToArray(); }
    static float[] Bars() { return Under<bloodStrip>("Canvas/xueTiao").Select(b => b.hpImg.fillAmount).ToArray(); }
    static GameObject[] World(string name) { return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == name + "(Clone)").Select(t => t.gameObject).ToArray(); }

    [Fact]
    public void JoystickMovesTheTank_WallsStopIt()
    {
        Transform tank = Play(0).transform;
        Assert.Equal(new Vector3(-2, 0, -3.5f), tank.position);
        Drive(0, 60, 0.4f);
        Assert.InRange(tank.position.z, -3.0f, -2.6f);
        Assert.Equal(-2, tank.position.x, 3);
        Drive(60, 0, 1.5f);
        Assert.InRange(tank.position.x, -1.48f, -1.47f);
        // Three fingers down, the third steers; after the first lifts it still steers, and once
        // all are lifted the ring is gone and the tank stands.
        for (int i = 0; i < 3; i++, Engine.Step()) Engine.TouchDown(400 + 100 * i, 400);
        Engine.TouchMove(400, 460, 2);
        Engine.Run(0.2f);
        Engine.TouchUp(0);
        Engine.Step();
        float x = tank.position.x;
        Engine.TouchMove(340, 400, 2);
        Engine.Run(0.3f);
        Assert.True(tank.position.x < x - 0.1f);
        Engine.TouchUp(2);
        Engine.TouchUp(1);
        Engine.Step();
        Vector3 stands = tank.position;
        Engine.Run(0.5f);
        Assert.Equal((stands, null), (tank.position, GameObject.Find("Canvas/Rocker/innerRing")));
    }

    // Player 20 + ordinary shell 10 + 1 against 80 hit points: 31 a hit, 46.5 a critical one (x1.5, shown as -46).
    [Theory]
    [InlineData(false, "-31", 49 / 80f)]
    [InlineData(true, "-46", 33 / 80f)]
    public void TankFiresAtTheNearestEnemy_HitsShowNumbersAndHealthBars(bool crit, string number, float bar)
    {
        GameData save = GameWorld.Saved();
        if (crit) save.dicdicShiGuan[0][ShiGuanWeiZhi.pao] = new ShiGuanData { addAttr = new List<Dictionary<ToolEnum, float>> { new Dictionary<ToolEnum, float> { { ToolEnum.CRT, 1 } } } };
        Play(0, 0, save);
        Assert.True(RunUntil(() => Floating().Contains(number), 12));
        Assert.Contains(bar, Bars());
    }

    // Each kind fires its own projectile, whose hit shows 1 + 20 + that shell's attack.
    [Theory]
    [InlineData(BulletEnum.chuanJia, "bulletCJ", "-39")]
    [InlineData(BulletEnum.genZong, "genZong", "-30")]
    [InlineData(BulletEnum.diLei, "diLei", "-41")]
    [InlineData(BulletEnum.liuDan, "daoDan", "-37")]
    [InlineData(BulletEnum.jiGuan, "jiGuang", "-43")]
    [InlineData(BulletEnum.chuanTou, "chuanTouChild", "-31")]
    public void EquippedBulletKindDecidesTheShot(BulletEnum kind, string projectile, string number)
    {
        Play(0, (int)kind);
        bool seen = false;
        Assert.True(RunUntil(() => (seen |= World(projectile).Length > 0) && Floating().Contains(number), 15));
    }

    // The box in range is shot open; its pick-up (here the shield) lasts 10 s once driven over.
    [Fact]
    public void BoxDropsAPickUp_ItLastsItsTime()
    {
        Play(6);
        Assert.True(RunUntil(() => World("baoXiang").Length == 1, 5));
        DaoJu pickUp = UnityEngine.Object.FindObjectsOfType<DaoJu>().Single();
        Assert.Equal(("dunPai(Clone)", new Vector3(-1.5f, 0.24f, -0.5f)), (pickUp.name, pickUp.transform.position));
        Drive(10, 60, 1.7f);
        GameObject shield = World("dun").Single();
        Assert.True(pickUp == null && shield.transform.parent == App.GameManager.player.transform);
        Engine.Run(8);
        Assert.True(shield.activeSelf);
        Engine.Run(2);
        Assert.False(shield.activeSelf);
    }

    // Driven up beside the drum, the enemies' fire sets it off: 10 % of the tank's 300 hit points.
    [Fact]
    public void OilDrumExplodes_HurtingWhatIsNear()
    {
        Play(3);
        Drive(0, 60, 1.5f);
        Drive(60, 0, 0.3f);
        Drive(0, 60, 0.6f);
        Assert.True(RunUntil(() => World("youtong").Length == 0, 15));
        Assert.Contains("-30", Floating());
    }

    // Two shells that land together set the drum off once: one blast, one loss of 10 %.
    [Fact]
    public void OilDrumHitTwiceAtOnce_ExplodesOnce()
    {
        Play(3);
        Drive(0, 60, 1.5f);
        Drive(60, 0, 0.3f);
        YouTong drum = World("youtong").Single().GetComponent<YouTong>();
        drum.beAttack(drum.hp);
        drum.beAttack(drum.hp);
        Engine.Run(0.4f);
        Assert.Single(Floating(), "-30");
    }

    // The grass straight above the start turns see-through and hides the tank while it is in it.
    [Fact]
    public void GrassHidesTheTank()
    {
        Player tank = Play(11);
        MeshRenderer grass = World("caoDi").Select(g => g.GetComponent<MeshRenderer>()).Single(r => r.transform.position.x == -2);
        Drive(0, 60, 0.8f);
        Assert.Equal(("caoDi", true), (grass.sharedMaterial.name, tank.isHid));
        Drive(0, -60, 0.8f);
        Assert.Equal(("blank (Instance)", false), (grass.sharedMaterial.name, tank.isHid));
    }

    // The fifth level: three enemies on the map and one helicopter drop of two, the boss among them.
    // They break the bricks around the base and hurt the tank; one left with 6 hit points or fewer flees.
    // The enemies' choices and the crits are random: this run (seed 19 once the level is on) has each in turn.
    [Fact]
    public void EnemiesChaseAndFire_FleeWhenWeak_HelicopterBringsTheBoss()
    {
        Player tank = Play(4);
        UnityEngine.Random.InitState(19);
        Func<string[]> baseBricks = () => UnityEngine.Object.FindObjectsOfType<ZhuanQiang>()
            .Where(z => z.recycleType == "mapTool/brick1" && z.transform.position.z < -2.5f).Select(z => z.GetComponent<MeshRenderer>().sharedMaterial.mainTexture.name).ToArray();
        var stages = new HashSet<string>();
        Assert.True(RunUntil(() => { stages.UnionWith(baseBricks()); return World("helicopter").Length == 1; }, 20));
        Assert.Equal("4", App.GameManager.GameUI.leftText.text);
        Engine.Run(1.2f);
        Assert.Equal((2, Vector3.one), (World("kongTou").Length, App.GameManager.GameUI.bossSpine.transform.localScale));
        Assert.True(RunUntil(() => World("tankfoe3").Length == 1, 2));
        Assert.True(RunUntil(() => { stages.UnionWith(baseBricks()); return tank.hp < 300 && baseBricks().Length < 9; }, 15));
        Assert.Superset(new HashSet<string> { "qiang4", "qiang3", "qiang2", "qiang1" }, stages);
        Func<BaseEnemy> weak = () => App.GameManager.arrBaseEnemy.FirstOrDefault(e => e && e.hp > 0 && e.hp <= 6);
        Assert.True(RunUntil(() => weak() != null, 10));
        BaseEnemy fleeing = weak();
        float near = Vector3.Distance(fleeing.transform.position, tank.transform.position);
        Engine.Run(1.5f);
        Assert.True(Vector3.Distance(fleeing.transform.position, tank.transform.position) > near + 1);
    }

    // Helicopter drops may land on any empty cell inside the fence, the bottom rows too.
    [Fact]
    public void DropCellsAreEveryEmptyCellInsideTheFence()
    {
        Play(4);
        List<Vector3> cells = App.BaseScene.mapData.listKongDi;
        Assert.Contains(new Vector3(-5, -8, 0), cells);
        Assert.DoesNotContain(new Vector3(0, -8, 0), cells);
        Assert.DoesNotContain(new Vector3(-6, 0, 0), cells);
    }

    // Put where each rule is tested: a weak enemy flees straight away from the tank, one chasing
    // within range keeps between its own range and the tank's (its spots are random: seed 1 picks
    // them), and one near the base with a clear line to it (the tank behind a wall) patrols the base.
    [Fact]
    public void EnemyAi_FleesAway_StaysInRange_PatrolsTheBaseOnItsOwnLineOfSight()
    {
        Player tank = Play(0);
        BaseEnemy enemy = App.GameManager.arrBaseEnemy[0];
        TankAi ai = enemy.GetComponent<TankAi>();
        enemy.transform.position = new Vector3(-2, 0, 1.5f);
        enemy.hp = 5;
        ai.ChangMoveStatus(MoveStatus.zuiJi);
        Engine.Run(1.5f);
        Assert.Equal(MoveStatus.taoPao, ai.moveStatu);
        Assert.InRange(enemy.transform.position.x, -2.2f, -1.8f);
        Assert.InRange(enemy.transform.position.z, 2.5f, 3.5f);

        enemy.transform.position = new Vector3(-2, 0, -1);
        enemy.hp = 1000;
        UnityEngine.Random.InitState(1);
        ai.ChangMoveStatus(MoveStatus.zuiJi);
        float farthest = 0;
        for (float t = 0; t < 5; t += 0.1f)
        {
            Engine.Run(0.1f);
            farthest = Mathf.Max(farthest, Vector3.Distance(enemy.transform.position, tank.transform.position));
        }
        Assert.InRange(farthest, 2, tank.attr.RNG + 0.25f);

        enemy = App.GameManager.arrBaseEnemy[1];
        ai = enemy.GetComponent<TankAi>();
        enemy.transform.position = new Vector3(1, 0, -1.3f);
        tank.transform.position = new Vector3(1, 0, 2.5f);
        ai.ChangMoveStatus(MoveStatus.suiJiXunLuo);
        Engine.Step();
        Assert.Equal(MoveStatus.dingDianPaiHuai, ai.moveStatu);
    }

    // The ultimate charges for 20 s; its strikes hit with the tank's 30 attack.
    [Fact]
    public void UltimateCharges_ClickedStrikesAlongTheBarrel()
    {
        Play(1);
        Image button = GameWorld.Find<Image>("Canvas/GameUI/daZHao");
        GameWorld.Click("daZHao");
        Assert.Empty(World("DaZhao"));
        Engine.Run(17.5f);
        Assert.Equal("daZhao0", button.sprite.name);
        Engine.Run(2);
        Assert.Equal((1f, "daZhao1"), (button.fillAmount, button.sprite.name));
        GameWorld.Click("daZHao");
        Assert.Equal((true, "daZhao0"), (button.fillAmount < 0.05f, button.sprite.name));
        Assert.Single(World("DaZhao"));
        Assert.True(RunUntil(() => Floating().Contains("-30"), 2));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DestroyedTanksVibrateThePhone_OnlyWithVibrationOn(bool on)
    {
        GameData save = GameWorld.Saved();
        save.TapEnabled = on;
        Play(0, 0, save);
        Assert.True(RunUntil(() => App.gameData.destoryTank > 0, 30));
        Assert.Equal(on, Android.AndroidPhone.vibrations > 0);
    }

    [Fact]
    public void PauseAndClose_LeaveALandedMineOnTheGround()
    {
        Play(0, (int)BulletEnum.diLei);
        Assert.True(RunUntil(() => World("diLei").Any(g => g.transform.position.y == 0), 12));
        Transform mine = World("diLei").First(g => g.transform.position.y == 0).transform;
        GameWorld.Click("stop");
        Engine.Run(1f);
        GameWorld.Click("PauseUI(Clone)/content/close");
        Engine.Run(0.5f);
        Assert.Equal(0, mine.position.y);
    }

    [Fact]
    public void PauseHoldsShellsInFlight_CloseLetsThemFlyOn()
    {
        Play(0, (int)BulletEnum.liuDan);
        Assert.True(RunUntil(() => World("daoDan").Length > 0, 12));
        Rigidbody shell = World("daoDan")[0].GetComponent<Rigidbody>();
        GameWorld.Click("stop");
        Vector3 at = shell.transform.position;
        Engine.Run(1f);
        Assert.Equal(at, shell.transform.position);
        GameWorld.Click("PauseUI(Clone)/content/close");
        Engine.Run(0.5f);
        Assert.NotEqual(at, shell.transform.position);
    }
}
