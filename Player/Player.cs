// The Player: does Unity's part for Loop Taxi. It builds the game's scene in code, wired as the Inspector would,
// with blank placeholders for the art, and plays it from typed commands. The tests load the same scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Rebuilds the scene through Engine.Load, which calls Build while loading, so no behaviour wakes
/// until every Inspector field is filled; it then runs half a second and prints the result. Do
/// reads one command: wait runs frames, tap presses the mouse for a single frame, and any other
/// word is looked up in Buttons among the screens now shown, after which half a second more runs.
/// Build also fills Screens and Lights, which Shown and Screen read, so Load must run before Do.
/// Screen prints what active objects show: texts, pictures, traffic, lights and, during a run, the
/// taxi, queue and power-up.
/// </summary>
public static class Player
{
    // the loop's layout: the taxi goes -x on z 0 and comes back +x on z -10; roads run along z between the stops
    static readonly (float x, float z)[] Stops = { (-14, 0), (-32, 0), (-48, 0), (-48, -5), (-46, -10), (-32, -10), (-14, -10), (2, -10), (2, -5), (0, 0) };
    /// <summary>
    /// X of each lane, one array per road (roads 1 to 3); the first lane's x also places that
    /// road's traffic light in Build.
    /// </summary>
    static readonly float[][] Lanes = { new float[] { -9, -5 }, new float[] { -19, -23, -27 }, new float[] { -41, -37 } };
    /// <summary>
    /// Parallel to Lanes, one entry per lane: a lane whose entry equals Constants.Right_Direction
    /// spawns its cars at z -40, any other lane at z 30.
    /// </summary>
    static readonly int[][] Directions = { new[] { 1, 2 }, new[] { 1, 2, 1 }, new[] { 2, 1 } };
    /// <summary>
    /// Price of each garage card, indexed by car id 0 to 9; the first three cost nothing.
    /// </summary>
    static readonly int[] Prices = { 0, 0, 0, 100, 250, 500, 1000, 2000, 3500, 5000 };
    /// <summary>
    /// Shared by the locked map's background and the taxi smoke, so ColorNames prints both as
    /// "grey".
    /// </summary>
    static readonly Color Grey = new Color(0.6862745f, 0.6862745f, 0.6862745f, 1);
    /// <summary>
    /// Only exact colours are named; any other colour prints through its ToString, and two
    /// different colours both read as "yellow".
    /// </summary>
    static readonly Dictionary<Color, string> ColorNames = new Dictionary<Color, string>
    {
        [Color.red] = "red", [Color.green] = "green", [Color.yellow] = "yellow", [Color.white] = "white",
        [new Color(1, 142 / 255f, 0, 1)] = "yellow", [new Color(0, 1, 1, 1)] = "blue", [Grey] = "grey",
    };

    /// <summary>
    /// Filled at the end of Build; pairs each command screen name with its root object, in the
    /// order Shown lists them.
    /// </summary>
    static (string name, GameObject screen)[] Screens;
    /// <summary>
    /// One renderer per road light, in road order 1 to 3; Screen prints their material colours.
    /// </summary>
    static MeshRenderer[] Lights;

    // the buttons: screen, command, how many numbered choices it takes (0: none), what it presses
    static readonly (string screen, string command, int choices, Action<int> press)[] Buttons =
    {
        ("menu", "play", 0, _ => MainMenuManager.MainMenuRef.PlayButtonClicked()),
        ("menu", "settings", 0, _ => MainMenuManager.MainMenuRef.SettingButtonClicked()),
        ("menu", "cars", 0, _ => MainMenuManager.MainMenuRef.CarsButtonClicked()),
        ("settings", "sound", 0, _ => MainMenuManager.MainMenuRef.SoundButtonClicked()),
        ("settings", "rate", 0, _ => MainMenuManager.MainMenuRef.RateUsButtonClicked()),
        ("settings", "freesfx", 0, _ => MainMenuManager.MainMenuRef.FreeSFXButtonClicked()),
        ("settings", "back", 0, _ => MainMenuManager.MainMenuRef.SettingBackClicked()),
        ("garage", "car", 10, n => MainMenuManager.MainMenuRef.CarsOBj.GetComponent<CarSelectionManager>().SetUsingCar(n)),
        ("garage", "back", 0, _ => MainMenuManager.MainMenuRef.CarsBackClicked()),
        ("maps", "map", 2, n => EnvSelectionManager.EnvRef.SelectedEnviornment(n)),
        ("maps", "back", 0, _ => EnvSelectionManager.EnvRef.BackPressed()),
        ("result", "again", 0, _ => ResultScreenManager.ResultScreenRef.PlayButtonClicked()),
        ("result", "back", 0, _ => ResultScreenManager.ResultScreenRef.BackButtonClicked()),
    };

