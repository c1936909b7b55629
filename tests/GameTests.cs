/*
 * Drives the game through Scene as a player would and checks labels, saved PlayerPrefs values and
 * printed lines. xUnit builds a fresh GameTests for each test, so every test starts from empty
 * PlayerPrefs with Console redirected into output, where ad, sound, OpenURL and refused-click
 * lines land. Run clears that buffer first, so each call returns only what its own commands
 * printed. A test may call Launch or StartGame again to start a second game over the prefs the
 * first one saved.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's statics and PlayerPrefs are shared: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test launches the scene of the start from an empty PlayerPrefs and plays it as a player would.</summary>
public class GameTests
{
    /// <summary>
    /// Captures everything the game prints; Console is not restored after the test.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    Scene scene;

    public GameTests()
    {
        // Cleared per test, since the prefs persist across tests in one run.
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
    }

    Scene Launch() => scene = new Scene();

    Scene StartGame()
    {
        Launch();
        // Opens the skin panel, starts with the first skin, then waits a second so the game screen
        // settles before swiping.
        Run("click StartButton", "click StartSpinner", "wait 1");
        return scene;
    }

    // Plays the commands and gives what the game printed meanwhile.
    string Run(params string[] commands)
    {
        // Clearing first makes the result hold only this batch's output.
        output.GetStringBuilder().Clear();
        foreach (string command in commands) scene.Do(command);
        return output.ToString();
    }

    string State(string name) => Scene.State(scene.Find(name));
    /// <summary>
    /// The saved coin count; PlayerPrefs.GetInt gives 0 for a missing key.
    /// </summary>
    static int Coins => PlayerPrefs.GetInt("COINS");
    /// <summary>
    /// An exit time the given minutes ago, in the ToBinary form that MinutesAway reads back.
    /// </summary>
    static string Away(int minutes) => DateTime.Now.AddMinutes(-minutes).ToBinary().ToString();
    /// <summary>
    /// Under 1 means the exit time was rewritten just now rather than left as the test set it.
    /// </summary>
    static double MinutesAway() => (DateTime.Now - DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("EXITDATETIME")))).TotalMinutes;

    [Fact]
    public void LaunchShowsCoinsAndUpgradeTextsAndTheSplashAd()
    {
        Launch();
        Assert.Contains("Ad: StartApp splash", output.ToString());
        Assert.Equal("0", scene.TM.CoinsText.text);
        Assert.Equal("SPINNER SPEEDER (1)", scene.TM.SpeedLevelText.text);
        Assert.Equal("30", scene.TM.UpgradeGreasePriceText.text);
        Assert.Equal("EARN 1 COINS WHEN OFFLINE,\nEACH MINUTE!", scene.TM.EarnEachMinuteText.text);
    }

    [Fact]
    public void MenuPicksASkinAndStartsTheGameWithIt()
    {
        Launch();
        // Right twice then Left lands on the second skin; the next two Lefts show the first skin
        // does not go below itself.
        string ads = Run("click StartButton", "click Right", "click Right", "click Left");
        Assert.Equal("spinner2a", State("Spinner"));
        ads += Run("click Left", "click Left");
        Assert.Equal("spinner1a", State("Spinner"));
        ads += Run("click StartSpinner");
        Assert.Contains("Ad: Unity Ads video", ads);
        Assert.Equal("hidden", State("ChangePanel"));
        Assert.Equal("spinner1a", State("SpinnerSwipe"));
        ads += Run("click ChangeSpinner", "click ChangeSpinner", "click ChangeSpinner", "click ChangeSpinner");
        Assert.Equal("spinner5a", State("SpinnerSwipe"));
        // One interstitial at the start button, then one on every fifth change.
        Assert.Equal(3, ads.Split('\n').Count(l => l == "Ad: Heyzap interstitial"));
    }

    [Fact]
    public void EachTabOpensTheShopWithItsGroupAndColourAndBlocksSpinning()
    {
        StartGame();
        var pink = new Color32(221, 26, 143, 255);
        var tabs = new[] { ("Spinners", scene.SM.SPINNERS_CG, new Color32(0, 160, 255, 255)), ("Speed", scene.SM.SPEED_CG, pink),
            ("Grease", scene.SM.GREASE_CG, pink), ("Restless", scene.SM.RESTLESS_CG, pink), ("Settings", scene.SM.SETTINGS_CG, new Color32(90, 90, 90, 255)) };
        foreach (var (tab, group, colour) in tabs)
        {
            // The wait lets the shop slide up past y 0, where State starts calling it shown.
            Run("click " + tab, "wait 1");
            Assert.Equal("shown", State("ShopPanel"));
            // Exactly one group may be opaque, and it must be the tab's own.
            Assert.Equal(group, Assert.Single(tabs, t => t.Item2.alpha == 1).Item2);
            Assert.Equal(colour, (Color32)scene.SM.GetComponent<Image>().color);
            Assert.Equal("LEVEL: 0", scene.TM.SpinnerLevelText.text);
            Assert.False(SpinnerControl.canSpin);
            Run("click BackToGame", "wait 1");
            Assert.Equal("hidden", State("ShopPanel"));
            Assert.True(SpinnerControl.canSpin);
        }
    }

    [Fact]
    public void GameOverClosesAnOpenShop()
    {
        StartGame();
        // The shop is opened while the spinner still turns; 20 seconds lets the round end with the
        // shop open.
        Run("swipe 100", "swipe 100", "swipe 100", "click Speed", "wait 20");
        Assert.Equal(GameController.State.GAMEOVER, GameController.GameState);
        Assert.Equal("hidden", State("ShopPanel"));
        Assert.Equal("hidden", State("BackToGame"));
    }

    [Fact]
    public void EachUpgradeIsBoughtWithEnoughCoinsAndRefusedWithout()
    {
        // Worked prices: speed costs 10 at level 1 (100 to 90), grease 30 (90 to 60), restless 10
        // (60 to 50), and speed at level 2 costs 60, more than the 50 left, so the last purchase
        // is refused.
        PlayerPrefs.SetInt("COINS", 100);
        StartGame();
        Run("click Speed", "wait 1", "click PurchaseSpeed");
        Assert.Equal(90, Coins);
        Assert.Equal("90", scene.TM.CoinsText.text);
        Assert.Equal(new[] { "SPINNER SPEEDER (2)", "3", "6", "60" }, new[] { scene.TM.SpeedLevelText, scene.TM.ActualSpeedText, scene.TM.UpgradeSpeedText, scene.TM.UpgradeSpeedPriceText }.Select(t => t.text));
        Run("click Grease", "click PurchaseGrease");
        Assert.Equal(60, Coins);
        Assert.Equal(new[] { "GREASE THE WHEELS (2)", "6", "9", "120" }, new[] { scene.TM.GreaseLevelText, scene.TM.ActualGreaseText, scene.TM.UpgradeGreaseText, scene.TM.UpgradeGreasePriceText }.Select(t => t.text));
        Run("click Restless", "click PurchaseRestless");
        Assert.Equal(50, Coins);
        Assert.Equal(new[] { "RESTLESS EARNER (2)", "3", "6", "60" }, new[] { scene.TM.RestlessLevelText, scene.TM.ActualRestlessText, scene.TM.UpgradeRestlessText, scene.TM.UpgradeRestlessPriceText }.Select(t => t.text));
        Run("click Speed", "click PurchaseSpeed");
        Assert.Equal(50, Coins);
        Assert.Equal("SPINNER SPEEDER (2)", scene.TM.SpeedLevelText.text);
    }

    [Fact]
    public void ArrowShowsAfterGameOverWhileTheCoinsCoverTheUpgrade()
    {
        // With 20 coins, speed and restless at 10 are affordable and grease at 30 is not; after
        // buying speed its next price of 60 hides that arrow.
        PlayerPrefs.SetInt("COINS", 20);
        StartGame();
        Run("swipe 10", "swipe 10", "swipe 10", "wait 2");
        Assert.Equal(new[] { "shown", "hidden", "shown" }, new[] { State("SpeedArrow"), State("GreaseArrow"), State("RestlessArrow") });
        Run("click Speed", "wait 1", "click PurchaseSpeed", "wait 1");
        Assert.Equal(new[] { "hidden", "hidden", "shown" }, new[] { State("SpeedArrow"), State("GreaseArrow"), State("RestlessArrow") });
    }

    [Fact]
    public void OfflineEarningsAreCappedCollectedAndTheExitTimeSaved()
    {
        // Restless level 2 earns 3 a minute, so 100 minutes away gives 300, under the 500 cap.
        PlayerPrefs.SetInt("RESTLESSLEVEL", 2);
        PlayerPrefs.SetString("EXITDATETIME", Away(100));
        Launch();
        Run("wait 1");
        Assert.Equal("300", scene.TM.CoinsEarnedOfflineText.text);
        // Reset just before Collect, so a fresh exit time afterwards proves Collect saved it.
        PlayerPrefs.SetString("EXITDATETIME", Away(100));
        Run("click Collect");
        Assert.Equal(300, Coins);
        Assert.Equal("hidden", State("OfflinePanel"));
        Assert.True(MinutesAway() < 1);

        // Level 4 over 100 minutes would exceed the cap, so the offline earnings show 500.
        PlayerPrefs.SetInt("RESTLESSLEVEL", 4);
        PlayerPrefs.SetString("EXITDATETIME", Away(100));
        Launch();
        Run("wait 1");
        Assert.Equal("500", scene.TM.CoinsEarnedOfflineButtonText.text);
        // Reset before quit for the same reason: quitting must rewrite the exit time.
        PlayerPrefs.SetString("EXITDATETIME", Away(100));
        Run("quit");
        Assert.True(MinutesAway() < 1);
    }

    [Fact]
    public void CoinsMultiplierAndLevelsAreKeptAcrossASecondLaunch()
    {
        PlayerPrefs.SetInt("COINS", 1500);
        StartGame();
        // At least 1490 coins remain after buying speed, so the second launch shows them in
        // thousands with a k.
        Run("swipe 300", "swipe 300", "swipe 300", "wait 20", "click Speed", "wait 1", "click PurchaseSpeed", "quit");
        int coins = Coins;
        Launch();
        Assert.Equal((coins / 1000f).ToString("###.#") + "k", scene.TM.CoinsText.text);
        Run("wait 1");
        Assert.Equal("x2", scene.TM.MultiplierText.text);
        Assert.Equal("SPINNER SPEEDER (2)", scene.TM.SpeedLevelText.text);
    }

    [Fact]
    public void RateMoreAndRateGameOpenTheirStoreLinks()
    {
        Launch();
        string links = Run("click Rate", "click More", "click StartButton", "click StartSpinner", "click RateGame");
        Assert.Contains("OpenURL: market://details?id=com.example.fidgetspinner", links);
        Assert.Contains("OpenURL: market://search?q=pub:Sample+Studio", links);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.fidgetspinner", links);
    }

    [Fact]
    public void ARoundCountsSpinsAndEndsOnceInGameOver()
    {
        // With a saved multiplier of 1, the round's coins are expected to be twice the spins.
        PlayerPrefs.SetInt("MULTIPLIER", 1);
        StartGame();
        Run("swipe 200", "swipe 200", "swipe 200", "wait 20");
        int spins = SpinnerControl.spinCounter;
        Assert.True(spins > 0);
        Assert.Equal(GameController.State.GAMEOVER, GameController.GameState);
        Assert.Equal("BEST: " + spins, scene.TM.BestSpinsAmountText.text);
        Assert.Equal(spins, PlayerPrefs.GetInt("BESTSPINAMOUNT"));
        // The extra wait lets the game-over earnings reach the saved coins.
        Run("wait 5");
        Assert.Equal(spins * 2, Coins);
        Run("click PlayAgain");
        Assert.Equal(GameController.State.GAME, GameController.GameState);
        Assert.Equal("SWIPES LEFT: 3", scene.TM.SwipesLeftText.text);
        Assert.Equal(0, SpinnerControl.spinCounter);
    }

    [Fact]
    public void ASwipeIsIgnoredWhileTheShopOrTheOfflinePanelIsOpen()
    {
        StartGame();
        // A swipe while the shop is up leaves the swipes and spins untouched.
        Run("click Speed", "wait 1", "swipe 300", "wait 1");
        Assert.Equal(3, SpinnerControl.swipesLeft);
        Assert.Equal(0, SpinnerControl.spinCounter);

        // An exit 10 minutes ago brings up the offline panel at launch, which must also block the
        // swipe.
        PlayerPrefs.SetString("EXITDATETIME", Away(10));
        StartGame();
        Run("swipe 300", "wait 1");
        Assert.Equal(3, SpinnerControl.swipesLeft);
        Assert.Equal(0, SpinnerControl.spinCounter);
    }

    int SpinsOfARound(string upgrade)
    {
        // Cleared each call, since one test plays several rounds from different saved levels.
        PlayerPrefs.DeleteAll();
        if (upgrade != null) PlayerPrefs.SetInt(upgrade, 2);
        StartGame();
        Run("swipe 100", "swipe 100", "swipe 100", "wait 30");
        return SpinnerControl.spinCounter;
    }

    [Fact]
    public void HigherSpeedAndGreaseLevelsGiveMoreSpins()
    {
        int plain = SpinsOfARound(null);
        Assert.True(plain > 0);
        Assert.True(SpinsOfARound("SPEEDLEVEL") > plain);
        Assert.True(SpinsOfARound("GREASELEVEL") > plain);
    }

    [Fact]
    public void ARoundThatFillsTheBarRaisesTheMultiplier()
    {
        StartGame();
        Run("swipe 300", "swipe 300", "swipe 300", "wait 10");
        // Three 300-pixel swipes fill the bar before the round ends; the multiplier rises from 0
        // to 1 once it does.
        Assert.Equal("UPGRADE !", scene.TM.UpgradeFillAmountText.text);
        Run("wait 10");
        Assert.Equal(1, GameController.multiplier);
        Assert.Equal(1, PlayerPrefs.GetInt("MULTIPLIER"));
        Assert.Equal(SpinnerControl.spinCounter * 2, Coins);
    }

    [Fact]
    public void ShopAndUpgradeSoundsFollowTheSoundSwitch()
    {
        PlayerPrefs.SetInt("COINS", 1000);
        StartGame();
        string[] shopAndPurchase = { "click Speed", "wait 1", "click PurchaseSpeed", "click BackToGame", "wait 1" };
        // Distinct, since a shop opening can print the same sound line more than once.
        Assert.Equal(new[] { "Sound: OpenShopPanel", "Sound: PurchaseUpgrade" }, Run(shopAndPurchase).Split('\n').Where(l => l.StartsWith("Sound")).Distinct());
        Run("click Sound");
        Assert.Equal("SoundOFF", State("Sound"));
        // With the sound object off, no sound line is printed at all.
        Assert.DoesNotContain("Sound:", Run(shopAndPurchase));
        Run("click Sound");
        Assert.Equal("SoundON", State("Sound"));
        Assert.Equal(new[] { "Sound: OpenShopPanel", "Sound: PurchaseUpgrade" }, Run(shopAndPurchase).Split('\n').Where(l => l.StartsWith("Sound")).Distinct());
    }

    [Fact]
    public void TheShopShowsTheSavedSpinnerLevel()
    {
        PlayerPrefs.SetInt("SPINNERLEVEL", 4);
        StartGame();
        Run("click Spinners");
        Assert.Equal("LEVEL: 4", scene.TM.SpinnerLevelText.text);
    }

    [Fact]
    public void CrossPromotionOpensTheDownloadedLinks()
    {
        Launch();
        // The wait gives the downloads a frame's time before the banner and third icon are
        // clicked.
        string links = Run("wait 1", "click CrossBanner", "click Cross3");
        Assert.Contains("OpenURL: market://details?id=com.example.spinnerbanner", links);
        Assert.Contains("OpenURL: market://details?id=com.example.tinytanks", links);
    }

    [Fact]
    public void TheBannerFollowsTheUiLanguageAndEachIconGetsItsSprite()
    {
        // CurrentUICulture is shared with later tests, so it is put back in finally even when an
        // assertion fails.
        var culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("tr-TR");
            Launch();
            Run("wait 1");
            // The Turkish banner file is a 300x50 image, told apart from the 320x50 English one
            // only by its size.
            Assert.Equal("image 300x50", State("CrossBanner"));
            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            Launch();
            Run("wait 1");
            Assert.Equal("image 320x50", State("CrossBanner"));
            Assert.All(Enumerable.Range(1, 6), i => Assert.Equal("image 64x64", State("Cross" + i)));
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }
}
