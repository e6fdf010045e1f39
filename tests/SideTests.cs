/*
 * Drives the game through Harness command scripts and checks the text dumps they return for
 * smaller features. These cover the GUI frame-time label, the safe-area anchors, the skins popup's
 * open and close animation and name truncation in the result table. They also cover the cube tile
 * grid with its UV slices, the text benchmark scene and the colour tweens of the sprite scene.
 * Each test starts a harness, sometimes naming a scene, and some also read live objects or private
 * fields to check state the dumps do not show.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SideTests
{
    /// <summary>
    /// Counts non-overlapping literal occurrences; Regex.Escape stops parentheses and dots in the
    /// searched text from acting as pattern syntax.
    /// </summary>
    static int Count(string s, string what) { return Regex.Matches(s, Regex.Escape(what)).Count; }

    [Fact]
    public void FpsLabelSafeAreaSkinsPopUpAndEllipsisOnLongNames()
    {
        Harness.Start();
        string menu = Harness.Do("wait 0.5;screen");
        // The label gives milliseconds with one decimal, then the frame rate, for example "[gui]
        // 16.7 ms (60 fps)".
        Assert.Matches(@"\[gui\] \d+\.\d ms \(\d+ fps\)", menu);
        // Anchors from (0, 0) to (1, 1) mean the safe area covers the whole screen with no inset.
        Assert.Contains("Safe area: SafeArea anchors (0.00, 0.00)-(1.00, 1.00)", menu);

        // Nothing in the game opens SkinsPopUp: open it as its opener would, then close it with its button.
        var popup = UIScreenController.Instance.menuScreen.skins;
        popup.gameObject.SetActive(true);
        popup.Show();
        Assert.Contains("Popups: SkinsPopUp", Harness.Do("wait 0.1;screen"));
        Assert.Equal("SkinSelectorIn", popup.popUpAnimator.CurrentState);
        // Close switches the animator to the out state and deactivates the object at once, so the
        // dump taken right after no longer lists the popup.
        string closed = Harness.Do("click Close;wait 0.1;screen");
        Assert.Equal("SkinSelectorOut", popup.popUpAnimator.CurrentState);
        Assert.False(popup.gameObject.activeSelf);
        Assert.DoesNotContain("SkinsPopUp", closed);

        // A three-second round ends well inside the twelve-second wait, so the result screen is up
        // when the dump is taken.
        RemoteSettingsUtility.Instance.GeneralConfig.gameConfig.gameDuration = 3;
        string result = Harness.Do("type m_PlayerName AVeryLongPlayerNameThatOverflows;click m_StartGameButton;wait 12;screen");
        Assert.Contains("Screen: Result", result);
        // Result rows are the lines that start with Item, and there must be ten of them.
        var rows = result.Split('\n').Where(l => l.TrimStart().StartsWith("Item")).ToList();
        Assert.Equal(10, rows.Count);
        // Only the overlong name's row gets the ellipsis cell; every other row must lack it.
        Assert.Contains("| AVeryLongPlayerNameThatOverflows | ... |", rows.Single(r => r.Contains("AVeryLong")));
        Assert.All(rows.Where(r => !r.Contains("AVeryLong")), r => Assert.DoesNotContain("...", r));
    }

    [Fact]
    public void CubesBenchmarkAndSpriteScenes()
    {
        string cubes = Harness.Start("cubes");
        Assert.Contains("CubeGenerator 4x4: 16 tiles", cubes);
        // Tile (i, j) at (-2 + i, -2 + j) takes the slice u i/4..(i+1)/4, v j/4..(j+1)/4.
        Assert.Contains("tile at (-2.0, 1.0, 0.0) uv u 0.00-0.25 v 0.75-1.00", cubes);
        // For example, i = 3 and j = 0 give position (1, -2), u 0.75-1.00 and v 0.00-0.25.
        Assert.Contains("tile at (1.0, -2.0, 0.0) uv u 0.75-1.00 v 0.00-0.25", cubes);
        // Sixteen distinct UV strings show that no two tiles share a slice.
        Assert.Equal(16, Regex.Matches(cubes, @"uv u [\d.]+-[\d.]+ v [\d.]+-[\d.]+").Select(m => m.Value).Distinct().Count());
        var gen = Engine.Roots.Single(r => r.name == "Scene").GetComponentInChildren<CubeGenerator>();
        // The field is private, so reflection reads it to confirm that the generator keeps sixteen
        // distinct non-null meshes.
        var kept = (CubeMesh[])typeof(CubeGenerator).GetField("_cubeMeshes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gen);
        Assert.Equal(16, kept.Where(c => c != null).Distinct().Count());

        string bench = Harness.Start("benchmark");
        Assert.Equal(3, Count(bench, "TextMeshPro '@' size 96 colour RGBA(255, 255, 0, 255)"));
        Assert.Equal(3, Count(bench, "TextMesh '@' size 96 font Arial colour RGBA(255, 255, 0, 255)"));
        // Order in the dump shows which spawner ran first: TextMeshPro lines must come before
        // plain TextMesh lines.
        Assert.True(bench.IndexOf("TextMeshPro '@'") < bench.IndexOf("TextMesh '@'"), "SpawnType 0 (started first) makes TextMeshPro");

        string sprite = Harness.Start("sprite");
        // Captures the colour printed after each timestamp, in order, for comparison with the
        // expected tween samples.
        var colours = Regex.Matches(sprite, @"at [\d.]+ s (RGBA\([^)]*\))").Select(m => m.Groups[1].Value).ToArray();
        Assert.Equal(new[] {
            "RGBA(1.00, 0.25, 0.25, 1.00)", "RGBA(1.00, 0.00, 0.00, 1.00)",   // DOColor white to red, OutQuad
            "RGBA(1.00, 0.00, 0.00, 0.40)", "RGBA(1.00, 0.00, 0.00, 0.20)",   // DOFade alpha to 0.2
            "RGBA(0.00, 1.00, 0.00, 1.00)", "RGBA(0.00, 0.00, 1.00, 1.00)",   // DOGradientColor red, green, blue
            "RGBA(0.75, 0.75, 0.25, 1.00)", "RGBA(1.00, 1.00, 0.00, 1.00)" }, // DOBlendableColor blue to yellow
            colours);
    }
}
