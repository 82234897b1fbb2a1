// Plays the Unity player's part: lays out each scene in code, turns typed lines into clicks, mouse
// input and frames, and prints what the screen would show.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Seconds per frame: each command ends with one such frame, and wait turns seconds into a
    /// count of them.
    /// </summary>
    const float FrameTime = 0.02f;

    /// <summary>
    /// hasQuit is checked before each read, so once click Exit has run, no further line is read.
    /// </summary>
    public static void Main()
    {
        Console.Write(Start());
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
            Console.Write(Run(line));
    }

    public static string Start()
    {
        // Destroys kept objects too, so each call starts from an empty world; ToArray is needed
        // because Destroy removes from GameObject.all during the walk.
        foreach (GameObject g in GameObject.all.ToArray()) UnityEngine.Object.Destroy(g);
        Application.hasQuit = false;
        SceneManager.scenes = new[] { "Main Menu", "Level Select", "Level 1", "Level 2", "Level 3" };
        SceneManager.layout = Layout;
        SceneManager.LoadScene(0);
        // One frame gives the menu behaviours their Start and first Update before the first screen
        // is printed.
        Time.Frame(FrameTime);
        return Screen();
    }

    public static string Run(string command)
    {
        // An empty or unknown command only advances one frame.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "click":
                // Matches a Button by object name or by its LevelButtonInfo label, because every
                // level button copy keeps the name ButtonPrefab; click 2 finds the copy whose Text
                // reads 2.
                Button button = GameObject.all.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Button>())
                    .FirstOrDefault(b => b != null && (b.name == words[1] || b.GetComponent<LevelButtonInfo>()?.levelText.text == words[1]));
                // Unknown names and locked buttons do nothing.
                if (button != null && button.interactable) button.onClick.Invoke();
                break;
            case "press":
            case "drag":
                // Only press raises mouseDown, and Time.Frame clears it after the frame, so a
                // press lasts one frame while drag only moves the pointer.
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                Input.mouseDown = words[0] == "press";
                break;
            case "release":
                Input.mouseUp = true;
                break;
            case "goal":
                // Stands in for the ball entering the goal trigger; it needs an active Goal and
                // Ball, so it works only inside a level.
                Find("Goal").SendMessage("OnTriggerEnter2D", Find("Ball").GetComponent<Collider2D>());
                break;
            case "wait":
                // Starts at 1 because the frame below is the last: wait 2.5 gives round(2.5 /
                // 0.02) = 125 frames, 124 here and 1 below.
                for (int i = 1; i < Math.Round(float.Parse(words[1]) / FrameTime); i++) Time.Frame(FrameTime);
                break;
        }
        Time.Frame(FrameTime);
        return Screen();
    }

    static GameObject Find(string name) => GameObject.all.First(g => g.name == name && g.activeInHierarchy);

    static string Screen()
    {
        var screen = new StringBuilder("== " + SceneManager.activeScene + "\n");
        // Roots only; Show recurses into children.
        foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null)) Show(g, "  ", screen);
        return screen.ToString();
    }

    static void Show(GameObject g, string indent, StringBuilder screen)
    {
        // Skips inactive objects along with their subtree, which hides prefabs, unearned stars and
        // closed panels.
        if (!g.activeSelf) return;
        screen.Append(indent + g.name);
        if (g.GetComponent<Text>() is Text text) screen.Append(": " + text.text);
        if (g.GetComponent<Button>() is Button button) screen.Append(button.interactable ? " [button]" : " [button, locked]");
        if (g.GetComponent<LineRenderer>() is LineRenderer line) screen.Append(" line " + string.Join(" ", line.positions));
        if (g.GetComponent<SurfaceEffector2D>() is SurfaceEffector2D effector) screen.Append(" speed " + effector.speed);
        if (g.GetComponent<AudioSource>()?.isPlaying == true) screen.Append(" (sound playing)");
        screen.Append('\n');
        for (int i = 0; i < g.transform.childCount; i++) Show(g.transform.GetChild(i).gameObject, indent + "  ", screen);
    }

    /// <summary>
    /// Sets the parent first, so SetActive judges the change against the parent's state.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent);
        g.SetActive(active);
        return g;
    }

    static Text MakeText(string name, Transform parent) => Make(name, parent).AddComponent<Text>();

    static void MakeButton(string name, Action onClick, Transform parent = null) =>
        Make(name, parent).AddComponent<Button>().onClick.AddListener(onClick);

    static (GameObject, GameObject, GameObject) MakeStars(Transform parent) =>
        (Make("star1", parent, false), Make("star2", parent, false), Make("star3", parent, false));

    /// <summary>
    /// Called by SceneManager.LoadScene after the old roots are destroyed; any name but the two
    /// menus is built as a level.
    /// </summary>
    static void Layout(string scene)
    {
        if (scene == "Main Menu")
        {
            GameObject music = Make("Music", tag: "Sound");
            music.AddComponent<AudioSource>().Play();
            music.AddComponent<MainMusicScript>();
            MainMenuScript menu = Make("Menu").AddComponent<MainMenuScript>();
            MakeButton("Play", menu.OnClickPlayButton, menu.transform);
            MakeButton("RateUs", menu.OnClickRateUsButton, menu.transform);
            MakeButton("Exit", menu.OnClickExitButton, menu.transform);
        }
        else if (scene == "Level Select")
        {
            LevelScript select = Make("LevelSelect").AddComponent<LevelScript>();
            select.levelList = new[] { "1", "2", "3" }
                .Select(n => new LevelScript.Levels { levelText = n, unlocked = n == "1" ? 1 : 0, isIntractable = n == "1" }).ToList();
            // Inactive, so frames, clicks and the screen pass it by; its Text, stars and
            // LockedImage go into LevelButtonInfo so Instantiate repoints those fields at each
            // copy's own children.
            GameObject prefab = Make("ButtonPrefab", null, false, "LevelButton");
            prefab.AddComponent<Button>();
            LevelButtonInfo info = prefab.AddComponent<LevelButtonInfo>();
            info.levelText = MakeText("Text", prefab.transform);
            (info.star1, info.star2, info.star3) = MakeStars(prefab.transform);
            info.LockedImage = Make("LockedImage", prefab.transform);
            select.ButtonPrefab = prefab;
            select.buttonPos = Make("Buttons", select.transform).transform;
            MakeButton("Back", select.OnClickBackButton, select.transform);
        }
        else
        {
            DrawCurve draw = Make("DrawCurve").AddComponent<DrawCurve>();
            GameObject linePrefab = Make("Line", null, false);
            Line line = linePrefab.AddComponent<Line>();
            line.lineRenderer = linePrefab.AddComponent<LineRenderer>();
            line.edgeCollider = linePrefab.AddComponent<EdgeCollider2D>();
            draw.linePrefabs = linePrefab;
            draw.BoundaryHolder = Make("BoundaryHolder").transform;
            // Markers at x = ±8 and y = ±4 bound the drawing area; in the tests a press at (9, 0)
            // draws nothing and a drag to (20, -20) ends at (8, -4).
            foreach (var (edge, x, y) in new[] { ("Up", 0, 4), ("Down", 0, -4), ("Left", -8, 0), ("Right", 8, 0) })
                Make(edge, draw.BoundaryHolder).transform.position = new Vector3(x, y, 0);
            draw.attemptsText = MakeText("AttemptsText", draw.transform);

            GameObject platform = Make("Platform");
            platform.AddComponent<SurfaceEffector2D>();
            RollTheBall roll = platform.AddComponent<RollTheBall>();
            roll.speed = 5;
            MakeButton("Roll", roll.OnClickRollButton);
            // Tagged Ball and given the Collider2D that the goal command passes to the Goal.
            Make("Ball", tag: "Ball").AddComponent<Collider2D>();

            GameObject goal = Make("Goal");
            goal.AddComponent<AudioSource>();
            WinnerScript winner = goal.AddComponent<WinnerScript>();
            winner.currentLevel = scene;
            // Level 1 gives Level 2; Level 3 gives Level 4, which scenes does not list, so loading
            // it does nothing.
            winner.levelToLoad = "Level " + (int.Parse(scene.Substring(6)) + 1);
            winner.levelNameText = MakeText("LevelNameText", goal.transform);
            // An inactive root, so its stars and buttons stay hidden and unclickable until it is
            // activated.
            winner.WinnerPanel = Make("WinnerPanel", null, false);
            Transform panel = winner.WinnerPanel.transform;
            (winner.star1, winner.star2, winner.star3) = MakeStars(panel);
            MakeButton("Next", winner.OnClickPlayNextButton, panel);
            MakeButton("Select", winner.OnClickSelectLevelButton, panel);
            MakeButton("Home", winner.OnClickHomeButton, panel);
            MakeButton("Refresh", winner.OnCLickRefreshButton, panel);
            MakeButton("Back", winner.OnClickBackButton, panel);
            winner.levelCompleteEffect = Make("LevelCompleteEffect", null, false);
            winner.winningSound = new AudioClip();
        }
    }
}
