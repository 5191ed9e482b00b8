/*
 * Tests arrow hits, cock levelling and the clearing panel's time text by driving a built scene
 * frame by frame. The constructor clears PlayerPrefs, builds the scene, runs one frame and takes
 * the first cock. Spawn and Shoot place monsters and arrows, and Frames advances the game so hits
 * can be checked.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// The rules the jobs rest on: how an arrow hits, and how the clearing panel writes a time.
public class RuleTests
{
    Cock cock;

    public RuleTests() {
        PlayerPrefs.DeleteAll();
        Scene.Build();
        Engine.Frame(Player.Step);
        cock = ScenceManager.Instance().curCockList[0];
        // criptRate is zeroed so hits do ordinary damage; CritKills sets it to 100 itself.
        cock.arrowRef.data.criptRate = 0;
    }

    Monster Spawn(int map, float x) {
        // Each monster sits at height 0.5, the same height Shoot fires from, and is added to
        // monsterList as well as the scene.
        Monster mon = Object.Instantiate(MonsterCommand.Instance().monsterPrefabs[map], new Vector3(x, 0.5f, 0), Quaternion.identity);
        MonsterCommand.Instance().monsterList.Add(mon);
        return mon;
    }

    Arrow Shoot(Vector3 from, Vector3 velocity) {
        Arrow arrow = (Arrow)Object.Instantiate(cock.arrowRef, from, Quaternion.identity);
        // The arrow gets a new WeaponData built from arrowRef.data, so values set on arrowRef
        // before the call, such as crossNum, reach the shot.
        arrow.data = new WeaponData(cock.arrowRef.data);
        arrow.rig.velocity = velocity;
        return arrow;
    }

    static void Frames(int n) {
        for (int i = 0; i < n; i++) Engine.Frame(Player.Step);
    }

    [Fact]
    public void LevelBonusShrinksToNothingAtLevelThirty() {
        cock.arrowRef.level = 29;
        // Raising level 29 by 2 crosses level thirty, where the test name says the level bonus
        // stops.
        cock.UpdataLevel(2);
        Assert.Equal(11, cock.arrowRef.data.attack);
        Assert.Equal(31, cock.arrowRef.data.level);
        Assert.Equal(3200, cock.GetUpdateCost());
    }

    [Fact]
    public void ArrowPiercesUntilItsCountIsSpentThenSticks() {
        Monster first = Spawn(0, 0), second = Spawn(0, 2);
        cock.arrowRef.data.crossNum = 2;
        Arrow arrow = Shoot(new Vector3(-1, 0.5f, 0), new Vector3(30, 0, 0));
        // At 30 units per second from x = -1, the arrow reaches the first monster at x = 0 within
        // three frames and should still be flying.
        Frames(3);
        Assert.Equal(20, first.HP);
        Assert.Null(arrow.transform.parent);
        Frames(4);
        Assert.Equal(20, second.HP);
        Assert.Equal(second.transform, arrow.transform.parent);
        Assert.True(arrow.rig.isKinematic);
        Assert.Null(arrow.GetComponent<TrailRenderer>());
    }

    [Fact]
    public void CritKills() {
        Monster mon = Spawn(0, 0);
        cock.arrowRef.data.criptRate = 100;
        Shoot(new Vector3(-1, 0.5f, 0), new Vector3(30, 0, 0));
        Frames(3);
        Assert.False(mon);
        Assert.Equal(1, GameManager.Instance().killMonNum);
    }

    [Fact]
    public void AfterWaveTwentyAnUnbrokenShieldBouncesTheArrowAndBreaks() {
        GameManager.Instance().curWave = 21;
        Monster mon = Spawn(2, 0);
        Arrow arrow = Shoot(new Vector3(-3, 0.5f, 0), new Vector3(30, 0, 0));
        Frames(6);
        Assert.True(mon.shield.isBreak);
        Assert.Equal(30, mon.HP);
        Assert.Null(arrow.transform.parent);
        Assert.True(arrow.rig.velocity.x < 0);
    }

    [Fact]
    public void GroundPinsTheArrowAndTheFieldsEdgesDestroyIt() {
        Arrow landed = Shoot(new Vector3(0, 0, 0), Vector3.zero);
        Arrow gone = Shoot(new Vector3(10.5f, 3, 0), Vector3.zero);
        Frames(30);
        // The arrow dropped at the origin falls onto Ground and is parented there. The one at x =
        // 10.5 is past the field's edge.
        Assert.Equal("Ground", landed.transform.parent.gameObject.name);
        Assert.True(landed.rig.isKinematic);
        // Unity's overloaded bool is false for a destroyed object, so this passes once the arrow
        // is gone.
        Assert.False(gone);
    }

    [Fact]
    public void CollisionPathHurtsAndKeepsThePiercingArrowsSpeed() {
        Monster mon = Spawn(0, 0);
        cock.arrowRef.data.crossNum = 2;
        Arrow arrow = Shoot(new Vector3(-1, 0.5f, 0), new Vector3(30, 0, 0));
        // Without the trigger, hits go through the collision path rather than the trigger path.
        arrow.GetComponent<BoxCollider>().isTrigger = false;
        Frames(3);
        Assert.Equal(20, mon.HP);
        Assert.Equal(15, arrow.rig.velocity.magnitude, 1);
    }

    [Theory]
    [InlineData(3725, "Chinese", 0, "1时02分05秒")]
    [InlineData(3600, "Chinese", 0, "1时")]
    [InlineData(0, "Chinese", 0, "0秒")]
    [InlineData(90061, "English", 0, "1dd01hr01min")]
    [InlineData(125, "Chinese", 1, "02:05")]
    public void ClearingPanelWritesTimes(int seconds, string language, int type, string shown) {
        // TimeDisplay is a private instance method, so it is found by reflection and invoked on
        // the panel singleton.
        MethodInfo timeDisplay = typeof(ClearingPanel).GetMethod("TimeDisplay", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.Equal(shown, timeDisplay.Invoke(ClearingPanel.Instance(), new object[] { seconds, language, type }));
    }
}
