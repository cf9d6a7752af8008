/*
 * Checks the framework rules the game relies on, with each test building or fetching the manager
 * it needs. CountingTask and Listener are small probes. One logs the pause, resume and update
 * calls a TaskManager makes and counts PING events; the other runs an action on each event.
 * Play.Start comes first in the tests that take managers from Services. The asserted lists pin
 * down the expected order of calls.
 */
using System.Collections.Generic;
using System.IO;
using GameAnalyticsSDK;
using GuiltyGate.Data;
using SybeVo;
using SybeVo.Event;
using SybeVo.Preload;
using SybeVo.Resource;
using SybeVo.StateManagement;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: task states, events, reference counts, preload, the save, the
/// asset-bundle operations and the analytics studio lists.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Records each pause, resume and update call in order and counts PING events; whilePaused
    /// decides whether it still hears events while paused.
    /// </summary>
    private class CountingTask : Task
    {
        public List<string> Calls = new List<string>();
        public int Heard;

        public CountingTask(bool whilePaused)
        {
            ListenForEvent("PING", (name, data) => { ++Heard; return null; }, whilePaused);
        }

        public override void Pause() { Calls.Add("Pause"); }
        public override void Resume() { Calls.Add("Resume"); }
        public override void Show(bool show) { }
        public override void Update(float deltaTime) { Calls.Add("Update"); }
    }

    [Fact]
    public void TasksPauseOutsideTheirStatesAndResumeOnEveryChangeIntoThem()
    {
        Play.Start();
        var manager = new TaskManager();
        long a = manager.CreateTask(), b = manager.CreateTask(), c = manager.CreateTask();
        // State ids are powers of two, so a task can belong to several states by OR: a | b is 3.
        Assert.Equal(new long[] { 1, 2, 4 }, new[] { a, b, c });

        var inAB = new CountingTask(false);
        var inC = new CountingTask(true);
        manager.AddTask(inAB, a | b);
        manager.AddTask(inC, c);
        // A task added outside the current state is paused at once.
        Assert.Equal(new[] { "Pause" }, inAB.Calls);

        manager.ChangeState(a);
        manager.ChangeState(b);
        manager.Update(0.1f);
        // Each ChangeState into one of the task's states resumes it again, even when it already
        // runs. Update reaches only running tasks, so inC stays paused.
        Assert.Equal(new[] { "Pause", "Resume", "Resume", "Update" }, inAB.Calls);
        Assert.Equal(new[] { "Pause" }, inC.Calls);

        Services.Get<EventManager>().SendEvent("PING", null);
        Assert.Equal(1, inAB.Heard);
        // Both hear the first PING: inAB because it runs, inC because it listens while paused.
        // After the change to c, inAB is paused and misses the next one.
        Assert.Equal(1, inC.Heard);
        manager.ChangeState(c);
        Services.Get<EventManager>().SendEvent("PING", null);
        Assert.Equal(1, inAB.Heard);
        Assert.Equal(2, inC.Heard);

        // GetTask returns the first task of the type that was added, and RemoveTask drops only
        // that one, so inC keeps counting.
        Assert.Same(inAB, manager.GetTask<CountingTask>());
        manager.RemoveTask<CountingTask>();
        Services.Get<EventManager>().SendEvent("PING", null);
        Assert.Equal(1, inAB.Heard);
        Assert.Equal(3, inC.Heard);
    }

    [Fact]
    public void EventsReachListenersInOrderEvenWhenOneChangesTheList()
    {
        var events = new EventManager();
        var heard = new List<string>();
        var second = new Listener(() => heard.Add("second"));
        // The first listener removes the second during a send; the second still hears that send
        // but not the next one.
        var first = new Listener(() => { heard.Add("first"); events.UnregisterListener("E", second); });
        events.RegisterListener("E", first);
        events.RegisterListener("E", second);

        events.SendEvent("E", null);
        events.SendEvent("E", null);
        Assert.Equal(new[] { "first", "second", "first" }, heard);
    }

    private class Listener : IEventListener
    {
        private System.Action m_action;
        public Listener(System.Action action) { m_action = action; }
        /// <summary>
        /// Runs the action and returns null as the event result.
        /// </summary>
        public EventResult OnEvent(string eventName, object eventData) { m_action(); return null; }
    }

    [Fact]
    public void ResourcesAreHeldUntilTheirLastReferenceIsCheckedIn()
    {
        Play.Start();
        var resources = Services.Get<ResourceManager>();
        TextAsset held = resources.CheckOut<TextAsset>("Database/Map");
        resources.CheckOut<TextAsset>("Database/Map");
        // Two check-outs need two check-ins: after one, the same asset comes back; after both, a
        // new one loads.
        resources.CheckIn("Database/Map");
        Assert.Same(held, resources.CheckOut<TextAsset>("Database/Map", false));
        resources.CheckIn("Database/Map");
        Assert.NotSame(held, resources.CheckOut<TextAsset>("Database/Map", false));

        GameObject view = resources.CheckOutAndInstantiate("UI/FpsScreen", true);
        resources.CheckInAndDestroy(view);
        Player.Wait(0.1f);
        // The instantiated view is destroyed by the next frame, and a destroyed Unity object
        // compares equal to null.
        Assert.True(view == null);
        // A missing path returns null and prints the path.
        Assert.Null(resources.CheckOut<TextAsset>("Database/Missing"));
        Assert.True(Play.Printed("Database/Missing"));
    }

    [Fact]
    public void PreloadReleasesWhatTheNextLevelNoLongerNeeds()
    {
        Play.Start();
        var preload = Services.Get<PreloadManager>();
        var resources = Services.Get<ResourceManager>();
        preload.StartPreload("1");
        // The preload is not ready at once but is ready within 0.2 s.
        Assert.False(preload.isReady);
        Player.Wait(0.2f);
        Assert.True(preload.isReady);
        Texture off = resources.CheckOut<Texture>("Maps/1/N_Off", false);
        Texture on = resources.CheckOut<Texture>("Maps/1/N", false);

        preload.StartPreload("2");
        Player.Wait(0.2f);
        Assert.True(preload.isReady);
        // Preloading level 2 releases 1/N_Off, which then loads anew, but keeps 1/N as the same
        // object.
        Assert.NotSame(off, resources.CheckOut<Texture>("Maps/1/N_Off", false));
        Assert.Same(on, resources.CheckOut<Texture>("Maps/1/N", false));
    }

    [Fact]
    public void ASaveSectionThatIsMissingOrBrokenFallsBackToDefaults()
    {
        Play.Chapter("003");
        var client = Services.Get<ClientData>();
        var room3 = client.Level_03.Data;
        Assert.Equal("3", client.Game.Data.LastChapter);
        // Writes a save whose GameData section is broken. Reloading resets the game data to
        // LastChapter '0'. The room 3 section, absent from that save, keeps its existing object,
        // and Save writes it back.
        PlayerPrefs.SetString("ted", "{\"GameData\":\"{broken\"}");
        client.Load();

        Assert.Equal("0", client.Game.Data.LastChapter);
        Assert.Same(room3, client.Level_03.Data);
        client.Save();
        Assert.Contains("LevelData_03", PlayerPrefs.GetString("ted"));
    }

    [Fact]
    public void AssetBundleOperationsEndWithTheirAssets()
    {
        Play.Start();
        var text = new TextAsset();
        var simulation = new AssetBundleLoadAssetOperationSimulation(text);
        // The simulated load ends on its first step and hands back the asset it was given.
        Assert.False(simulation.MoveNext());
        Assert.Same(text, simulation.GetAsset<TextAsset>());

        var manager = Services.Get<AssetBundleManager>();
        var operation = new AssetBundleLoadManifestOperation("bundle", "Bundle", typeof(AssetBundleManifest));
        // Update returns true while the manifest's bundle isn't loaded. Once the bundle is added,
        // Step drives the operation each frame until it returns false, and the manifest is then
        // set.
        Assert.True(operation.Update());
        manager.AddLoadedAssetBundle("bundle", AssetBundle.LoadFromFile(Path.Combine(System.AppContext.BaseDirectory, "Data", "bundle")));
        Engine.Instance.StartCoroutine(Step(operation));
        Player.Wait(0.2f);
        Assert.NotNull(manager.AssetBundleManifestObject);
    }

    private static System.Collections.IEnumerator Step(AssetBundleLoadOperation operation)
    {
        // Calls Update once per frame until it reports done, then yields the operation itself.
        while (operation.Update())
        {
            yield return null;
        }
        yield return operation;
    }

    [Fact]
    public void StudioListsKeepRepeatedNamesApart()
    {
        var games = new List<Game> { new Game { Name = "G" }, new Game { Name = "G" } };
        var studios = new List<Studio> { new Studio("S", "1", games), new Studio("S", "2", null) };

        // A repeated name gets a trailing space so entries stay distinct, and a '-' entry leads
        // unless false is passed. A studio with no games, or no studio list at all, gives just
        // '-'.
        Assert.Equal(new[] { "-", "S", "S " }, Studio.GetStudioNames(studios));
        Assert.Equal(new[] { "S", "S " }, Studio.GetStudioNames(studios, false));
        Assert.Equal(new[] { "-", "G", "G " }, Studio.GetGameNames(0, studios));
        Assert.Equal(new[] { "-" }, Studio.GetGameNames(1, studios));
        Assert.Equal(new[] { "-" }, Studio.GetStudioNames(null));
    }
}
