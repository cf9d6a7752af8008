/*
 * Drives the game through the Play and Player helpers: start or run Program.Main, click objects by
 * name, let simulated seconds pass, then check printed output lines, shown screens and saved data.
 * The version test answers the game's request from a local HttpListener and scripts the session by
 * feeding commands through console input. Runs that go through Program.Main first call
 * Player.Reset and delete the prefs file, so each run starts without an earlier save.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using GuiltyGate.Data;
using SybeVo;
using SybeVo.Preload;
using SybeVo.Resource;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The title, a new game's loading, the save kept across starts, and the touch effect.
/// </summary>
public class StartTests
{
    [Fact]
    public void TitleShowsWithMusicDebugLoaderAndFrameRate()
    {
        Play.Start();

        Assert.True(Play.Printed("[audio] play Title_BGM (loop)"));
        foreach (string name in new[] { "Logo", "Character", "StartButton", "Level_000", "Level_06W" })
        {
            Assert.True(Play.Shows(name), name);
        }
        // After four simulated seconds the start button's alpha must be 1; precision 2 compares
        // after rounding to two decimal places.
        Player.Wait(4);
        Assert.Equal(1, Player.Find("StartButton").GetComponent<Image>().color.a, 2);
        Assert.Contains("FPS", SybeVo.Utils.GameObjectUtils.GetChildComponent<Text>(Player.Find("FpsScreen"), "Text").text);

        Play.Click("Level_004");
        Assert.Equal("4", Play.Game.Data.LastChapter);
    }

    [Fact]
    public void TheVersionCheckAsksTheServerAndOffersTheUpdateOnlyForANewerVersion()
    {
        // Binding to port 0 lets the system pick a free port; it is read, released, and then
        // reused as the HttpListener prefix.
        var port = new TcpListener(IPAddress.Loopback, 0);
        port.Start();
        string server = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
        port.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add(server);
        listener.Start();
        string served = null, asked = null;
        // Answers every request with whatever text `served` holds at that moment and records the
        // requested path, for as long as the listener runs.
        System.Threading.Tasks.Task.Run(() =>
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                asked = context.Request.Url.PathAndQuery;
                context.Response.Close(Encoding.UTF8.GetBytes(served), false);
            }
        });

        string local = File.ReadAllText(Path.Combine(Player.ResourceFolder, "GuiltyGateVersion.json"));
        Version version = SybeVo.Json.JsonConverter.Deserialize<Version>(local);
        // Each newer version raises one component and keeps the higher ones, so a local 1.2.3
        // gives 2.0.0, 1.3.0 and 1.2.4; the older one gives 0.11.9, where the lower major
        // outweighs the higher minor and revision.
        string[] newer = { Text(version.major + 1, 0, 0), Text(version.major, version.minor + 1, 0), Text(version.major, version.minor, version.revision + 1) };
        string[] notNewer = { local, Text(version.major - 1, version.minor + 9, 9) };
        try
        {
            foreach (string text in newer.Concat(notNewer))
            {
                served = text;
                Player.Reset();
                File.Delete(Play.PrefsFile);
                // One simulated second passes for the check to finish, then UpdateButton is
                // clicked.
                System.Console.SetIn(new StringReader("wait 1\nclick UpdateButton\n"));
                Program.Main(new[] { "--prefs", Play.PrefsFile, "--server", server });

                Assert.StartsWith("/uc?", asked);
                // The update screen and the store link appear only for a newer version; otherwise
                // the title screen shows.
                Assert.Equal(newer.Contains(text), Play.Shows("VersionUpdateScreen"));
                Assert.Equal(newer.Contains(text), Play.Printed("[url] https://play.google.com/store/apps/"));
                Assert.Equal(!newer.Contains(text), Play.Shows("TitleScreen"));
            }
        }
        finally
        {
            listener.Stop();
        }
    }

    private static string Text(int major, int minor, int revision)
    {
        // Field names must match those read from GuiltyGateVersion.json into Version.
        return "{\"major\":" + major + ",\"minor\":" + minor + ",\"revision\":" + revision + "}";
    }

    [Fact]
    public void NewGameLoadsAtLeastTwoSecondsThenPlaysTheFirstDialog()
    {
        Play.Start();
        Play.Click("StartButton");

        Assert.False(Play.Shows("TitleScreen"));
        Assert.Null(GameObject.Find("Canvas/Image"));
        Assert.True(Play.Printed("[audio] stop Title_BGM"));
        // At 1.8 seconds the preload is already ready but the loading screen still shows; 0.5 more
        // seconds (2.3 in total) passes the two-second minimum.
        Player.Wait(1.8f);
        Assert.True(Play.Shows("LoadingScreen"));
        Assert.True(Services.Get<PreloadManager>().isReady);

        Player.Wait(0.5f);
        Assert.False(Play.Shows("LoadingScreen"));
        Assert.True(Play.Shows("DialogScreen"));
        Assert.Contains("Background Maps/0/W", Player.Show());
        Assert.True(Play.Printed("[analytics] Dialog:0:1"));
    }

    [Fact]
    public void SaveIsKeptAndANewStartResumesIt()
    {
        Play.Chapter("002");
        Play.EndDialog();
        string last = Play.Game.Data.LastDialog;

        // keepSave keeps the save, so after StartButton the game goes to chapter 2's level screen
        // and does not replay dialog 2:1.
        Play.Start(keepSave: true);
        Assert.Equal("2", Play.Game.Data.LastChapter);
        Assert.Contains("1", Play.Game.Data.ShowDialogs);
        Play.Click("StartButton");
        Player.Wait(3);
        Assert.True(Play.Shows("LevelScreen_02"));
        Assert.Equal(last, Play.Game.Data.LastDialog);
        Assert.False(Play.Printed("Dialog:2:1"));
    }

    [Fact]
    public void TheStartPlaysANewGameThroughEveryRoomToTheEnd()
    {
        Player.Reset();
        File.Delete(Play.PrefsFile);
        // The whole playthrough is scripted as console commands read from Data/whole-game.txt;
        // Main must return 0.
        System.Console.SetIn(new StringReader(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Data", "whole-game.txt"))));
        Assert.Equal(0, Program.Main(new[] { "--prefs", Play.PrefsFile }));

        foreach (string chapter in new[] { "1", "2", "3", "4", "5", "6N", "6W" })
        {
            Assert.True(Play.Printed("[analytics] Level:" + chapter + ":Start"), chapter);
        }
        Assert.True(Play.Printed("[analytics] Dialog:5:218"));
        // Each of these second music tracks must be started exactly once across the run.
        Assert.Equal(1, Player.Output.Count(l => l == "[audio] play Level_000_BGM_2 (loop)"));
        Assert.Equal(1, Player.Output.Count(l => l == "[audio] play Level_06W_BGM_2 (loop)"));
        Assert.False(Play.Printed("[exception]"));
        Assert.True(Play.Shows("TitleScreen"));
        Assert.False(PlayerPrefs.HasKey("ted"));
    }

    [Fact]
    public void EveryPressPlaysATouchEffectThatReturnsToItsPool()
    {
        Play.Start();
        // Any press, even on the logo, spawns a touch effect under Canvas that is gone one second
        // later.
        Player.Click("Logo");
        GameObject effect = Player.Find("TouchEffect(Clone)");
        Assert.NotNull(effect);
        Assert.Equal("Canvas", effect.transform.parent.name);

        Player.Wait(1);
        Assert.Null(Player.Find("TouchEffect(Clone)"));
    }
}
