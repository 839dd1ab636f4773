// The host's part, as the engine and the scene file would do it: builds the race scene in code,
// wiring the scripts through their [SerializeField] fields, and drives it by typed commands.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Printed at start and after every line that Do rejects.
    /// </summary>
    public const string Commands = "commands: click race|garage|exit|menu, press KEY, release KEY (W S A D K M), run N";

    /// <summary>
    /// Build reassigns these fields and the ones below on each scene load, so they always point at
    /// the newest scene's objects.
    /// </summary>
    public static menuScreen menu;
    public static GameObject mainMenu, garage, levels, finishView, places, race, player, camera;
    /// <summary>The player's bike, then the two computer riders' bikes.</summary>
    public static GameObject[] bikes;
    public static Text placeLabel, score, speed, distance;

    /// <summary>
    /// Each accepted line prints the screen and each rejected one the command list. The quit flag
    /// is checked before every read, so no line after a quit request is read.
    /// </summary>
    public static void Main()
    {
        Boot();
        Console.WriteLine(Commands);
        Console.WriteLine(Screen());
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Console.WriteLine(Do(line) ? Screen() : Commands);
    }

    /// <summary>Registers the race as scene 0, loads it and runs its first frame.</summary>
    public static void Boot()
    {
        // LoadScene clears the engine's components and contacts and then calls Build, so each boot
        // starts from a fresh scene.
        SceneManager.scenes[0] = Build;
        SceneManager.LoadScene(0);
        // This frame runs Awake and Start on the active behaviours before any command arrives.
        Engine.Frame();
    }

    public static bool Do(string line)
    {
        // Extra spaces are dropped, and anything but exactly two words is rejected. Key names must
        // match KeyCode's case, so "press w" fails.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length != 2) return false;
        if (words[0] == "click") return Click(words[1]);
        if (words[0] == "press" && Enum.TryParse(words[1], out KeyCode key)) Input.Press(key);
        else if (words[0] == "release" && Enum.TryParse(words[1], out key)) Input.Release(key);
        else if (words[0] == "run" && int.TryParse(words[1], out int frames)) for (; frames > 0; frames--) Engine.Frame();
        else return false;
        // A run count of zero or less runs no frame but is still accepted.
        return true;
    }

    /// <summary>A button works only while its view is shown; its effect shows after one frame.</summary>
    private static bool Click(string button)
    {
        // A button counts only while its own view is shown, so "click menu" on the main menu is
        // rejected and runs no frame.
        if (button == "race" && mainMenu.activeInHierarchy) menu.StartRace();
        else if (button == "garage" && mainMenu.activeInHierarchy) menu.ShowGarage();
        else if (button == "exit" && mainMenu.activeInHierarchy) menu.ExitGame();
        else if (button == "menu" && finishView.activeInHierarchy) menu.Restart();
        else return false;
        Engine.Frame();
        return true;
    }

    public static string Screen()
    {
        // Views are listed in this fixed order, so a shown race reads "places race" whatever order
        // the views were shown in.
        var shown = new[] { mainMenu, garage, levels, finishView, places, race }.Where(v => v.activeInHierarchy);
        string text = "views: " + string.Join(" ", shown.Select(v => v.name));
        if (places.activeInHierarchy)
            text += $" | place {placeLabel.text} | score {score.text} | speed {speed.text} | left {distance.text}";
        if (race.activeInHierarchy)
            text += "\n" + string.Join("  ", bikes.Select(b => $"{b.name} ({b.transform.position.x:0.00}, {b.transform.position.y:0.00})"))
                + $"  camera x {camera.transform.position.x:0.00}";
        return text;
    }

    private static void Build()
    {
        // Only the main menu view starts shown. Garage, levels, finish and places, with the HUD
        // labels below places, start hidden.
        var canvas = new GameObject("canvas");
        menu = canvas.AddComponent<menuScreen>();
        mainMenu = new GameObject("menu", canvas);
        garage = Hidden("garage", canvas);
        levels = Hidden("levels", canvas);
        finishView = Hidden("finish", canvas);
        places = Hidden("places", canvas);
        placeLabel = new GameObject("place", places).AddComponent<Text>();
        score = new GameObject("score", places).AddComponent<Text>();
        speed = new GameObject("speed", places).AddComponent<Text>();
        distance = new GameObject("distance", places).AddComponent<Text>();

        race = new GameObject("race");
        // The edges carry no collider; they only mark the heights 2 and -2 for each BikeMover.
        GameObject top = Make("top edge", race, 0, 2), bottom = Make("bottom edge", race, 0, -2);
        // At 0.5 wide and 6 high, the finish box spans y -3 to 3, which covers every height
        // between the edges.
        var finishLine = Box(Make("finish line", race, 100, 0), 0.5f, 6).AddComponent<FinishLine>();
        player = Bike("player", 0, 0, 2, top, bottom, out Biker biker);
        Add<PlayerInput>(player, "_bikeMover", player.GetComponent<BikeMover>(), "_biker", biker);
        Add<Player>(player, "_biker", biker, "_scoreLabel", score, "_speedLabel", speed, "_elapsedMeterLabel", distance,
            "_finishLine", finishLine, "_menuScreen", menu);
        // Tests and Screen rely on this order: the player, then cpu1 from (1, 1), then cpu2 from
        // (-1, -1).
        bikes = new[] { player, Bike("cpu1", 1, 1, 1, top, bottom, out _), Bike("cpu2", -1, -1, 1, top, bottom, out _) };
        foreach (var cpu in bikes.Skip(1))
        {
            // Offset 2 and width 2 put the sensor from 1 to 3 ahead of the bike's position. That
            // keeps it clear of its rider's box, which ends at 0.5.
            Box(cpu, 2, 1, 2); // the sensor, reaching ahead
            cpu.AddComponent<AIPilot>();
        }
        // After the position come speed boost, acceleration boost, new speed and time.
        Pickup("boost", 20, 0, 2, 2, 0, 2);
        Pickup("slowdown", 40, 0, -2, 0, 0, 1);
        Pickup("new speed", 60, 0, 0, 0, 8, 1);
        // These lie 0.1 below cpu2's start height, 0.4 above cpu1's, and 0.1 above cpu1's.
        Pickup("cpu2 boost", 25, -1.1f, 2, 2, 0, 2);
        Pickup("cpu1 slowdown", 30, 1.4f, -2, 0, 0, 1);
        Pickup("cpu1 boost", 50, 1.1f, 2, 2, 0, 2);
        camera = Make("camera", race, 0, 0.5f);
        Add<BikeFollower>(camera, "followedBike", player);

        // The menu's fields are set last, once every view and the race root exist.
        Set(menu, "_mainMenuView", mainMenu, "_garageView", garage, "_levelChooseView", levels, "_finishView", finishView,
            "_gameObjects", race, "_placesLabel", placeLabel, "_placesView", places);
    }

    /// <summary>A bike whose rider has a body box, an Animator and punch hitboxes out of its own reach.</summary>
    private static GameObject Bike(string name, float x, float y, float verticalSpeed, GameObject top, GameObject bottom, out Biker biker)
    {
        var bike = Make(name, race, x, y);
        var rider = Box(Make(name + " rider", bike, 0, 0), 1, 0.5f);
        // Each punch box spans 0.9 to 1.5 from the rider's centre, so it never touches the rider's
        // own box, which ends at 0.5.
        biker = Add<Biker>(rider, "_punchRight", PunchBox(rider, 1.2f), "_punchLeft", PunchBox(rider, -1.2f),
            "_animator", rider.AddComponent<Animator>(), "_punchPrize", 10);
        Add<BikeMover>(bike, "_acceleration", 2f, "_maxSpeed", 5f, "_verticalSpeed", verticalSpeed,
            "_topEdge", top, "_bottomEdge", bottom);
        return bike;
    }

    private static GameObject PunchBox(GameObject rider, float x)
    {
        var hitbox = Box(Make("punch", rider, x, 0), 0.6f, 0.5f);
        hitbox.AddComponent<Punch>();
        return hitbox;
    }

    private static void Pickup(string name, float x, float y, float speedBoost, float accelerationBoost, float newSpeed, float time) =>
        Add<BonusSpeed>(Box(Make(name, race, x, y), 0.5f, 0.5f), "_speedBoost", speedBoost,
            "_accelerationBoost", accelerationBoost, "_newSpeed", newSpeed, "_time", time);

    private static GameObject Make(string name, GameObject parent, float x, float y)
    {
        var o = new GameObject(name, parent);
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    private static GameObject Hidden(string name, GameObject parent)
    {
        var o = new GameObject(name, parent);
        o.SetActive(false);
        return o;
    }

    /// <summary>
    /// Returns the object, not the collider, so calls can nest.
    /// </summary>
    private static GameObject Box(GameObject o, float width, float height, float offsetX = 0)
    {
        var box = o.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(offsetX, 0);
        return o;
    }

    private static T Add<T>(GameObject o, params object[] fields) where T : Component, new() => Set(o.AddComponent<T>(), fields);

    /// <summary>Sets the named fields, as the scene file would: name, value, name, value…</summary>
    private static T Set<T>(T target, params object[] fields)
    {
        // Pairs are looked up among T's instance fields of any access. An unknown name leaves
        // GetField null, so the call throws, and an odd count also throws.
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, fields[i + 1]);
        return target;
    }
}
