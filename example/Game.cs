// The start: it does the engine's part. It builds each scene in code from the scripts, with the
// values an inspector would hold, loads "Init" and plays the commands typed, one a line.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    /// <summary>
    /// Length of each simulated frame in seconds. Wait turns a duration into Math.Round(seconds /
    /// FrameTime) frames, so "wait 1.1" runs 55 frames and "wait 0.02" runs one.
    /// </summary>
    public const float FrameTime = 0.02f;
    public static AudioSource music, sound;
    /// <summary>
    /// Main stops reading lines and Wait stops stepping frames once this is true, and Launch clears
    /// it.
    /// </summary>
    public static bool quit;
    private static readonly AudioClip whistle = new AudioClip { name = "Whistle", length = 1 };

    /// <summary>
    /// Runs once, so the quitting handler is attached only once and every scene is registered
    /// before Launch. LoadScene throws for any name missing from this table.
    /// </summary>
    static Game()
    {
        // Touch x values are pixels across this width, so in the tests 200 falls in the left half
        // and 600 in the right.
        Screen.width = 800;
        Application.quitting += () =>
        {
            quit = true;
            Console.WriteLine("The game quits");
        };
        SceneManager.scenes["Init"] = BuildInit;
        SceneManager.scenes["MainMenu"] = BuildMainMenu;
        SceneManager.scenes["Single 1"] = () => BuildLevel(true, -9.81f);
        SceneManager.scenes["Single 2"] = () => BuildLevel(true, -4);
        SceneManager.scenes["Multi 1"] = () => BuildLevel(false, -9.81f);
        SceneManager.scenes["Multi 2"] = () => BuildLevel(false, -15);
        SceneManager.scenes["WinScreen"] = BuildWinScreen;
    }

    public static void Main()
    {
        Launch();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>
    /// Clearing quit lets a game that has quit be launched again. Boot drops every object, kept or
    /// not, and builds Init at once, but no frame runs until a command waits.
    /// </summary>
    public static void Launch()
    {
        quit = false;
        SceneManager.Boot("Init");
    }

    public static void Command(string line)
    {
        // RemoveEmptyEntries makes blank lines and doubled spaces harmless, and rest rejoins the
        // words after the first with single spaces, so a tag such as "Blue Goal" arrives whole.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = string.Join(" ", words.Skip(1));
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "wait":
                Wait(float.Parse(rest));
                break;
            case "touch":
                // Each word after the first becomes one touch at that x with y 0. The array
                // replaces the previous one and stays until the next touch command, so a bare
                // "touch" lifts every finger.
                Input.touches = words.Skip(1).Select(x => new Touch { position = new Vector2(float.Parse(x), 0) }).ToArray();
                break;
            // Only "key escape" is understood. The key is down for just the next frame, since
            // Frame resets keyDown after Update.
            case "key" when rest == "escape":
                Input.keyDown = KeyCode.Escape;
                Wait(FrameTime);
                break;
            case "click":
                // A button calls a public method of a script in the scene.
                var button = Object.FindObjectsOfType<MonoBehaviour>()
                    .Select(s => (script: s, method: s.GetType().GetMethod(rest, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)))
                    .FirstOrDefault(b => b.method != null);
                // DeclaredOnly leaves out inherited methods, so a script's own public methods are
                // its buttons, and the first active script that declares the name wins.
                if (button.method == null)
                {
                    Console.WriteLine("No button " + rest + " in this scene");
                    break;
                }
                // Invoke passes no arguments, so the method must take none. The one frame after it
                // lets a LoadScene the button asked for take effect at that frame's end.
                button.method.Invoke(button.script, null);
                Wait(FrameTime);
                break;
            case "ball":
                Collider2D trigger = GameObject.FindWithTag(rest)?.GetComponent<Collider2D>();
                if (trigger == null)
                {
                    Console.WriteLine("No trigger tagged " + rest + " in this scene");
                    break;
                }
                Object.FindObjectOfType<Ball>().gameObject.SendMessage("OnTriggerEnter2D", trigger);
                Wait(FrameTime);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// While the time scale is 0, deltaTime is 0 and FixedUpdate is skipped, but unscaledTime still
    /// grows by FrameTime each frame.
    /// </summary>
    private static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime) && !quit; i++)
        {
            SceneManager.Frame(FrameTime);
        }
    }

    private static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine($"  {text.gameObject.name}: \"{text.text}\" alpha {text.color.a}");
        }
        Console.WriteLine($"  BlueScore {PlayerPrefs.GetInt("BlueScore")}, YellowScore {PlayerPrefs.GetInt("YellowScore")}, Audio {PlayerPrefs.GetInt("Audio")}");
        Console.WriteLine($"  time scale {Time.timeScale}, gravity ({Physics2D.gravity.x}, {Physics2D.gravity.y})");
        Console.WriteLine($"  music {music.clip?.name}{(music.mute ? " muted" : "")}");
        PauseManager pause = Object.FindObjectOfType<PauseManager>();
        if (pause)
        {
            Console.WriteLine("  pause panel " + (pause.pausePanel.activeSelf ? "shown" : "hidden"));
        }
        foreach (PlayerController p in Object.FindObjectsOfType<PlayerController>())
        {
            Console.WriteLine($"  {p.gameObject.name}: {p.arm1.motor.motorSpeed} {p.arm2.motor.motorSpeed} {p.leg1.motor.motorSpeed} {p.leg2.motor.motorSpeed}");
        }
    }

    /// <summary>
    /// The GameObject constructor registers the object as live, so it belongs to the scene being
    /// built and is dropped at the next load unless kept.
    /// </summary>
    private static T Add<T>(string name, string tag = "Untagged") where T : Component, new()
    {
        return new GameObject(name) { tag = tag }.AddComponent<T>();
    }

    // What the inspector does for a [SerializeField] private field.
    private static void Serialize(object script, string field, object value)
    {
        script.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(script, value);
    }

    /// <summary>
    /// Init's time of 1 fits the tests, which find Init at 0.9 s and the menu by 1.1 s and expect
    /// both managers to stay the same instances.
    /// </summary>
    private static void BuildInit()
    {
        LevelManager levels = Add<LevelManager>("LevelManager");
        levels.mainMenu = "MainMenu";
        levels.winScreen = "WinScreen";
        levels.singleplayerLevels = new[] { "Single 1", "Single 2" };
        levels.multiplayerLevels = new[] { "Multi 1", "Multi 2" };
        music = Add<AudioSource>("Audio Sources");
        music.gameObject.AddComponent<DontDestroyOnLoad>();
        sound = music.gameObject.AddComponent<AudioSource>();
        AudioManager audio = Add<AudioManager>("AudioManager");
        Serialize(audio, "musicSource", music);
        Serialize(audio, "soundSource", sound);
        Serialize(audio, "musicClips", new[] { new AudioClip { name = "Theme A", length = 30 }, new AudioClip { name = "Theme B", length = 20 } });
        Add<Init>("Init").time = 1;
    }

    private static void BuildMainMenu()
    {
        Add<MainMenu>("MainMenu").soundText = Add<Text>("Sound");
        // The menu has its own Ball, goals and out-of-bounds trigger, so the ball command works
        // there. An afterGoalTime of 1 brings its reload within the 1.1 s the tests wait.
        Ball ball = Add<Ball>("Ball");
        ball.afterGoalTime = 1;
        ball.whistle = whistle;
        Add<Collider2D>("Yellow Goal", "Yellow Goal");
        Add<Collider2D>("Blue Goal", "Blue Goal");
        Add<Collider2D>("Out of Bounds", "Out of Bounds");
        Add<GravityManager>("GravityManager");
    }

    /// <summary>
    /// gravity becomes the y of the GravityManager's vector, (0, -15) in "Multi 2", and single
    /// makes the left side computer-driven.
    /// </summary>
    private static void BuildLevel(bool single, float gravity)
    {
        Add<Camera>("Main Camera", "MainCamera").gameObject.AddComponent<MobileInput>().singleplayer = single;
        Ball ball = Add<Ball>("Ball");
        ball.playing = true;
        ball.singlePlayer = single;
        ball.afterGoalTime = 2;
        ball.whistle = whistle;
        ball.score = Add<Text>("Score");
        ball.goal = Add<Text>("Goal");
        // The tests find the Score alpha at 1 after 0.9 s, near 0.5 at 2 s (midway through the 2 s
        // fade that follows the 1 s delay), and near 0 by 3.1 s.
        UIFader fader = ball.score.gameObject.AddComponent<UIFader>();
        fader.delay = 1;
        fader.fadeTime = 2;
        Add<Collider2D>("Yellow Goal", "Yellow Goal");
        Add<Collider2D>("Blue Goal", "Blue Goal");
        Add<Collider2D>("Out of Bounds", "Out of Bounds");
        Add<PauseManager>("PauseManager").pausePanel = new GameObject("Pause Panel");
        Add<GravityManager>("GravityManager").gravity = new Vector2(0, gravity);
        AddPlayer("Right 1", true, false);
        AddPlayer("Right 2", true, false);
        GameObject left1 = AddPlayer("Left 1", false, single), left2 = AddPlayer("Left 2", false, single);
        if (single)
        {
            AIController ai = Add<AIController>("AI");
            ai.player1 = left1;
            ai.player2 = left2;
            ai.minTimeToChange = 0.5f;
            ai.maxTimeToChange = 1.5f;
        }
    }

    /// <summary>
    /// Each joint sits on its own GameObject named Arm or Leg. With force 500, the tests expect
    /// motor speeds of 500, 400, 600 and 300, which are 500 times the four koeficients in order.
    /// </summary>
    private static GameObject AddPlayer(string name, bool player1, bool ai)
    {
        PlayerController player = Add<PlayerController>(name);
        player.arm1 = Add<HingeJoint2D>("Arm");
        player.arm2 = Add<HingeJoint2D>("Arm");
        player.leg1 = Add<HingeJoint2D>("Leg");
        player.leg2 = Add<HingeJoint2D>("Leg");
        player.defaultMotorForce = 500;
        player.arm1Koeficient = 1;
        player.arm2Koeficient = 0.8f;
        player.leg1Koeficient = 1.2f;
        player.leg2Koeficient = 0.6f;
        player.player1 = player1;
        player.ai = ai;
        return player.gameObject;
    }

    private static void BuildWinScreen()
    {
        WinScreen win = Add<WinScreen>("WinScreen");
        win.text = Add<Text>("Winner");
        win.score = Add<Text>("Score");
        Add<Ad>("Ad").chance = 100;
    }
}
