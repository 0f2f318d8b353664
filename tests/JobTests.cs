/*
 * Runs each player job end to end. A test starts a session with Launch.Start, feeds Launch.Do a
 * list of tap, drag, key and wait commands, and then checks the scene, the shown texts and
 * buttons, PlayerPrefs, and how often a line appears in Launch.Log. Sessions restarted with
 * keepPrefs: true check that muting and ad removal survive a restart. A purchase succeeds only
 * after UnityPurchasing.ApproveNextPurchase.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job in DESIGN.md, driven through the example's commands as a player would.</summary>
public class JobTests
{
    /// <summary>
    /// The four dots of stage 1 of level 1 in drawing order; one drag through them draws all three
    /// of its segments.
    /// </summary>
    const string Stage1 = "drag -1.5 -1 1.5 -1 1.5 1.5 -1.5 1.5";
    static readonly string[] Result = { "Next", "List", "Replay" };

    /// <summary>
    /// Splitting the whole log on text gives one more piece than there are matches: two matches
    /// give three pieces, so the result is 2.
    /// </summary>
    static int Count(string text) => Launch.Log.ToString().Split(text).Length - 1;

    /// <summary>
    /// Matches the object name exactly, so clones must be counted by their "(Clone)" name.
    /// </summary>
    static int Objects(string name) => Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.gameObject.name == name);

    [Fact]
    public void LoadingShowsItsDotsThenHomeWithTheLevelsAndNewProgress()
    {
        Launch.Fresh();
        // Program.Start is called here without Launch.Start, so the loading screen can be checked
        // before any time passes.
        Program.Start();
        Assert.Contains("Loading.", Launch.Texts);
        Assert.Empty(Launch.Buttons);
        Launch.Do("wait 0.1");
        Assert.Equal("Home", Launch.Scene);
        Assert.Contains("Play", Launch.Buttons);
        Assert.DoesNotContain("Loading.", Launch.Texts);
        Assert.Equal(new[] { 3, 2 }, GameController.main.Levels.Select(stages => stages.Length));
        Assert.Equal(Launch.Progress("0"), PlayerPrefs.GetString("StarRate"));
        // The dots grow with time: there are two by 0.8 s in all and three by 1.55 s.
        Launch.Do("wait 0.7");
        Assert.Equal("Loading..", LoadControl.main.textLoading.text);
        Launch.Do("wait 0.75");
        Assert.Equal("Loading...", LoadControl.main.textLoading.text);
    }

    [Fact]
    public void HomeQuitPromptLinksShareRatePromoAndSpeaker()
    {
        Launch.Start();
        // Escape on Home opens the quit prompt, and a second press closes it.
        Launch.Do("key Escape");
        Assert.Contains("Quit", Launch.Buttons);
        Launch.Do("key Escape");
        Assert.DoesNotContain("Quit", Launch.Buttons);
        // The two ratings, five stars and then three, leave one store-page OpenURL and one mail
        // intent in the log; both are checked below.
        Launch.Do("tap More games", "tap Share", "tap Rate", "tap Star5", "tap Send rating", "tap Rate", "tap Star3", "tap Send rating", "tap Promo");
        string log = Launch.Log.ToString();
        Assert.Contains("OpenURL https://play.google.com/store/apps/dev?id=", log);
        Assert.Contains("type: text/plain, android.content.Intent.EXTRA_SUBJECT: GodLine, android.content.Intent.EXTRA_TEXT: "
            + "https://play.google.com/store/apps/details?id=com.dalsavo.godline.onestroke}, arg1: Share Via}", log);
        // The trailing newline matches only an OpenURL line that ends at the app's address, not
        // the share text above, which continues with a brace.
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.dalsavo.godline.onestroke\n", log);
        Assert.Contains("type: message/rfc822", log);
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.blockclassic", log);

        Launch.Do("tap Speaker");
        Assert.Equal(0, AudioListener.volume);
        Launch.Start(keepPrefs: true);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("speaker off", Object.FindObjectsOfType<SoundController>().Single().GetComponent<Image>().sprite.name);
        // A second Speaker tap restores full volume, and the promo now shown, along with the
        // address it opens, is a different game than before.
        Launch.Do("tap Speaker", "tap Play", "tap Back", "tap Promo");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal("block-jewel", Object.FindObjectsOfType<MyAd>().Single().GetComponent<Image>().sprite.name);
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.blockjewel", Launch.Log.ToString());

        Launch.Do("key Escape", "tap Quit");
        Assert.False(Engine.running);
    }

    [Fact]
    public void LevelListOpensALevelAndGoesHomeAfterAnInterstitial()
    {
        Launch.Start();
        Launch.Do("tap Play");
        // The last text counts out of all five stages of both levels; the locked LEVEL 2 shows no
        // count of its own.
        Assert.Equal(new[] { "LEVEL 1", "0/3", "LEVEL 2", "0/5" }, Launch.Texts);
        // A name ending in "(off)" is a button that cannot be used; here the second level is still
        // locked.
        Assert.Equal(new[] { "Level(Clone)", "Level(Clone) (off)", "Back", "Shop" }, Launch.Buttons);
        Launch.Do("tap LEVEL 1");
        Assert.Equal("ListStage", Launch.Scene);
        Launch.Do("tap Back", "tap Shop");
        Assert.Equal("Shop", Launch.Scene);
        Launch.Do("tap Back", "key Escape");
        Assert.Equal("Home", Launch.Scene);
        Assert.Equal(2, Count("InterstitialAd shown"));
    }

    [Fact]
    public void StageListShowsEachStageAndPlaysOne()
    {
        Launch.Start();
        Launch.Do("tap Play", "tap LEVEL 1");
        Assert.Equal(new[] { "1", "2", "3", "LEVEL 1", "Stage 0" }, Launch.Texts);
        Assert.Equal(new[] { "Stage(Clone)", "Stage(Clone) (off)", "Stage(Clone) (off)", "Back", "Shop" }, Launch.Buttons);
        Launch.Do("tap Shop");
        Assert.Equal("Shop", Launch.Scene);
        Launch.Do("tap Back", "tap Back");
        Assert.Equal("ListLevel", Launch.Scene);
        Launch.Do("tap LEVEL 1", "tap 1");
        Assert.Equal("GamePlay", Launch.Scene);
    }

    [Fact]
    public void PlayingAStageDrawsThePathScoresSavesAndUnlocksTheNext()
    {
        Launch.Start();
        Launch.Do("tap Play", "tap LEVEL 1", "tap 1");
        Assert.Equal(new[] { "Stage 1", "LEVEL 1", "3" }, Launch.Texts);
        Assert.Equal(new[] { "(-1.5, -1)", "(1.5, -1)", "(1.5, 1.5)", "(-1.5, 1.5)" },
            Object.FindObjectsOfType<Node>().Select(n => ((Vector2)n.transform.position).ToString()));
        Assert.Equal(3, Objects("Guide line(Clone)"));
        // After the finish an invite appears; Cancel declines it, and the result screen follows.
        Launch.Do(Stage1, "wait 1.1", "tap Cancel", "wait 0.2");
        Assert.Equal(3, Objects("Ended line(Clone)"));
        Assert.Equal(Result, Launch.Buttons);
        Assert.Equal(2, Count("InterstitialAd shown"));
        Assert.True(Points.justOne.exellent.activeSelf);
        // StarRate keeps one digit per unlocked stage: three stars for stage 1 and a 0 for the
        // newly unlocked stage 2 give Progress("30").
        Assert.Equal(Launch.Progress("30"), PlayerPrefs.GetString("StarRate"));
        Assert.Equal(1, PlayerPrefs.GetInt("LV1"));
        Launch.Do("tap Next");
        Assert.Contains("Stage 2", Launch.Texts);
    }

    [Fact]
    public void UndoTakesBackOneSegmentTurnsHintsOffAndCostsHalfASecond()
    {
        Launch.Start();
        // totalLine counts the segments still to draw: two hints take it from 3 to 1, and the undo
        // brings it back to 2, leaving one ended line.
        Launch.Do("tap Play", "tap LEVEL 1", "tap 1", "tap Hint", "tap Hint", "tap Undo");
        Assert.Equal(2, Points.justOne.totalLine);
        Assert.Equal(1, Objects("Ended line(Clone)"));
        Assert.Contains("Hint (off)", Launch.Buttons);
        // Under the 1.2 s that three stars need, but not with the half second.
        Launch.Do("drag 1.5 -1 1.5 1.5 -1.5 1.5", "wait 1.1", "tap Cancel", "wait 0.2");
        Assert.True(Points.justOne.oops.activeSelf);
        Assert.Equal('0', PlayerPrefs.GetString("StarRate")[0]);
    }

    [Fact]
    public void HintDrawsTheNextSegmentThenOpensTheShopPopupAfterAnOwnMove()
    {
        Launch.Start();
        Launch.Do("tap Play", "tap LEVEL 1", "tap 1", "tap Hint");
        Assert.Equal(2, Points.justOne.totalLine);
        Assert.Equal(2, Launch.Hints);
        Assert.Contains("2", Launch.Texts);
        // After the player's own move, H draws nothing and spends no hint, but it opens the popup
        // with Close.
        Launch.Do("drag 1.5 -1 1.5 1.5", "key H");
        Assert.Equal(2, Launch.Hints);
        Assert.Contains("Close", Launch.Buttons);
        Launch.Do("tap Close");
        Assert.DoesNotContain("Close", Launch.Buttons);
        Launch.Do("key H", "tap Shop");
        Assert.Equal("Shop", Launch.Scene);
    }

    [Fact]
    public void InviteAfterAFinishGivesAHintForAVideoThenTheResult()
    {
        Launch.Start();
        Launch.Do("tap Play", "tap LEVEL 1", "tap 1", Stage1, "wait 1.1");
        Assert.Equal(new[] { "Undo", "Hint (off)", "Watch", "Cancel" }, Launch.Buttons);
        Launch.Do("tap Watch", "wait 0.2");
        Assert.Equal(1, Count("RewardBasedVideoAd shown"));
        // The video's reward raises the hints from 3 to 4 before the result screen appears.
        Assert.Equal(4, Launch.Hints);
        Assert.Equal(Result, Launch.Buttons);
    }

    [Fact]
    public void ShopGivesAVideoHintSellsOnlyWhatIsPaidAndGoesBack()
    {
        Launch.Start();
        Launch.Do("tap Shop");
        Assert.Contains("Hint: 3", Launch.Texts);
        // Free hint pays by video, taking the hints from 3 to 4; the 12-hint purchase is declined
        // and adds nothing.
        Launch.Do("tap Free hint", "tap 12 hints");
        Assert.Contains("Hint: 4", Launch.Texts);
        Assert.Contains("PurchaseFailureReason: PaymentDeclined", Launch.Log.ToString());
        // Only the next purchase goes through, so 100 hints brings 4 to 104.
        UnityPurchasing.ApproveNextPurchase();
        Launch.Do("tap 100 hints", "tap Restore");
        Assert.Contains("Hint: 104", Launch.Texts);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", Launch.Log.ToString());
        Launch.Do("tap Back");
        Assert.Equal("Home", Launch.Scene);
    }

    [Fact]
    public void AdsShowABannerEveryThreeSecondsUntilRemovedButVideosStay()
    {
        Launch.Start();
        Launch.Do("wait 9.1");
        // Three banners in 9.1 s means one every three seconds, and one interstitial has appeared
        // so far.
        Assert.Equal(3, Count("BannerView shown"));
        Assert.Equal(1, Count("InterstitialAd shown"));
        Launch.Do("tap Shop");
        UnityPurchasing.ApproveNextPurchase();
        Launch.Do("tap Remove ads");

        // After a restart with the saved purchase, no banner or interstitial appears through the
        // waiting and the scene changes, yet MobileAds is still initialized once and videos still
        // reward.
        Launch.Start(keepPrefs: true);
        Launch.Do("wait 9.1", "tap Play", "key Escape");
        Assert.Equal("Home", Launch.Scene);
        Assert.Equal(0, Count("BannerView shown"));
        Assert.Equal(0, Count("InterstitialAd shown"));
        Assert.Equal(1, Count("MobileAds initialized"));
        Launch.Do("tap Shop", "tap Free hint");
        Assert.Equal(4, Launch.Hints);
        Assert.Equal(0, Count("Exception"));
    }
}