    /// <summary>
    /// The prefs file comes from the first argument, else playerprefs.txt; commands are read until
    /// the input ends or a line reads quit.
    /// </summary>
    static void Main(string[] args)
    {
        Console.WriteLine(Load(args.Length > 0 ? args[0] : "playerprefs.txt"));
        Console.WriteLine("Commands: a button of the screen shown, tap, wait S, quit");
        // ReadLine gives null at the end of input, which ends the loop; Trim lets " quit " stop it
        // too.
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            Console.WriteLine(Do(line));
    }

    // loads the scene with its PlayerPrefs file and shows the first screen
    public static string Load(string prefsFile)
    {
        // Engine.Load clears the old scene and reopens the prefs before Build runs; Run(0.5f) then
        // plays 25 frames of 0.02 s, the first of which calls every Start.
        Engine.Load(prefsFile, Build);
        Engine.Run(0.5f);
        return Screen();
    }

    /// <summary>
    /// Returns either the new screen description or an error message; an error returns before any
    /// frame runs, so nothing in the game moves.
    /// </summary>
    public static string Do(string line)
    {
        // Repeated spaces are dropped, so an empty or blank line just reprints the screen.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return Screen();
        if (words[0] == "wait")
        {
            // For example, wait 2 runs 100 frames; a negative time runs none.
            if (words.Length != 2 || !float.TryParse(words[1], out var seconds)) return "wait takes seconds: wait 2";
            Engine.Run(seconds);
            return Screen();
        }
        if (words[0] == "tap")
        {
            // Press makes GetMouseButtonDown true for exactly the one frame that follows;
            // Engine.Frame clears it at its end and Release then lets go of the held button.
            Input.Press();
            Engine.Frame();
            Input.Release();
        }
        else
        {
            // The screens are read before the lookup, so a word such as back, which several
            // screens have, resolves to the button of the screen now shown; if two such screens
            // were shown, the earlier entry in Buttons wins.
            var shown = Shown();
            var button = Buttons.FirstOrDefault(b => b.command == words[0] && shown.Contains(b.screen));
            int choice = 0;
            // FirstOrDefault on a tuple gives the default tuple, whose command is null, when no
            // button matches.
            if (button.command == null) return "No " + words[0] + " button on this screen";
            // Choices run from 0 to choices - 1: the garage has 10, so car 9 is the last and car
            // 10 is refused; extra words after a button without choices are ignored.
            if (button.choices > 0 && (words.Length != 2 || !int.TryParse(words[1], out choice) || choice < 0 || choice >= button.choices))
                return words[0] + " takes a number from 0 to " + (button.choices - 1);
            // Buttons without choices receive 0 and ignore it.
            button.press(choice);
        }
        Engine.Run(0.5f);
        return Screen();
    }

    /// <summary>
    /// activeInHierarchy leaves out a screen whose own object or any parent is inactive.
    /// </summary>
    static string[] Shown() => Screens.Where(s => s.screen.activeInHierarchy).Select(s => s.name).ToArray();

    static string Name(Color c) => ColorNames.TryGetValue(c, out var name) ? name : c.ToString();

