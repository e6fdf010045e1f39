/*
 * Runs a game scene without a screen and drives it from text commands read from standard input.
 * Main fixes the culture, Start builds and wakes the scene named by the first argument, and each
 * input line then goes through RunCommand until a quit command or the end of input. Commands act
 * through Engine: they advance time, hold joysticks, press buttons or fill fields, and each press
 * or edit is followed by one frame. PrintScreen walks the live roots and prints canvas texts,
 * buttons, open popups, GUI labels and game values. The static quit flag is shared state: once it
 * is set, RunCommand ignores every further line, and Start clears it for a new scene.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The stand-in Unity player: builds the scene named on the command line, wakes it, then runs the
/// typed commands from standard input, one a line.
/// </summary>
public static class Program
{
    /// <summary>
    /// Set only by the quit command and cleared by Start; while it is true RunCommand does nothing
    /// and returns false.
    /// </summary>
    static bool quit;

    public static int Main(string[] args)
    {
        // The first line sets the default for new threads and the second sets it for this thread,
        // so formats such as F1 and 0.000 always print with '.'.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // With no argument the game scene is built; an unknown name prints usage and exits with
        // code 2.
        if (!Start(args.Length > 0 ? args[0] : "game"))
        {
            Console.WriteLine("usage: Player [game|cubes|benchmark|sprite]");
            return 2;
        }
        string line;
        while (!quit && (line = Console.ReadLine()) != null) RunCommand(line);
        // When input ends without a quit command, the quit path still runs, so Engine.Quit is
        // called and "> quit" is echoed.
        if (!quit) RunCommand("quit");
        return 0;
    }

    /// <summary>Builds and wakes the scene named; false when there is no such scene.</summary>
    public static bool Start(string scene)
    {
        quit = false;
        if (Engine.Roots.Any())
        {
            // A second scene in one process (tests): forget the old objects and the game's static event subscribers.
            Engine.Reset();
            // Clears each static delegate field of the game's assembly that can be assigned,
            // including the backing fields of static events, so old objects' handlers are not
            // called again; const and readonly fields are left alone.
            foreach (var t in typeof(GameManager).Assembly.GetTypes())
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
        }
        switch (scene)
        {
            case "game":
                GameScene.BuildGame();
                // Wakes the scene as Unity does after loading: Awake/OnEnable in hierarchy order,
                // then the first frame runs every Start and opens the menu.
                GameScene.Root.SetActive(true);
                Engine.Frame();
                return true;
            case "cubes": OtherScenes.Cubes(); return true;
            case "benchmark": OtherScenes.Benchmark(); return true;
            case "sprite": OtherScenes.Sprite(); return true;
        }
        // Main treats false as an unknown scene and prints the usage line.
        return false;
    }

    /// <summary>Runs one command line; false once the player has quit.</summary>
    public static bool RunCommand(string line)
    {
        // The line is trimmed before the quit check, so after quit even blank lines return false.
        line = line.Trim();
        if (quit) return false;
        // Blank lines and lines starting with # are skipped without an echo and count as success.
        if (line.Length == 0 || line.StartsWith("#")) return true;
        Console.WriteLine("> " + line);
        // A null separator splits on whitespace into at most 3 parts, so the third keeps its
        // spaces: "type Name hello world" gives ["type", "Name", "hello world"]. The trimmed line
        // is not empty here, so a[0] always exists.
        var a = line.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
        float x, y;
        switch (a[0])
        {
            case "wait":
                if (a.Length > 1 && Num(a[1], out x)) Engine.Run(x); else Usage("wait S");
                break;
            case "stick":
                if (a.Length > 2 && Num(a[1], out x) && Num(a[2], out y))
                {
                    // Both axes are clamped to -1..1, so "stick 2 -0.5" holds (1, -0.5). Joysticks
                    // on hidden objects are held too.
                    foreach (var j in All<FloatingJoystick>(true)) j.Hold(Mathf.Clamp(x, -1, 1), Mathf.Clamp(y, -1, 1));
                }
                else Usage("stick X Y");
                break;
            case "click":
                // N defaults to 1 when it is missing or not an integer; "click Play 2" presses the
                // second matching button.
                if (a.Length > 1) Click(a[1], a.Length > 2 && int.TryParse(a[2], out int n) ? n : 1);
                else Usage("click NAME [N]");
                break;
            case "type":
                // With no text the field is set to the empty string.
                if (a.Length > 1) Type(a[1], a.Length > 2 ? a[2] : "");
                else Usage("type NAME TEXT");
                break;
            case "pause":
                if (a.Length > 1 && Num(a[1], out x))
                {
                    Engine.ApplicationPause(true);
                    // The pause lasts real wall-clock time, truncated to whole milliseconds: 0.5
                    // gives 500 ms. One frame then runs after the resume.
                    Thread.Sleep((int)(x * 1000));
                    Engine.ApplicationPause(false);
                    Engine.Frame();
                }
                else Usage("pause S");
                break;
            case "screen": PrintScreen(); break;
            case "quit":
                quit = true;
                Engine.Quit();
                return false;
            default:
                // Unknown commands still return true, so the script carries on.
                Console.WriteLine("unknown command: " + a[0] + " (wait, stick, click, type, pause, screen, quit)");
                break;
        }
        return true;
    }

    /// <summary>
    /// Invariant parsing reads "0.5" the same under any locale and accepts exponent forms such as
    /// "1e-1".
    /// </summary>
    static bool Num(string s, out float v) { return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v); }

    static void Usage(string u) { Console.WriteLine("usage: " + u); }

    /// <summary>A touch is handled within a frame: the press, then the rest of that frame (Start of what
    /// it opened, deferred Destroy).</summary>
    static void Click(string name, int n)
    {
        // Matches come in hierarchy order among shown, interactable buttons that are not covered
        // by a popup, and Skip(n - 1) picks the nth one. An n of 0 or less skips nothing, so the
        // first match is pressed.
        var b = All<Button>(false).Where(x => x.name == name && x.IsInteractable() && !Behind(x.transform)).Skip(n - 1).FirstOrDefault();
        if (b == null) Console.WriteLine("no button " + name);
        else b.onClick.Invoke();
        // The frame runs even when no button matched, so each click command advances exactly one
        // frame.
        Engine.Frame();
    }

    static void Type(string name, string text)
    {
        // Only the first shown, uncovered field with this name is set. The text is assigned in one
        // step, not typed key by key.
        var f = All<InputField>(false).FirstOrDefault(x => x.name == name && !Behind(x.transform));
        if (f == null) Console.WriteLine("no input field " + name);
        else f.text = text;
        Engine.Frame();
    }

    /// <summary>Components of type T on shown objects (or all live objects), in hierarchy order.</summary>
    static List<T> All<T>(bool includeHidden) where T : Component
    {
        var list = new List<T>();
        foreach (var r in Engine.Roots.ToList()) Collect(r.transform, list, includeHidden);
        return list;
    }

    static void Collect<T>(Transform t, List<T> list, bool includeHidden) where T : Component
    {
        // Without includeHidden, an inactive or gate-hidden object prunes its whole subtree. The
        // walk is depth-first and adds each parent before its children, which gives hierarchy
        // order.
        if (!includeHidden && (!t.gameObject.activeSelf || Hidden(t.gameObject))) return;
        foreach (var c in t.GetComponents<T>()) list.Add(c);
        for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), list, includeHidden);
    }

    /// <summary>An active object whose animator keeps it out of view (the respawn overlay when closed).</summary>
    static bool Hidden(GameObject g)
    {
        // Gates maps an object to a pair: the object counts as shown only while the Key's
        // CurrentState equals the Value. An object with no gate is never hidden.
        return GameScene.Gates.TryGetValue(g, out var gate) && gate.Key.CurrentState != gate.Value;
    }

    /// <summary>True when a popup is open and the object is not in one: the popup covers it.</summary>
    static bool Behind(Transform t)
    {
        // Destroyed (null) and inactive popups are ignored; with none open, nothing is behind.
        var open = GameScene.Popups.Where(p => p != null && p.activeInHierarchy).ToList();
        if (open.Count == 0) return false;
        // Walks from t up through its parents; the object is uncovered if it or any ancestor is an
        // open popup.
        for (; t != null; t = t.parent) if (open.Contains(t.gameObject)) return false;
        return true;
    }

    /// <summary>Prints the open screen, its shown texts and buttons, the open popups and the GUI labels.</summary>
    public static void PrintScreen()
    {
        // UIScreenController.Instance is null in scenes without it; the screen then prints as "-"
        // and the game values are skipped.
        var ui = UIScreenController.Instance;
        Console.WriteLine("Screen: " + (ui != null ? ui.CurrentScreenType.ToString() : "-"));
        foreach (var r in Engine.Roots.ToList()) PrintTree(r.transform, false);
        // Lists active popups first, then gate objects that are active and shown by their gate.
        var open = GameScene.Popups.Where(p => p != null && p.activeInHierarchy).Select(p => p.name)
            .Concat(GameScene.Gates.Keys.Where(g => g != null && g.activeInHierarchy && !Hidden(g)).Select(g => g.name)).ToList();
        if (open.Count > 0) Console.WriteLine("  Popups: " + string.Join(", ", open));
        foreach (var l in GUI.Labels) Console.WriteLine("  [gui] " + l);
        foreach (var s in All<IOSUIPanelResizer>(false)) Console.WriteLine("  Safe area: " + s.panel.name + " anchors " + s.panel.anchorMin + "-" + s.panel.anchorMax);
        if (ui != null) PrintGame(ui.CurrentScreenType);
    }

    static void PrintTree(Transform t, bool inCanvas)
    {
        var g = t.gameObject;
        // Scaled to nothing (a knocked-out or dead cube with its overhead label) is not seen either.
        if (!g.activeSelf || Hidden(g) || t.localScale == Vector3.zero) return;
        // Once a node is under a canvas named in GameScene.Canvases, all its descendants print as
        // well. Nodes outside a canvas print nothing but are still searched for nested canvases.
        inCanvas |= GameScene.Canvases.Contains(g.name);
        if (inCanvas && (g.GetComponent<ScoreBoardItem>() != null || g.GetComponent<InGameLeaderboardElement>() != null))
        {
            // A board row prints on one line: its texts in order.
            var texts = new List<string>();
            RowTexts(t, texts);
            // A ScoreBoardItem row is labelled with its own name and a leaderboard element with
            // its parent's name. Returning here skips the children, because RowTexts has already
            // read them.
            var label = g.GetComponent<ScoreBoardItem>() != null ? g.name : t.parent.name;
            if (texts.Count > 0) Console.WriteLine("  " + label + ": " + string.Join(" | ", texts));
            return;
        }
        if (inCanvas)
        {
            var text = TextOf(g);
            if (!string.IsNullOrEmpty(text)) Console.WriteLine("  " + g.name + ": " + text);
            var b = g.GetComponent<Button>();
            var img = g.GetComponent<Image>();
            // Texts print even behind an open popup, but covered buttons are not listed. The
            // sprite name is shown in angle brackets, and "(disabled)" marks a button that is not
            // interactable.
            if (b != null && !Behind(t))
                Console.WriteLine("  [button] " + g.name + (img != null && img.sprite != null ? " <" + img.sprite.name + ">" : "") + (b.IsInteractable() ? "" : " (disabled)"));
        }
        for (int i = 0; i < t.childCount; i++) PrintTree(t.GetChild(i), inCanvas);
    }

    static void RowTexts(Transform t, List<string> texts)
    {
        // Rows check only activeSelf, not gates or zero scale as PrintTree does.
        if (!t.gameObject.activeSelf) return;
        var text = TextOf(t.gameObject);
        if (!string.IsNullOrEmpty(text)) texts.Add(text);
        for (int i = 0; i < t.childCount; i++) RowTexts(t.GetChild(i), texts);
    }

    /// <summary>The shown text of an input field, Text or TextMeshPro label (rich-text tags dropped), else null.</summary>
    static string TextOf(GameObject g)
    {
        string text = null;
        var field = g.GetComponent<InputField>();
        var legacy = g.GetComponent<Text>();
        var tmp = g.GetComponent<TMP_Text>();
        // An input field wins over the labels, and its text is read even when it is disabled; Text
        // and TMP labels count only while their component is enabled.
        if (field != null) text = field.text;
        else if (legacy != null && legacy.enabled) text = legacy.text;
        else if (tmp != null && tmp.enabled) text = tmp.text;
        // "<b>12</b>\nkills" becomes "12 kills".
        return text == null ? null : Regex.Replace(text, "<[^>]*>", "").Replace("\n", " ");
    }

    /// <summary>A few values a person needs to follow the game: preview cube, player, leaderboard.</summary>
    static void PrintGame(UIScreenType type)
    {
        var gm = GameManager.Instance;
        if (gm == null) return;
        if (type == UIScreenType.Menu || type == UIScreenType.Skin)
        {
            var skin = gm.SkinStore.GetSelectedSkin();
            Console.WriteLine("  Preview: colour " + gm.ColorStore.GetSelectedColor().ColorName + ", skin " + (skin != null ? skin.Name : "none")
                + ", best fill " + UIScreenController.Instance.menuScreen.m_BestScoreImage.fillAmount.ToString("0.000"));
        }
        if (type == UIScreenType.Congrats)
        {
            var shown = UIScreenController.Instance.congratsScreen.skinImage.transform;
            for (int i = 0; i < shown.childCount; i++)
                if (shown.GetChild(i).name.StartsWith("Skin_")) Console.WriteLine("  Unlocked: " + shown.GetChild(i).name.Replace("(Clone)", "").Substring(5));
        }
        // Player, board and minimap values print only on the Game, Result and Victory screens, and
        // only once Characters is set.
        if (gm.Characters == null || (type != UIScreenType.Game && type != UIScreenType.Result && type != UIScreenType.Victory)) return;
        var p = gm.PlayerCharacter;
        var ui = p.CharacterUiController;
        var grey = Grayscale.Instance.NormalProfile.colorize.a;
        // The placeholders are out of order: {12}, the progress bar's x scale, is the last
        // argument, and ", grey ..." is added only when the colourize alpha is above 0.
        Console.WriteLine(string.Format("  Player: {0}, level {1}, {2}, share {3:F1}%, splashes {4}, at ({5:F1}, {6:F1}), skin {7}, overhead \"{8}\" \"{9}\" bar {12:F2}, camera fov {10:0}{11}",
            p.Name, p.Level, p.Status, p.ProgressPercentage, ScoreManager.LastKillCount, p.transform.position.x, p.transform.position.z,
            Costume(p), ui.Name.text, ui.Level.text, Camera.main.fieldOfView, grey > 0 ? ", grey " + grey : "", ui.ProgressBar.transform.localScale.x));
        // Unnamed characters are skipped; the others are ranked by share, highest first, and
        // capped at 10. The sort is stable, so ties keep the order of Characters. Ranks come from
        // the index plus 1.
        var order = gm.Characters.Where(c => c.Name != null).OrderByDescending(c => c.ProgressPercentage).Take(10)
            .Select((c, i) => string.Format("{0}. {1} ({2}) L{3} {4:F1}%{5}", i + 1, c.Name, c.ColorData.ColorName, c.Level, c.ProgressPercentage, c.Crown.activeSelf ? " crown" : ""));
        Console.WriteLine("  Board: " + string.Join(" | ", order));
        if (type != UIScreenType.Game) return;
        Console.WriteLine("  Costumes: " + string.Join(" | ", gm.Characters.Where(c => c.Name != null).Select(c => c.Name + " " + Costume(c))));
        var game = UIScreenController.Instance.gameScreen;
        Console.WriteLine("  Power-ups: " + PowerUpInfo(gm.SpeedBoost, game.SpeedBoostIndicator) + " | " + PowerUpInfo(gm.ColorBomb, game.ColorBombIndicator));
        var map = game.GetComponentsInChildren<MiniMap>()[0];
        var images = map.pointerList.GetComponentsInChildren<Image>();
        // The first Image under the pointer list is taken as the player's pointer; its colour name
        // is found by exact colour match, or "-" when none matches. The pointer count is the
        // number of enabled images.
        var own = gm.ColorStore.Colors.FirstOrDefault(c => c.Color == images[0].color);
        Console.WriteLine(string.Format("  Minimap: {0} pointers, player's at ({1:F0}, {2:F0}) {3}, texture {4}", images.Count(i => i.enabled),
            images[0].rectTransform.anchoredPosition.x, images[0].rectTransform.anchoredPosition.y, own != null ? own.ColorName : "-",
            map.MiniMapRawImage.texture != null ? map.MiniMapRawImage.texture.name : "none"));
    }

    static string Costume(Character c)
    {
        // The costume is read from the first child named Skin_..., trimmed as for the unlocked
        // skins; a container with no such child gives "none".
        foreach (Transform t in c.CostumeContainer) if (t.name.StartsWith("Skin_")) return t.name.Replace("(Clone)", "").Substring(5);
        return "none";
    }

    static string PowerUpInfo(PowerUp p, PowerUpIndicator indicator)
    {
        // An inactive power-up prints "off" and an active one that is not IsEnabled prints
        // "relocating". The edge arrow counts as shown only while the indicator is Visible and its
        // anchorMin.x is not negative.
        if (!p.gameObject.activeInHierarchy) return p.name + " off";
        if (!p.IsEnabled) return p.name + " relocating";
        return string.Format("{0} at ({1:F1}, {2:F1}), edge arrow {3}", p.name, p.transform.position.x, p.transform.position.z, indicator.Visible && indicator.GetComponent<RectTransform>().anchorMin.x >= 0 ? "shown" : "hidden");
    }
}
