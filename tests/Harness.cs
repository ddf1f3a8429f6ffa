using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Runs the game as the start does: a fresh session, then typed commands, with everything the
/// game and the start print captured.
/// </summary>
public static class Harness
{
    /// <summary>Boots a fresh session on a new data folder (or the one given) and returns the folder.</summary>
    public static string Boot(string streamingAssets = null, string data = null)
    {
        data ??= SavedPrefs(() => { });
        Run(() => Launcher.Boot(data, streamingAssets));
        return data;
    }

    /// <summary>A new data folder whose prefs.txt holds what set writes, for a session to boot on.</summary>
    public static string SavedPrefs(Action set)
    {
        string data = Path.Combine(Path.GetTempPath(), "game-" + Path.GetRandomFileName());
        Directory.CreateDirectory(data);
        Engine.PlayerPrefsPath = Path.Combine(data, "prefs.txt");
        set();
        PlayerPrefs.Save();
        return data;
    }

    /// <summary>Runs the commands one after another and returns all that was printed meanwhile.</summary>
    public static string Run(params string[] commands)
    {
        return Run(() =>
        {
            foreach (string command in commands)
            {
                Launcher.Execute(command, Console.Out);
            }
        });
    }

    /// <summary>Runs the action and returns all that was printed meanwhile.</summary>
    public static string Run(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
