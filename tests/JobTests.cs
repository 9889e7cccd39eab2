/*
 * Plays each job end to end through the Player's text commands, then checks both the printed text
 * and the state held by SaveManager, GameManager and scene objects. Every fact begins with Start
 * on GameTest's fresh prefs file, so coins, cars and scores start from the first-run defaults. A
 * second Start on the same file reloads what the first run saved. The sequence "settings, rate,
 * wait 2" is reused as the way to reach 525 coins before buying anything.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// one test a job of shared/JOBS.md, played through the Player's commands
public class JobTests : GameTest
{
    [Fact]
    public void FirstStartGivesCoinsAndLaterStartsKeepProgress()
    {
        Start();
        var save = SaveManager.SaveManagerRef;
        // The tuple reads as coins, car in use, sound status and desert lock: 25 coins, car 0,
        // sound on and the desert locked.
        Assert.Equal((25, 0, 1, 0), (save.GetTotalCoins(), save.GetUsingCar(), save.GetSoundStatus(), save.GetDesertLockStatus()));
        // Range(3, 7) yields IDs 3 to 9, so the bought-flag of cars 0 to 2 is not checked here.
        Assert.All(Enumerable.Range(3, 7), i => Assert.Equal(0, PlayerPrefs.GetInt("CarID" + i)));
        // Rating adds 500 coins after two seconds (25 to 525), buying car 3 takes 100 (to 425),
        // and the sound is left switched off.
        Do("settings", "sound", "rate", "wait 2", "back", "cars", "car 3", "back");
        save.SetBestScore(9);
        save.SetTodayBestScore(4);

        Start();
        save = SaveManager.SaveManagerRef;
        // After the reload the tuple is coins 425, car 3 in use, car 3 owned, sound 0 (still off),
        // best 9 and today's best 4.
        Assert.Equal((425, 3, 1, 0, 9, 4), (save.GetTotalCoins(), save.GetUsingCar(), PlayerPrefs.GetInt("CarID3"), save.GetSoundStatus(), save.GetBestScore(), save.GetTodayBestScore()));

        // a start saves the whole date; another day's resets today's best
        Assert.Equal(DateTime.Today.ToShortDateString(), save.GetCurrentDate());
        // Moving the saved date back one day makes the next Start treat it as a new day: the
        // overall best stays 9 while today's best falls to 0.
        save.SetCurrentDate(DateTime.Today.AddDays(-1).ToShortDateString());
        Start();
        Assert.Equal((9, 0), (SaveManager.SaveManagerRef.GetBestScore(), SaveManager.SaveManagerRef.GetTodayBestScore()));
    }

    [Fact]
    public void MainMenuShowsScoresCoinsCarAndTraffic()
    {
        var menu = Start();
        foreach (var line in new[] { "Screen: menu", "Best: 0", "Today: 0", "Coins: 25", "CarPicture: Taxi0" }) Assert.Contains(line, menu);
        Assert.Contains("Sound: Splash", Said());
        // Traffic already runs on the menu: AiCarController moves its car along z by CarSpeed
        // times deltaTime every frame unless the taxi has crashed.
        var car = Object.FindObjectsOfType<AiCarController>().First();
        var z = car.transform.position.z;
        Do("wait 0.2");
        Assert.NotEqual(z, car.transform.position.z);
    }

    [Fact]
    public void SettingsSwitchSoundAndRateUsGivesCoins()
    {
        Start();
        Assert.Contains("Screen: settings", Do("settings"));
        // Switching sound off must save status 0 and stop the SoundManager's AudioSource, and no
        // "Sound:" line may appear while moving between screens or after a reload.
        Assert.Contains("SoundIcon: SoundOff", Do("sound"));
        Assert.Equal(0, SaveManager.SaveManagerRef.GetSoundStatus());
        Assert.False(SoundManager.SoundManagerRef.GetComponent<AudioSource>().isPlaying);
        Said();
        Do("back", "cars", "car 1", "back", "settings");
        Assert.DoesNotContain("Sound:", Said());
        Start();
        Assert.DoesNotContain("Sound: Splash", Said());

        Do("settings", "sound");
        Assert.Contains("Sound: Splash", Said());
        // The reward is not immediate: coins still read 25 right after rating and reach 525 only
        // after two seconds, and a second rating adds nothing.
        Assert.Contains("Coins: 25", Do("rate"));
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.obmevel.looptaxi", Said());
        Assert.Contains("Coins: 525", Do("wait 2"));
        Do("rate");
        Assert.Contains("Coins: 525", Do("wait 2"));
        Do("freesfx");
        Assert.Contains("Open URL: http://www.freesfx.co.uk/", Said());
        Assert.Contains("Screen: menu", Do("back"));
    }

    [Fact]
    public void GarageSelectsOwnedCarsAndBuysLockedOnes()
    {
        Start();
        Do("settings", "rate", "wait 2", "back");
        var garage = Do("cars");
        // With 525 coins, car 3 (price 100) is white and car 6 red, while owned cars show IN USE
        // or SELECT.
        foreach (var line in new[] { "Car0 Message: IN USE", "Car1 Message: SELECT", "Car3 Price: 100", "Car3: white", "Car6: red" }) Assert.Contains(line, garage);
        Assert.Contains("Car1 Message: IN USE", Do("car 1"));
        // Picking the red car 6 changes nothing: coins stay 525, car 1 stays in use and car 6
        // stays unowned.
        Do("car 6");
        Assert.Equal((525, 1, 0), (SaveManager.SaveManagerRef.GetTotalCoins(), SaveManager.SaveManagerRef.GetUsingCar(), PlayerPrefs.GetInt("CarID6")));
        Assert.Contains("Car3 Message: IN USE", Do("car 3"));
        // Buying car 3 takes its 100 coins (525 to 425), marks it owned and puts it in use, and
        // the next run spawns a taxi whose CarID is 3.
        Assert.Equal((425, 3, 1), (SaveManager.SaveManagerRef.GetTotalCoins(), SaveManager.SaveManagerRef.GetUsingCar(), PlayerPrefs.GetInt("CarID3")));
        Assert.Contains("CarPicture: Taxi3", Do("back"));
        Do("play", "map 0");
        Assert.Equal(3, Taxi.GetComponent<CarController>().CarID);
    }

    [Fact]
    public void DesertIsBoughtOnceThenStartsAtOnce()
    {
        Start();
        Assert.Contains("Screen: maps", Do("play"));
        // Without enough coins the locked desert neither starts a game nor takes coins.
        Assert.Contains("DesertMessage: LOCKED", Do("map 1"));
        Assert.False(GameManager.GameRef.isGameStart);
        Assert.Contains("Screen: menu", Do("back"));
        Do("settings", "rate", "wait 2", "back", "play");
        var bought = Do("map 1");
        Assert.Contains("DesertMessage: PLAY", bought);
        // Once rating has brought 525 coins, buying the desert takes 200 (525 to 325) and saves
        // lock status 1, and the game screen follows two seconds later.
        Assert.Equal((325, 1), (SaveManager.SaveManagerRef.GetTotalCoins(), SaveManager.SaveManagerRef.GetDesertLockStatus()));
        Assert.Contains("Screen: game", Do("wait 2"));
        Assert.Contains("Map: Desert", Do(""));

        Start();
        Do("play");
        // Once bought, the desert starts straight away from the maps screen after a reload.
        Assert.Contains("Map: Desert", Do("map 1"));
    }

    [Fact]
    public void TapsDriveTheTaxiRoundTheLoop()
    {
        Start();
        StartRun();
        // Each tap moves the taxi one stop on: one tap reaches stop 0, three more reach stop 4 at
        // the far end with two passengers, and three more reach stop 9 with a fare of 10 for car
        // 0.
        Assert.Contains("at stop 0", Do("tap"));
        Assert.True(CameraController.CameraRef.transform.position.x < -5);
        var farEnd = Do("tap", "tap", "wait 0.2");
        foreach (var line in new[] { "at stop 4", "Passengers: 2", "  Customers: 2" }) Assert.Contains(line, farEnd);
        var nearEnd = Do("tap", "tap", "tap", "wait 0.2");
        Assert.Contains("at stop 9", nearEnd);
        Assert.Contains("Earned: 10", nearEnd);
    }

    [Fact]
    public void CustomersQueueArePickedUpAndDroppedOff()
    {
        Start();
        StartRun();
        // Customers are sorted by StandingPosIndex so that queue[0] and queue[1] are the two
        // picked up at the far end.
        var queue = Object.FindObjectsOfType<CustomerController>().OrderBy(c => c.StandingPosIndex).ToArray();
        Do("tap", "tap", "tap", "wait 0.2");
        Assert.False(queue[0].gameObject.activeSelf || queue[1].gameObject.activeSelf);
        Assert.Equal(0, queue[2].StandingPosIndex);
        // The third customer moves up to the front place and walks there with Speed_f 0.49.
        Assert.Equal(0.49f, queue[2].GetComponent<Animator>().GetFloat("Speed_f"));
        Do("wait 15");
        Assert.Equal(19, Object.FindObjectsOfType<CustomerController>().Length);

        Do("tap", "tap", "tap", "wait 0.2");
        // At the near end the two riders reappear as dropped off, the first at x 4, and they are
        // removed between three and four seconds later.
        Assert.True(queue[0].isCustomerDropOff && queue[0].gameObject.activeSelf && queue[1].gameObject.activeSelf);
        Assert.Equal(4, queue[0].transform.position.x);
        Do("wait 3");
        Assert.True(queue[0] != null && queue[1] != null);
        Do("wait 1");
        Assert.True(queue[0] == null && queue[1] == null);
    }

    [Fact]
    public void TrafficComesUntilItsLightIsRedAndSpecialCarsSoundSirens()
    {
        Start();
        // Road 1's light runs green until 10 s, yellow from 10 to 12, red from 12 to 17, yellow
        // again until 19, then green.
        Assert.Contains("lights: green", Do("wait 9"));
        Assert.Contains("lights: yellow", Do("wait 1"));
        Assert.Contains("lights: red", Do("wait 2"));
        Assert.Contains("Sound: Police", Said());
        // Road 1's cars are told apart by x greater than -12, and the list holds those present at
        // 12 s.
        bool OnRoad1(AiCarController car) => car.transform.position.x > -12;
        var road1 = Object.FindObjectsOfType<AiCarController>().Where(OnRoad1).ToList();
        Assert.Contains("lights: yellow", Do("wait 5"));
        // At 17 s every road 1 car is still one from the 12 s list, so no car joined while the
        // light was red.
        Assert.All(Object.FindObjectsOfType<AiCarController>().Where(OnRoad1), car => Assert.Contains(car, road1));
        Assert.Contains("lights: green", Do("wait 2"));
        // After the light turns green again at 19 s, a new road 1 car must appear within three
        // seconds.
        WaitUntil(() => Object.FindObjectsOfType<AiCarController>().Any(car => OnRoad1(car) && !road1.Contains(car)), 3);
        Assert.False(SoundManager.SoundManagerRef.GetComponents<AudioSource>()[9].isPlaying);
    }

    [Fact]
    public void PowerUpsComeAndGoAndWorkWhenPickedUp()
    {
        Start();
        Do("cars", "car 1", "back");
        StartRun();
        // A power-up must appear within 13.5 s of the run starting, stay at least 6.4 s more, and
        // be gone 0.6 s after that.
        WaitUntil(() => Do("").Contains("Power-up: ") && !Do("").Contains("Power-up: none"), 13.5f);
        Assert.DoesNotContain("Power-up: none", Do("wait 6.4"));
        Assert.Contains("Power-up: none", Do("wait 0.6"));

        var kinds = PowerupManager.PowerUpRef.PowerUps;
        // The three kinds are placed at x -7, -16.5 and -34.5, so each of the first three taps
        // picks up one.
        Object.Instantiate(kinds[0], new Vector3(-7, 0, 0), Quaternion.identity);
        Object.Instantiate(kinds[1], new Vector3(-16.5f, 0, 0), Quaternion.identity);
        Object.Instantiate(kinds[2], new Vector3(-34.5f, 0, 0), Quaternion.identity);
        Assert.Contains("lights: red red red", Do("tap"));
        Assert.Contains("speed 4, engine pitch 1.8, smoke blue", Do("tap"));
        Assert.Contains("Earned: 15", Do("tap"));
        // The red lights last about four seconds, and the speed boost is over by 6.5 s: speed 3,
        // pitch 1, grey smoke.
        Assert.Contains("lights: yellow yellow yellow", Do("wait 4"));
        Assert.Contains("speed 3, engine pitch 1, smoke grey", Do("wait 2.5"));
    }

    [Fact]
    public void HittingACarEndsTheRun()
    {
        Start();
        StartRun();
        Said();
        CrashAtStart();
        var said = Said();
        Assert.Contains("Sound: Crash", said);
        Assert.Contains("Sound: Crowd", said);
        // The result screen follows the crash after more than 0.9 s and no later than 1.1 s.
        Assert.Contains("Crash: red", Do(""));
        Assert.Contains("Screen: game", Do("wait 0.9"));
        Assert.Contains("Screen: result", Do("wait 0.2"));
    }

    [Fact]
    public void ATaxiLeftStandingIsTowedAway()
    {
        Start();
        StartRun(traffic: true);
        // Without any tap the taxi stands in traffic until a towing car's trigger takes it, and
        // AiCarController then parents the taxi to that car and keeps it moving.
        WaitUntil(() => GameManager.GameRef.isPlayerCarTowed, 9);
        var said = Said();
        Assert.Contains("Sound: Towing", said);
        Assert.Contains("Animation: Towed iSTowed", said);
        var z = Taxi.transform.position.z;
        Do("wait 0.1");
        // The taxi's z changes because it rides on the towing car, which keeps driving after the
        // crash flag is set.
        Assert.NotEqual(z, Taxi.transform.position.z);
        Assert.Contains("Screen: result", Do("wait 1.5"));
    }

    [Fact]
    public void ResultScreenScoresTheRunAndPlaysAgainOrGoesBack()
    {
        Start();
        StartRun();
        Loop();
        CrashAtStart();
        var result = Do("wait 1.5");
        // One loop carries two passengers, so the score is 2, and the fare of 10 takes coins from
        // 25 to 35.
        foreach (var line in new[] { "Score: 2", "BestScore: BEST SCORE : 2", "NewBest: NEW BEST", "Coins: 35" }) Assert.Contains(line, result);
        Assert.Equal(2, SaveManager.SaveManagerRef.GetTodayBestScore());

        Assert.Contains("Screen: game", Do("again"));
        Do("tap", "wait 1.5");
        var second = Do("");
        // The second run earns nothing, so its score is 0 and the menu still shows best 2 and 35
        // coins.
        Assert.Contains("Score: 0", second);
        Assert.DoesNotContain("NEW BEST", second);
        var menu = Do("back");
        foreach (var line in new[] { "Screen: menu", "Best: 2", "Today: 2", "Coins: 35" }) Assert.Contains(line, menu);
    }

    [Fact]
    public void AdsStartWithTheGameAndShowOnEverySecondResult()
    {
        Start();
        Assert.Contains("Ads: started with game id 1234567", Said());
        StartRun();
        CrashAtStart();
        Do("wait 1.5");
        // The first result shows no ad and the second one does.
        Assert.DoesNotContain("Ad shown", Said());
        Do("again", "tap", "wait 1.5");
        Assert.Contains("Ad shown", Said());
    }
}
