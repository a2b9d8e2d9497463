// The player: does Unity's part for the game's scripts. It holds the two scenes and the
// GameManager prefab in code, loads EnterGame, then takes typed commands in place of a finger
// (see the README).
using System;
using System.Globalization;
using System.Linq;
using FairyGUI;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Builds the GameManager prefab, registers both scenes and loads EnterGame. It then runs
    /// frames until GameManager.Instance is set or 30 seconds of game time pass, runs one more and
    /// logs the loading bar's size. After that it reads one command a line until input ends or a
    /// line reads quit, and finally quits the host.
    /// </summary>
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        // The prefab gets its AudioSource, GameManager and InputManager before the first scene
        // loads, and GameManager gets a single clip, Audios/bgm.
        var prefab = Resources.Register("Prefabs/GameManager", new GameObject("GameManager"));
        prefab.AddComponent<AudioSource>();
        prefab.AddComponent<GameManager>().AudioClips = new[] { Resources.Load<AudioClip>("Audios/bgm") };
        prefab.AddComponent<InputManager>();
        Host.RegisterScene("EnterGame", EnterGameScene);
        Host.RegisterScene("StartGame", StartGameScene);
        Host.LoadScene("EnterGame");
        // The Scrollbar object is the one EnterGameScene creates; it is looked up here so its size
        // can be logged after loading.
        Scrollbar bar = GameObject.Find("Scrollbar").GetComponent<Scrollbar>();
        while (GameManager.Instance == null && Time.time < 30f) Host.Frame();
        Host.Frame();
        // Two decimals in the invariant culture, so a size of 1 prints 1.00 on any locale.
        Debug.Log("loading bar " + bar.size.ToString("0.00", CultureInfo.InvariantCulture));

        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Splitting drops empty entries, so repeated spaces are ignored and a blank line gives
            // no words and is skipped.
            string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) continue;
            // Numbers are parsed in the invariant culture, so wait 0.5 reads as one half on any
            // locale.
            if (a[0] == "wait") Host.Run(float.Parse(a[1], CultureInfo.InvariantCulture));
            else if (a[0] == "key") { Input.PressKey(Enum.Parse<KeyCode>(a[1])); Host.Frame(); }
            else if (a[0] == "click") Click(a[1]);
            else if (a[0] == "drag") Drag(a[1], a[2]);
            else if (a[0] == "send") Send(a[1], a[2]);
            else if (a[0] == "show") Show();
            else Console.WriteLine("unknown command: " + line);
        }
        Host.Quit();
    }

    private static void EnterGameScene()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        Scrollbar bar = new GameObject("Scrollbar").AddComponent<Scrollbar>();
        new GameObject("EnterGame").AddComponent<EnterGame>()._scrollbar = bar;
    }

    /// <summary>The arena (floor, walls, drop zone) around the origin, the 3x4 board south of it
    /// and the bin beside the board, under a top-down camera.</summary>
    private static void StartGameScene()
    {
        // The camera sits 10 units up at z -2.5, the z of the board's first row; orthographicSize
        // 6.4 gives a view 12.8 units tall when the camera is orthographic.
        GameObject camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 10, -2.5f);
        camera.AddComponent<Camera>().orthographicSize = 6.4f;
        GameObject lights = new GameObject("lights");
        new GameObject("onofflight").transform.SetParent(lights.transform);
        lights.AddComponent<lights>();
        GameObject board = new GameObject("MergeManager");
        for (int i = 0; i < DataManager.MERGE_MAX_POS; i++)
        {
            GameObject slot = new GameObject("TaiZi" + i) { tag = "TaiZi" };
            slot.transform.SetParent(board.transform);
            // Three slots a row, with columns at x -1, 0 and 1 and rows 1 unit apart going south
            // from z -2.5; slot 4 lands at (0, 0, -3.5).
            slot.transform.position = new Vector3(i % 3 - 1, 0, -2.5f - i / 3);
        }
        board.AddComponent<MergeManager>();
        // The floor's top is at y 0, and the four 0.5-thick walls at ±1.25 close the 3 by 3 square
        // up to y 4; pengzhuang and lajitong are the trigger zones that ModelDrage's mergeType 2
        // and 3 name.
        Box("Cube", new Vector3(0, -0.5f, 0), new Vector3(3, 1, 3), false);
        Box("wall", new Vector3(-1.25f, 2, 0), new Vector3(0.5f, 4, 3), false);
        Box("wall", new Vector3(1.25f, 2, 0), new Vector3(0.5f, 4, 3), false);
        Box("wall", new Vector3(0, 2, -1.25f), new Vector3(3, 4, 0.5f), false);
        Box("wall", new Vector3(0, 2, 1.25f), new Vector3(3, 4, 0.5f), false);
        Box("pengzhuang", new Vector3(0, 1, 0), new Vector3(3, 2, 3), true);
        Box("lajitong", new Vector3(2.5f, 0.5f, -4), new Vector3(1, 1, 1), true);
        new GameObject("AdsManager").AddComponent<AdsManager>();
        new GameObject("MessengerHelper").AddComponent<MessengerHelper>();
        new GameObject("PlayerManager").AddComponent<PlayerManager>();
        new GameObject("StartGame").AddComponent<StartGame>();
    }

    /// <summary>
    /// Only a collider is made, with no mesh; a trigger box reports overlaps without blocking.
    /// </summary>
    private static void Box(string name, Vector3 center, Vector3 size, bool trigger)
    {
        GameObject box = new GameObject(name);
        box.transform.position = center;
        BoxCollider collider = box.AddComponent<BoxCollider>();
        collider.size = size;
        collider.isTrigger = trigger;
    }

    private static void Click(string path)
    {
        GObject target = Stage.Find(path);
        if (target == null) Console.WriteLine("not found: " + path);
        else if (!Stage.Click(target)) Console.WriteLine("disabled: " + path);
        Host.Frame();
    }

    /// <summary>Presses on the top on slot FROM, moves the pointer over TO (a slot index or a
    /// scene object) over a few frames, holds, releases.</summary>
    private static void Drag(string from, string to)
    {
        Vector3 start = MergeManager.instance.stageList[int.Parse(from)].transform.position;
        Vector3 end = int.TryParse(to, out int slot) ? MergeManager.instance.stageList[slot].transform.position : GameObject.Find(to).transform.position;
        // i runs from 0 to 12 against t = i/10, and Lerp clamps t at 1, so the pointer reaches TO
        // on frame 10 and holds there for two more pressed frames before the release.
        for (int i = 0; i <= 12; i++)
        {
            Input.SetPointer(Camera.main.WorldToScreenPoint(Vector3.Lerp(start, end, i / 10f)), true);
            Host.Frame();
        }
        Input.SetPointer(Camera.main.WorldToScreenPoint(end), false);
        Host.Frame();
    }

    private static void Send(string objectName, string method)
    {
        GameObject target = GameObject.Find(objectName);
        // Picks the first component with a public method of that name, invoked with no arguments;
        // a missing object gives null through ?. and is reported like a missing method.
        Component component = target?.GetComponents().FirstOrDefault(c => c.GetType().GetMethod(method) != null);
        if (component == null) Console.WriteLine("not found: " + objectName + " " + method);
        else Host.Guard(() => component.GetType().GetMethod(method).Invoke(component, null));
        Host.Frame();
    }

    private static void Show()
    {
        Console.Write(Stage.Dump());
        Console.WriteLine("board: " + string.Join(" ", MergeManager.instance.stageTL_list));
        // The fighting count covers every object that has a TuoLuoItem component.
        Console.WriteLine("boss: level " + PlayerPrefs.GetInt(DataEvents.Data_boss_level) + " health " + PlayerPrefs.GetFloat(DataEvents.Data_boss_blood).ToString(CultureInfo.InvariantCulture) + " fighting " + Host.AllObjects().Count(g => g.GetComponent<TuoLuoItem>() != null));
        Console.WriteLine("gold: " + PlayerPrefs.GetString(DataEvents.Data_Totol_Gold) + " diamonds: " + PlayerPrefs.GetInt(DataEvents.Data_Totol_Diamond));
    }
}