    // which screens are shown, every shown text and picture, the traffic and lights; in a run, the taxi and the road
    static string Screen()
    {
        // FindObjectsOfType returns components only from active objects, so the labels of hidden
        // screens never print.
        var s = new StringBuilder("Screen: " + string.Join(", ", Shown()) + "\n");
        foreach (var g in Object.FindObjectsOfType<Graphic>())
            s.Append($"  {g.name}: {(g is Text t ? t.text : (((Image)g).sprite is Sprite p ? p.name + " " : "") + Name(g.color))}\n");
        foreach (var m in Object.FindObjectsOfType<TextMesh>()) s.Append($"  {m.name}: {m.text}\n");
        var game = GameManager.GameRef;
        // The car count covers every active AI car, including tow truck, police car and ambulance,
        // next to the per-road counts the GameManager keeps.
        s.Append($"  Traffic: {Object.FindObjectsOfType<AiCarController>().Length} cars, on roads 1-3: {game.NumberOfCars_Road1} {game.NumberOfCars_Road2} {game.NumberOfCars_Road3}; lights: {string.Join(" ", Lights.Select(l => Name(l.material.color)))}\n");
        var taxi = game.GetMainCar();
        // Taxi details appear only during a run that has a main car.
        if (game.isGameStart && taxi != null)
        {
            var car = taxi.GetComponent<CarController>();
            var position = taxi.transform.position;
            // The taxi counts as at a stop only when its x and z equal that stop's exactly;
            // otherwise FindIndex gives -1 and the line says driving.
            var at = Array.FindIndex(PitStopsManager.PitStopRef.PitStopsList, p => p.transform.position.x == position.x && p.transform.position.z == position.z);
            var customers = Object.FindObjectsOfType<CustomerController>();
            // Power-ups are recognised by their tag prefix, and only the first found is reported.
            var powerUp = Object.FindObjectsOfType<BoxCollider>().FirstOrDefault(b => b.gameObject.tag.StartsWith("PowerUp"));
            s.Append($"  Map: {game.MapsReference.First(m => m.activeSelf).name}; camera x {CameraController.CameraRef.transform.position.x:0.0}\n");
            s.Append($"  Taxi: x {position.x:0.0} z {position.z:0.0}, {(at < 0 ? "driving" : "at stop " + at)}, speed {car.CarSpeed}, engine pitch {taxi.GetComponent<AudioSource>().pitch}, smoke {Name(car.SmokeParticle.GetComponent<ParticleSystemRenderer>().material.color)}\n");
            // Walking up means not yet dropped off with an animator Speed_f above 0.
            s.Append($"  Queue: {customers.Count(c => !c.isCustomerDropOff)} waiting, {customers.Count(c => !c.isCustomerDropOff && c.GetComponent<Animator>().GetFloat("Speed_f") > 0)} walking up, {customers.Count(c => c.isCustomerDropOff)} dropped off\n");
            s.Append($"  Power-up: {(powerUp == null ? "none" : powerUp.name + " at x " + powerUp.transform.position.x + " z " + powerUp.transform.position.z)}\n");
        }
        // TrimEnd drops the final newline of the last appended line.
        return s.ToString().TrimEnd();
    }

    /// <summary>
    /// Every object is created at height 0; setting the parent before the position makes x and z
    /// world coordinates, since assigning Transform.parent keeps the world position.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float z = 0, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.position = new Vector3(x, 0, z);
        // Deactivation comes last, after the object is placed under its parent, so an inactive
        // child hides only itself and its own children.
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        var label = Make(name, parent, active: active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent) => Make(name, parent).AddComponent<Image>();

    // blank placeholder art
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// The box is x by z on the ground and always 2 high, so boxes overlap whenever their
    /// footprints do.
    /// </summary>
    static void Box(GameObject g, float x, float z) => g.AddComponent<BoxCollider>().size = new Vector3(x, 2, z);

