using System;
using System.IO;
using UnityEngine;
using Xunit;

// Tests share the engine's static state and the console, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the start program in this process: a scene built as Program builds it, typed commands, what it printed.</summary>
public static class Harness
{
    /// <summary>Starts the scene with a fresh prefs file (optional lines "key=value"), a fixed seed and ads filled unless told.</summary>
    public static string Start(string scene = "game", string prefs = "", bool adsFill = true, int seed = 1)
    {
        string file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllText(file, prefs.Replace(';', '\n'));
        Environment.SetEnvironmentVariable("PREFS_FILE", file);
        Environment.SetEnvironmentVariable("ADS_FILL", adsFill ? null : "0");
        PlayerPrefs.Reload();
        UnityEngine.Random.InitState(seed);
        return Capture(() => Assert.True(Program.Start(scene)));
    }

    /// <summary>Runs command lines (separated by '\n' or ';') and returns what they printed.</summary>
    public static string Do(string commands)
    {
        return Capture(() =>
        {
            foreach (string line in commands.Split('\n', ';')) Program.RunCommand(line);
        });
    }

    static string Capture(Action action)
    {
        TextWriter old = Console.Out;
        var sw = new StringWriter();
        Console.SetOut(sw);
        try { action(); }
        finally { Console.SetOut(old); }
        string s = sw.ToString();
        Assert.DoesNotContain("Exception:", s);
        return s;
    }
}
