// The start: plays the Unity engine's part for the game's scripts. It builds the two scenes,
// declares what each prefab carries, runs frames of 1/60 s and takes a player's input as typed
// commands, one a line, from a file named as its argument or from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Turns each input line into work for EngineHost. Main registers the prefab setups and the
/// builders of scenes 0 and 1, starts scene 0, then passes lines to Run. Most commands only add
/// actions to pending. ApplyInput, hooked in as on_frame_start, runs those actions at the start of
/// the next frame until it meets a null, so a null splits a batch over two frames. Only wait, show,
/// prefs and the end of input advance frames. Show and prefs first flush the queue, so what they
/// print already includes every earlier command.
/// </summary>
public static class Program
{
    // what the next frames apply, in order; null ends a frame
    private static List<Action> pending = new List<Action>();
    /// <summary>
    /// The last progress text printed; Frame prints only when the text differs, so a bar that
    /// stands still prints once.
    /// </summary>
    private static string loading_text;

    public static void Main(string[] args)
    {
        // Invariant culture makes wait read "0.5" as half a second on any machine, and makes the
        // scripts format numbers the same everywhere.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Prefabs and builders must be registered before LoadFirstScene(0), which runs builder 0
        // at once; the game scene's builder also loads the coin prefab.
        DeclarePrefabs();
        EngineHost.scene_builders[0] = BuildGateScene;
        EngineHost.scene_builders[1] = BuildGameScene;
        // RunFrame calls this before any Start or Update, so input queued for a frame is seen by
        // that frame's scripts.
        EngineHost.on_frame_start = ApplyInput;
        EngineHost.LoadFirstScene(0);

        TextReader reader = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            if (line == "quit")
                break;
            // The raw line goes along with its words so that Run can rebuild paths that contain
            // spaces.
            Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries), line);
        }
        Flush();
    }

    private static void DeclarePrefabs()
    {
        Resources.prefabs["Prefabs/AudioManager"] = go => go.AddComponent<MediaManager>();
        Resources.prefabs["Prefabs/bullets/"] = go =>
        {
            go.AddComponent<Bullet>();
            go.AddComponent<BoxCollider>();
        };
        Resources.prefabs["Prefabs/barriers/"] = go =>
        {
            go.tag = "barrier";
            go.AddComponent<Barrier>();
            go.AddComponent<BoxCollider>();
            for (int i = 1; i < 5; i++)
                go.transform.Find("c" + i);
        };
        Resources.prefabs["item/coin/coin"] = go =>
        {
            go.tag = "coin";
            go.AddComponent<CoinSelfRotate>();
            go.AddComponent<BoxCollider>();
        };
        Resources.prefabs["Prefabs/dollar"] = go =>
        {
            go.tag = "dollar";
            go.AddComponent<BoxCollider>();
        };
        Resources.prefabs["Objs/NullCube"] = go => go.AddComponent<MeshRenderer>();
    }

    private static void BuildGateScene()
    {
        new GameObject("GameGate").AddComponent<GameGate>();
    }

    private static void BuildGameScene()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<RapidBlurEffect>();

        GameObject game = new GameObject("Game");
        game.AddComponent<GameManager>();
        Transform player = game.transform.Find("Player");
        player.Find("Line").gameObject.SetActive(false);
        player.gameObject.AddComponent<PlayerManager>();
        game.transform.Find("bullets");

        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<UIManager>();
        // what a button or the code opens starts hidden
        string[] hidden =
        {
            "GamePanel", "EndPanel", "FailedPanel", "ShopPanel", "DialogPanel", "GetDollarPanel", "GameGetDollarPanel",
            "ADLoading", "StartPanel/OptionPanel", "StartPanel/AwardPanel", "StartPanel/dollar_bar",
            "StartPanel/upgrade_teach_mask", "StartPanel/teach_hand", "GamePanel/teach_panel", "GamePanel/photo_frame",
            "EndPanel/double",
        };
        foreach (string path in hidden)
            canvas.transform.Find(path).gameObject.SetActive(false);
        for (int i = 1; i < 6; i++)
            canvas.transform.Find("StartPanel/AwardPanel/title/btn_" + i + "/already").gameObject.SetActive(false);
        // the book's two pages of nine items (the second page and the second compose page start hidden)
        for (int i = 1; i < 10; i++)
        {
            canvas.transform.Find("CollectionPanel/items/panel_1/collection " + i);
            canvas.transform.Find("CollectionPanel/items/panel_2/collection " + i);
        }
        // The paths after the panel name are inside that panel and start hidden; CollectionPanel
        // hides Selector, effect, TeachPanel and both second pages.
        AddPanel<CollectionPanel>(canvas, "CollectionPanel", "Selector", "effect", "TeachPanel", "items/panel_2", "compose/panel_2");
        AddPanel<TurntablePanel>(canvas, "TurntablePanel", "zhuanpan/body/zhuanpan_fill");
        AddPanel<EvaluationPanel>(canvas, "EvaluationPanel", "bg/redeem");
        AddPanel<GetItemPanel>(canvas, "GetItemsPanel");

        new GameObject("ObjectPool").AddComponent<ObjectPool>();

        // the stages' grounds in their order, then the last stage's bonus coins
        for (int i = 1; i < 4; i++)
            game.transform.Find("GameSceneObj/ground" + i);
        Transform parts = game.transform.Find("GameSceneObj/ground4/Tray/Parts");
        for (int i = 0; i < 20; i++)
            UnityEngine.Object.Instantiate(Resources.Load("item/coin/coin"), parts);
    }

    /// <summary>
    /// Hides the panel and the listed inner paths, then adds T; in Unity a script added to an
    /// inactive object gets no Awake until the object is first shown.
    /// </summary>
    private static void AddPanel<T>(GameObject canvas, string name, params string[] hidden) where T : MonoBehaviour
    {
        Transform panel = canvas.transform.Find(name);
        panel.gameObject.SetActive(false);
        foreach (string path in hidden)
            panel.Find(path).gameObject.SetActive(false);
        panel.gameObject.AddComponent<T>();
    }

    // a path may hold spaces: it is the rest of the line, less the trailing words a command takes
    private static void Run(string[] cmd, string line)
    {
        string arg = line.Substring(cmd[0].Length).Trim();
        int value = 0;
        // A trailing number counts only with at least four words (command, path, method, number):
        // "send Shop 5" has no value and calls a method named 5.
        bool has_value = cmd.Length > 3 && int.TryParse(cmd[cmd.Length - 1], out value);
        string last = cmd[cmd.Length - 1];
        // With three or more words this drops the last word: "hit Game/bullets barrier" gives
        // Game/bullets here and barrier as last.
        string before_last = cmd.Length > 2 ? arg.Substring(0, arg.LastIndexOf(' ')).Trim() : arg;
        switch (cmd[0])
        {
            case "wait":
                // Seconds become frames at 60 a second, rounded, so "wait 0.5" runs 30. The loop
                // goes on while input is queued, so "wait 0" after tap runs two frames: down, then
                // up.
                int frames = (int)Math.Round(float.Parse(arg) * 60);
                for (int i = 0; i < frames || pending.Count > 0; i++)
                    Frame();
                break;
            case "click":
                pending.Add(() => Click(arg));
                break;
            case "tap":
                // Down in one frame, up in the next: the null ends the first frame's batch.
                pending.Add(() => Input.TouchDown(false));
                pending.Add(null);
                pending.Add(Input.TouchUp);
                break;
            case "press":
                pending.Add(() => Input.TouchDown(false));
                break;
            case "release":
            case "up":
                pending.Add(Input.TouchUp);
                break;
            case "down":
                pending.Add(() => PointerDown(arg));
                break;
            case "send":
                // Example: "send Canvas/Shop Panel/btn Buy 3" gives path "Canvas/Shop Panel/btn",
                // method Buy and value 3; without a number the last word is the method.
                string path = has_value ? before_last.Substring(0, before_last.LastIndexOf(' ')) : before_last;
                string method = has_value ? cmd[cmd.Length - 2] : last;
                pending.Add(() => Send(path, method, has_value ? value : (int?)null));
                break;
            case "hit":
                pending.Add(() => Hit(before_last, last));
                break;
            case "show":
                // Frames run until the queue is empty, so the output reflects every earlier
                // command.
                Flush();
                Show(arg);
                break;
            case "prefs":
                Flush();
                foreach (string l in PlayerPrefs.Lines())
                    Console.WriteLine(l);
                break;
            default:
                Console.WriteLine("unknown command: " + string.Join(" ", cmd));
                break;
        }
    }

    private static void Flush()
    {
        while (pending.Count > 0)
            Frame();
    }

    private static void Frame()
    {
        // Echoes the gate scene's progress text after the frame whenever it has changed; nothing
        // prints while that object does not exist.
        EngineHost.RunFrame();
        GameObject text = EngineHost.FindPath("GameGate/ProgressBar/ProgressText");
        if (text != null && text.GetComponent<Text>().text != loading_text)
        {
            loading_text = text.GetComponent<Text>().text;
            Console.WriteLine("GameGate/ProgressBar/ProgressText: " + loading_text);
        }
    }

    private static void ApplyInput()
    {
        // Takes actions from the front in queue order; a null is consumed and stops the batch,
        // leaving the rest for the next frame.
        while (pending.Count > 0)
        {
            Action a = pending[0];
            pending.RemoveAt(0);
            if (a == null)
                break;
            a();
        }
    }

    private static void Click(string path)
    {
        GameObject go = EngineHost.FindPath(path);
        Button button = go == null ? null : go.GetComponent<Button>();
        // A button that is missing, inactive in the hierarchy or not interactable is reported
        // rather than pressed, as a player could not press it; otherwise its listeners run
        // directly.
        if (button == null || !go.activeInHierarchy || !button.interactable)
            Console.WriteLine("not clickable: " + path);
        else
            button.onClick.Invoke();
    }

    private static void PointerDown(string path)
    {
        // The touch goes down even when nothing is found, so a later up still pairs with it.
        Input.TouchDown(true);
        GameObject go = EngineHost.FindPath(path);
        if (go == null || !go.activeInHierarchy)
        {
            Console.WriteLine("nothing to touch: " + path);
            return;
        }
        // Every pointer-down handler on the object gets a fresh empty event, such as the trigger
        // behind OnPointerDownAsObservable.
        foreach (IPointerDownHandler handler in go.GetComponents<IPointerDownHandler>())
            handler.OnPointerDown(new PointerEventData());
    }

    private static void Send(string path, string method, int? value)
    {
        GameObject go = EngineHost.FindPath(path);
        bool sent = false;
        foreach (MonoBehaviour mb in go == null ? new MonoBehaviour[0] : go.GetComponents<MonoBehaviour>())
            sent |= Call(mb, method, value.HasValue ? new object[] { value.Value } : null);
        if (!sent)
            Console.WriteLine("no " + method + " at " + path);
    }

    // the physics stand-in: the first active child of PATH touches the first active object tagged TAG
    private static void Hit(string path, string tag)
    {
        // The mover is sought among PATH's direct children in order. The other object is searched
        // depth-first from the scene roots and must carry an enabled collider.
        GameObject parent = EngineHost.FindPath(path);
        GameObject mover = null, other = null;
        foreach (Transform child in parent == null ? new List<Transform>() : (System.Collections.IEnumerable)parent.transform)
        {
            if (child.gameObject.activeInHierarchy)
            {
                mover = child.gameObject;
                break;
            }
        }
        foreach (GameObject go in EngineHost.AllObjects())
        {
            if (go.tag == tag && go.activeInHierarchy && go.GetComponent<Collider>().enabled)
            {
                other = go;
                break;
            }
        }
        if (mover == null || other == null)
        {
            Console.WriteLine("no hit: " + path + " " + tag);
            return;
        }
        Collider col = other.GetComponent<Collider>();
        // Only the mover's scripts get OnTriggerEnter, with the other's collider; the tagged
        // object receives no call.
        foreach (MonoBehaviour mb in mover.GetComponents<MonoBehaviour>())
            Call(mb, "OnTriggerEnter", new object[] { col });
    }

    // what an event trigger of the scene calls: METHOD on a script, an exception logged as Unity does
    private static bool Call(MonoBehaviour mb, string method, object[] args)
    {
        // Looks up METHOD by name on the script's type, public or not. It returns true once the
        // method is found, even if the call threw, so Send prints its miss line only when the
        // method is absent.
        MethodInfo m = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (m == null)
            return false;
        try
        {
            m.Invoke(mb, args);
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine("exception: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
        }
        return true;
    }

    private static void Show(string path)
    {
        // Lists each active object under PATH that has a Text, depth-first, as its full path and
        // text; an inactive or missing PATH prints one line instead.
        GameObject root = EngineHost.FindPath(path);
        if (root == null || !root.activeInHierarchy)
        {
            Console.WriteLine("not shown: " + path);
            return;
        }
        foreach (GameObject go in EngineHost.Walk(root))
        {
            if (go.activeInHierarchy && go.GetComponents<Text>().Length > 0)
                Console.WriteLine(EngineHost.PathOf(go.transform) + ": " + go.GetComponent<Text>().text);
        }
    }
}