    // the scene, in the order that Start follows
    static void Build()
    {
        // Every AddComponent below happens while Engine.Load is loading, so no Awake runs until
        // Build returns and all the fields set after each AddComponent are in place.
        Make("SaveManager").AddComponent<SaveManager>();

        var sound = Make("SoundManager");
        // Thirteen AudioSources, one per named clip, all on the one SoundManager object.
        foreach (var clip in new[] { "Splash", "Game", "Click", "Happy", "Pickup", "Drop", "PowerUp", "Crash", "Towing", "Police", "Ambulance", "Crowd", "Horn" })
            sound.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
        var soundManager = sound.AddComponent<SoundManager>();
        soundManager.SoundOnIcon = Art("SoundOn");
        soundManager.SoundOFFIcon = Art("SoundOff");

        var ads = Make("Ads").AddComponent<UnityAds>();
        // Private fields that the Inspector would fill are set through reflection; if a field is
        // renamed, GetField gives null and the build throws.
        typeof(UnityAds).GetField("androidGameId", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ads, "1234567");
        typeof(UnityAds).GetField("enableTestMode", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ads, true);

        var pitStops = Make("PitStops").AddComponent<PitStopsManager>();
        // Each stop's index in PitStopsList equals its index in Stops, which is the number Screen
        // prints as at stop N.
        pitStops.PitStopsList = Stops.Select((p, i) => Make("Stop" + i, pitStops.gameObject, p.x, p.z)).ToArray();

        var camera = Make("Camera").AddComponent<CameraController>();
        // Three positions along the loop at x 0, -20 and -40, all 20 up and 25 back; the camera
        // starts at the first.
        camera.CameraPositions = new[] { new Vector3(0, 20, -25), new Vector3(-20, 20, -25), new Vector3(-40, 20, -25) };
        camera.transform.position = camera.CameraPositions[0];

        var signals = Make("TrafficSignals").AddComponent<TrafficSignalController>();
        // Range(1, 3) yields roads 1, 2 and 3; each light stands at its road's first lane, at z 6,
        // and returns the renderer whose colour Screen reports.
        Lights = Enumerable.Range(1, 3).Select(road =>
        {
            var light = Make("Light" + road, signals.gameObject, Lanes[road - 1][0], 6);
            light.AddComponent<TrafficSignalLight>().myRoadID = road;
            return light.AddComponent<MeshRenderer>();
        }).ToArray();

        var game = Make("GameManager").AddComponent<GameManager>();
        // City starts active and Desert inactive; Screen's Map line names whichever is active.
        game.MapsReference = new[] { Make("City"), Make("Desert", active: false) };
        game.CarSpawnTrans = Make("CarSpawn").transform;
        // Ten taxi prefabs with car ids 0 to 9, matching the ten garage cards and car pictures.
        game.TaxiDriverCars = Enumerable.Range(0, 10).Select(Taxi).ToArray();
        game.TafficPrefab = Traffic();
        game.CustomerPrefab = Customers();
        game.PowerPrefab = PowerUps();

        var common = Make("CommonHud").AddComponent<HudCommon>();
        common.TotalCoinsText = Label("Coins", common.gameObject);
        // The coin pop-up starts hidden, so its text stays out of the screen printout until it is
        // shown.
        common.CoinAddObj = Make("CoinAdd", common.gameObject, active: false);
        common.CoinAddObj.AddComponent<Animator>();
        common.CoinsAddText = Label("CoinsAdded", common.CoinAddObj);

        var menu = Make("MainMenu").AddComponent<MainMenuManager>();
        // The menu and the game share one traffic prefab object.
        menu.TafficPrefab = game.TafficPrefab;
        menu.MainMenuOBJ = Make("Menu", menu.gameObject);
        menu.BestScoreText = Label("Best", menu.MainMenuOBJ);
        menu.TodayScoreText = Label("Today", menu.MainMenuOBJ);
        menu.SelectedCarTexture = Picture("CarPicture", menu.MainMenuOBJ);
        menu.CarTextures = Enumerable.Range(0, 10).Select(i => Art("Taxi" + i)).ToArray();
        menu.SettingOBj = Make("Settings", menu.gameObject, active: false);
        // The sound icon lives on the settings screen, so it prints only while settings is shown.
        soundManager.SoundUI = Picture("SoundIcon", menu.SettingOBj);
        menu.CarsOBj = Make("Garage", menu.gameObject, active: false);
        menu.CarsOBj.AddComponent<CarSelectionManager>().CarSelectionCards = Enumerable.Range(0, 10).Select(i =>
        {
            var card = Make("Car" + i, menu.CarsOBj).AddComponent<CarSelectionCard>();
            card.CardID = i;
            card.Price = Prices[i];
            // Both strips are the same Image, so whichever strip a script sets last decides the
            // card's colour.
            card.TopStrip = card.BottomStrip = card.gameObject.AddComponent<Image>();
            card.BottomMessageText = Label("Car" + i + " Message", card.gameObject);
            card.PriceText = Label("Car" + i + " Price", card.gameObject);
            // The price tag object is the price label's own object, so hiding it also hides the
            // price text.
            card.PriceCurrecyObj = card.PriceText.gameObject;
            return card.gameObject;
        }).ToArray();

        var maps = Make("MapSelection").AddComponent<EnvSelectionManager>();
        maps.UIScreenOBJ = Make("Maps", maps.gameObject, active: false);
        // This label fills no field; it only appears in the printed maps screen.
        Label("City", maps.UIScreenOBJ, "CITY");
        // Like the car cards, both strips are one Image, here named Desert.
        maps.TopStrip = maps.BottomStrip = Picture("Desert", maps.UIScreenOBJ);
        maps.MainBackground = Picture("DesertPicture", maps.UIScreenOBJ);
        maps.MainBackground.color = Grey;
        maps.BottomText = Label("DesertMessage", maps.UIScreenOBJ, "LOCKED");
        // The price and its label text both say 200 and have to be changed together.
        maps.Price = 200;
        maps.PriceTag = Label("DesertPrice", maps.UIScreenOBJ, "200").gameObject;

        // The HUD starts inactive and is the screen that Shown reports as game.
        var hud = Make("Game", active: false).AddComponent<HudManager>();
        hud.CustomerCount = Label("Customers", hud.gameObject);
        hud.CustomerCountObject = hud.CustomerCount.gameObject;
        hud.CoinsEarnedText = Label("Earned", hud.gameObject);
        hud.GameCoinsEarnedObj = hud.CoinsEarnedText.gameObject;
        hud.CoinsAnimationText = Label("Fare", hud.gameObject);
        hud.CoinsAnimationObj = hud.CoinsAnimationText.gameObject;
        hud.CoinsAnimationObj.AddComponent<Animator>();
        hud.TowedMessageObj = Make("Towed", hud.gameObject);
        hud.TowedMessageObj.AddComponent<Animator>();
        hud.CrashScreenRedEffect = Picture("Crash", hud.gameObject).gameObject;
        hud.CrashScreenRedEffect.GetComponent<Image>().color = Color.red;
        game.GameHudObj = hud.gameObject;

        var result = Make("Result", active: false).AddComponent<ResultScreenManager>();
        result.yourScore = Label("Score", result.gameObject);
        result.BestScore = Label("BestScore", result.gameObject);
        // The new-best label starts hidden and prints only once a script shows it.
        result.NewDailyScoreOBj = Label("NewBest", result.gameObject, "NEW BEST", false).gameObject;
        game.ResultScreenObj = result.gameObject;

        // These names are the ones the screen column of Buttons uses, and their order is the order
        // Shown prints.
        Screens = new[] { ("menu", menu.MainMenuOBJ), ("settings", menu.SettingOBj), ("garage", menu.CarsOBj), ("maps", maps.UIScreenOBJ), ("game", hud.gameObject), ("result", result.gameObject) };
    }

