/*
 * Tests settings persistence, score bookkeeping, rewarded ads, purchases and sound gating without
 * loading any scene. Components come from Make<T> on the cleared engine EngineTest sets up.
 * GameSettings is created first wherever the other components read GameSettings.settings. Each
 * test's fresh persistent data path means saved settings begin empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CalsaRa;
using EasyMobile;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServicesTests : EngineTest
{
    /// <summary>
    /// The leaderboard id that GameServices.BestScore is queried with.
    /// </summary>
    const string Leaderboard = "leaderboard_orb_2048__best_score";

    [Fact]
    public void SettingsAreSavedAndReadBackByANewGameSettings()
    {
        var settings = Make<GameSettings>();
        settings.sound = false;
        settings.level = 2;
        settings.discard = 4;
        // The first GameSettings is destroyed before the second is made. The second then has to
        // read its values from settings.dat instead of sharing an object.
        Object.DestroyImmediate(settings.gameObject);

        var loaded = Make<GameSettings>();
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "settings.dat")));
        Assert.NotSame(settings, loaded);
        Assert.Same(loaded, GameSettings.settings);
        Assert.False(loaded.sound);
        Assert.True(loaded.music);
        Assert.Equal(2, loaded.level);
        Assert.Equal(4, loaded.discard);
        // The laps follow the level: level 0 gives 10, level 1 gives 12 and level 2 gives 14.
        Assert.Equal(14, loaded.laps);
    }

    [Fact]
    public void HighScoreCountsPlaysAndTotalsAndReportsANewBest()
    {
        var settings = Make<GameSettings>();
        Make<ScoreReporter>();

        settings.highscore = 100;
        Assert.Equal(100u, settings.highscore);
        Assert.Equal(100L, GameServices.BestScore(Leaderboard));

        // A lower score does not replace the best. It still counts as a play, so the play count is
        // 2, the total is 100 + 40 = 140 and the average is 140 / 2 = 70.
        settings.highscore = 40;
        Assert.Equal(100u, settings.highscore);
        Assert.Equal(100u, settings.todayshigh);
        Assert.Equal(2u, settings.playcount);
        Assert.Equal(140u, settings.data.totalscore);
        Assert.Equal(70u, settings.data.average);
        Assert.Equal(100L, GameServices.BestScore(Leaderboard));
    }

    [Fact]
    public void RewardedDoubleDoublesTheScoreAndCountsHalfOfItOnce()
    {
        var settings = Make<GameSettings>();
        Make<ScoreReporter>();
        var ads = Make<AdDisplayer>();
        settings.currscore = 150;

        // Doubling turns 150 into 300 and sets the best to 300. Only the added 150 goes into the
        // total, the play count stays 0, and the "rewarded" pref ends at 0.
        ads.ShowRewardedAd("double");

        Assert.Equal(300u, settings.currscore);
        Assert.Equal(300u, settings.highscore);
        Assert.Equal(300u, settings.todayshigh);
        Assert.Equal(0u, settings.playcount);
        Assert.Equal(150u, settings.data.totalscore);
        Assert.Equal(0, PlayerPrefs.GetInt("rewarded", 0));
        Assert.Equal(300L, GameServices.BestScore(Leaderboard));
    }

    [Fact]
    public void RewardedSwapAndDiscardGrantTheirRewardAndAnUnknownTypeNothing()
    {
        var settings = Make<GameSettings>();
        var ads = Make<AdDisplayer>();

        // The swap reward unlocks swap. Each discard reward adds one, giving 2 from a fresh start.
        // The unknown "coins" type grants nothing and logs an error.
        ads.ShowRewardedAd("swap");
        ads.ShowRewardedAd("discard");
        ads.ShowRewardedAd("discard");
        ads.ShowRewardedAd("coins");

        Assert.True(settings.swap);
        Assert.Equal(2, settings.discard);
        Assert.Contains("Ads type error", console.ToString());
    }

    [Fact]
    public void PurchasesAnswerUnpaidUnlessPaidAndLookUpProducts()
    {
        // IAPManager's static store fields are reset through reflection, so no store from another
        // test carries over. The tests run one at a time.
        foreach (var name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(IAPManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        var paid = new List<string>();
        var failed = new List<string>();
        var iap = new IAPManager(new List<IAPProduct> { new IAPProduct(Constants.IAP_ENDLESS_MODE, ProductType.Consumable) });
        iap.handleSuccessPurchase = p => paid.Add(p.definition.id);
        iap.handleFailedPurchase = p => failed.Add(p.definition.id);

        Assert.Equal(Constants.IAP_ENDLESS_MODE, iap.ProductForId(Constants.IAP_ENDLESS_MODE).definition.id);
        // An id outside the catalog gives a null product, a null price and an empty title.
        Assert.Null(iap.ProductForId("other"));
        Assert.Null(iap.PriceForProductId("other"));
        Assert.Equal(string.Empty, iap.TitleForProductId("other"));

        // Unless the store pays, buying the catalog product reports failure and the unknown id
        // reports nothing.
        iap.Purchase(Constants.IAP_ENDLESS_MODE);
        iap.Purchase("other");
        Assert.Equal(new[] { Constants.IAP_ENDLESS_MODE }, failed);
        Assert.Empty(paid);

        UnityPurchasing.testPays = true;
        iap.Purchase(Constants.IAP_ENDLESS_MODE);
        Assert.Equal(new[] { Constants.IAP_ENDLESS_MODE }, paid);
    }

    [Fact]
    public void EffectsPlayOnlyWithSoundOnAndMusicOnlyWithMusicOn()
    {
        var settings = Make<GameSettings>();
        var go = new GameObject("GameManager");
        // The object stays inactive while its sounds are filled in and is only then activated, so
        // the manager starts with its clips in place.
        go.SetActive(false);
        var sounds = go.AddComponent<SoundManager>();
        sounds.sounds = new[] {
            new Sound { clip = new AudioClip { name = "tap" } },
            new Sound { clip = new AudioClip { name = "background_music" }, loop = true } };
        go.SetActive(true);

        settings.sound = false;
        settings.music = false;
        sounds.Tap();
        sounds.PlayMusic("background_music");
        Assert.DoesNotContain("[sound]", console.ToString());

        settings.sound = true;
        settings.music = true;
        sounds.Tap();
        sounds.PlayMusic("background_music");
        // The second request for music that is already playing logs nothing, so only one
        // background_music line appears.
        sounds.PlayMusic("background_music");
        Assert.Equal(new[] { "[sound] tap", "[sound] background_music" },
            console.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries));
    }
}
