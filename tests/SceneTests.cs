/*
 * Plays the example game end to end and checks what a player would see. Each test first calls
 * Start to register and play the scenes. It then feeds typed command lines to Player.Do, such as
 * "wait", "tap", "click Type Method", "load", "key" and "alert", and steps frames through
 * EngineHost.Frame. After that it checks scene objects, HUD texts and GameSettings. Slot, Put and
 * Pivot search the live scene, so they only work after Start has built a GameLevel and a
 * PivotRotation.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The jobs as a player reaches them: the example's scenes and typed commands.</summary>
public class SceneTests : EngineTest
{
    /// <summary>
    /// Register comes before Play. Calling Start a second time in a test, as the endless test does,
    /// restarts the round on the engine's current settings.
    /// </summary>
    static void Start(bool endless = false)
    {
        Scenes.Register();
        Scenes.Play(endless);
    }

    /// <summary>
    /// Lines run in order. A line that throws stops the rest, and the exception reaches the test.
    /// </summary>
    static void Do(params string[] lines)
    {
        foreach (var line in lines) Player.Do(line);
    }

    /// <summary>Steps frames until the condition holds; false if it never did within the time.</summary>
    static bool Saw(Func<bool> condition, float seconds)
    {
        // The condition is checked before each step, so a condition that already holds advances no
        // time. For seconds = 1 it checks up to 60 times, stepping 60 frames of 1/60 s, and checks
        // once more after the last frame.
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            if (condition()) return true;
            EngineHost.Frame(1f / 60);
        }
        return condition();
    }

    static Circle Slot(int ring, int index)
    {
        // Ring 0 is the center slot, ring 1 has 6 slots and ring 2 has 12, as TheRoundStarts
        // asserts.
        return Object.FindObjectOfType<GameLevel>().circleList[ring][index];
    }

    static void Put(int ring, int index, int number)
    {
        // The orb is placed at the slot's world position with no rotation. Its number is set
        // before AddChild, so the slot takes in the final value.
        var orb = Object.Instantiate(Scenes.orbPrefab, Slot(ring, index).transform.position, Quaternion.identity).GetComponent<CircleColor>();
        orb.number = number;
        Slot(ring, index).AddChild(orb);
    }

    static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    static PivotRotation Pivot { get { return Object.FindObjectOfType<PivotRotation>(); } }

    [Fact]
    public void TheRoundStarts()
    {
        Start();
        Do("wait 1");
        // One second in, the Discard button is still disabled; by four seconds it is enabled.
        Assert.False(GameObject.Find("Discard").GetComponent<Button>().interactable);
        Do("wait 3");

        var rings = Object.FindObjectOfType<GameLevel>().circleList;
        Assert.Equal(new[] { 1, 6, 12 }, rings.Select(r => r.Count));
        Assert.Equal(6, Slot(0, 0).neighbors.Count);
        Assert.All(rings[1], c => Assert.Equal(6, c.neighbors.Count));
        // The neighbor counts add up as 6 for the center, plus 6 × 6 = 36 for ring 1, leaving 42
        // for the 12 outer slots.
        Assert.Equal(84, rings.SelectMany(r => r).Sum(c => c.neighbors.Count));
        // Index 11 of the outer ring neighbors index 0 of ring 1, so the outer ring wraps around.
        Assert.Contains(Slot(2, 11), Slot(1, 0).neighbors);
        Assert.NotNull(Player.Current());
        float angle = Pivot.transform.eulerAngles.z;
        Do("wait 0.5");
        // The pivot keeps turning, so its angle changes within half a second.
        Assert.NotEqual(angle, Pivot.transform.eulerAngles.z);
        Assert.Equal("10", Text("Laps"));
        Assert.Equal("3", Text("DiscardText"));
        Assert.True(GameObject.Find("Discard").GetComponent<Button>().interactable);
    }

    [Fact]
    public void EndlessModeIsLockedUntilBoughtThenShowsInfiniteLaps()
    {
        Start(endless: true);
        Do("wait 4");
        // With endless mode not bought, the endless start logs the lock and keeps the usual 10
        // laps.
        Assert.Contains("endless mode is locked until it is bought", console.ToString());
        Assert.Equal("10", Text("Laps"));
        GameSettings.settings.endlessmode = true;
        Start(endless: true);
        Do("wait 4");
        Assert.Equal("∞", Text("Laps"));
        Assert.True(Pivot.laps > 99990);
    }

    [Fact]
    public void ATapLandsTheOrbInTheNearestFreeSlotAndTheNextOrbArrives()
    {
        Start();
        Do("wait 4");
        int number = Player.Current().number, next = Player.Next().number;
        Do("tap", "wait 1");
        // The first tap lands in the empty center slot, so the center holds the number that was
        // current.
        Assert.Equal(number, Slot(0, 0).GetChildNumber());
        Do("tap", "wait 1");
        Assert.Contains(next, Object.FindObjectOfType<GameLevel>().circleList[1].Select(c => c.GetChildNumber()));
        Assert.NotNull(Player.Current());
    }

    [Fact]
    public void ThreeEqualOrbsMergeIntoOneOfDoubleTheValue()
    {
        Start();
        Do("wait 4");
        // The center tap makes three 2s: two on ring 1 and one in the center.
        Put(1, 0, 2);
        Put(1, 1, 2);
        Player.Current().number = 2;
        Do("tap");
        Assert.True(Saw(() => GameObject.Find("RewardText") && Text("RewardText") == "+2", 1));
        Assert.True(Saw(() => Object.FindObjectOfType<Line>(), 2));
        Do("wait 2");
        // The merge leaves a single 4 in the center and empties both ring slots. The score gains 4
        // at combo x1.
        Assert.Equal(4, Slot(0, 0).GetChildNumber());
        Assert.False(Slot(1, 0).hasChild || Slot(1, 1).hasChild);
        Assert.Equal("4", Text("Score"));
        Assert.Equal("x1", Text("Combo"));
        Assert.Null(Object.FindObjectOfType<Line>());
    }

    [Fact]
    public void AChainMergeRaisesTheComboAndTheLapsAndShowsTheGain()
    {
        Start();
        Do("wait 4");
        // The tapped 2 merges with the two 2s into a 4 in the center. That 4 merges with the two
        // 4s into an 8, so the combo is x2 and the score is 4 + 8 = 12.
        Put(1, 0, 2);
        Put(1, 1, 2);
        Put(1, 3, 4);
        Put(1, 4, 4);
        Player.Current().number = 2;
        float laps = Pivot.laps;
        Do("tap");
        // The chain adds more than 2 laps, and the gain shows as "+ 2 LAPS".
        Assert.True(Saw(() => Pivot.laps > laps + 2, 4));
        Assert.True(Saw(() => Text("ComboReward") == "+ 2 LAPS", 0.5f));
        Assert.Equal(8, Slot(0, 0).GetChildNumber());
        Assert.Equal("x2", Text("Combo"));
        Assert.Equal("12", Text("Score"));
    }

    [Fact]
    public void LapsCountDownTurnRedUnderTenAndEndTheRoundAtZero()
    {
        Start();
        // Laps count down from 10. At 9 the Laps text is already red.
        Assert.True(Saw(() => Text("Laps") == "9", 8));
        Assert.Equal(Color.red, GameObject.Find("Laps").GetComponent<Text>().color);
        Assert.True(Saw(() => Pivot.laps == 0, 30));
        Assert.True(Saw(() => EngineHost.scene == "GameOver", 4));
    }

    [Fact]
    public void AFullBoardEndsTheRoundAndGameOverCollapsesBoardAndHud()
    {
        Start();
        Do("wait 4");
        for (int ring = 1; ring < 3; ring++)
            for (int i = 0; i < ring * 6; i++) Put(ring, i, 2 << (ring * 6 + i));
        Player.Current().number = 1;
        Do("tap");
        var contour = GameObject.Find("Contour").transform;
        var panel = GameObject.Find("Panel").transform;
        // After the round ends, the contour and the board slots shrink to near zero scale, then
        // the panel collapses in y.
        Assert.True(Saw(() => contour.localScale.x < 0.001f && Slot(2, 5).transform.localScale.x < 0.001f, 3));
        Assert.True(Saw(() => panel.localScale.y < 0.001f, 1));
        Assert.True(Saw(() => EngineHost.scene == "GameOver", 1));
        Assert.NotNull(GameObject.Find("LevelXP"));
    }

    [Fact]
    public void SwapWhenLockedShowsAnAdThatUnlocksItThenExchangesTheOrbs()
    {
        Start();
        // A play count of 1 makes this a returning player, so swap starts locked.
        GameSettings.settings.playcount = 1;
        Do("wait 4");
        Assert.True(Object.FindObjectOfType<GamePlay>().locked.activeSelf);
        // While swap is locked, the first OnSwap shows an ad whose reward unlocks swap and hides
        // the lock. The second OnSwap exchanges the current and next orbs.
        Do("click GamePlay OnSwap");
        Assert.True(GameSettings.settings.swap);
        Assert.False(Object.FindObjectOfType<GamePlay>().locked.activeSelf);
        int current = Player.Current().number, next = Player.Next().number;
        Do("click GamePlay OnSwap", "wait 0.5");
        Assert.Equal(next, Player.Current().number);
        Assert.Equal(current, Player.Next().number);
    }

    [Fact]
    public void ANewPlayersRoundStartsWithSwapUnlockedAndAReturningPlayersLocked()
    {
        Start();
        Do("wait 0.1");
        Assert.True(GameSettings.settings.swap);
        // The text right after "swap: " in the player state, up to the next space, names the lock
        // state.
        Assert.Equal("unlocked", Player.State().Split("swap: ")[1].Split(' ')[0]);
        GameSettings.settings.playcount = 1;
        Do("load Game", "wait 0.1");
        Assert.False(GameSettings.settings.swap);
        Assert.Equal("locked", Player.State().Split("swap: ")[1].Split(' ')[0]);
    }

    [Fact]
    public void DiscardSpendsOneAndReplacesTheOrbAndWithNoneLeftChangesNothing()
    {
        Start();
        Do("wait 4");
        var orb = Player.Current();
        int next = Player.Next().number;
        Do("click GamePlay Discard");
        // Discards start at 3. One discard leaves 2, destroys the current orb and promotes the
        // next.
        Assert.Equal("2", Text("DiscardText"));
        Assert.False(orb);
        Assert.Equal(next, Player.Current().number);

        GameSettings.settings.discard = 0;
        orb = Player.Current();
        // With no discards left, the click keeps the same orb and the count stays at 0.
        Do("click GamePlay Discard");
        Assert.Equal("0", Text("DiscardText"));
        Assert.Same(orb, Player.Current());
    }

    [Fact]
    public void PauseStopsTimeSavesItsTogglesAndResumesOrQuitsToTheMenu()
    {
        Start();
        Do("wait 4", "click GameHud OnPause");
        float laps = Pivot.laps;
        Do("wait 1", "click Pause OnSound", "click Pause OnMusic");
        // While paused, the laps do not move.
        Assert.Equal(laps, Pivot.laps);
        Assert.False(GameSettings.settings.sound || GameSettings.settings.music);
        Do("click Pause OnClose", "wait 1");
        // Closing the pause menu lets the laps count down again.
        Assert.True(Pivot.laps < laps);
        Do("click GameHud OnPause", "click Pause OnQuit", "wait 3");
        Assert.Equal("MainMenu", EngineHost.scene);
        // Quitting reaches MainMenu and sets time scale back to 1.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SettingsOpensTogglesMailsSupportAndCloses()
    {
        Start();
        Do("load MainMenu", "wait 0.1", "click Settings Init");
        var group = GameObject.Find("Settings").GetComponent<CanvasGroup>();
        Assert.Equal(1, group.alpha);
        Do("click Settings OnSound", "click Settings OnCostumerSupport");
        Assert.False(GameSettings.settings.sound);
        Assert.Equal("mailto:support@orbstudio.example?subject=Hi&body=", Application.openedURL);
        // Setting the platform to IPhonePlayer sends the restore through its iPhone path, which
        // logs whether it continues.
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "IPhonePlayer");
        Do("click Settings OnRestorePurchase");
        Assert.Contains("RestorePurchases continuing: True", console.ToString());
        Do("click Settings OnClose", "wait 1.1");
        // Closing fades the group to alpha 0 within 1.1 s.
        Assert.Equal(0, group.alpha);
    }

    [Fact]
    public void ShopVideoAddsADiscard()
    {
        Start();
        Do("wait 1", "load MainMenu", "click Shop OnVideoDiscard");
        Assert.Equal(4, GameSettings.settings.discard);
        // The main menu has no active Background, so a tap there throws.
        Assert.Equal("no active Background", Assert.Throws<ArgumentException>(() => Do("tap")).Message);
    }

    [Fact]
    public void LevelXPFillsAndLevelsUpCarryingTheRestOver()
    {
        Start();
        Do("load MainMenu", "wait 0.1");
        Assert.Equal("LEVEL 1 - 10 LAPS", Text("LevelText"));
        // The 500 XP first take 200 to go from level 1 to level 2. The other 300 carry over toward
        // the next 700, and the bar shows 300 / 700.
        Do("click LevelXP Progress 500", "wait 6");
        Assert.Equal("LEVEL 2 - 12 LAPS", Text("LevelText"));
        // The stored level is one below the level shown: 1 is displayed as LEVEL 2. The laps go
        // from 10 to 12.
        Assert.Equal(1, GameSettings.settings.level);
        Assert.Equal(300, GameSettings.settings.currxp);
        Assert.Equal(300f / 700, GameObject.Find("Bar").transform.localScale.x, 3);
    }

    [Fact]
    public void LevelingupOpensAndCloses()
    {
        Start();
        Do("load MainMenu");
        var item = GameObject.Find("LevelUpText").transform;
        var group = GameObject.Find("Levelingup").GetComponent<CanvasGroup>();
        float home = item.position.y;
        Do("click Levelingup Init", "wait 2");
        // Opening brings the text back to its home height, within two decimals, with the group
        // fully shown.
        Assert.Equal(home, item.position.y, 2);
        Assert.Equal(1, group.alpha);
        Do("click Levelingup OnClose", "wait 2");
        // Closing moves the text above the top of the screen and makes the group non-interactive.
        Assert.True(item.position.y > Screen.height);
        Assert.False(group.interactable);
    }

    [Fact]
    public void TheBackKeyDialogQuitsOnButtonZeroOnly()
    {
        Start();
        // Escape opens the quit dialog. Button 1 leaves the app running; button 0 requests quit.
        Do("key escape", "alert 1");
        Assert.False(Application.quitRequested);
        Do("key escape", "alert 0");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void TheContinuePromptCountsDownToGameOverAndDisappearGivesSixLaps()
    {
        Start();
        Do("wait 4");
        var title = GameObject.Find("Title").GetComponent<Text>();
        Assert.Equal(0, title.color.a);
        float laps = Pivot.laps;
        Do("click Continue Disappear");
        // Disappear grants about 6 laps, checked as more than 5.9.
        Assert.True(Pivot.laps > laps + 5.9f);
        Do("click Continue Init", "wait 2");
        // What is seen of the title: its own alpha times its group's.
        Assert.Equal(1, title.color.a * GameObject.Find("Continue").GetComponent<CanvasGroup>().alpha, 2);
        // Four seconds after the prompt opens, the scene is still Game; within four more it is
        // GameOver.
        Do("wait 4");
        Assert.Equal("Game", EngineHost.scene);
        Assert.True(Saw(() => EngineHost.scene == "GameOver", 4));
    }
}