    static GameObject Taxi(int id)
    {
        var taxi = Make("Taxi" + id);
        // Tagged Player, the tag by which other objects can tell the taxi in a trigger.
        taxi.tag = "Player";
        Box(taxi, 4, 2);
        taxi.AddComponent<AudioSource>().clip = new AudioClip { name = "Engine" };
        var car = taxi.AddComponent<CarController>();
        car.CarID = id;
        // Each taxi starts at speed 3, the value Screen reports.
        car.CarSpeed = 3;
        car.CollideParticle = Make("Sparks", taxi).AddComponent<ParticleSystem>();
        car.SmokeParticle = Make("Smoke", taxi).AddComponent<ParticleSystem>();
        // The smoke starts grey; Screen prints this renderer's colour by name.
        car.SmokeParticle.gameObject.AddComponent<ParticleSystemRenderer>().material.color = Grey;
        car.CarTargetTransform = Make("CameraTarget", taxi).transform;
        // The passenger sign starts hidden, so its TextMesh does not print until a script shows
        // the sign.
        car.CustomerCountOBj = Make("PassengerSign", taxi, active: false);
        car.CustomerCount = Make("Passengers", car.CustomerCountOBj);
        car.CustomerCount.AddComponent<TextMesh>();
        // Engine.Prefab takes the taxi and all its children out of the scene; only instantiated
        // copies run.
        return Engine.Prefab(taxi);
    }

