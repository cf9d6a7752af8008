using System.IO;
using System.Linq;
using GuiltyGate.Data;
using SybeVo;
using UnityEngine;
using Xunit;

// The engine's scene is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game in the player as its start does, and plays it by the player's commands.
/// </summary>
public static class Play
{
    public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests.prefs.json");

    /// <summary>A new start: a new game unless keepSave, then the title.</summary>
    public static void Start(bool keepSave = false)
    {
        Player.Reset();
        if (!keepSave)
        {
            File.Delete(PrefsFile);
        }
        Player.PrefsFile = PrefsFile;
        Program.LoadScene();
        Player.Wait(0.5f);
    }

    /// <summary>A new start from a chapter's debug save, through the loading screen.</summary>
    public static void Chapter(string level)
    {
        Start();
        Click("Level_" + level);
        Click("StartButton");
        Player.Wait(3);
    }

    public static void Click(string name)
    {
        Assert.True(Player.Click(name), name + " is not shown");
    }

    /// <summary>Clicks the dialog's Next (or the system panel's OK) until the dialog is gone.</summary>
    public static void EndDialog(int most = 40)
    {
        for (int i = 0; i < most && Shows("DialogScreen"); ++i)
        {
            Click(Shows("OKButton") ? "OKButton" : "NextButton");
            Player.Wait(0.3f);
        }
        Assert.False(Shows("DialogScreen"));
    }

    public static void Code(string digits)
    {
        foreach (char digit in digits)
        {
            Click(digit.ToString());
        }
        Player.Wait(1.5f);
    }

    public static bool Shows(string name)
    {
        return Player.Find(name) != null;
    }

    public static bool Printed(string line)
    {
        return Player.Output.Any(l => l.Contains(line));
    }

    public static GameData Game
    {
        get { return Services.Get<ClientData>().Game; }
    }
}
