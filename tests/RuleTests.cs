/*
 * Checks the smaller rules the jobs rest on: fares per car, taps ignored during U-turns, a cap on
 * cars per road, each light's own timing, card colours and where power-ups appear. Each fact
 * starts from a fresh Start and, where it needs the taxi, a run with traffic removed.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// the rules that the jobs rest on
public class RuleTests : GameTest
{
    [Fact]
    public void EachCarEarnsItsOwnFare()
    {
        // Index i holds car i's fare for a single loop.
        int[] fares = { 10, 10, 10, 20, 30, 60, 100, 130, 200, 200 };
        for (int id = 0; id < fares.Length; id++)
        {
            Start();
            SaveManager.SaveManagerRef.SetUsingCar(id);
            StartRun();
            Loop();
            Assert.Equal(fares[id], GameManager.GameRef.TotalcoinsEarned);
        }
    }

    [Fact]
    public void TapsAreNotTakenDuringTheUTurnsAtTheRoadsEnds()
    {
        // three stops on to the road's end, then a tap during the U-turn there
        void TapDuringUTurn(int uTurnIndex)
        {
            Do("tap", "tap");
            // Pressing by hand for one frame lets the loop below stop on the exact frame at which
            // PitIndex reaches the U-turn index, so the tap that follows lands during the turn.
            Input.Press();
            Engine.Frame();
            Input.Release();
            while (PitIndex != uTurnIndex) Engine.Frame();
            Do("tap");
        }
        Start();
        StartRun();
        TapDuringUTurn(4);
        Assert.Contains("at stop 4", Do(""));
        // The ignored tap leaves the taxi at stop 4 with PitIndex 5, and at stop 9 PitIndex wraps
        // round to 0.
        Assert.Equal(5, PitIndex);
        TapDuringUTurn(9);
        Assert.Contains("at stop 9", Do(""));
        Assert.Equal(0, PitIndex);
    }

    [Fact]
    public void ARoadHoldsAtMostSevenCars()
    {
        Start();
        // A RoadLength of 1000 keeps every car from reaching LeaveRoad, so the counts only rise,
        // and each road's count stops at 7.
        foreach (var car in Object.FindObjectsOfType<TrafficController>()[0].TrafficCars) car.GetComponent<AiCarController>().RoadLength = 1000;
        Do("wait 30");
        var game = GameManager.GameRef;
        Assert.Equal((7, 7, 7), (game.NumberOfCars_Road1, game.NumberOfCars_Road2, game.NumberOfCars_Road3));
        Assert.Equal(21, Object.FindObjectsOfType<AiCarController>().Length);
    }

    [Fact]
    public void EachRoadsLightKeepsItsOwnCycle()
    {
        Start();
        float[] green = { 10, 20, 15 };
        for (float t = 0.5f; t < 29; t++)
        {
            var lights = Do("").Split('\n').First(l => l.Contains("lights: ")).Split("lights: ")[1].Split(' ');
            for (int road = 0; road < 3; road++)
            {
                var g = green[road];
                // With green start g, road 2 (g 20) at 21.5 s is yellow, at 24.5 s red and at 28.5
                // s yellow; sampling at half seconds keeps clear of the boundaries.
                var expected = t < g || t > g + 9 ? "green" : t < g + 2 || t > g + 7 ? "yellow" : "red";
                Assert.True(expected == lights[road], $"road {road + 1} at {t} s: {lights[road]}, not {expected}");
            }
            Do("wait 1");
        }
    }

    [Fact]
    public void CardsTurnRedWhenCoinsFallShortOfThePrice()
    {
        Start();
        // Coins equal to a price leave the card white, and one coin fewer turns it red.
        SaveManager.SaveManagerRef.SetTotalCoins(100);
        var garage = Do("cars");
        foreach (var line in new[] { "Car3: white", "Car4: red", "Car0: green", "Car1: yellow" }) Assert.Contains(line, garage);
        Do("back");
        SaveManager.SaveManagerRef.SetTotalCoins(99);
        Assert.Contains("Car3: red", Do("cars"));
    }

    [Fact]
    public void PowerUpsComeOfEveryKindAtEverySpot()
    {
        Start();
        StartRun();
        var seen = Enumerable.Range(0, 60).Select(_ =>
        {
            PowerupManager.PowerUpRef.ShowPowerup();
            var p = Object.FindObjectsOfType<BoxCollider>().Single(b => b.gameObject.tag.StartsWith("PowerUp"));
            var shown = (p.gameObject.tag, p.transform.position.x, p.transform.position.z);
            Object.DestroyImmediate(p.gameObject);
            return shown;
        }).ToList();
        // Sixty draws must show all three tags and four distinct positions.
        Assert.Equal(3, seen.Select(s => s.tag).Distinct().Count());
        Assert.Equal(4, seen.Select(s => (s.x, s.z)).Distinct().Count());
    }
}
