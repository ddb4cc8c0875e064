/*
 * Drives the game from text: it loads a first scene (the first argument, else StartScreen), then
 * reads commands from standard input until the game quits or input ends. Each command becomes a
 * mouse, key, click, dropdown or slider action on the host, followed by one or more 0.05 s frames
 * run through Frames. Each reply comes from State, a one-line summary of what shows, joined by " |
 * ". Dropdowns, buttons and the slider are looked up by the object names that Scenes gives them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The game's start: loads a scene, then plays one command a line through the stand-in's input as a
/// player would, and prints what the player would see after each.
/// </summary>
public static class Program
{
    //One frame of the game, in seconds
    public const float frameTime = 0.05f;

    public static void Main(string[] args)
    {
        Console.WriteLine(Start(args.Length > 0 ? args[0] : "StartScreen"));
        string line;
        while(!Host.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Do(line));
        }
    }

    public static string Start(string sceneName)
    {
        // The scene builders must be registered before any scene name is loaded, and the one frame
        // after the load runs each new behaviour's Start.
        Scenes.Register();
        SceneManager.LoadScene(sceneName);
        return Frames(1);
    }

    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        string name = words.Length > 1 ? words[1] : "";
        // Every word after the command gets a slot here, with NaN for any word that isn't a
        // number, so "drag 1 2 x 4" gives [1, 2, NaN, 4] and fails numbersOk(4).
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        bool numbersOk(int count) => numbers.Length >= count && !numbers.Take(count).Any(float.IsNaN);

        // The pick command needs exactly a dropdown name and a whole option number, and Host.Pick
        // refuses a hidden or disabled dropdown.
        if(command == "pick" && words.Length == 3 && int.TryParse(words[2], out int option))
        {
            Dropdown dropdown = GameObject.Find(name)?.GetComponent<Dropdown>();
            if(dropdown == null || !Host.Pick(dropdown, option))
            {
                return $"no dropdown '{name}' shows here";
            }
            return Frames(1);
        }
        // Each mouse step gets its own frame, because a frame handles only one of press, release
        // or drag: "drag 0 0 3 0" grabs at (0, 0), moves the held block to (3, 0) in the second
        // frame and drops it in the third.
        if(command == "drag" && numbersOk(4))
        {
            Host.MouseDown(new Vector3(numbers[0], numbers[1], 0));
            Frames(1);
            Host.MouseMove(new Vector3(numbers[2], numbers[3], 0));
            Frames(1);
            Host.MouseUp();
            return Frames(1);
        }
        if(command == "click" && words.Length == 2)
        {
            Button button = GameObject.Find(name)?.GetComponent<Button>();
            if(button == null || !Host.Click(button))
            {
                return $"no button '{name}' can be clicked here";
            }
            return Frames(1);
        }
        if(command == "key" && Enum.TryParse(name, out KeyCode key))
        {
            Host.PressKey(key);
            return Frames(1);
        }
        if(command == "slide" && numbersOk(1))
        {
            Slider slider = GameObject.Find("slider")?.GetComponent<Slider>();
            if(slider == null)
            {
                return "no volume slider here";
            }
            // Values outside 0 to 100 are clamped, so "slide 150" sets 100.
            slider.value = Math.Clamp(numbers[0], 0, 100);
            return Frames(1);
        }
        if(command == "wait" && numbersOk(1))
        {
            // Seconds become whole frames: "wait 1" runs 20 and "wait 0.3" runs 6, while a
            // negative or tiny wait runs none and only reports the state.
            return Frames((int)Math.Round(numbers[0] / frameTime));
        }
        return "unknown command; try: pick DROPDOWN N, drag X1 Y1 X2 Y2, click BUTTON, key Space|Backspace, slide V, wait SECONDS";
    }

    static string Frames(int count)
    {
        // The loop stops early once the game has quit, so no frame runs after Application.Quit.
        for(int i = 0; i < count && !Host.quit; i++)
        {
            Host.Frame(frameTime);
        }
        return State();
    }

    static string Shows(GameObject go) => go.activeSelf ? "shows" : "hidden";

    //What a player would see
    static string State()
    {
        if(Host.quit)
        {
            return "quit";
        }
        List<string> parts = new List<string> { Host.scene };
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if(player != null)
        {
            // The sprite name changes during play, to an attack sprite for a moment or to the dead
            // sprite once a guard is hit.
            parts.Add($"player {player.transform.position} {player.GetComponent<SpriteRenderer>().sprite.name}");
        }
        dropdown_funct code = Object.FindObjectOfType<dropdown_funct>();
        if(code != null)
        {
            // Null entries in codeBlocks are skipped, and "(Clone)" is dropped so that each placed
            // block reads as its prefab name followed by its position.
            parts.Add("blocks " + string.Join(" ", dropdown_funct.codeBlocks.Where(b => b != null).Select(b => b.name.Replace("(Clone)", "") + b.transform.position)));
            parts.Add($"win text {Shows(code.winText)}, win button {Shows(code.winButton)}, error panel {Shows(code.showError)}");
        }
        foreach(string tag in new[] { "Guard", "Totem" })
        {
            // Only active objects are found, so a guard or totem that an attack has hidden drops
            // out of this list.
            GameObject[] found = GameObject.FindGameObjectsWithTag(tag);
            if(found.Length > 0)
            {
                parts.Add(tag.ToLower() + "s " + string.Join(" ", found.Select(g => g.transform.position)));
            }
        }
        if(Object.FindObjectOfType<FinalWinUI>() != null)
        {
            parts.Add("final win barrel shows");
        }
        GlobalVolume settings = Object.FindObjectOfType<GlobalVolume>();
        if(settings != null)
        {
            parts.Add("volume " + settings.VolumeName.text);
        }
        // These static flags are printed every time because they keep their values across scene
        // loads.
        parts.Add($"stop {DieWin.stop}, level2Unlock {GlobalVolume.level2Unlock}, level3Unlock {GlobalVolume.level3Unlock}, useMusic1 {GlobalVolume.useMusic1}, IntroDone {GlobalVolume.IntroDone}");
        return string.Join(" | ", parts);
    }
}
