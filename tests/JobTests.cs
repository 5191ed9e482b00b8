using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One short test a job, each on a fresh scene built by the player's scene code and driven as a
// player drives it.
public class JobTests
{
    public JobTests() {
        PlayerPrefs.DeleteAll();
        Scene.Build();
        Engine.Frame(Player.Step);
    }

    internal static void Do(params string[] commands) {
        foreach (string command in commands) Player.Run(command);
    }
    static string Text(string path) { return Player.Find(path).GetComponent<UILabel>().text; }
    static bool Shown(string path) { return Player.Find(path).activeInHierarchy; }
    static int Count(string name) { return Engine.Objects.Count(o => o.name == name && o.activeInHierarchy); }
    static GameManager Game { get { return GameManager.Instance(); } }
    static void Play() { Do("click mapBut0", "click SettingPanel/closeBut"); }

    static void UntilFailed() {
        for (int i = 0; i < 6000 && !Game.failed; i++) Engine.Frame(Player.Step);
    }

    [Fact]
    public void StartPanelOpensMapsUpToTheOneAfterThePassedOne() {
        Assert.True(Shown("mapBut0"));
        Assert.False(Shown("mapBut1"));
        PlayerPrefs.SetInt("passKey", 1);
        Scene.Build();
        Do("wait 0");
        Assert.True(Shown("mapBut2"));
        Assert.False(Shown("mapBut3"));
        Do("click mapBut2");
        Assert.False(Shown("StarGamePanel/view"));
        Assert.Equal(2, Game.mapType);
        Assert.Equal(8, Count("Chicken(Clone)"));
    }

    [Fact]
    public void SettingPanelShowsLocksAndWeaponsAndCloseStartsTheBattle() {
        Do("click mapBut0");
        Assert.False(Shown("weaponUnit0/lockIcon"));
        Assert.True(Shown("weaponUnit1/lockIcon"));
        Assert.Equal("weaponBase0", Player.Find("cockSettingUnit0/weapojnBase").GetComponent<UITexture>().mainTexture.name);
        Do("click SettingPanel/closeBut");
        Assert.True(Game.setIsOver);
        Assert.True(Shown("BattlePanel/view"));
        Assert.False(Shown("SettingPanel/view"));
    }

    [Fact]
    public void CocksShootMonstersAndWavesFollow() {
        Play();
        Do("wait 15");
        Assert.True(Game.killMonNum > 0);
        Assert.Equal(Game.killMonNum * 10, Game.coinNum);
        Assert.True(Game.bulletNum >= Game.killMonNum);
        Assert.True(Game.curWave > 0);
    }

    [Fact]
    public void HudRefreshesEverySecond() {
        Play();
        Do("set GameManager coinNum 500", "set GameManager curWave 3", "wait 1.1");
        Assert.Equal("500", Text("BattlePanel/coinNum"));
        Assert.Equal("3", Text("BattlePanel/wave"));
        Assert.Equal("8/8", Text("checkenNum"));
    }

