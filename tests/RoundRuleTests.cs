/*
 * Checks single round rules in isolation, borrowing Play, Ai, GM and P from RoundTests through the
 * static import. The rules covered are how paint shares are counted, level thresholds, knock-outs,
 * walls and the map border, the steering maths, short pauses, and in-game leaderboard rows. Most
 * cases start a round without ads, then call game methods directly to paint, move or level
 * characters. Short waits of 0.02 to 0.05 s let a frame or two run before the result is read.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static RoundTests;

public class RoundRuleTests
{
    [Fact]
    public void Shares_CountEachHitsPatchClippedAtTheEdgeAndOverpainted()
    {
        Play();
        var m = GM.MatrixBuilder;
        var ai = GM.Characters[3];
        // Cleared first so the count starts from the patches painted here, not from anything
        // painted during the countdown.
        m.ClearPercentagesMap();
        P.CharacterPainter.PaintAtPoint(Vector3.zero, 10);
        // A share is a cell count over 4096, times 100. The centre splash of radius 10 covers 169
        // cells, giving 169 / 40.96 ≈ 4.126%.
        m.CalculatePercentages(16);
        Assert.Equal(169 / 40.96f, m.GetPlayerPercentage(0), 3);
        ai.CharacterPainter.PaintAtPoint(Vector3.zero, 5);
        ai.CharacterPainter.PaintAtPoint(new Vector3(49, 0, 49), 10);
        P.CharacterPainter.PaintAtPoint(new Vector3(60, 0, 0), 10);
        // The player drops from 169 to 120 cells: the opponent's radius 5 splash repaints part of
        // the centre patch, and the splash at x = 60 adds only what falls inside the map. The
        // opponent's 98 cells are its small patch plus its corner patch at (49, 49), clipped at
        // the edges.
        m.CalculatePercentages(16);
        Assert.Equal(120 / 40.96f, m.GetPlayerPercentage(0), 3);
        Assert.Equal(98 / 40.96f, m.GetPlayerPercentage(3), 3);
    }

    [Fact]
    public void Levels_ComeAtEachThresholdOneAFrameUpToTheLast()
    {
        Play();
        // Level 2 comes at a 3% share, and 5.9% still leaves the player at level 2. A jump to 100%
        // raises one level in that 0.02 s frame, reaching 3 and not the top level.
        foreach (var step in new[] { (2.9f, 1), (3f, 2), (5.9f, 2), (100f, 3) })
        {
            P.SetProgressPercentage(step.Item1);
            Harness.Do("wait 0.02");
            Assert.Equal(step.Item2, P.Level);
        }
        // Eight more frames at 100% would reach level 11 at one level a frame, but the level stops
        // at 6, whose paint size is 2.25.
        for (int i = 0; i < 8; i++) { P.SetProgressPercentage(100); Harness.Do("wait 0.02"); }
        Assert.Equal(6, P.Level);
        Assert.Equal(2.25f, P.CharacterPainter.PaintSize);
    }

    [Fact]
    public void KnockOut_OnlyByAHigherLevel_HapticOnlyWithVibrationOn()
    {
        Play(prefs: "Vibration=1");
        // Player and the chosen opponent are both raised to level 2. Standing on the same spot,
        // neither knocks the other out.
        P.IncreaseLevel(true);
        var equal = Ai(a => a.Level == 1);
        equal.IncreaseLevel(true);
        equal.CharacterMovement.Position = P.CharacterMovement.Position;
        Harness.Do("wait 0.05");
        Assert.Equal(CharacterStatus.Live, equal.Status);
        Assert.Equal(CharacterStatus.Live, P.Status);
        // Moved far off so the next contact involves only the level 1 opponent.
        equal.CharacterMovement.Position = new Vector3(200, 0.5f, 200);
        var lower = Ai(a => a.Level == 1);
        lower.CharacterMovement.Position = P.CharacterMovement.Position;
        string s = Harness.Do("wait 0.05;screen");
        Assert.Equal(CharacterStatus.WaitForRespawn, lower.Status);
        Assert.Contains("Splashes : 1", s);
        // The prefs set Vibration to 1, and the kill prints no haptic line. In RoundTests, a kill
        // without that pref prints "Haptic: Success".
        Assert.DoesNotContain("Haptic", s);
    }

    [Fact]
    public void Walls_BlockOnlyTheWayIn_AndOpponentsLeaveCorners()
    {
        Play();
        Harness.Do("stick 0 0");
        // walls[i] is expected to face into[i]: walls at -x, +x, +z and -z, in the order the
        // collider search returns them.
        var walls = GameScene.Root.GetComponentsInChildren<BoxCollider>().Where(b => b.gameObject.layer == GameLayers.Wall.Value).ToArray();
        Vector3[] into = { new Vector3(-1, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 0, 1), new Vector3(0, 0, -1) };
        var move = P.CharacterMovement;
        for (int i = 0; i < 4; i++)
        {
            move.Initialize();
            // A direction across the way in, for example (0, 0, -1) for into (-1, 0, 0).
            var side = new Vector3(into[i].z, 0, into[i].x);
            move.HandleTriggerEnter(walls[i]);
            Vector3 from = P.transform.position;
            move.Move(into[i] + side, 60);
            // While the wall trigger is entered, a diagonal move keeps only its sideways part.
            // After the exit, the same Move call covers the whole into vector.
            Assert.True((P.transform.position - from - side).magnitude < 0.01f);
            move.HandleTriggerExit(walls[i]);
            from = P.transform.position;
            move.Move(into[i], 60);
            Assert.True((P.transform.position - from - into[i]).magnitude < 0.01f);
        }
        var ai = Ai(a => true);
        ai.CharacterMovement.Initialize();
        ai.CharacterMovement.Position = new Vector3(49, 0.5f, 49);
        ai.CharacterMovement.HandleTriggerEnter(walls[1]);
        ai.CharacterMovement.HandleTriggerEnter(walls[2]);
        ai.CharacterMovement.Move(new Vector3(1, 0, 1), 60);
        // An opponent touching the +x and +z walls at (49, 49) and moving toward that corner ends
        // below 48.6 on both axes. It is pushed back out of the corner rather than merely stopped.
        Assert.True(ai.transform.position.x < 48.6f && ai.transform.position.z < 48.6f);
    }

    [Fact]
    public void Steering_SeeksLeadsEvadesWandersAndPushesOffTheBorder()
    {
        Harness.Start(adsFill: false);
        // Results are 2D vectors holding the x and z of the steering. Seeking (10, 0, 0) from the
        // origin at top speed 8 gives (8, 0).
        Assert.Equal(new Vector2(8, 0), Steering.Seek(Vector3.zero, new Vector3(10, 0, 0), Vector3.zero, 8));
        // A target at (10, 0) moving (0, 1) with the look-ahead of 5 is aimed at (10, 5), scaled
        // to speed 10. Evade returns the opposite direction.
        Assert.Equal(new Vector2(10, 5).normalized * 10, Steering.Pursuit(Vector2.zero, Vector2.zero, 10, new Vector2(10, 0), new Vector2(0, 1), 5));
        Assert.Equal(new Vector2(-10, -5).normalized * 10, Steering.Evade(Vector2.zero, Vector2.zero, 10, new Vector2(10, 0), new Vector2(0, 1), 5));
        Assert.Equal(Vector2.zero, Steering.Pursuit(Vector2.zero, new Vector2(1, 0), 8, new Vector2(10, 0), Vector2.zero, 0));
        Vector3 displacement = Vector3.zero;
        Vector2 heading = new Vector2(0, 1);
        for (int i = 0; i < 50; i++)
        {
            Vector2 w = Steering.Wander(Vector3.forward, 1, 1, 40, ref displacement);
            // Each wander step turns the heading by a dot product of at least 0.9396, about cos
            // 20°, and keeps the length between 1.87 and 2.
            Assert.InRange(Vector3.Dot(heading.normalized, w.normalized), 0.9396f, 1.0001f);
            Assert.InRange(w.magnitude, 1.87f, 2.001f);
            heading = w;
        }
        // Each case is a position's x and z and the expected push divided by 16, with the push's z
        // in the y slot. The push is zero at the centre and at (42, -42). It is -0.5 × 16 = -8
        // along x at x = 46.25, and a full 16 away from each border passed at (-50, 50) and (0,
        // 60).
        foreach (var c in new[] { (0f, 0f, 0f, 0f), (42f, -42f, 0f, 0f), (46.25f, 0f, -0.5f, 0f), (-50f, 50f, 1f, -1f), (0f, 60f, 0f, -1f) })
            Assert.True((new Vector3(c.Item3, c.Item4, 0) * 16 - Steering.RunAwayFromBorder(Vector3.forward, new Vector3(c.Item1, 0.5f, c.Item2), 8, 2)).magnitude < 1e-4f);
    }

    [Fact]
    public void Background_AShortPauseKeepsTheRoundGoing()
    {
        Play();
        // A 1 s pause leaves the round running. RoundTests shows that a 5.5 s pause ends it.
        string s = Harness.Do("pause 1;wait 1;screen");
        Assert.Contains("Screen: Game", s);
        Assert.True(GM.IsGameRunning);
    }

    [Fact]
    public void LeaderboardRow_RedrawsOnANewWholePercentOrAnotherCharacter()
    {
        Play();
        // The row under the first spawn point of the game screen.
        var row = UIScreenController.Instance.gameScreen.spawnPoints[0].GetComponentInChildren<InGameLeaderboardElement>();
        var c = GM.ColorStore.Colors[0];
        string Shown(int index, float share)
        {
            row.SetValues(new InGameLeaderboardData(index, "N" + index, share, c));
            return string.Join(" ", row.GetComponentsInChildren<Text>().Select(t => t.text));
        }
        Assert.Equal("N7 1.2%", Shown(7, 1.2f));
        // The shown text changes only when the whole percent or the character changes. 1.8 keeps
        // the 1 of 1.2, so "1.2%" stays; 2.1 and then index 8 redraw the row.
        Assert.Equal("N7 1.2%", Shown(7, 1.8f));
        Assert.Equal("N7 2.1%", Shown(7, 2.1f));
        Assert.Equal("N8 2.1%", Shown(8, 2.1f));
    }
}
