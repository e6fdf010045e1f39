/*
 * Checks the skin store end to end: shop labels and progress counters, equipping and unequipping,
 * and the try wheel. It also covers rewarded-video unlocks with their cooldown, platform-button
 * unlocks, condition unlocks after a round or on a new day, the victory share image and per-skin
 * condition progress. Tests seed PlayerPrefs through the prefs string given to Harness.Start and
 * drive the UI with Harness.Do scripts. They read state back from PlayerPrefs,
 * GameManager.Instance.SkinStore and the text dump.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SkinTests
{
    static SkinSettings Skin(string name)
    {
        // First throws when no skin has that name, so a misspelt name fails the test at once.
        return GameManager.Instance.SkinStore.skins.First(s => s.Name == name);
    }

    static string Ago(double hours)
    {
        // Invariant culture keeps the stamp's format independent of the machine's culture;
        // Ago(1.01) is just over an hour back.
        return DateTime.UtcNow.AddHours(-hours).ToString(CultureInfo.InvariantCulture);
    }

    static void ShortRound(float seconds)
    {
        // Writes into the live remote config; the tests call it after Harness.Start and before
        // starting the round.
        RemoteSettingsUtility.Instance.GeneralConfig.gameConfig.gameDuration = seconds;
    }

    [Fact]
    public void ShopListsEverySkinAndEquipIsKeptWornAndOpponentsWearRandomSkins()
    {
        // Seeds Party as opened but nothing selected, three kills, one play and one Wizard video;
        // the labels reflect these, for example "Splash 5 slimes! (3/5)" from TotalKillCount=3.
        Harness.Start(prefs: "SkinOpenedParty=1;SelectedSkinIndex=-1;TotalKillCount=3;TotalPlayCount=1;RewardedSkinCounterWizard=1");
        string shop = Harness.Do("click m_SkinsButton;screen");
        foreach (string label in new[] { "Splash 2 slimes!", "Splash 5 slimes! (3/5)", "Come back tomorrow!", "Play 2 days! (1/2)",
            "Watch 2 videos! (1/2)", "Play 3 games! (1/3)", "Paint 20%!", "Start Bigger 1 times! (0/1)", "Description: Party",
            "Follow us on Twitter!", "Follow us on Instagram!", "Subscribe on Youtube!" })
            Assert.Contains(label, shop);
        Assert.Contains("skin none", shop);

        // Item 9 is Party: equipping stores its zero-based index 8, and pressing again unequips it
        // and stores -1.
        Assert.Contains("skin Party", Harness.Do("click ActionButton 9;screen"));
        Assert.Equal(8, PlayerPrefs.GetInt("SelectedSkinIndex", 0));
        Assert.Contains("skin none", Harness.Do("click ActionButton 9;screen"));
        Assert.Equal(-1, PlayerPrefs.GetInt("SelectedSkinIndex", 0));

        // Party is equipped again before the shop closes, so both the menu and the round show it.
        Harness.Do("click ActionButton 9;click CloseButton");
        Assert.Contains("skin Party", Harness.Do("screen"));
        string round = Harness.Do("click m_StartGameButton;wait 4;screen");
        Assert.Contains("Player: Game, level 1, Live", round);
        Assert.Contains(", skin Party,", round);
        // Takes the Costumes line, drops its first cell and keeps the last word of each remaining
        // cell; nine real skins with more than two distinct ones rule out a single fixed skin.
        string[] worn = Regex.Match(round, "Costumes: (.*)").Groups[1].Value.Split('|').Skip(1)
            .Select(c => c.Trim().Split(' ').Last()).ToArray();
        Assert.Equal(9, worn.Length);
        Assert.DoesNotContain("none", worn);
        Assert.True(worn.Distinct().Count() > 2);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TrySpinsTheWheelThenStartsARoundWithTheSkin(bool videoReady)
    {
        // adsFill decides whether a rewarded video is available; the try flow reaches the round
        // either way but logs the reward only when a video played.
        Harness.Start(adsFill: videoReady);
        string spinning = Harness.Do("click m_SkinsButton;click ActionButton 1;wait 3;screen");
        Assert.Contains("Screen: Skin", spinning);
        Assert.Contains("Popups: TrySkinPopup", spinning);
        string s = Harness.Do("wait 3;screen");
        Assert.Equal(videoReady, s.Contains("Ads: rewarded video rewarded-unit-1 for TrySkin REWARD"));
        Assert.Contains("Screen: Game", s);
        Assert.Contains(", skin Ninja,", s);
        // Ninja is worn only as a trial: it stays locked and no skin is selected afterwards.
        Assert.False(Skin("Ninja").Opened);
        Assert.Null(GameManager.Instance.SkinStore.GetSelectedSkin());
    }

    [Fact]
    public void WatchCountsVideosStartsTheCooldownAndUnlocksAtTheLimit()
    {
        Harness.Start(adsFill: false);
        // With no fill, pressing Watch shows the no-video message instead of playing.
        Assert.Contains("NoVideoMessage: No video available", Harness.Do("click m_SkinsButton;click ActionButton 5;screen"));

        Harness.Start();
        // One watch takes the counter to 1/2 and starts a one-hour cooldown, so the countdown
        // reads just under an hour and the watch button is hidden.
        string s = Harness.Do("click m_SkinsButton;click ActionButton 5;click WatchAdButton;screen");
        Assert.Contains("THIS SKIN! (1/2)", s);
        Assert.Matches("Countdown: 00:59:5\\d", s);
        Assert.DoesNotContain("[button] WatchAdButton", s);
        Assert.Contains("Watch 2 videos! (1/2)", s);

        // Back-dating the stamp by just over an hour expires the cooldown, and reopening the item
        // stores "None" in its place.
        PlayerPrefs.SetString("RewardedSkinCountdownWizard", Ago(1.01));
        Harness.Do("click CloseButton;click ActionButton 5;click CloseButton");
        Assert.Equal("None", PlayerPrefs.GetString("RewardedSkinCountdownWizard", ""));
        // The second video reaches the limit of two, unlocks Wizard and shows the congrats screen.
        s = Harness.Do("click ActionButton 5;click WatchAdButton;screen");
        Assert.Contains("Screen: Congrats", s);
        Assert.Contains("Unlocked: Wizard", s);
        Assert.Contains("skin Wizard", Harness.Do("click closeButton;screen"));
    }

    [Theory]
    [InlineData(9, "https://www.facebook.com/", "Party")]
    [InlineData(10, "https://twitter.com/", "Bird")]
    [InlineData(11, "https://www.instagram.com/", "Camera")]
    [InlineData(12, "https://www.youtube.com/", "Rocker")]
    public void PlatformButtonOpensItsPageAndUnlocksTheSkin(int item, string url, string skin)
    {
        Harness.Start();
        string s = Harness.Do("click m_SkinsButton;click ActionButton " + item + ";screen");
        // Each platform button opens its page and unlocks its skin at once; closing the congrats
        // returns to the shop showing that skin.
        Assert.Contains("OpenURL: " + url, s);
        Assert.Contains("Unlocked: " + skin, s);
        Assert.True(Skin(skin).Opened);
        s = Harness.Do("click closeButton;screen");
        Assert.Contains("Screen: Skin", s);
        Assert.Contains("Description: " + skin, s);
        Assert.Contains("skin " + skin, s);
    }

    [Fact]
    public void MetConditionsUnlockAfterARoundAndOnANewDayWithCongratsInTurn()
    {
        // A stamp one day old counts as a new consecutive day, which meets both Chef and Pirate,
        // and their congrats screens appear one after the other.
        Harness.Start(prefs: "LastDailyPlayDate=" + Ago(24));
        string s = Harness.Do("screen;click instagramButton");
        Assert.Contains("Unlocked: Chef", s);
        Assert.Contains("Instagram: CHOOSER \"Choose...\" image 'Chef'", s);
        // The shared pose holds only the Chef costume, with nothing left from other skins.
        Assert.Equal(new[] { "Skin_Chef(Clone)" }, CaptureScreenshot.instance.SkinPose.costumeContainer.Cast<Transform>().Select(t => t.name));
        Assert.Contains("Unlocked: Pirate", Harness.Do("click closeButton;screen"));
        s = Harness.Do("click closeButton;screen");
        Assert.Contains("Screen: Menu", s);
        Assert.Contains("skin Pirate", s);
        Assert.True(Skin("Chef").Opened && Skin("Pirate").Opened);

        // Today's stamp is still today after the device's language changes.
        var culture = CultureInfo.CurrentCulture;
        try
        {
            // The stamp is written under one culture and read back under another, and it must
            // still count as today, leaving the streak at 1.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Harness.Start();
            CultureInfo.CurrentCulture = new CultureInfo("en-GB");
            Harness.Start(prefs: "LastDailyPlayDate=" + SkinStoreManager.LastDailyPlayDate);
            Assert.Equal(1, SkinStoreManager.ConsecutiveDailyPlay);
        }
        finally
        {
            // Restores the culture so that later tests run under the original one.
            CultureInfo.CurrentCulture = culture;
        }

        // Two earlier plays make this round the third, meeting Cowboy, while one highest kill
        // leaves Ninja locked; Cowboy opens by the result screen but its congrats waits for
        // Continue.
        Harness.Start(prefs: "TotalPlayCount=2;HighestKillCount=1");
        ShortRound(1);
        s = Harness.Do("click m_StartGameButton;wait 8;screen");
        Assert.Contains("Screen: Result", s);
        Assert.True(Skin("Cowboy").Opened);
        Assert.False(Skin("Ninja").Opened);
        s = Harness.Do("click ContinueButton;screen");
        Assert.Contains("Unlocked: Cowboy", s);
        s = Harness.Do("click closeButton;screen");
        Assert.Contains("Screen: Menu", s);
        Assert.Contains("skin Cowboy", s);
    }

    [Fact]
    public void VictoryShareSendsAShotWithTheWinnersNameAndShare()
    {
        Harness.Start(prefs: "PlayerName=Ada");
        ShortRound(2);
        Harness.Do("click m_StartGameButton;wait 3.5");
        // Painting around the origin partway through the round lifts the player's share above 30
        // percent so the round ends in victory.
        GameManager.Instance.PlayerCharacter.CharacterPainter.PaintAtPoint(Vector3.zero, 30);
        string s = Harness.Do("wait 5;screen");
        Assert.Contains("Screen: Victory", s);
        // Captures the integer part of the share, which must reappear in the shared image's name.
        string share = Regex.Match(s, "PercentageText: (\\d+)\\.\\d%").Groups[1].Value;
        Assert.True(int.Parse(share) > 30);
        s = Harness.Do("click ShareButton;screen");
        Assert.Contains("Instagram: FEED \"Choose...\" image 'Ada " + share + "%': Hey! Check out #slimesio. I've got a victory!", s);
        // After sharing, the button is still listed and the victory screen stays fully visible.
        Assert.Contains("[button] ShareButton\n", s.Replace("\r", ""));
        Assert.Equal(1f, UIScreenController.Instance.victoryScreen.CanvasGroup.alpha);
    }

    [Theory]
    [InlineData("Ninja", "HighestKillCount=1;TotalKillCount=9", 1, "HighestKillCount=2")]
    [InlineData("Viking", "TotalKillCount=4;HighestKillCount=9", 4, "TotalKillCount=5")]
    [InlineData("Chef", "ConsecutiveDailyPlay=1", 0, "ConsecutiveDailyPlay=2")]
    [InlineData("Pirate", "ConsecutiveDailyPlay=1", 1, "ConsecutiveDailyPlay=2")]
    [InlineData("Wizard", "RewardedSkinCounterWizard=1;RewardedSkinCounterNinja=5", 1, "RewardedSkinCounterWizard=2")]
    [InlineData("Cowboy", "TotalPlayCount=2", 2, "TotalPlayCount=3")]
    [InlineData("Astronaut", "HighScore=19.9", 19, "HighScore=20")]
    [InlineData("Knight", "StartStrongerCount=0;TotalPlayCount=5", 0, "StartStrongerCount=1")]
    [InlineData("Viking", "TotalKillCount=0", 0, "SkinOpenedViking=1")]
    [InlineData("Party", "HighestKillCount=9;TotalKillCount=9;TotalPlayCount=9;HighScore=99;ConsecutiveDailyPlay=9", 0, "SkinOpenedParty=1")]
    public void SkinCondition_ProgressComesFromItsCounterAndUnlocksAtTheLimitOrOnceOpened(string name, string below, int progress, string met)
    {
        // Each row seeds counters just below the limit and expects progress from the skin's own
        // counter: Ninja reads HighestKillCount 1 and ignores TotalKillCount 9, and Astronaut
        // reads HighScore 19.9 as 19.
        Harness.Start(prefs: below);
        Assert.Equal(progress, Skin(name).GetScoreByCondition());
        Assert.False(Skin(name).IsConditionSatisfied());
        // The last two rows show that an opened flag alone satisfies the condition, whatever the
        // counters hold.
        Harness.Start(prefs: met);
        Assert.True(Skin(name).IsConditionSatisfied());
    }

    [Fact]
    public void SelectedSkin_IsWornOnlyWhileUnlockedAndInRange()
    {
        // Index 0 is ignored while Ninja is locked, so the shop offers Try; once Ninja is opened
        // it is returned, and index 12 falls outside the twelve skins.
        Harness.Start(prefs: "SelectedSkinIndex=0");
        Assert.Null(GameManager.Instance.SkinStore.GetSelectedSkin());
        Assert.Contains("Description: Splash 2 slimes!\n  [button] ActionButton <Try>", Harness.Do("click m_SkinsButton;screen"));
        Harness.Start(prefs: "SelectedSkinIndex=0;SkinOpenedNinja=1");
        Assert.Equal("Ninja", GameManager.Instance.SkinStore.GetSelectedSkin().Name);
        Harness.Start(prefs: "SelectedSkinIndex=12;SkinOpenedNinja=1");
        Assert.Null(GameManager.Instance.SkinStore.GetSelectedSkin());
    }

    [Fact]
    public void WatchCooldown_ShowsWhatIsLeftOfTheSkinsHourLimit()
    {
        // A stamp 15 minutes old against a two-hour limit leaves 1:45 minus the seconds elapsed,
        // so the countdown reads 01:44:5x.
        Harness.Start(prefs: "RewardedSkinCountdownWizard=" + Ago(0.25) + ";RewardedSkinCounterWizard=1");
        Skin("Wizard").WatchAgainHourLimit = 2;
        string s = Harness.Do("click m_SkinsButton;click ActionButton 5;screen");
        Assert.Matches("Countdown: 01:44:5\\d", s);
        Assert.DoesNotContain("[button] WatchAdButton", s);
    }
}