    // three roads, each with its lanes; cars: tow truck, police car, ambulance, then ordinary cars
    static GameObject Traffic()
    {
        // Ids follow array order: 0 tow truck, 1 police car, 2 ambulance, then ordinary cars 3 to
        // 5.
        var cars = new[] { "TowTruck", "Police", "Ambulance", "Sedan", "Van", "Bus" }.Select((name, id) =>
        {
            var car = Make(name);
            if (id > 0) car.tag = "AiCar";
            Box(car, id == 0 ? 8 : 2, 4);
            car.AddComponent<AiCarController>().CarID = id;
            return Engine.Prefab(car);
        }).ToArray();
        var traffic = Make("Traffic");
        for (int r = 0; r < 3; r++)
        {
            var road = Make("Road" + (r + 1), traffic).AddComponent<TrafficController>();
            road.RoadID = r + 1;
            // All three roads share the same six car prefabs.
            road.TrafficCars = cars;
            road.LanesDirection = Directions[r];
            road.LanesSpwanTransform = Lanes[r].Select((x, lane) => Make("Lane" + lane, road.gameObject, x, Directions[r][lane] == Constants.Right_Direction ? -40 : 30)).ToArray();
        }
        // The whole traffic tree, roads and lane spawn points included, becomes one prefab.
        return Engine.Prefab(traffic);
    }

    // the queue at the far end and the drop point at the near end
    static GameObject Customers()
    {
        var manager = Make("Customers").AddComponent<CustomerManager>();
        // The queue runs along x -52 from z 0 to z -60, and drop-offs spread along z -12 from x 4
        // to x 10.
        manager.StartPositionObj = Make("QueueStart", manager.gameObject, -52, 0);
        manager.EndPositionObj = Make("QueueEnd", manager.gameObject, -52, -60);
        manager.DropPositionStart = Make("DropStart", manager.gameObject, 4, -12);
        manager.DropPositionEnd = Make("DropEnd", manager.gameObject, 10, -12);
        manager.CustomersObjList = new[] { "Man", "Woman", "Kid" }.Select(name =>
        {
            var customer = Make(name);
            customer.AddComponent<Animator>();
            customer.AddComponent<CustomerController>();
            return Engine.Prefab(customer);
        }).ToArray();
        // The manager and its position markers become one prefab; the customer prefabs are
        // separate roots that are already out of the scene.
        return Engine.Prefab(manager.gameObject);
    }

    // spawn spots on the taxi's path, clear of the lanes and the stops
    static GameObject PowerUps()
    {
        var manager = Make("PowerUps").AddComponent<PowerupManager>();
        // Spot x -16.5 and -34.5 lie between the stops at -14, -32 and -48, and away from every
        // lane x.
        manager.SpawnSpots = new[] { (-16.5f, 0f), (-34.5f, 0f), (-34.5f, -10f), (-16.5f, -10f) }
            .Select((p, i) => Make("Spot" + i, manager.gameObject, p.Item1, p.Item2).transform).ToArray();
        manager.PowerUps = new[] { "Stop", "Nitro", "Coins" }.Select(name =>
        {
            var powerUp = Make(name);
            // Tags come out as PowerUpStop, PowerUpNitro and PowerUpCoins, which Screen finds by
            // their common prefix.
            powerUp.tag = "PowerUp" + name;
            Box(powerUp, 0.5f, 2);
            return Engine.Prefab(powerUp);
        }).ToArray();
        return Engine.Prefab(manager.gameObject);
    }
}
