/*
 * Drives the menu side of the game through Harness. Each case starts a fresh scene from a prefs
 * string, sends typed commands (click, type, stick, wait, screen) and checks the printed text and
 * the game's static state. The local Start zeroes the static last ad time and, once the scene is
 * up, overrides the remote config so rounds are short and interstitials are limited only by their
 * gaps and ad fill. Round plays one whole round from Play back to the menu. Together they cover
 * name and colour choice, settings and rankings, the start stronger offer, ad pacing, rate and
 * notification prompts, and what a restart keeps.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Start writes its overrides into this object after the scene has loaded, and each case
    /// changes further fields before its rounds.
    /// </summary>
    static GeneralGameConfig Config => RemoteSettingsUtility.Instance.GeneralConfig;

    /// <summary>A new app start; rounds last `duration` s and any round of 1 s allows an interstitial; the last ad time is a static a real app start clears.</summary>
    static string Start(string prefs = "", bool ads = true, float duration = 1)
    {
        // Zeroed ahead of the scene start so the interstitial pacing in this run is not held back
        // by an ad shown in an earlier case.
        AdUtility.LastAdShowTime = 0;
        string s = Harness.Start(prefs: prefs, adsFill: ads);
        // Written after Harness.Start so these values replace whatever the scene loaded. A
        // minShowTime of 0 and a minPlayTime of 1 leave the show gaps and ad fill to decide
        // whether an interstitial shows, which is the assumption the pacing cases rely on.
        Config.gameConfig.gameDuration = duration;
        Config.interstitialConfig.minPlayTime = 1;
        Config.interstitialConfig.minShowTime = 0;
        return s;
    }

    /// <summary>The app started again on the prefs it kept.</summary>
    static string Restart() => Start(File.ReadAllText(PlayerPrefs.FilePath));

    /// <summary>Play (answering the start stronger offer if made), the round, Continue, through any congrats, back on the menu.</summary>
    static string Round(string answer = "NoThanksButton", string during = "wait 0")
    {
        string s = Harness.Do("click m_StartGameButton");
        // The answer is clicked only when the popup's name was printed. When no rewarded video is
        // loaded, Play goes straight into the round and there is nothing to answer.
        if (s.Contains("Popup_StartStronger")) s += Harness.Do("click " + answer);
        // The round length plus 3.2 s covers the countdown and the end of the round before
        // Continue is clicked. With the default 1 s rounds that is "wait 4.2".
        s += Harness.Do(during + ";wait " + (GameManager.Instance.GameDuration + 3.2f) + ";click ContinueButton");
        while (UIScreenController.Instance.CurrentScreenType == UIScreenType.Congrats) s += Harness.Do("screen;click closeButton");
        // Every Round must end on the menu. A popup or screen left open fails here rather than in
        // the caller's next step.
        Assert.Equal(UIScreenType.Menu, UIScreenController.Instance.CurrentScreenType);
        return s;
    }

    static PlayerCharacter Player => GameManager.Instance.PlayerCharacter;

    [Fact]
    public void StartOpensTheMenuWithNameBestScoreAndPreview()
    {
        // Prefs give colour index 3 and skin index 7, which the checks below expect as Lime and
        // Knight. HighScore 42.5 appears as 42.5% on the menu and as the preview's best fill
        // 0.425, that is 42.5 / 100.
        string woke = Start("PlayerName=Ada;HighScore=42.5;SelectedColor=3;SelectedSkinIndex=7;SkinOpenedKnight=1");
        Assert.Contains("AppTracking: initialized", woke);
        // The prefs hold no SessionCount, so this start counts as the first session.
        Assert.Equal(1, SessionCounter.SessionCount);
        string s = Harness.Do("screen");
        Assert.Contains("Screen: Menu", s);
        Assert.Contains("m_PlayerName: Ada", s);
        Assert.Contains("m_BestScorePercentage: 42.5%", s);
        Assert.Contains("Preview: colour Lime, skin Knight, best fill 0.425", s);
        var preview = UIScreenController.Instance.menuScreen.SkinSelector;
        // Both sides are turned into Color32 strings, so the check compares byte values rather
        // than floats. It looks at the first vertex colour of the preview cube's mesh.
        Assert.Equal(((Color32)GameManager.Instance.ColorStore.Colors[3].InnerColor).ToString(), preview.InnerCube.GetComponent<MeshFilter>().mesh.colors32[0].ToString());
        Assert.Equal("Skin_Knight(Clone)", preview.costumeContainer.GetChild(0).name);
    }

    [Fact]
    public void TypedNameIsKeptAndUsedInTheRound()
    {
        // With no ad fill, no start stronger popup appears. With 30 s rounds, the round is still
        // live after the 4 s wait below.
        Start(ads: false, duration: 30);
        Harness.Do("type m_PlayerName Zed");
        Assert.Equal("Zed", PlayerPrefs.GetString("PlayerName"));
        string s = Harness.Do("click m_StartGameButton;wait 4;screen");
        Assert.Contains("Player: Zed, level 1, Live", s);
        Assert.Contains("overhead \"Zed\"", s);
    }

    [Fact]
    public void ColoursCycleWrapAreKeptAndPaintedWithOpponentsTakingTheNext()
    {
        // From colour 15, Next wraps to 0 (Red), and Previous goes back to 15 (Navy) and then to
        // 14 (Mint). Index 14 is the one saved, which shows the list holds 16 colours, as the
        // modulo below also assumes.
        Start("SelectedColor=15", ads: false, duration: 30);
        Assert.Contains("Preview: colour Red", Harness.Do("click m_NextSkinButton;screen"));
        Assert.Contains("Preview: colour Navy", Harness.Do("click m_PreviousSkinButton;screen"));
        Assert.Contains("Preview: colour Mint", Harness.Do("click m_PreviousSkinButton;screen"));
        Assert.Equal(14, PlayerPrefs.GetInt("SelectedColor"));
        Harness.Do("click m_StartGameButton;stick 1 0;wait 5");
        var colors = GameManager.Instance.ColorStore.Colors;
        Assert.Equal("Mint", Player.ColorData.ColorName);
        Assert.Equal(colors[14].Color, Player.CharacterPainter.PaintDecal.Color);
        Assert.True(GameManager.Instance.MatrixBuilder.GetPlayerPercentage(0) > 0);
        // Opponents take the colours after the player's in order, wrapping at 16. From 14 that
        // gives 15, 0, 1 … 7 for the nine opponents. Sorting by (i + 1) % 16 gives 15 the key 0
        // and 7 the key 8, so the list comes out in that order.
        var ai = AIManager.Instance.AICharacters.Select(c => c.ColorData.Index).OrderBy(i => (i + 1) % 16);
        Assert.Equal(new[] { 15, 0, 1, 2, 3, 4, 5, 6, 7 }, ai);
    }

    [Fact]
    public void SettingsToggleVibrationRankingsGdprAndClose()
    {
        // A fresh Play Games account: the stand-in's boards outlive a scene, and other tests report to them.
        typeof(PlayGamesPlatform).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        try
        {
            // Rounds of 10 s leave time for the stick input in the Round below to paint a score of
            // at least 1.
            Start(duration: 10);
            string s = Harness.Do("click m_SettingsButton;screen;click vibration;screen");
            Assert.Contains("[button] vibration <vibrationON>", s);
            Assert.Contains("[button] vibration <vibrationOFF>", s);
            Assert.Equal(1, SettingsManager.Vibration);
            s = Harness.Do("click rankings;click openGDPR;click closeSettings;screen");
            Assert.Contains("Play Games: signed in", s);
            Assert.Contains("Leaderboards: no scores", s);
            Assert.Contains("GDPR: consent settings", s);
            Assert.Contains("Popups: SettingsPopUp", s);
            // The settings popup is still listed right after closeSettings and gone one second
            // later, so the close plays out over time rather than at once.
            Assert.DoesNotContain("Popups:", Harness.Do("wait 1;screen"));
            // Signed in, a round's best score reaches the leaderboard that Rankings shows.
            Round(during: "stick 1 0.3");
            // The leaderboard line shows the high score cut to an int, the same cast used here.
            int best = (int)ScoreManager.HighScore;
            Assert.True(best >= 1);
            s = Harness.Do("click m_SettingsButton;click rankings");
            Assert.Contains("Leaderboard " + SocialPlatformUtilities.ScoreLeaderboardID + ": " + best, s);
            // With GDPR_COMPLIANT at 0, a fresh start hides the GDPR button. The finally block
            // clears the variable and signs out, so later cases see the defaults.
            Environment.SetEnvironmentVariable("GDPR_COMPLIANT", "0");
            Start();
            Assert.DoesNotContain("openGDPR", Harness.Do("click m_SettingsButton;screen"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("GDPR_COMPLIANT", null);
            PlayGamesPlatform.Instance.SignOut();
        }
    }

    [Fact]
    public void StartStrongerOnRewardStartsAtLevel4AndCountsForItsSkin()
    {
        Start(duration: 2);
        // One round comes first; the offer checked is the one made on the next Play.
        Round();
        // With ads filled, WatchButton plays the rewarded video, and the 4 s wait lets the
        // countdown pass before the level is read.
        string s = Harness.Do("click m_StartGameButton;screen;click WatchButton;wait 4");
        Assert.Contains("Popups: StartStrongerPopup", s);
        Assert.Contains("StartStronger REWARD", s);
        Assert.Equal(4, Player.Level);
        // The collider radius follows the cube's x scale by the fixed ratio 0.5405405, checked to
        // 4 places, after the start at level 4.
        Assert.Equal(Player.CharacterVisuals.localScale.x * 0.5405405f, Player.sphereCollider.radius, 4);
        Assert.Equal(1, StartStrongerController.StartStrongerCount);
        // The 2 s round is over within this wait. Continue then reports Knight as unlocked, after
        // the single start stronger use counted above.
        s = Harness.Do("wait 2;click ContinueButton;screen");
        Assert.Contains("Unlocked: Knight", s);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void StartStronger_DeclinedOrNoVideoStartsAPlainRound(bool ads)
    {
        Start(ads: ads, duration: 2);
        Round();
        // Raised after the first round so that the second is still running when the screen and
        // level are read.
        Config.gameConfig.gameDuration = 30;
        string s = Harness.Do(ads ? "click m_StartGameButton;click NoThanksButton;wait 4" : "click m_StartGameButton;wait 4");
        // The popup is printed only when a video is loaded. Declined or not offered, the round
        // starts at level 1 and the start stronger count stays 0.
        Assert.Equal(ads, s.Contains("Popup_StartStronger"));
        Assert.Equal(UIScreenType.Game, UIScreenController.Instance.CurrentScreenType);
        Assert.Equal(1, Player.Level);
        Assert.Equal(0, StartStrongerController.StartStrongerCount);
    }

    [Fact]
    public void RewardedPacing_FollowsRewardedShowGaps()
    {
        Start();
        // With rewarded gaps {0, 1}, the offers over five rounds are expected to be false, true,
        // false, true, true.
        Config.rewardedConfig.showGaps = new[] { 0, 1 };
        Config.interstitialConfig.showGaps = new[] { 3 };
        // Select is lazy, so the five Rounds run only when Assert.Equal enumerates offered, one
        // after another in order.
        var offered = Enumerable.Range(0, 5).Select(i => Round().Contains("Popup_StartStronger"));
        Assert.Equal(new[] { false, true, false, true, true }, offered);
    }

    [Fact]
    public void AdsAndPromptsAfterRounds()
    {
        Start(duration: 10);
        // The first round brings the banner and the notification permission request, but no
        // interstitial and no rate popup.
        string s = Round(during: "stick 1 0.3");
        Assert.Contains("Ads: banner " + AdUtility.BannerdUnitId, s);
        Assert.Contains("Notifications: permission granted", s);
        Assert.DoesNotContain("interstitial " + AdUtility.InterstitalAdUnitId + " SHOWN", s);
        Assert.DoesNotContain("Popup_Rate", s);
        // The second round shows the interstitial and does not ask for notification permission
        // again.
        s = Round();
        Assert.Contains("interstitial " + AdUtility.InterstitalAdUnitId + " SHOWN", s);
        Assert.DoesNotContain("NotificationPermission", s);
        // The no ads button is checked only for the analytics event it logs.
        Assert.Contains("event UI_Button_MainMenu_NoAds", Harness.Do("click m_NoAdsButton"));
    }

    [Fact]
    public void InterstitialPacing_SkipsTheFirstRoundThenFollowsShowGaps()
    {
        Start();
        Config.interstitialConfig.showGaps = new[] { 0, 1 };
        // As with the rewarded case, the five Rounds run lazily inside Assert.Equal. Gaps {0, 1}
        // give false on the first round and then true, false, true, true.
        var shown = Enumerable.Range(0, 5).Select(i => Round().Contains("SHOWN"));
        Assert.Equal(new[] { false, true, false, true, true }, shown);
    }

    [Theory]
    [InlineData(100, 1, true)]
    [InlineData(0, 5, true)]
    [InlineData(0, 1, false)]
    public void InterstitialPacing_WaitsForMinShowTimeMinPlayTimeAndALoadedAd(int minShowTime, float minPlayTime, bool ads)
    {
        // Each case blocks the interstitial one way: a minShowTime of 100, a minPlayTime of 5
        // against 2 s rounds, or no ad fill. The second round then prints neither SHOWN nor
        // FAILED.
        Start(ads: ads, duration: 2);
        Config.interstitialConfig.minShowTime = minShowTime;
        Config.interstitialConfig.minPlayTime = minPlayTime;
        Round();
        Assert.DoesNotMatch("interstitial .* (SHOWN|FAILED)", Round());
    }

    [Fact]
    public void RateFromTheThirdSessionOnceThenNotificationOnce()
    {
        // SessionCount 2 in the prefs makes this start the third session. The rate popup does not
        // appear at start; it comes after the first round, without the notification request.
        Assert.DoesNotContain("Popup_Rate", Start("SessionCount=2;TotalPlayCount=4"));
        string s = Round();
        Assert.Contains("UI_Popup_Rate", s);
        Assert.DoesNotContain("NotificationPermission", s);
        Assert.Contains("Popups: RatePopup", Harness.Do("screen"));
        // Once the rate popup is closed, the next round asks for notification permission. A round
        // after that shows neither prompt.
        Harness.Do("click Close");
        Assert.Contains("NotificationPermission", Round());
        s = Round();
        Assert.DoesNotContain("Popup_Rate", s);
        Assert.DoesNotContain("NotificationPermission", s);
    }

    [Fact]
    public void KeptSettings_SurviveARestart()
    {
        Start();
        // The name, one Next colour and one vibration click are changed, then Restart reads back
        // the prefs file these changes were saved to.
        Harness.Do("type m_PlayerName Kit;click m_NextSkinButton;click m_SettingsButton;click vibration");
        Restart();
        string s = Harness.Do("click m_SettingsButton;screen");
        Assert.Contains("m_PlayerName: Kit", s);
        Assert.Contains("Preview: colour Orange", s);
        Assert.Contains("[button] vibration <vibrationOFF>", s);
        // One more click from the restored state leaves Vibration at 0.
        Harness.Do("click vibration");
        Assert.Equal(0, SettingsManager.Vibration);
    }
}
