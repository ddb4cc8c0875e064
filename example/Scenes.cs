/*
 * Builds each scene in code: Register maps every scene name to a builder, and that builder runs
 * when the scene is loaded, creating its objects and wiring their components' fields to one
 * another. StartScreen and FinalWinScene hold only buttons and settings. Level builds the tutorial
 * and levels 1 to 3 on one layout: cameras, the player at (-10, 0), the code line with its
 * dropdowns, block prefabs and buttons, and the snap grid. It then adds each level's own goal,
 * guards or totems. Sprites and materials are empty named objects, so only their names reach the
 * printed state.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code, as its scene files would hold them, and registers them under
/// the names that the scripts load. Art is blank: sprites and materials are plain named objects.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The order matters: Level hands blocks 0 to 13 to the code line's fields by index, so adding
    /// or moving a name here changes which prefab each field gets.
    /// </summary>
    static readonly string[] blockNames = { "MoveUp_Func", "MoveDown_Func", "MoveLeft_Func", "MoveRight_Func", "AttackUp_Func", "AttackDown_Func", "AttackLeft_Func", "AttackRight_Func", "Repeat_1", "Repeat_2", "Repeat_3", "Repeat_4", "Func_1", "Func_2" };
    //Where each level's win button leads, by level (0 is the tutorial)
    static readonly string[] nextScene = { "Level1", "Level2", "Level3", "FinalWinScene" };

    public static void Register()
    {
        // Register only stores the builder, and nothing is built until a scene of that name is
        // loaded.
        Host.Register("StartScreen", StartScreen);
        Host.Register("Tutorial", () => Level(0));
        Host.Register("Level1", () => Level(1));
        Host.Register("Level2", () => Level(2));
        Host.Register("Level3", () => Level(3));
        Host.Register("FinalWinScene", FinalWinScene);
    }

    /// <summary>
    /// Every object made here is a live scene object, and z decides which of several overlapping
    /// boxes the mouse hits, lowest first.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", float z = 0)
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// A blank asset that carries only its name; the player's sprite, for example, is an object
    /// named "norm".
    /// </summary>
    static T Art<T>(string name) where T : Object, new() => new T { name = name };

    static Button MakeButton(string name, string sceneName = null)
    {
        Button button = Make(name).AddComponent<Button>();
        if(sceneName != null)
        {
            // A button given a scene name also gets an ExitTo component that holds this button and
            // that name.
            ExitTo exit = button.gameObject.AddComponent<ExitTo>();
            exit.Button = button;
            exit.sceneName = sceneName;
        }
        return button;
    }

    static Dropdown MakeDropdown(string name, bool shown)
    {
        Dropdown dropdown = Make(name).AddComponent<Dropdown>();
        // A dropdown that starts hidden can't take a pick until it is shown.
        dropdown.gameObject.SetActive(shown);
        return dropdown;
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    //A code block prefab: draggable, with a box for the mouse
    static GameObject Block(string name)
    {
        GameObject block = new GameObject(name);
        block.AddComponent<Drag_func>();
        block.AddComponent<BoxCollider2D>();
        // Host.Prefab takes the block out of the scene, so it gets no Start or Update and can't be
        // found or clicked. Copies made with Instantiate keep the Drag_func and the box, which let
        // the mouse grab and move them.
        return Host.Prefab(block);
    }

    static GameObject Slot(string name, Material mat)
    {
        GameObject slot = new GameObject(name);
        slot.AddComponent<SpriteRenderer>().material = mat;
        return Host.Prefab(slot);
    }

    static GameObject Body(string name, float x, float y, string tag)
    {
        GameObject body = Make(name, x, y, tag);
        // The box lets the object collide and be hit by the mouse: two bodies touch when they are
        // less than one unit apart on both x and y.
        body.AddComponent<BoxCollider2D>();
        return body;
    }

    static GlobalVolume Settings(Button switchMusic)
    {
        GlobalVolume settings = Make("settings").AddComponent<GlobalVolume>();
        settings.volumeSlider = Make("slider").AddComponent<Slider>();
        // The slider starts in the middle of its 0 to 100 range, and the object name "slider" is
        // what the slide command looks for.
        settings.volumeSlider.value = 50;
        settings.VolumeName = Make("volume").AddComponent<TextMeshProUGUI>();
        settings.switchMusic = switchMusic;
        return settings;
    }

    static void StartScreen()
    {
        GlobalVolume settings = Settings(MakeButton("switch"));
        // Besides leading to Level1, the play button calls setIntroDone on this screen's settings.
        MakeButton("play", "Level1").onClick.AddListener(settings.setIntroDone);
        MakeButton("tutorial", "Tutorial");
    }

    static void FinalWinScene()
    {
        FinalWinToStartOrExit buttons = Make("final win").AddComponent<FinalWinToStartOrExit>();
        buttons.tostartButton = MakeButton("tostart");
        buttons.toexitButton = MakeButton("toexit");
    }

    //The code line scenes: the tutorial (level 0) and levels 1 to 3
    static void Level(int level)
    {
        // Both cameras carry the MainCamera tag, but the player camera starts hidden, so the world
        // camera is found as Camera.main and maps the mouse. With it at the origin, screen point
        // (3, 0) lands on world x 3, y 0.
        GameObject worldCam = Make("world camera", 0, 0, "MainCamera", -10);
        worldCam.AddComponent<Camera>();
        GameObject playerCam = Hidden(Make("player camera", 0, 0, "MainCamera", -10));
        playerCam.AddComponent<Camera>();

        GameObject player = Body("player", -10, 0, "Player");
        SpriteRenderer playerRend = player.AddComponent<SpriteRenderer>();
        playerRend.sprite = Art<Sprite>("norm");
        // The attack sprites follow Attack's order: up, down, left, right.
        player.AddComponent<Attack>().atkSprites = new[] { "up", "down", "left", "right" }.Select(d => Art<Sprite>("attack " + d)).ToArray();
        DieWin dieWin = player.AddComponent<DieWin>();
        dieWin.dead = Art<Sprite>("dead");

        GlobalVolume settings = Settings(null);
        // nextScene is indexed by level, so the tutorial's win leads to Level1 and level 3's win
        // leads to FinalWinScene. Only levels 1 and 2 also unlock the next level.
        Button win = MakeButton("win", nextScene[level]);
        if(level == 1)
        {
            win.onClick.AddListener(settings.setLevel2True);
        }
        else if(level == 2)
        {
            win.onClick.AddListener(settings.setLevel3True);
        }

        dropdown_funct code = Make("code line").AddComponent<dropdown_funct>();
        code.dropdown = MakeDropdown("dropdown", true);
        code.move_dropdown = MakeDropdown("move", false);
        code.attack_dropdown = MakeDropdown("attack", false);
        code.repeat_dropdown = MakeDropdown("repeat", true);
        code.function_dropdown = MakeDropdown("function", false);
        code.Vdropdown = code.dropdown.gameObject;
        code.Vmove_dropdown = code.move_dropdown.gameObject;
        code.Vattack_dropdown = code.attack_dropdown.gameObject;
        code.Vrepeat_dropdown = code.repeat_dropdown.gameObject;
        code.Vfunction_dropdown = code.function_dropdown.gameObject;
        GameObject[] blocks = blockNames.Select(Block).ToArray();
        code.moveUp = blocks[0]; code.moveDown = blocks[1]; code.moveLeft = blocks[2]; code.moveRight = blocks[3];
        code.atkUp = blocks[4]; code.atkDown = blocks[5]; code.atkLeft = blocks[6]; code.atkRight = blocks[7];
        code.rep1 = blocks[8]; code.rep2 = blocks[9]; code.rep3 = blocks[10]; code.rep4 = blocks[11];
        code.function1 = blocks[12]; code.function2 = blocks[13];
        code.spawnObj = Make("spawn point", 12, -10);
        code.startButton = MakeButton("start");
        code.resetButton = MakeButton("reset");
        // Reset starts out not interactable, so a click on it is refused until it is made
        // interactable.
        code.resetButton.interactable = false;
        code.worldCam = worldCam;
        code.playerCam = playerCam;
        code.playerRend = playerRend;
        code.norm = playerRend.sprite;
        code.startPos = Make("start position", -10, 0);
        // The code line and DieWin share the win text and win button, which start hidden; DieWin
        // shows both when the player touches the goal.
        code.winText = dieWin.winText = Hidden(Make("win text"));
        code.winButton = dieWin.winButton = Hidden(win.gameObject);
        code.showError = Hidden(Make("error panel"));

        grid_func grid = Make("snap grid").AddComponent<grid_func>();
        grid.snapgridManager = grid.gameObject;
        grid.defaultMat = grid.currentMat = Art<Material>("default");
        grid.highMat = Art<Material>("highlight");
        grid.snapPrefab = Slot("Snap", grid.defaultMat);
        grid.snapPrefab1 = Slot("Snap_1", grid.defaultMat);
        grid.snapPrefab2 = Slot("Snap_2", grid.defaultMat);
        //The main function tile on the first slot
        grid.prevSnap = Make("main tile", -21, -13, "Untagged", 10);
        grid.prevSnap.AddComponent<SpriteRenderer>();
        // The tutorial sets none of the three flags.
        grid.isLevel1 = level == 1;
        grid.isLevel2 = level == 2;
        grid.isLevel3 = level == 3;

        if(level == 0)
        {
            MakeButton("back", "StartScreen");
        }
        if(level < 3)
        {
            // Levels 0 to 2 get a goal four cells to the right of the start at (-10, 0), while
            // level 3 has none.
            Body("goal", -6, 0, "Finish");
        }
        if(level == 2)
        {
            // Both guards stand in column -8, and guard 1 is on the player's row, so a straight
            // move right from the start meets it before the goal at -6.
            code.guards = new[] { Body("guard 1", -8, 0, "Guard"), Body("guard 2", -8, 2, "Guard") };
            code.guards[0].AddComponent<GuardUI>();
            code.guards[1].AddComponent<GuardUI>();
            Make("guard connect").AddComponent<GuardConnect>().guards = code.guards;
        }
        if(level == 3)
        {
            allTotemsDestroyed totems = Make("totems").AddComponent<allTotemsDestroyed>();
            // Totem 1 stands one cell above the start and totem 2 one cell to its right. Neither
            // touches the player at the start, because a gap of exactly 1 on an axis is not an
            // overlap, but an attack up or right from the start lands within 0.5 of each one.
            totems.totems = new[] { Body("totem 1", -10, 1, "Totem"), Body("totem 2", -9, 0, "Totem") };
            // The barrel has a box but no tag, and it stays hidden until allTotemsDestroyed finds
            // every totem inactive.
            totems.finalWin = Hidden(Body("final win barrel", -7, 0, "Untagged"));
            totems.finalWin.AddComponent<FinalWinUI>();
            code.ATD = totems.gameObject;
        }
    }
}
