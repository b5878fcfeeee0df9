// Drives the placeholder scenes through the Player's own commands, from a fresh engine and a
// temporary prefs file, and reads what the player would see.
using System;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    public readonly string Prefs;
    public Host Host { get; private set; }

    public Play(int seed = 1, string language = "English", string prefs = null)
    {
        Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        Console.SetOut(output);
        Host = Host.Start(seed, Prefs, language);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string c in commands) Host.Run(c);
        return output.ToString();
    }

    /// <summary>Quits and starts the player again on the same prefs file, as a second launch.</summary>
    public void Restart(int seed = 1, string language = "English")
    {
        Host = Host.Start(seed, Prefs, language);
    }

    /// <summary>The text of the active label at that path's end, or null.</summary>
    public string Label(string path)
    {
        string screen = Run("show");
        string line = screen.Split('\n').FirstOrDefault(l => l.Contains(path + ": "));
        return line?.Substring(line.IndexOf(path + ": ") + path.Length + 2).TrimEnd('\r');
    }

    public static GameObject Active(string name) { return Engine.FindActive(name); }

    public string Pref(string key) { return EncryptedPlayerPrefs.GetString(key, null); }

    /// <summary>Saves values as the game saves them (after the boot has set the keys).</summary>
    public void Save(params string[] keyValues)
    {
        for (int i = 0; i < keyValues.Length; i += 2) EncryptedPlayerPrefs.SetString(keyValues[i], keyValues[i + 1]);
    }

    public static T Find<T>(string name) where T : Component { return Active(name)?.GetComponent<T>(); }

    public static readonly string[] NewStoryKnight =
    {
        "seconds 1", "call MainMenuManager ClickNewGame", "call MainMenuManager StoryNewGame",
        "call MainMenuManager SelectKnight", "click MainMenuManager", "frames 2"
    };

    public void Dispose()
    {
        Console.SetOut(console);
        foreach (string f in Directory.GetFiles(Path.GetDirectoryName(Prefs), Path.GetFileNameWithoutExtension(Prefs) + "*")) File.Delete(f);
    }
}
