/*
 * Plays whole rounds through Harness and checks what the player sees: ranking and results,
 * movement and painting, level growth, kills and respawn, power-ups, opponent steering,
 * backgrounding, session analytics, the minimap and overhead labels. Play starts a scene without
 * ad fill, so Play leads straight into the round. It then sets the round length, clicks Play and
 * waits 4 s so the countdown is over. Splash and Ai let a case paint or pick an opponent directly.
 * RoundRuleTests reuses Play, Splash, Ai, GM and P through a static import.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
    public static GameManager GM => GameManager.Instance;
    public static PlayerCharacter P => GM.PlayerCharacter;

    /// <summary>The app started with no ad ready (Play starts at once), rounds of `duration` s; Play, then the countdown.</summary>
    internal static string Play(float duration = 60, string prefs = "", int seed = 1)
    {
        string s = Harness.Start(prefs: prefs, adsFill: false, seed: seed);
        // Written after the scene start, so it replaces the loaded round length for every round in
        // this run.
        RemoteSettingsUtility.Instance.GeneralConfig.gameConfig.gameDuration = duration;
        return s + Harness.Do("click m_StartGameButton;wait 4");
    }

    /// <summary>A splash of the given radius in the character's colour where it stands, counted at the next tick.</summary>
    internal static void Splash(Character c, float radius)
    {
        c.CharacterPainter.PaintAtPoint(c.CharacterMovement.Position, radius);
    }

    /// <summary>
    /// The first live opponent meeting the condition; First throws when none does.
    /// </summary>
    internal static AICharacter Ai(Func<AICharacter, bool> which) => AIManager.Instance.AICharacters.First(a => a.Status == CharacterStatus.Live && which(a));

    [Fact]
    public void RoundRanksEveryoneKeepsScoresAndAVictoryZooms()
    {
        // SocialPlatformLoggedin=1 makes the round's score be reported to Play Games, which is
        // printed and checked below.
        Play(12, "SocialPlatformLoggedin=1");
        string s = Harness.Do("stick 1 0;wait 3;screen");
        Assert.Contains("Screen: Game", s);
        // All ten characters have painted something within 3 s of moving.
        Assert.Equal(10, GM.Characters.Count(c => c.Name != null && c.ProgressPercentage > 0));
        Assert.Contains("remaininTimeText: 10s", s);
        Assert.Contains("time: 00:0", s);
        // The top share wears the crown and fills the first leaderboard slot on the game screen.
        var leader = GM.Characters.OrderByDescending(c => c.ProgressPercentage).First();
        Assert.True(leader.Crown.activeSelf);
        Assert.Contains("spawnPoint1: " + leader.Name, s);
        // No timer text reads 60s, the length Play uses by default, so the 12 s set here is the
        // one in effect.
        Assert.DoesNotContain("60s", s);
        s = Harness.Do("wait 10;screen");
        // The player's rank in share order selects the placement word, spelled as the game prints
        // it.
        int place = GM.Characters.OrderByDescending(c => c.ProgressPercentage).ToList().IndexOf(P);
        Assert.Contains("Screen: Result", s);
        Assert.Contains("PlacementText: " + new[] { "First", "Second", "Third", "Fourth", "Fifth", "Sixth", "Seventh", "Eigthth", "Nineth", "Tenth" }[place] + " Place", s);
        Assert.Equal(P.ProgressPercentage, ScoreManager.LastScore);
        // The prefs start with no high score, so the first round's score becomes it.
        Assert.Equal(ScoreManager.LastScore, PlayerPrefs.GetFloat("HighScore"));
        Assert.Contains("Play Games: score " + (int)ScoreManager.HighScore + " reported to YOUR_SCORE_LEADERBOARD_ID", s);
        Assert.Contains("Screen: Menu", Harness.Do("click ContinueButton;screen"));

        Harness.Do("click m_StartGameButton;wait 4");
        // A radius 20 splash gives the player a share large enough for this 12 s round to end on
        // the Victory screen.
        Splash(P, 20);
        s = Harness.Do("wait 13;screen");
        Assert.Contains("Screen: Victory", s);
        Assert.Contains("PercentageText: " + P.ProgressPercentage.ToString("F1") + "%", s);
        Assert.Contains("Play Games: score " + (int)P.ProgressPercentage + " reported", s);
        Harness.Do("wait 2");
        // Two seconds into the victory, the field of view is 9 + 4 per level of the player, for
        // example 33 at level 6. By then every character is dead.
        Assert.Equal(9 + P.Level * 4, Camera.main.fieldOfView);
        Assert.All(GM.Characters, c => Assert.Equal(CharacterStatus.Dead, c.Status));

        // Continue while the zoom still runs: the camera goes back to the start view and stays.
        Harness.Do("click ContinueButton;click m_StartGameButton;wait 4");
        Splash(P, 20);
        while (UIScreenController.Instance.CurrentScreenType != UIScreenType.Victory) Harness.Do("wait 0.1");
        Harness.Do("click ContinueButton;wait 2");
        // The field of view returns to the value for level 0, and the camera's x angle returns to
        // the pitch from GameValues.
        Assert.Equal(GM.GetFieldOfViewforLevel(0), Camera.main.fieldOfView);
        Assert.Equal(GM.GameValues.CameraRotation, Camera.main.transform.eulerAngles.x, 3);
    }

    [Fact]
    public void JoystickMovesAndPaints_WallsStop_LeavingTheMapRespawnsAtTheCentre()
    {
        Play();
        float x = P.transform.position.x;
        // At level 1 the speed is 8, so one second with the stick at (1, 0) moves about 8 along x.
        Harness.Do("stick 1 0;wait 1");
        Assert.InRange(P.transform.position.x - x, 7.9f, 8.1f);
        Assert.True(P.ProgressPercentage > 0);
        // After 13 s more, the player is held by the wall near x = 49.
        Harness.Do("wait 13");
        Assert.InRange(P.transform.position.x, 48.5f, 49.5f);
        Harness.Do("stick 0 0");
        // z = 60 lies past the walls. Standing there counts as leaving the map: the player is
        // splashed by the game itself and waits to respawn at the centre.
        P.CharacterMovement.Position = new Vector3(0, 0.5f, 60);
        string s = Harness.Do("wait 0.1;screen");
        Assert.Equal(CharacterStatus.WaitForRespawn, P.Status);
        Assert.Equal(new Vector2(0, 0), new Vector2(P.transform.position.x, P.transform.position.z));
        Assert.Contains("splashed by _TheGame_", s);
    }

    [Fact]
    public void ReachingALevelShareGrowsCubeSpeedPaintAndViewWithPopups()
    {
        Play();
        // A radius 10 splash, 169 cells at the centre in the share rule test, is over the 3% that
        // level 2 needs.
        Splash(P, 10);
        string s = Harness.Do("wait 1.2;screen");
        Assert.Equal(2, P.Level);
        Assert.Contains("levelUpText: LEVEL UP!", s);
        Assert.Contains("overhead \"Game\" \"lv. 2\"", s);
        // Level 2 raises the speed from 8 to 8.5 and the paint size to 1.25.
        Assert.Equal(8.5f, P.Speed);
        Assert.Equal(1.25f, P.CharacterPainter.PaintSize);
        s = Harness.Do("wait 1.5;screen");
        // After 1.5 s more, the cube has grown to a scale of 1.3, and both the main camera and the
        // dead player camera have a field of view of 44.
        Assert.Equal(1.3f, P.CharacterVisuals.localScale.x, 3);
        Assert.Equal(44, Camera.main.fieldOfView);
        Assert.Equal(44, FollowingCamera.Instance.DeadPlayerDisplayCamera.fieldOfView);
        // 6% is the share level 3 needs; in the threshold test, 5.9% still left the player at
        // level 2.
        Assert.Contains("atNextLevelText: 6%", s);
        Assert.True(P.CharacterUiController.ProgressPieces[0].gameObject.activeSelf);
    }

    [Fact]
    public void HigherCubesSplashLowerOnes_RespawnScreen_ReturnToMenu()
    {
        Play();
        // The player goes up to level 2, so any level 1 opponent is lower and is splashed on
        // contact.
        P.IncreaseLevel(true);
        var victim = Ai(a => a.Level < P.Level);
        victim.CharacterMovement.Position = P.CharacterMovement.Position;
        string s = Harness.Do("wait 0.1;screen");
        Assert.Equal(CharacterStatus.WaitForRespawn, victim.Status);
        Assert.Contains("killCountText: Splashes : 1", s);
        Assert.Contains("Haptic: Success", s);

        var killer = Ai(a => a != victim);
        while (killer.Level <= P.Level) killer.IncreaseLevel(true);
        killer.CharacterMovement.Position = P.CharacterMovement.Position;
        s = Harness.Do("wait 1;screen");
        Assert.Contains("You have been splashed by " + killer.Name, s);
        // The two spaces are part of the printed text.
        Assert.Contains("TimeCounter: Reborn in  4", s);
        Assert.Contains("grey 255", s);
        s = Harness.Do("click ReturnToMenu;screen");
        Assert.Contains("Screen: Menu", s);
        // Returning to the menu from the respawn screen clears every opponent from the field and
        // saves no high score for the abandoned round.
        Assert.Equal(0, AIManager.Instance.aiCountOnField);
        Assert.Equal(0f, PlayerPrefs.GetFloat("HighScore"));
    }

    [Fact]
    public void PowerUpsBoostAndSplash_RelocateAndShowEdgeArrows()
    {
        Play();
        while (P.Level < 6) P.IncreaseLevel(true);
        while (!GM.SpeedBoost.IsEnabled) Harness.Do("wait 0.05");
        var boost = GM.SpeedBoost.transform;
        // The player is placed 40 units away on the side of the boost nearer the centre, so it
        // stays on the map.
        var away = new Vector3(-Mathf.Sign(boost.position.x) * 40, 0, 0);
        P.CharacterMovement.Position = boost.position + away;
        Assert.Contains("SpeedBoost at", Harness.Do("wait 0.05;screen"));
        // The edge arrow is anchored to the screen side facing the boost: x = 1 when the boost
        // lies in +x of the player.
        Assert.Equal(away.x < 0 ? 1 : 0, UIScreenController.Instance.gameScreen.SpeedBoostIndicator.GetComponent<RectTransform>().anchorMin.x);
        P.CharacterMovement.Position = boost.position + away / 8;
        // At a fifth of that distance, 5 units, the arrow is hidden.
        Assert.Contains("edge arrow hidden", Harness.Do("wait 0.05;screen"));
        P.CharacterMovement.Position = boost.position;
        Assert.Contains("SpeedBoost relocating", Harness.Do("wait 0.05;screen"));
        // 15.75 is 1.5 times the level 6 speed of 10.5.
        Assert.Equal(15.75f, P.Speed);
        // After 5.1 s the boost has worn off and the power-up is enabled again at its new place.
        Harness.Do("wait 5.1");
        Assert.Equal(10.5f, P.Speed);
        Assert.True(GM.SpeedBoost.IsEnabled);

        float before = P.ProgressPercentage;
        P.CharacterMovement.Position = GM.ColorBomb.transform.position;
        Harness.Do("wait 1.1");
        // Touching the colour bomb adds between 1 and 1.6 to the share within 1.1 s and disables
        // the bomb.
        Assert.InRange(P.ProgressPercentage - before, 1.0f, 1.6f);
        Assert.False(GM.ColorBomb.IsEnabled);
    }

    [Fact]
    public void OpponentsWanderFleeChaseSeekPowerUpsAndTurnFromTheBorder()
    {
        Play();
        Harness.Do("wait 1");
        // A targetAsEnemyChance of 1 is overwritten into GameValues, leaving the other fields as
        // they were.
        JsonUtility.FromJsonOverwrite("{\"targetAsEnemyChance\":1}", GM.GameValues);
        var a = Ai(x => x.Level == 1);
        var b = Ai(x => x != a);
        // Everyone else out of sensing range, power-ups off; b straight ahead of a.
        int k = 0;
        // Lines everyone up along z = -45, 10 apart, before a and b are placed.
        foreach (var c in GM.Characters) c.CharacterMovement.Position = new Vector3(-45 + 10 * k++, 0.5f, -45);
        GM.SpeedBoost.gameObject.SetActive(false);
        GM.ColorBomb.gameObject.SetActive(false);
        Vector3 ahead = a.MoveDirection, at = new Vector3(0, 0.5f, 0);
        a.CharacterMovement.Position = at;
        // With nobody in range and no power-ups on, a's direction has a length of 0.1.
        Assert.Equal(0.1f, a.Perception.GetDirection().magnitude, 3);
        b.CharacterMovement.Position = at + ahead * 3;
        while (b.Level <= a.Level) b.IncreaseLevel(true);
        // A higher level b 3 units ahead turns a away from it.
        Assert.True(Vector3.Dot(a.Perception.GetDirection(), ahead) < -0.09f);
        while (a.Level <= b.Level) a.IncreaseLevel(true);
        b.CharacterMovement.Position = at - ahead * 3;
        // The first call's result is discarded; only the second call is checked.
        a.Perception.GetDirection();
        // Once a is higher, it turns toward b, now 3 units behind it.
        Assert.True(Vector3.Dot(a.Perception.GetDirection(), -ahead) > 0.05f);

        b.CharacterMovement.Position = new Vector3(-45, 0.5f, 45);
        GM.ColorBomb.gameObject.SetActive(true);
        GM.ColorBomb.transform.position = at - ahead * 25;
        // With b out of the way, a colour bomb 25 units behind draws a back toward it.
        Assert.True(Vector3.Dot(a.Perception.GetDirection(), -ahead) > 0.09f);
        GM.ColorBomb.gameObject.SetActive(false);
        a.CharacterMovement.Position = new Vector3(48, 0.5f, 0);
        // At x = 48, next to the +x border, a's direction turns toward -x.
        Assert.True(a.Perception.GetDirection().x < -0.05f);
    }

    [Fact]
    public void ARoundInTheBackgroundOverFiveSecondsEndsWithoutVictory()
    {
        Play();
        Splash(P, 20);
        Harness.Do("wait 1.1");
        Assert.Equal(P, GM.Characters.OrderByDescending(c => c.ProgressPercentage).First());
        // A 5.5 s pause ends the round on the result screen, even though the player leads. A 1 s
        // pause in RoundRuleTests leaves the round running.
        string s = Harness.Do("pause 5.5;screen");
        Assert.Contains("Screen: Result", s);
        Assert.Contains("PlacementText: First Place", s);
        Assert.False(UIScreenController.Instance.victoryScreen.gameObject.activeSelf);
    }

    [Fact]
    public void SessionEventsCountDaysMinutesPlaysAndCompletedGames()
    {
        // First opened 3.5 days ago, which is reported as active_day 3.
        long first = Utilities.GetUTCTimeAsMilliseconds() - (long)(3.5 * 86400000);
        string s = Harness.Start(prefs: "IsAppTrackingInitializedFirstTime=1;TotalPlayCount=4;FirstOpenedDate=" + first, adsFill: false);
        Assert.Contains("AppTracking: event active_day = 3", s);
        RemoteSettingsUtility.Instance.GeneralConfig.gameConfig.gameDuration = 2;
        // app_time stays silent up to 59.9 s and reports 1 once 60 s have passed.
        s = Harness.Do("wait 59.9");
        Assert.DoesNotContain("app_time", s);
        Assert.Contains("app_time = 1", Harness.Do("wait 0.2"));
        // Four earlier plays in the prefs make this one 5, and the 2 s round ends within the 8 s
        // wait, giving 1 completed game.
        s = Harness.Do("click m_StartGameButton;wait 8");
        Assert.Contains("AppTracking: event total_play_count = 5", s);
        Assert.Contains("AppTracking: event total_completed_game = 1", s);
    }

    [Fact]
    public void MinimapPointsAtEachLiveCharacterInItsColourOverThePaint()
    {
        Play();
        string s = Harness.Do("stick 0 1;wait 1;screen");
        var map = UIScreenController.Instance.gameScreen.GetComponentsInChildren<MiniMap>()[0];
        var pointers = map.pointerList.GetComponentsInChildren<UnityEngine.UI.Image>();
        Assert.Equal(10, pointers.Count(i => i.enabled));
        for (int i = 0; i < 10; i++)
        {
            var c = GM.Characters[i].CharacterMovement.Position;
            // Each pointer sits at the character's x and z times 2, within 0.5, and takes the
            // character's colour.
            Assert.True((new Vector2(c.x, c.z) * 2 - pointers[i].rectTransform.anchoredPosition).magnitude < 0.5f);
            Assert.Equal(GM.Characters[i].ColorData.Color, pointers[i].color);
        }
        // The minimap shows the live paint texture object itself.
        Assert.Same(GM.PaintableTexture.Current, map.MiniMapRawImage.texture);
        Assert.Contains("Minimap: 10 pointers, player's at (" + (P.transform.position.x * 2).ToString("F0"), s);
    }

    [Fact]
    public void OverheadShowsCutNameLevelProgressAndTheLeadersCrown()
    {
        Play(prefs: "PlayerName=Bartholomew_the_Magnificent");
        Splash(P, 7);
        string s = Harness.Do("wait 3;screen");
        Assert.Contains("Player: Bartholomew_the_Magnificent", s);
        // The name is cut to its first 7 characters above the cube, while the player label keeps
        // it whole.
        Assert.Contains("overhead \"Barthol\" \"lv. 1\"", s);
        float bar = P.CharacterUiController.ProgressBar.transform.localScale.x;
        // The bar's x scale is about the share times 1.44, within 0.15.
        Assert.InRange(bar, P.ProgressPercentage * 1.44f - 0.15f, P.ProgressPercentage * 1.44f + 0.15f);
        Assert.Equal(P == GM.Characters.OrderByDescending(c => c.ProgressPercentage).First(), P.Crown.activeSelf);
        Splash(P, 12);
        Harness.Do("wait 1.1");
        // After a further radius 12 splash, the player leads and wears the crown, and no other
        // character does.
        Assert.True(P.Crown.activeSelf);
        Assert.Equal(1, GM.Characters.Count(c => c.Crown.activeSelf));
    }
}
