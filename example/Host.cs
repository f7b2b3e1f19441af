// The engine's part, and no more: builds the first scene and the screen prefabs as the scripts expect
// them (blank placeholders for all art), then reads commands, one a line, runs frames and prints what
// the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using cn.bmob.api;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// The object that UIManager lives on and clones each shown screen under; Show counts only its
    /// direct children as screens.
    /// </summary>
    public static GameObject uiRoot;
    /// <summary>
    /// Parent of every screen template; it is deactivated before anything is added, so no
    /// template's behaviours wake, start or update, and Find and Show, which look only at active
    /// objects, never report them.
    /// </summary>
    static GameObject prefabs;

    static GameObject Add(string name, GameObject parent)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// Adds a child whose UIButtonMessage is aimed at screen, or at the parent when none is given;
    /// stage buttons sit inside a level group, so they pass the GameLevel screen to reach its
    /// script.
    /// </summary>
    static GameObject Button(string name, GameObject parent, GameObject screen = null)
    {
        GameObject button = Add(name, parent);
        button.AddComponent<UIButtonMessage>().target = screen ?? parent;
        return button;
    }

    /// <summary>
    /// Adds a ping-pong scale tween towards 1.2 over 0.6 s, enabled only when playing is true; Show
    /// prints the selected object's x scale, so a running pulse shows there as a changing number.
    /// </summary>
    static GameObject Pulse(GameObject go, bool playing)
    {
        var tween = go.AddComponent<TweenScale>();
        tween.style = UITweener.Style.PingPong;
        tween.to = Vector3.one * 1.2f;
        tween.duration = 0.6f;
        tween.enabled = playing;
        return go;
    }

    static GameObject Screen(string name, params string[] buttons)
    {
        GameObject screen = Add(name, prefabs);
        foreach (string button in buttons) Button(button, screen);
        return screen;
    }

    static GameObject Child(GameObject go, string name) => go.transform.FindChild(name).gameObject;

    /// <summary>Builds the first scene and runs its first frame.</summary>
    public static void Start()
    {
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        GameObject info = Screen("GameInfo", "Close");
        info.AddComponent<GameInfo>();

        GameObject menu = Screen("GameMenu", "StartGame", "Help", "ExitGame");
        GameMenu gameMenu = menu.AddComponent<GameMenu>();
        gameMenu.startBtn = Pulse(Child(menu, "StartGame"), true);
        gameMenu.helpBtn = Pulse(Child(menu, "Help"), false);
        gameMenu.startBtn.AddComponent<CustomUIKeysNavigation>();
        gameMenu.ad = Add("Ad", menu);
        gameMenu.ad.AddComponent<UISprite>().spriteName = "ad";
        // InputMainMenu gets the three pulsing menu buttons, with ExitGame as option_btn;
        // StartGame's is the only one of the three pulses that starts enabled.
        InputMainMenu inputMainMenu = menu.AddComponent<InputMainMenu>();
        inputMainMenu.start_btn = gameMenu.startBtn.transform;
        inputMainMenu.help_btn = gameMenu.helpBtn.transform;
        inputMainMenu.option_btn = Pulse(Child(menu, "ExitGame"), false).transform;

        GameObject help = Screen("GameHelp", "Close");
        help.AddComponent<GameHelp>();

        GameObject level = Screen("GameLevel", "Close", "GoldShop", "MoneyShop");
        GameLevel gameLevel = level.AddComponent<GameLevel>();
        // Only the first of the two labels gets text here.
        gameLevel.level_label = new[] { Add("LevelLabel", level).AddComponent<UILabel>(), Add("NextLevelLabel", level).AddComponent<UILabel>() };
        gameLevel.level_label[0].text = "Level";
        gameLevel.levels = new GameObject[8];
        CustomUIKeysNavigation left = null;
        // Eight level groups of three stages each, 24 stage buttons in all, each with a locked
        // background sprite and a navigation component that starts disabled.
        for (int i = 0; i < 8; i++)
        {
            gameLevel.levels[i] = Add("Level_" + (i + 1), level);
            Add("Flag", gameLevel.levels[i]).AddComponent<UISprite>().spriteName = "flag_locked";
            for (int j = 1; j <= 3; j++)
            {
                GameObject subLevel = Button("SubLevel_" + j, gameLevel.levels[i], level);
                Add("Background", subLevel).AddComponent<UISprite>().spriteName = "sublevel_locked";
                var navigation = subLevel.AddComponent<CustomUIKeysNavigation>();
                navigation.enabled = false;
                // The stage buttons form one left-right chain in build order that runs across
                // levels: Level_1/SubLevel_3 has Level_2/SubLevel_1 on its right, and the first
                // and last stages have no neighbour on their outer side.
                navigation.selectOnLeft = left;
                if (left) left.selectOnRight = navigation;
                left = navigation;
            }
        }

        GameObject pause = Screen("GamePause", "Continue", "ReturnGameLevel", "Retry", "StrengthenBtn", "Quit", "Close");
        pause.AddComponent<GamePause>();
        InputPauseMenu inputPauseMenu = pause.AddComponent<InputPauseMenu>();
        inputPauseMenu.continueGame_Btn = Pulse(Child(pause, "Continue"), true).transform;
        inputPauseMenu.ReturnSelect_Btn = Pulse(Child(pause, "ReturnGameLevel"), false).transform;
        inputPauseMenu.Strength_Btn = Pulse(Child(pause, "StrengthenBtn"), false).transform;

        GameObject over = Screen("GameOver", "NextLevel", "Restart", "Return", "Close");
        GameOver gameOver = over.AddComponent<GameOver>();
        // The panel grows from zero scale over 0.5 s and then has AnimateFinished called on the
        // GameOver screen; GameOver reaches it through tweenTrans.
        var panel = Add("Panel", over).AddComponent<TweenScale>();
        panel.from = Vector3.zero;
        panel.duration = 0.5f;
        panel.eventReceiver = over;
        panel.callWhenFinished = "AnimateFinished";
        gameOver.tweenTrans = panel;
        gameOver.result = Add("Result", over).AddComponent<UISprite>();
        gameOver.next_level_button = Pulse(Child(over, "NextLevel"), false).AddComponent<UIImageButton>();
        gameOver.restart_btn = Pulse(Child(over, "Restart"), false);

        // The game scene screen has no buttons, only the Enemy, whose MeshRenderer material
        // colours Show prints, and a Fragment that Show reports as active or back in the buffer.
        GameObject scene = Screen("GameScene");
        GameObject enemy = Add("Enemy", scene);
        MaterialFlash flash = enemy.AddComponent<MaterialFlash>();
        flash.myRender = new[] { enemy.AddComponent<MeshRenderer>() };
        flash.skinRender = new SkinnedMeshRenderer[0];
        Add("Fragment", scene).AddComponent<Fragment>();

        // Built last and outside Prefabs, so it is active; UIManager's Start, run by the first
        // Frame, puts background 0 and the info screen under it.
        uiRoot = new GameObject("UI Root");
        uiRoot.AddComponent<UICamera>();
        UIManager ui = uiRoot.AddComponent<UIManager>();
        ui.backGround = new[] { Screen("BackGround_0"), Screen("BackGround_1") };
        ui.gameInfo = info;
        ui.gameMenu = menu;
        ui.gameHelp = help;
        ui.gameLevel = level;
        ui.loading = Screen("Loading");
        ui.gameScene = scene;
        ui.gamePause = pause;
        ui.gameOver = over;
        // The GoldShop screen carries MoneyGoldShop and the MoneyShop screen carries LevelShop;
        // both inherit ShopWindow's handling of their Close button.
        ui.goldShop = Screen("GoldShop", "Close");
        ui.goldShop.AddComponent<MoneyGoldShop>();
        ui.moneyShop = Screen("MoneyShop", "Close");
        ui.moneyShop.AddComponent<LevelShop>();

        GameObject bmob = new GameObject("Bmob");
        bmob.AddComponent<BmobUnity>();
        bmob.AddComponent<GameStatistics>();
        new GameObject("MMPurchase").AddComponent<MMPurchase>();
        // The first Frame starts every live behaviour, and that is when UIManager shows its first
        // screens.
        Engine.Frame();
    }

    /// <summary>The newest active object named NAME, or NAME under PARENT.</summary>
    public static GameObject Find(string path)
    {
        // Only the first and last parts of the path count: "GameMenu(Clone)/StartGame" matches an
        // active StartGame whose parent is GameMenu(Clone); with several matches the newest wins,
        // so a bare "Close" picks the Close of the most recently built screen.
        string[] names = path.Split('/');
        return Engine.Objects.LastOrDefault(go => go.activeInHierarchy && go.name == names[^1]
            && (names.Length == 1 || go.transform.parent?.name == names[0]));
    }

    /// <summary>
    /// Invariant culture, so "0.5" reads as a half whatever the machine's locale; a bad number
    /// throws FormatException, which Main reports.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>Runs one command and the frames that it takes.</summary>
    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        GameObject scene = Find("GameScene(Clone)");
        // These four drive the game scene's screens directly, so they need an active GameScene
        // clone.
        if (!scene && "pause win lose hit".Split(' ').Contains(words[0])) throw new InvalidOperationException("no game scene is open");
        switch (words[0])
        {
            case "key":
                // Takes a KeyCode number or a case-insensitive name, e.g. "key 13" or "key
                // return"; with the Frame after the switch the command runs two frames, with the
                // key in Input.down during the first and in Input.up during the second.
                Engine.Press(int.TryParse(words[1], out int code) ? (KeyCode)code : Enum.Parse<KeyCode>(words[1], true));
                Engine.Frame();
                break;
            case "axis":
                // The value stays set for later frames; only the one Frame after the switch runs.
                Engine.SetAxis(words[1], Number(words[2]));
                break;
            case "click":
                GameObject button = Find(words[1]) ?? throw new InvalidOperationException("nothing active is named " + words[1]);
                // Sends OnClick to the found object, as a click on it would.
                button.SendMessage("OnClick", null);
                break;
            case "wait":
                // Runs whole frames, rounding up: "wait 1" runs 30 frames and "wait 0.05" runs 2
                // (1.5 rounded up); the return skips the extra Frame.
                Engine.Run(Number(words[1]));
                return;
            case "pause":
                UIManager.UIManagerScript.ShowGamePause();
                break;
            case "win":
            case "lose":
                // gameState is set first because ShowGameOver expects the game scene to have set
                // it to GameOver or GameWin already.
                UIManager.gameState = words[0] == "win" ? UIManager.GameState.GameWin : UIManager.GameState.GameOver;
                UIManager.UIManagerScript.ShowGameOver();
                break;
            case "hit":
                Child(scene, "Enemy").GetComponent<MaterialFlash>().Flash();
                break;
            case "quit":
                // The return skips the Frame; Main's loop checks Engine.HasQuit before reading
                // another line.
                Application.Quit();
                return;
            default:
                throw new InvalidOperationException("unknown command " + words[0]);
        }
        // One frame after each command lets screens the command cloned start and queued destroys
        // take effect before Show runs.
        Engine.Frame();
    }

    /// <summary>What the screen shows.</summary>
    public static string Show()
    {
        var text = new StringBuilder();
        var shown = Engine.Objects.Where(go => go.activeInHierarchy).ToArray();
        text.AppendLine("screens: " + string.Join(" ", shown.Where(go => go.transform.parent == uiRoot.transform).Select(go => go.name)));
        text.AppendLine("sprites: " + string.Join(" ", shown.Where(go => go.GetComponent<UISprite>() != null)
            .Select(go => go.transform.parent.name + "/" + go.name + "=" + go.GetComponent<UISprite>().spriteName)));
        text.AppendLine("labels: " + string.Join(" ", shown.Where(go => go.GetComponent<UILabel>() != null)
            .Select(go => go.name + "=" + go.GetComponent<UILabel>().text)));
        GameObject selected = UICamera.selectedObject;
        text.AppendLine("selected: " + (selected ? selected.transform.parent.name + "/" + selected.name + " scale " + selected.transform.localScale.x.ToString("0.00") : "none"));
        GameObject scene = Find("GameScene(Clone)");
        if (scene)
        {
            Material material = Child(scene, "Enemy").GetComponent<MeshRenderer>().material;
            text.AppendLine($"game scene: Enemy _Color1 {material.GetColor("_Color1")} _Color {material.GetColor("_Color")}; Fragment "
                + (Child(scene, "Fragment").activeSelf ? "active" : "back in the buffer"));
        }
        text.Append($"gameState {UIManager.gameState}, timeScale {Time.timeScale}, scene '{Application.loadedLevelName}', stage {GameLevel.current_level_id}-{GameLevel.current_sub_level_id}, ");
        text.Append($"passed {UserData.Instance.max_passed_level_id}-{UserData.Instance.max_passed_sub_level_id}, gold {UserData.Instance.gold}");
        if (Engine.HasQuit) text.Append("\nthe application has quit");
        return text.ToString();
    }

    static void Main()
    {
        Start();
        Console.WriteLine(Show());
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try
            {
                Do(line);
            }
            catch (Exception e) when (e is InvalidOperationException || e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("error: " + e.Message);
            }
            Console.WriteLine(Show());
        }
        // End of input also quits the application, if no quit command already did.
        if (!Engine.HasQuit) Application.Quit();
    }
}
