/*
 * Runs the game with no editor or device. Main reads option pairs, and Start prepares the data
 * folder, platform, prefs, seed, loading-screen resource and build list, then loads scene 0 and
 * runs one frame. Each later input line goes to Run, which turns it into simulated pointer, key or
 * pause input followed by frames on EngineHost, into a wait, or into a printout. The element
 * pressed by `down NAME` is kept in s_pressed, so a later `up` can release it with or without a
 * click.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part for this game. It sets up the data folder, platform and seed, loads
/// scene 0 (Init) and runs frames in simulated time, reading one command a line from standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = "data", platform = "Android";
        int seed = 1;
        // Options are read in pairs, and a final option with no value is ignored. An unknown
        // option prints usage and exits with 2 before anything starts.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--data": data = args[i + 1]; break;
                case "--platform": platform = args[i + 1]; break;
                case "--seed": seed = int.Parse(args[i + 1]); break;
                default: Console.Error.WriteLine("usage: Host [--data DIR] [--platform Android|IPhonePlayer|WindowsPlayer] [--seed N]"); return 2;
            }
        }
        // Platform names are matched case-sensitively against RuntimePlatform, and a name that is
        // not a member throws.
        Start(data, Enum.Parse<RuntimePlatform>(platform), seed);
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Blank lines and lines starting with # are skipped without an echo.
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            // Each command is echoed with a leading "> " so output can be matched to the command
            // that caused it.
            Console.WriteLine("> " + line.Trim());
            if (!Run(line)) break;
        }
        // Reached when the game requests quit, input ends or a quit command runs; the usage error
        // returns before this point.
        PlayerPrefs.Save();
        return 0;
    }

    /// <summary>Starts the game as the player would: data folder, platform, seed, scene 0.</summary>
    public static void Start(string dataFolder, RuntimePlatform platform, int seed)
    {
        EngineHost.Reset();
        Directory.CreateDirectory(dataFolder);
        // A relative data folder is resolved against the current directory, so the persistent path
        // is always absolute.
        Application.persistentDataPath = Path.GetFullPath(dataFolder);
        Application.platform = platform;
        PlayerPrefs.Load(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));
        UnityEngine.Random.InitState(seed);
        Resources.Register("LoadingScreen", Scenes.LoadingScreenPrefab());
        SceneManager.SetBuildSettings(Scenes.BuildList, Scenes.Build);
        // The loading screen resource and the build list are in place before LoadScene(0) asks for
        // scene index 0.
        SceneManager.LoadScene(0);
        // One frame runs so the first command sees scene 0 after its first frame.
        EngineHost.Frame();
    }

    public static void Wait(float seconds)
    {
        // Simulated time runs at 60 frames a second, rounded to whole frames. wait 0.5 runs 30
        // frames, wait 2 runs 120, and wait 0.005 rounds 0.3 down to none. A quit request ends the
        // wait early.
        int frames = Mathf.RoundToInt(seconds * 60f);
        for (int i = 0; i < frames && !EngineHost.QuitRequested; i++) EngineHost.Frame();
    }

    /// <summary>Runs one command; false on quit.</summary>
    public static bool Run(string line)
    {
        // The line is split at the first space only, so the argument keeps its inner spaces:
        // `click Button X` looks for the name "Button X".
        var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            // Invariant culture makes "0.5" parse the same under any system locale.
            case "wait": Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
            case "tap": Pointer(true); Pointer(false); break;
            case "down": if (arg.Length > 0) Press(arg); else Pointer(true); break;
            // With an element held, `up NAME` counts as releasing over it only when NAME is its
            // exact name. `up` alone or any other name releases off it, so it gets a pointer exit
            // and no click. With nothing held, up releases the plain pointer.
            case "up": if (s_pressed != null) Release(arg == s_pressed.name); else Pointer(false); break;
            case "click": Click(arg); break;
            // Any argument other than "left", including none, swipes right.
            case "swipe": Swipe(arg == "left" ? -1 : 1); break;
            case "key": Key(Enum.Parse<KeyCode>(arg, true)); break;
            case "pause": EngineHost.SendToAll("OnApplicationPause", true); EngineHost.Frame(); break;
            case "resume": EngineHost.SendToAll("OnApplicationPause", false); EngineHost.Frame(); break;
            case "state": Console.WriteLine(State()); break;
            case "texts": Console.WriteLine(Texts()); break;
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + line); break;
        }
        return true;
    }

    /// <summary>
    /// Recomputed on each use from the current screen size.
    /// </summary>
    static Vector3 Centre => new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

    /// <summary>The primary pointer on the game view, not over UI.</summary>
    static void Pointer(bool down)
    {
        Input.mousePosition = Centre;
        Input.SetMouseButton(0, down);
        EngineHost.Frame();
    }

    static void Swipe(int direction)
    {
        Pointer(true);
        // The drag moves 40 px per frame for five frames, ending 200 px from the centre, then
        // releases on one more frame. Counting the press frame, a swipe takes seven frames.
        for (int i = 1; i <= 5; i++)
        {
            Input.mousePosition = Centre + new Vector3(direction * 40f * i, 0, 0);
            EngineHost.Frame();
        }
        Input.SetMouseButton(0, false);
        EngineHost.Frame();
    }

    static void Key(KeyCode key)
    {
        Input.SetKey(key, true);
        EngineHost.Frame();
        Input.SetKey(key, false);
        EngineHost.Frame();
    }

    /// <summary>
    /// Set by Press and cleared by Release. While it is set, Run sends `up` to Release instead of
    /// the plain pointer.
    /// </summary>
    static GameObject s_pressed;

    /// <summary>Presses the active UI element of that name as the EventSystem would: pointer down,
    /// a frame, pointer up and click.</summary>
    public static void Click(string name)
    {
        if (Press(name)) Release(true);
    }

    /// <summary>Pointer down on the active UI element of that name; it stays pressed until up.</summary>
    static bool Press(string name)
    {
        // Only active objects match, so a button on a closed page, whose content is inactive, is
        // not found. Among several active objects with the same name, the first that
        // FindObjectsOfType returns is pressed.
        var target = UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.gameObject.activeInHierarchy && t.name == name)?.gameObject;
        if (target == null)
        {
            Console.WriteLine("no active element named " + name);
            return false;
        }
        s_pressed = target;
        if (EventSystem.current != null) EventSystem.current.hoveredObject = target;
        Input.mousePosition = Centre;
        Input.SetMouseButton(0, true);
        // Handlers run before the frame, each guarded by Handle so that one that throws does not
        // stop the rest.
        foreach (var h in target.GetComponents<IPointerDownHandler>()) Handle(() => h.OnPointerDown(Data()));
        EngineHost.Frame();
        return true;
    }

    /// <summary>Pointer up on the pressed element: over it, a click follows; off it, the pointer
    /// leaves it first and there is no click.</summary>
    static void Release(bool over)
    {
        var target = s_pressed;
        // Cleared before any handler runs, so neither a handler nor the next `up` sees this press
        // as still held.
        s_pressed = null;
        Input.SetMouseButton(0, false);
        if (!over)
            foreach (var h in target.GetComponents<IPointerExitHandler>()) Handle(() => h.OnPointerExit(Data()));
        foreach (var h in target.GetComponents<IPointerUpHandler>()) Handle(() => h.OnPointerUp(Data()));
        // The click is dropped when a pointer-up handler has deactivated the element or one of its
        // parents.
        if (over && target.activeInHierarchy)
            foreach (var h in target.GetComponents<IPointerClickHandler>()) Handle(() => h.OnPointerClick(Data()));
        EngineHost.Frame();
        // Hover is cleared only after the frame, so that frame still sees the element as hovered.
        if (EventSystem.current != null) EventSystem.current.hoveredObject = null;
    }

    static PointerEventData Data() => new PointerEventData(EventSystem.current) { position = Centre };

    /// <summary>A handler's exception is logged and the run goes on, as the EventSystem does.</summary>
    static void Handle(Action handler)
    {
        try { handler(); }
        catch (Exception e) { Debug.LogException(e); }
    }

    public static string State()
    {
        string scene = SceneManager.GetActiveScene().name;
        // Until a scene has a current planet and a live GameManager, only the scene name is
        // printed. The implicit bool of a Unity object is false for a destroyed one.
        if (GameManager.CurrentPlanet == null || !GameManager.Instance)
            return $"scene {scene}";
        // The rank index is printed one-based; with no rank, both title and number print empty.
        var rank = Ranks.GetCurrentRank();
        return $"scene {scene} | state {GameManager.State} | score {GameManager.Instance.Score} | best {SaveData.GetBestScore()}"
             + $" | coins {ResourceManager.CurrentCoinAmount} | engines {SaveData.GetEngineCount()} | planet {GameManager.CurrentPlanet.Origin}"
             + $" | people in rocket {ResourceManager.CurrentPeopleInRocket} | on Mars {ResourceManager.CurrentPeopleInMars}"
             + $" | on Europa {ResourceManager.CurrentPeopleInEuropa} | rank {rank?.Title} {(rank?.Index + 1)}";
    }

    public static string Texts()
    {
        // Prints one line per active and enabled Text, indented two spaces, as its object name and
        // text. The result is empty when there is none.
        return string.Join("\n", UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.isActiveAndEnabled).Select(t => $"  {t.name}: {t.text}"));
    }
}
