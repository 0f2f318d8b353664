/*
 * Checks the single rules behind the player jobs: which drags are refused, how a reused segment's
 * counter falls, star bands and saved stars, unlocking, hints, what an interstitial's close runs,
 * rewards, shop return, and list locks. Most tests seed StarRate through Launch.Start(progress:)
 * to open a stage at once, then read Lines to see whether a drag was taken.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, related cases together.</summary>
public class RuleTests
{
    static int Lines => Points.justOne.totalLine;

    [Fact]
    public void MovesAreRefusedOffTheSolutionOnAUsedSegmentAndAgainstTheArrow()
    {
        Launch.Start(progress: Launch.Progress("0", "0"));
        // A diagonal that is not a segment of the stage is refused, so 3 remain.
        Launch.Do("tap Play", "tap LEVEL 1", "tap 1", "drag -1.5 -1 1.5 1.5");
        Assert.Equal(3, Lines);
        // The bottom segment is taken, leaving 2, but going straight back over it is refused.
        Launch.Do("drag -1.5 -1 1.5 -1 -1.5 -1");
        Assert.Equal(2, Lines);

        Launch.Do("key Escape", "tap Back", "tap LEVEL 2", "tap 1");
        Assert.Single(Object.FindObjectsOfType<SpriteRenderer>(), r => r.gameObject.name == "Arrow(Clone)");
        // This direction runs against the arrow and is refused, leaving 3; the reverse drag below
        // is taken.
        Launch.Do("drag 0 1.5 -1.5 0");
        Assert.Equal(3, Lines);
        Launch.Do("drag -1.5 0 0 1.5");
        Assert.Equal(2, Lines);

        // The one single segment runs from a dot first met at index 4 back to the start dot.
        var (x, z, y) = (new Vector2(-1.5f, 0), new Vector2(0, 1.5f), new Vector2(1.5f, 0));
        // The path is written into the stage kept in GameController's Levels, so it takes effect
        // when stage 1 is opened again below.
        typeof(Maps).GetField("positions", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(GameController.main.Levels[1][0].GetComponent<Maps>(), new[] { x, z, x, z, y, z, y, x });
        Launch.Do("key Escape", "tap 1", "drag -1.5 0 0 1.5 -1.5 0 0 1.5 1.5 0 0 1.5 1.5 0 -1.5 0");
        Assert.Equal(0, Lines);
    }

    [Fact]
    public void TheCounterOfASegmentUsedTwiceCountsDown()
    {
        // Stage 2 of level 1 is open; its path crosses the bottom segment twice, so that segment's
        // counter starts at 2.
        Launch.Start(progress: Launch.Progress("30"));
        Launch.Do("tap Play", "tap LEVEL 1", "tap 2");
        Number counter = Object.FindObjectsOfType<Number>().Single();
        Assert.Equal("2", counter.GetComponent<SpriteRenderer>().sprite.name);
        Launch.Do("drag -1.5 -1 1.5 -1");
        Assert.Equal("1", counter.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(counter.multiLineSank.activeSelf);
        // The path crosses the bottom segment again, so the counter reaches 0 and the marker
        // hides.
        Launch.Do("drag 1.5 -1 0 1.5 -1.5 -1 1.5 -1");
        Assert.Equal("0", counter.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(counter.multiLineSank.activeSelf);
    }

    [Fact]
    public void StarsFollowTheTimeBands()
    {
        // Stage 2 of the first level: 3 stars under 5.6 s, 2 under 9.6 s, 1 under 13.6 s.
        Launch.Start(progress: Launch.Progress("30"));
        Launch.Do("tap Play", "tap LEVEL 1", "tap 2");
        // The saved digit follows the latest result, not the best: it drops from 3 to 2 to 1 to 0
        // round by round, and Replay restarts the clock each time.
        foreach (var (wait, stars) in new[] { (0, '3'), (5, '2'), (9, '1'), (13, '0') })
        {
            Launch.Do("wait " + wait, "drag -1.5 -1 1.5 -1 0 1.5 -1.5 -1 1.5 -1", "wait 1.1", "tap Cancel", "wait 0.2");
            Assert.Equal(stars, PlayerPrefs.GetString("StarRate")[1]);
            Launch.Do("tap Replay");
        }
    }

    [Fact]
    public void TheLastStageOfALevelUnlocksTheNextLevel()
    {
        Launch.Start(progress: Launch.Progress("330"));
        Launch.Do("tap Play", "tap LEVEL 1", "tap 3", "drag -1.5 -1.5 1.5 -1.5 1.5 1.5 -1.5 1.5 -1.5 -1.5", "wait 1.1", "tap Cancel", "wait 0.2");
        // Three stars on the last stage complete "333" and add a "0" level with its first stage
        // open; Next is off because no stage follows.
        Assert.Equal(Launch.Progress("333", "0"), PlayerPrefs.GetString("StarRate"));
        Assert.Contains("Next (off)", Launch.Buttons);
        Launch.Do("tap List");
        Assert.Equal(new[] { "Level(Clone)", "Level(Clone)", "Back", "Shop" }, Launch.Buttons);
    }

    [Fact]
    public void HintWithNoneLeftOpensTheShopPopupAndDrawsNothing()
    {
        Launch.Start();
        // With one hint saved under Hint123123, the first tap spends it and draws a segment
        // without a popup; the second tap, with none left, only opens the popup.
        PlayerPrefs.SetInt("Hint123123", 1);
        Launch.Do("tap Play", "tap LEVEL 1", "tap 1", "tap Hint");
        Assert.Equal(0, Launch.Hints);
        Assert.Equal(2, Lines);
        Assert.DoesNotContain("Close", Launch.Buttons);
        Launch.Do("tap Hint");
        Assert.Equal(2, Lines);
        Assert.Contains("Close", Launch.Buttons);
    }

    [Fact]
    public void AnInterstitialsCloseRunsWhatTodoNamesOnce()
    {
        Launch.Start();
        Assert.True(GameController.loaded);
        Launch.Do("tap Play", "tap LEVEL 1", "tap 1");
        Ads.todo = 2;
        Ads.main.ShowInterstitial();
        Program.Frames(2);
        Assert.Equal(new[] { "Next (off)", "List", "Replay" }, Launch.Buttons);
        Ads.todo = 1;
        Ads.main.ShowInterstitial();
        Program.Frames(2);
        Assert.Equal("Home", Launch.Scene);
        Launch.Do("tap Play");
        Ads.main.ShowInterstitial();
        Program.Frames(2);
        Assert.Equal("ListLevel", Launch.Scene);
        Assert.Equal(100, Ads.todo);
    }

    [Fact]
    public void AVideoRewardCountsOnceWhateverListensToIt()
    {
        Launch.Start();
        // After the level list has been opened and left, one video still gives one hint: 3 becomes
        // 4, not 5.
        Launch.Do("tap Play", "tap Back", "tap Shop", "tap Free hint");
        Assert.Equal(4, Launch.Hints);
    }

    [Fact]
    public void ShopBackReturnsToTheSceneItCameFrom()
    {
        Launch.Start();
        Launch.Do("tap Shop", "tap Back");
        Assert.Equal("Home", Launch.Scene);
        Launch.Do("tap Play", "tap Shop", "tap Back");
        Assert.Equal("ListLevel", Launch.Scene);
        Launch.Do("tap LEVEL 1", "tap Shop", "tap Back");
        Assert.Equal("ListStage", Launch.Scene);
        // Back from the shop reopens the stage from its start: the segment drawn before is undone,
        // and 3 remain.
        Launch.Do("tap 1", "drag -1.5 -1 1.5 -1", "key H", "tap Shop", "tap Back");
        Assert.Equal("GamePlay", Launch.Scene);
        Assert.Equal(3, Lines);
    }

    [Fact]
    public void LevelsAndStagesShowTheirLocksProgressAndStars()
    {
        Launch.Start(progress: Launch.Progress("321", "0"));
        PlayerPrefs.SetInt("LV1", 3);
        Launch.Do("tap Play");
        Assert.Equal(new[] { "LEVEL 1", "3/3", "LEVEL 2", "0/2", "3/5" }, Launch.Texts);
        Assert.Equal(new[] { "Level(Clone)", "Level(Clone)", "Back", "Shop" }, Launch.Buttons);

        Launch.Do("tap LEVEL 1");
        Color grey = GameController.main.colors[5], white = new Color(1, 1, 1, 1);
        // The digits 3, 2 and 1 give white stars with no grey, one grey and two grey ones
        // respectively.
        Assert.Equal(new[] { white, white, white, white, white, grey, white, grey, grey },
            Object.FindObjectsOfType<Stage>().SelectMany(s => new[] { s.star1.color, s.star2.color, s.star3.color }));
        Launch.Do("tap Back", "tap LEVEL 2");
        Stage locked = Object.FindObjectsOfType<Stage>().Last();
        Assert.True(locked.lockImg.activeSelf);
        Assert.False(locked.star.activeSelf);
        Assert.Equal(new[] { "Stage(Clone)", "Stage(Clone) (off)", "Back", "Shop" }, Launch.Buttons);
    }
}
