using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// the engine stand-in's state is static
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// loads the Player's scene with a fresh PlayerPrefs file and keeps what the game says on standard output
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Each test gets its own prefs file, so saved coins and cars never carry over between tests.
    /// Dispose deletes the file.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), "looptaxi-" + Guid.NewGuid() + ".txt");
    readonly StringWriter said = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected GameObject[] TrafficCars;

    protected GameTest()
    {
        Console.SetOut(said);
        // A fixed seed makes the game's random draws come out the same in every test.
        UnityEngine.Random.InitState(7);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    protected string Start() => Player.Load(prefs);

    protected static string Do(params string[] commands) => string.Join("\n", commands.Select(Player.Do));

    // what the game said since the last call
    protected string Said()
    {
        var text = said.ToString();
        // Clearing the buffer makes the next call return only new output.
        said.GetStringBuilder().Clear();
        return text;
    }

    protected static GameObject Taxi => GameManager.GameRef.GetMainCar();

    protected static int PitIndex => PitStopsManager.PitStopRef.GetCurrentPitStopIndex();

    // starts a City run; without traffic unless asked
    protected void StartRun(bool traffic = false)
    {
        Do("play", "map 0");
        var roads = Object.FindObjectsOfType<TrafficController>();
        TrafficCars = roads[0].TrafficCars;
        // TrafficCars is read before the roads are destroyed because CrashAtStart still needs the
        // prefabs. Destroying each road's parent removes its traffic.
        if (!traffic) foreach (var road in roads) Object.DestroyImmediate(road.transform.parent.gameObject);
    }

    // once round the loop: pick up at the far end, drop at the near end
    protected static string Loop() => Do("tap", "tap", "tap", "wait 0.2", "tap", "tap", "tap", "wait 0.2");

    // an ordinary car standing in the lane ahead of the taxi's start; the taxi drives into it
    protected void CrashAtStart()
    {
        Object.Instantiate(TrafficCars[4], new Vector3(-5, 0, 0), Quaternion.identity);
        Do("tap");
    }

    protected static void WaitUntil(Func<bool> done, float seconds)
    {
        // Polls in 0.1 s steps, so 9 seconds allows at most 90 waits before the final assert.
        for (float t = 0; t < seconds && !done(); t += 0.1f) Do("wait 0.1");
        Assert.True(done());
    }
}
