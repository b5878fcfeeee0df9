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
    bool threw;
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
        threw |= output.ToString().Contains("Exception");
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

    public static GameObject Active(string path) { return Host.Find(path); }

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

    static readonly string[] Tips =
    {
        "tutorialStart", "tutorialCharacter", "tutorialItem", "tutorialTipAbility", "tutorialTipPotion", "tutorialTipAngel",
        "tutorialTipAir", "tutorialTipChest", "tutorialTipTooltip", "tutorialTipShop", "tutorialTipDeco",
        "tutorialViral1", "tutorialViral2", "tutorialViral3", "tutorialViral4", "tutorialViral5"
    };

    public void SeeAllTips() { foreach (string t in Tips) Save(t, "1"); }

    /// <summary>Boots, marks every tip as seen (unless tips are wanted) and starts a new game.</summary>
    public void NewGame(string mode = "StoryNewGame", string hero = "SelectKnight", bool tips = false)
    {
        Run("frames 1");
        if (!tips) SeeAllTips();
        Run("frames 1", "call MainMenuManager ClickNewGame", "call MainMenuManager " + mode, "call MainMenuManager " + hero);
        if (Active("ArtifactPanel") != null) Run("call MainMenuManager EquipArtifactOK");
        if (mode == "StoryNewGame") Run("click MainMenuManager");
        Run("seconds 1");
    }

    /// <summary>A blow no hero survives.</summary>
    public void Die() { Run("call Character Hitted 100000", "frames 1"); }

    public static System.Collections.Generic.IEnumerable<T> All<T>() where T : Component { return Engine.ActiveComponents<T>(); }

    /// <summary>A monster of that database row walking in at x, as GameManager.PickupMonster places one.</summary>
    public static MonsterManager Monster(float x, int row = 0, float y = -155)
    {
        GameObject m = GameManager.Instance.monsterPool.pop();
        m.transform.localPosition = new Vector3(x, y, -2);
        m.transform.localEulerAngles = new Vector3(0, 0, -180);
        m.GetComponent<Rigidbody>().velocity = Vector3.zero;
        m.GetComponent<MonsterManager>().SetData(GameManager.Instance.monsterArray[row], 0);
        m.GetComponent<MonsterManager>().UpdateSpeed();
        m.SetActive(true);
        return m.GetComponent<MonsterManager>();
    }

    /// <summary>A decoration of type 0 at x, as GameManager.PickupDeco places one.</summary>
    public static DecoManager Deco(float x)
    {
        GameObject d = GameManager.Instance.decoPool.pop();
        d.transform.localPosition = new Vector3(x, -155, -1);
        d.GetComponent<DecoManager>().UpdateSpeed();
        d.GetComponent<DecoManager>().DisableEnter();
        d.GetComponent<DecoManager>().SetDecoType(0);
        d.SetActive(true);
        return d.GetComponent<DecoManager>();
    }

    public static TreasureManager Chest(float x)
    {
        GameObject t = GameManager.Instance.treasurePool.pop();
        t.transform.localPosition = new Vector3(x, -155, 0);
        t.GetComponent<TreasureManager>().UpdateSpeed();
        t.GetComponent<TreasureManager>().SetIsOpend(false);
        t.GetComponent<TreasureManager>().SetState(TreasureManager.TreasureState.MOVE);
        t.SetActive(true);
        return t.GetComponent<TreasureManager>();
    }

    /// <summary>The texts of the pickup messages on screen.</summary>
    public string Messages() { return string.Join("\n", Run("show").Split('\n').Where(l => l.Contains("Message(Clone)/Label: "))); }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.False(threw || output.ToString().Contains("Exception"), "a script threw: " + output);
        foreach (string f in Directory.GetFiles(Path.GetDirectoryName(Prefs), Path.GetFileNameWithoutExtension(Prefs) + "*")) File.Delete(f);
    }
}