    [Fact]
    public void SpeedButtonDoublesGameTime() {
        Play();
        Do("click BattlePanel/speedBut");
        Assert.Equal("×2", Text("speedBut/Label"));
        float start = Time.time;
        Do("wait 1");
        Assert.InRange(Time.time - start, 1.99f, 2.01f);
        Do("click BattlePanel/speedBut");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PauseShowsTheWindowBlursAndFreezes() {
        Play();
        Do("click pauseBut");
        Assert.True(Shown("pauseWin"));
        Assert.Equal("pause", Player.Find("pauseIcon").GetComponent<UISprite>().spriteName);
        Assert.True(Camera.main.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled);
        float start = Time.time;
        Do("wait 1");
        Assert.Equal(start, Time.time);
        Do("click pauseWin/close");
        Assert.False(Shown("pauseWin"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void WeaponPanelUpgradesForCoinsAndForAnAd() {
        Play();
        Do("set GameManager coinNum 1000", "click showInfoBut");
        Assert.Equal("lv 1", Text("CockInfoPanel/lv"));
        Do("click cockUnit0/coinBut");
        Assert.Equal(900, Game.coinNum);
        Assert.Equal("lv 2", Text("CockInfoPanel/lv"));
        Assert.Equal("40", Text("attackV"));
        Do("click cockUnit0/adBut");
        Assert.Equal("lv 7", Text("cockUnit0/lv"));
        Assert.Equal("700", Text("cockUnit0/coinNum"));
        Do("click CockInfoPanel/closeBut");
        Assert.True(Shown("BattlePanel/view"));
    }

    [Fact]
    public void SettingButtonResetsTheRunAndHoldsTheGame() {
        Play();
        Do("wait 1", "click settingBut");
        Assert.True(Shown("SettingPanel/view"));
        Assert.Empty(MonsterCommand.Instance().monsterList);
        Assert.False(Game.setIsOver);
        Assert.Equal(0, Time.timeScale);
        Do("click SettingPanel/closeBut");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AdsGiveCoinsFromTheHudAndThePauseWindow() {
        Play();
        Do("click addCoinByADBut");
        Assert.Equal(50, Game.coinNum);
        Do("set GameManager curWave 20", "click pauseBut", "click pauseWin/adBut");
        Assert.Equal(200, Game.coinNum);
        Assert.False(Shown("pauseWin"));
    }

    [Fact]
    public void FifthTapOpensTheTestMenu() {
        Play();
        Do("click showTestBut", "click showTestBut", "click showTestBut", "click showTestBut");
        Assert.False(Shown("testG"));
        Do("click showTestBut", "click addTenWave", "click addMillionCoin", "click addLevel");
        Assert.Equal(10, Game.curWave);
        Assert.Equal(100000, Game.coinNum);
        Assert.Equal(18, ScenceManager.Instance().curCockList[0].arrowRef.data.level);
    }

    [Fact]
    public void EscapeOpensTheExitDialog() {
        Play();
        Do("key Escape");
        Assert.True(Shown("ExitPanel/view"));
        Do("click ExitPanel/closeBut");
        Assert.False(Shown("ExitPanel/view"));
        Assert.False(Engine.quit);
        Do("key Escape", "click exitBut");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void TapSendsTheNextArrowsThere() {
        Play();
        Do("tap 768 296");
        Assert.All(ScenceManager.Instance().curCockList, c => Assert.Equal(new Vector3(2, -1, 0), c.forceTagetPos));
        Do("wait 1.2");
        Assert.All(ScenceManager.Instance().curCockList, c => Assert.Equal(Vector3.zero, c.forceTagetPos));
        Do("wait 1");
        Transform ground = Player.Find("Ground").transform;
        Assert.Equal(3, Engine.Objects.Count(o => o.name == "Arrow(Clone)" && o.transform.parent == ground && o.transform.position.x > -1 && o.transform.position.x <= 2));
    }

    [Fact]
    public void SpecialWithoutEnergyWarnsAndTheWarningRisesAndHides() {
        Play();
        Do("click specailButA");
        Assert.True(Shown("warringLabel"));
        Assert.Equal("能量不足", Text("warringLabel"));
        Do("wait 2");
        Assert.True(Player.Find("warringLabel").transform.localPosition.y > 100);
        Do("wait 1");
        Assert.False(Shown("warringLabel"));
    }

    [Fact]
    public void SpecialSpendsEnergyOnEveryMonster() {
        Play();
        Do("set GameManager energyNum 25", "click specailButB");
        Assert.Equal(25 - 20 + 3, Game.energyNum);
        Assert.Empty(MonsterCommand.Instance().monsterList);
        Assert.Equal(3, Game.killMonNum);
    }

    [Fact]
    public void HensTakenFailTheGameThenContinuesAndTheAddChickenWindow() {
        Play();
        Do("set Cock0 enabled false", "set Cock1 enabled false", "set Cock2 enabled false");
        UntilFailed();
        Assert.True(Shown("failG"));
        Assert.Equal("8/8", Text("lastNumLabel"));
        Assert.False(Shown("addChickenBut"));
        for (int i = 0; i < 8; i++) {
            Do("click playContinueByAD");
            Assert.False(Shown("ClearingPanel/view"));
            Assert.Single(ScenceManager.Instance().curChickenList);
            UntilFailed();
        }
        Assert.Equal("0/8", Text("lastNumLabel"));
        Do("click playContinueByAD");
        Assert.True(Game.failed);
        Do("click addChickenBut", "click confirmBut");
        Assert.Equal(8, ScenceManager.Instance().curChickenList.Count);
        Assert.False(Game.failed);
        UntilFailed();
        Assert.Equal("8/8", Text("lastNumLabel"));
    }

    [Fact]
    public void AfterAFailBackReturnsToTheStartAndPlayAgainRestarts() {
        Play();
        Do("set Cock0 enabled false", "set Cock1 enabled false", "set Cock2 enabled false");
        UntilFailed();
        Do("click playAgainB");
        Assert.Equal(0, Game.curWave);
        Assert.Equal(8, ScenceManager.Instance().curChickenList.Count);
        Assert.False(Shown("ClearingPanel/view"));
        UntilFailed();
        Do("click backBut");
        Assert.True(Shown("StarGamePanel/view"));
        Assert.False(Game.setIsOver);
    }

    [Fact]
    public void LastWaveWinsAndNextStepsThroughStatsWeaponAndSkillUnlocks() {
        Play();
        Do("set GameManager curWave 29", "set GameManager energyNum 10", "click specailButA", "wait 0.1");
        Assert.True(Shown("winG/gameInfoG"));
        Assert.False(Game.setIsOver);
        Assert.Equal(0, PlayerPrefs.GetInt("passKey", -1));
        Do("click nextBut", "click nextBut");
        Assert.Equal("flyKnife", Player.Find("ClearingPanel/weaponIcon").GetComponent<UISprite>().spriteName);
        Assert.Contains(1, Game.unLockedWeaponIndex);
        Do("wait 2.1", "click nextBut", "wait 0");
        Assert.True(Shown("unLockSkillG"));
        int type = Enumerable.Range(0, 7).Single(i => PlayerPrefs.GetInt("skillStep" + i) == 1);
        Assert.Equal(Game.skillDefData[type].content, Text("skillContent"));
        Do("wait 2.1", "click nextBut", "wait 0");
        Assert.True(Shown("playAgainA"));
        Assert.False(Shown("nextBut"));
    }

    [Fact]
    public void SkillCardsPriceByUnlockStepFromWaveTen() {
        PlayerPrefs.SetInt("skillStep0", 1);
        PlayerPrefs.SetInt("skillStep1", 2);
        Scene.Build();
        Do("wait 0");
        Assert.Equal("60", Text("skill_attack/coinNum"));
        Do("set GameManager curWave 10", "click mapBut0");
        Assert.Equal("30", Text("skill_attack/coinNum"));
        Assert.False(Shown("skill_speed/coinNum"));
        Assert.Equal("80", Text("skill_interval/coinNum"));
        Assert.DoesNotContain(SkillType.speed, SkillManager.Instance().unLockedSkillList);
    }

    [Fact]
    public void SpaceShipComesDownAndLightsUp() {
        Do("menu SpaceShip 进入", "wait 5");
        Assert.True(Shown("SpaceShip/light"));
        Do("menu SpaceShip 离开", "wait 5");
        Assert.False(Shown("SpaceShip/light"));
    }

    [Fact]
    public void TestParticleSpawnsABatch() {
        Do("set TestParticle test true");
        Assert.Equal(50, Count("TestVfx(Clone)"));
        Do("set TestParticle testParticle false", "set TestParticle test true");
        Assert.Equal(50, Count("TestSprite(Clone)"));
        Do("wait 0.6");
        Assert.Equal(0, Count("TestSprite(Clone)"));
    }

    [Fact]
    public void ClearingMenuItemsWinAndClearProgress() {
        Do("menu ClearingPanel testWin");
        Assert.True(Shown("winG"));
        Assert.True(PlayerPrefs.HasKey("passKey"));
        Do("menu ClearingPanel 清理");
        Assert.False(PlayerPrefs.HasKey("passKey"));
    }
}
