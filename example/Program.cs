/*
 * Builds a game scene out of plain GameObjects and components, then drives it frame by frame
 * through Engine.Frame and Engine.Run. Main picks a mode from the first argument. In traffic mode,
 * TrafficScene is built, the player moves forward each frame, and every walker and car is printed
 * every 50 frames. In menu mode, MenuScene is built, each standard-input line goes to Do, and
 * State is printed after it. The tests call TrafficScene, MenuScene, Do and State directly and
 * read the shared player field. Each scene builder first calls Engine.NewScene, which drops the
 * objects, coroutines and host log of the scene before.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds a scene in the engine stand-in as the engine would load it, runs its
/// frames and passes on what a player does.
///   traffic [seconds]  drives the player's car and prints the walkers and cars once a second
///   menu               reads clicks from standard input, a line each
/// </summary>
public static class Program
{
    /// <summary>
    /// Stays null until TrafficScene sets it; the traffic tests measure distances from it.
    /// </summary>
    public static Transform player;

    public static void Main(string[] args)
    {
        // The optional second argument is the run length in seconds, default 20; float.Parse
        // throws if it is not a number.
        if (args.FirstOrDefault() == "traffic") RunTraffic(args.Length > 1 ? float.Parse(args[1]) : 20);
        else if (args.FirstOrDefault() == "menu") RunMenu();
        else Console.WriteLine("usage: traffic [seconds] | menu");
    }

    static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        // A null parent makes a root object; an inactive parent also makes its children inactive
        // in the hierarchy, so their scripts get no calls.
        g.transform.SetParent(parent);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// AddComponent calls the component's Awake at once, so Awake runs before any field set after
    /// this call; SoundManager's Awake, for instance, runs before its sources are assigned.
    /// </summary>
    static T With<T>(string name, Transform parent = null) where T : Component, new() => Go(name, parent).AddComponent<T>();

    static T[] Named<T>(string name, int count) where T : UnityEngine.Object, new() =>
        Enumerable.Range(0, count).Select(i => new T { name = name + i }).ToArray();

    /// <summary>The game scene: the player's car, and walkers and cars each with a target a few units ahead.</summary>
    public static (MyTrafficController walkers, MyVehicleTrafficController cars) TrafficScene()
    {
        Engine.NewScene();
        // Enabling an agent snaps its y to this height, which matches the y of 1 used for every
        // spawn below.
        NavMeshAgent.navMeshHeight = 1;
        player = Go("Player").transform;
        player.position = new Vector3(0, 1, 0);
        // A yaw of 30 degrees makes the forward moves in RunTraffic go along both x and z: 8 ×
        // 0.02 = 0.16 per frame, split into about 0.08 on x and 0.139 on z.
        player.localEulerAngles = new Vector3(0, 30, 0);
        MyTrafficController walkers = With<MyTrafficController>("FootPathTraffic");
        MyVehicleTrafficController cars = With<MyVehicleTrafficController>("VehicleTraffic");
        walkers.currentVehicle = cars.currentVehicle = player;
        for (int i = 0; i < 3; i++)
        {
            // Walkers start at (0,1,0), (15,1,15) and (30,1,30), so the first one shares the
            // player's start; each car sits 5 units further along x.
            Traffic("Walker" + i, walkers.transform, new Vector3(i * 15, 1, i * 15));
            Traffic("Car" + i, cars.transform, new Vector3(i * 15 + 5, 1, i * 15));
        }
        return (walkers, cars);
    }

    static void Traffic(string name, Transform parent, Vector3 position)
    {
        Transform t = With<NavMeshAgent>(name, parent).transform;
        t.position = position;
        // The target is the traffic object's first child, set 3 units ahead on z; because children
        // follow their parent's position changes, it keeps that offset when its parent is moved.
        Go(name + "Target", t).transform.position = position + new Vector3(0, 0, 3);
    }

    static void RunTraffic(float seconds)
    {
        var (walkers, cars) = TrafficScene();
        // Frames = round(seconds / 0.02), so the default 20 seconds gives 1000 frames.
        for (int f = 1; f <= Math.Round(seconds / Time.deltaTime); f++)
        {
            // The player moves before the frame, so the controllers' Update sees the new position.
            player.Translate(new Vector3(0, 0, 8 * Time.deltaTime));
            Engine.Frame();
            // 50 frames of 0.02 seconds make one second, so f / 50 is the whole seconds elapsed.
            if (f % 50 != 0) continue;
            Console.WriteLine($"{f / 50}s player {player.position}");
            foreach (Transform t in walkers.transform.Cast<Transform>().Concat(cars.transform.Cast<Transform>()))
                Console.WriteLine($"  {t.name} {t.position} heading {t.localEulerAngles.y:F0} active {t.gameObject.activeSelf} destination {t.GetComponent<NavMeshAgent>().destination}");
        }
    }

    /// <summary>The menu scene: every public field of MainMenus set, the main menu showing.</summary>
    public static MainMenus MenuScene()
    {
        Engine.NewScene();
        // The animator starts disabled; the menu tests expect it to be enabled once the first
        // frame's Start calls have run.
        With<Camera>("Main Camera").gameObject.AddComponent<Animator>().enabled = false;
        SoundManager sound = With<SoundManager>("SoundManager");
        sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
        // Music and effects get separate sources, so each volume can be toggled on its own.
        sound.soundSource = sound.gameObject.AddComponent<AudioSource>();
        sound.musicClips = Named<AudioClip>("music", 2);
        sound.soundClips = Named<AudioClip>("click", 1);
        With<AdsCallingManager>("AdsCallingManager");

        MainMenus m = With<MainMenus>("MainMenus");
        // Menu3D must stay the first and only direct child of MainMenus, because the tests read it
        // as GetChild(0).
        Go("Menu3D", m.transform, false);
        // These GameObject fields start inactive; every other GameObject field starts active.
        string[] hidden = { "levelSelectionMenu", "vehicleSelectionMenu", "settingMenu", "loadingImage", "vehicleLock", "WheatherSetting", "freeMode", "careerMode" };
        // Each public field of type GameObject, Image or Text gets a fresh root object of its own;
        // fields of other types are filled by the lines below.
        foreach (FieldInfo f in typeof(MainMenus).GetFields())
        {
            if (f.FieldType == typeof(GameObject)) f.SetValue(m, Go(f.Name, null, !hidden.Contains(f.Name)));
            if (f.FieldType == typeof(Image) || f.FieldType == typeof(Text)) f.SetValue(m, Go(f.Name).AddComponent(f.FieldType));
        }
        foreach (GameObject g in new[] { m.mainMenu, m.musicBTN, m.soundBTN }) g.AddComponent<Image>();
        // Each control button gets a child Image as its marker; the controls test reads it as
        // GetChild(0).
        foreach (GameObject g in new[] { m.steeringBTN, m.accelerationBTN, m.rightLeftBTN }) With<Image>(g.name + "Marker", g.transform);
        // The order of levels' children is relied on by index: 0 the level image, 1 the level
        // name, 2 the lock.
        With<Image>("levelImage", m.levels.transform);
        With<Image>("levelName", m.levels.transform);
        Go("levelLock", m.levels.transform, false);
        // The price text sits under an inactive panel, so the tests read its visibility from the
        // parent's active flag.
        m.coinsRequiredForBuyVehicle.transform.SetParent(Go("pricePanel", null, false).transform);
        m.cointInHandTxt.text = "0";
        m.vehiclesSprites = Named<Sprite>("vehicle", 4);
        m.vehiclesNames = new[] { "Hatchback", "Pickup", "Sports", "Truck" };
        m.levelSprites = Named<Sprite>("level", 10);
        m.levelImageSprites = Named<Sprite>("levelImage", 10);
        m.soundOfOnSprites = Named<Sprite>("soundButton", 2);
        m.musicOfOnSprites = Named<Sprite>("musicButton", 2);
        return m;
    }

    /// <summary>One line of input: a MainMenus method and its argument, "Escape", or "wait seconds".</summary>
    public static void Do(MainMenus m, string line)
    {
        // An empty line leaves no words, so w[0] throws; RunMenu catches this and reports it.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Input.down is cleared at the end of every frame, so the pressed key is seen only in the
        // single frame run here.
        if (w[0] == "Escape") { Input.Press(KeyCode.Escape); Engine.Frame(); }
        else if (w[0] == "wait") Engine.Run(float.Parse(w[1]));
        else
        {
            MethodInfo method = typeof(MainMenus).GetMethod(w[0]) ?? throw new ArgumentException("no such button");
            // Each parameter takes the following word, converted to its type, so "WeatherSet 2"
            // passes the int 2. A missing word throws, and exceptions thrown by the method arrive
            // wrapped in TargetInvocationException.
            method.Invoke(m, method.GetParameters().Select((p, i) => Convert.ChangeType(w[i + 1], p.ParameterType)).ToArray());
        }
    }

    /// <summary>The MainMenus GameObject fields that are active, and the text of each Text field.</summary>
    public static string State(MainMenus m) =>
        string.Join(" ", typeof(MainMenus).GetFields().Where(f => f.GetValue(m) is GameObject g && g.activeSelf).Select(f => f.Name)) + " | " +
        string.Join(" ", typeof(MainMenus).GetFields().Where(f => f.FieldType == typeof(Text)).Select(f => f.Name + "=\"" + ((Text)f.GetValue(m)).text + "\""));

    static void RunMenu()
    {
        MainMenus m = MenuScene();
        // One frame first, so every Start has run before the first state is printed.
        Engine.Frame();
        Console.WriteLine(State(m));
        // Reading stops at the end of input, or once Application.Quit has logged "Quit" to the
        // host list.
        for (string line; !Engine.host.Contains("Quit") && (line = Console.ReadLine()) != null;)
        {
            try { Do(m, line); }
            catch (Exception e) { Console.WriteLine("can't do \"" + line + "\": " + e.GetBaseException().Message); }
            Console.WriteLine(State(m));
        }
    }
}
