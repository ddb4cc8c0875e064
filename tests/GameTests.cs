/*
 * Drives the game's scenes through text commands sent to Program.Start and Program.Do, plus Host's
 * mouse and frame calls, then checks positions, sprites, object names and static flags. Each test
 * begins with Load, which clears Host.quit before Program.Start. Blocks are picked from the
 * dropdowns, appear at the spawn point (12, -10) and are dragged into code-line slots. After that,
 * "click start" and "wait" seconds step the run, one block per half second. Static fields such as
 * GlobalVolume's flags and volume outlive a scene load, so tests that depend on them set them
 * first or put them back afterwards.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Engine state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes as a player would, one test a job of JOBS.md, then the rules that the
/// jobs rest on.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Each block is a dropdown pick and then a menu pick: move 1 gives MoveUp_Func and move 4
    /// gives MoveRight_Func, as the first test shows.
    /// </summary>
    static readonly string[] up = { "dropdown 1", "move 1" }, down = { "dropdown 1", "move 2" }, left = { "dropdown 1", "move 3" }, right = { "dropdown 1", "move 4" };
    static readonly string[] atkUp = { "dropdown 2", "attack 1" }, atkRight = { "dropdown 2", "attack 4" };
    static readonly string[] func1 = { "dropdown 3", "function 1" }, func2 = { "dropdown 3", "function 2" };
    /// <summary>
    /// Picking dropdown 4 alone spawns one more repeat block of the last chosen count; after
    /// "repeat 3" it gives a second Repeat_3.
    /// </summary>
    static readonly string[] copy = { "dropdown 4" };
    /// <summary>
    /// A repeat pick needs no dropdown pick before it.
    /// </summary>
    static string[] Repeat(int n) => new[] { "repeat " + n };

    static string Load(string scene)
    {
        // Reset here because FinalWinScreenGoesBackToStartOrQuits sets the flag, and Host's state
        // is static.
        Host.quit = false;
        return Program.Start(scene);
    }

    /// <summary>
    /// Only the state after the last command is returned; an empty command list returns null, which
    /// Place relies on when it is given no picks.
    /// </summary>
    static string Do(params string[] commands)
    {
        string state = null;
        foreach(string command in commands)
        {
            state = Program.Do(command);
        }
        return state;
    }

    //Spawns a block through the dropdowns and drags it from the spawn point into the slot at x, y
    static string Place(float x, float y, string[] picks)
    {
        Do(picks.Select(pick => "pick " + pick).ToArray());
        return Do($"drag 12 -10 {x} {y}");
    }

    static dropdown_funct Code => Object.FindObjectOfType<dropdown_funct>();
    static Vector3 PlayerPos => GameObject.FindGameObjectWithTag("Player").transform.position;
    static string PlayerSprite => GameObject.FindGameObjectWithTag("Player").GetComponent<SpriteRenderer>().sprite.name;
    /// <summary>
    /// Skips null entries of codeBlocks, so the deletion tests see only the blocks that remain.
    /// </summary>
    static GameObject[] Blocks => dropdown_funct.codeBlocks.Where(b => b != null).ToArray();
    static bool Shows(string name) => GameObject.Find(name) != null;

    [Fact]
    public void DropdownsSpawnBlocksAtTheSpawnPoint()
    {
        Load("Level1");
        Do("pick dropdown 1");
        Assert.True(Shows("move"));
        Assert.False(Shows("dropdown"));
        Do("pick move 4", "pick dropdown 2", "pick attack 1", "pick dropdown 3", "pick function 2", "pick repeat 3", "pick dropdown 4");
        Assert.Equal(new[] { "MoveRight_Func(Clone)", "AttackUp_Func(Clone)", "Func_2(Clone)", "Repeat_3(Clone)", "Repeat_3(Clone)" }, Blocks.Select(b => b.name));
        // Every new block starts at the spawn point, which is why Place drags from (12, -10).
        Assert.All(Blocks, b => Assert.Equal(new Vector3(12, -10, 0), b.transform.position));
        Assert.True(Shows("dropdown"));
        Assert.False(Shows("move") || Shows("attack") || Shows("function"));
    }

    [Fact]
    public void DraggedBlockHighlightsTheNearestFreeSlotAndSnapsIntoIt()
    {
        Load("Level1");
        Place(-20, -13, up);
        Place(-19, -13, right);
        Do("pick dropdown 1", "pick move 1");
        // The block is dragged by hand here so that frames can run between moves; closeSnap and
        // the highlight are only updated inside a Frame.
        Host.MouseDown(new Vector3(12, -10, 0));
        Host.Frame(Program.frameTime);
        Host.MouseMove(new Vector3(-19.2f, -12.7f, 0));
        Host.Frame(Program.frameTime);
        //The nearest slot (-19, -13) is taken, so nothing is highlighted there
        Assert.Null(grid_func.closeSnap);
        Assert.Equal("default", grid_func.grid[0, 2].GetComponent<Renderer>().material.name);
        Host.MouseMove(new Vector3(-17.8f, -13.3f, 0));
        Host.Frame(Program.frameTime);
        // The slot sits at z 10 while the block that snaps into it lands at z 0, as the next
        // checks show.
        Assert.Equal(new Vector3(-18, -13, 10), grid_func.closeSnap.transform.position);
        Assert.Equal("highlight", grid_func.closeSnap.GetComponent<Renderer>().material.name);
        Host.MouseUp();
        Host.Frame(Program.frameTime);
        Assert.Equal(new Vector3(-18, -13, 0), Blocks[2].transform.position);
        Assert.Null(Drag_func.dragObject);
    }

    [Theory]
    [InlineData("Tutorial", 57, -3)]
    [InlineData("Level1", 48, -6)]
    [InlineData("Level2", 16, -6)]
    [InlineData("Level3", 2, -20)]
    public void EachLevelLaysOutItsCodeLine(string scene, int mainSlots, float lastX)
    {
        Load(scene);
        // The grid has null holes where a level has no slot; Cast flattens the 2D array so they
        // can be filtered out.
        GameObject[] slots = grid_func.grid.Cast<GameObject>().Where(s => s != null).ToArray();
        GameObject[] main = slots.Where(s => s.name == "Snap(Clone)").ToArray();
        Assert.Equal(mainSlots, main.Length);
        Assert.Equal(lastX, main.Max(s => s.transform.position.x));
        //Both function columns have all three rows in every level
        Assert.Equal(18, slots.Count(s => s.name == "Snap_1(Clone)" && s.transform.position.x >= -1 && s.transform.position.x <= 4));
        Assert.Equal(18, slots.Count(s => s.name == "Snap_2(Clone)" && s.transform.position.x >= 5 && s.transform.position.x <= 10));
    }

    [Fact]
    public void StartRunsOneStepEveryHalfSecondAndTheCameraFollows()
    {
        Load("Level1");
        Place(-20, -13, up);
        Place(-19, -13, right);
        Do("click start");
        Assert.False(Shows("world camera"));
        // The player starts at (-10, 0). The first wait runs up to (-10, 1), and the second runs
        // right to (-9, 1).
        Assert.Equal(new Vector3(-10, 0, 0), PlayerPos);
        Do("wait 0.5");
        Assert.Equal(new Vector3(-10, 1, 0), PlayerPos);
        Do("wait 0.5");
        Assert.Equal(new Vector3(-9, 1, 0), PlayerPos);
        // The camera follows the player at z -10.
        Assert.Equal(new Vector3(-9, 1, -10), GameObject.Find("player camera").transform.position);
        //A start after a reset mid-run, and a second start, each stop the older run
        Do("click reset", "click start", "wait 0.2", "click reset", "click start", "wait 0.2", "click start", "wait 2");
        // One run of up and right ends at (-9, 1). If any older run were still stepping, the
        // player would have moved past this cell during the two seconds.
        Assert.Equal(new Vector3(-9, 1, 0), PlayerPos);
    }

    [Fact]
    public void RepeatRunsTheBlockBeforeItNMoreTimes()
    {
        Load("Level1");
        Place(-20, -13, up);
        Place(-19, -13, Repeat(2));
        Do("click start", "wait 2");
        // Up followed by Repeat(2) gives three moves up in total, so y goes from 0 to 3.
        Assert.Equal(new Vector3(-10, 3, 0), PlayerPos);
        Assert.False(Code.showError.activeSelf);
    }

    [Fact]
    public void AttackShowsItsSpriteAndDestroysTheGuardOnTheNextCell()
    {
        Load("Level2");
        Place(-20, -13, right);
        Place(-19, -13, atkRight);
        Do("click start", "wait 1");
        // Right moves the player to (-9, 0), then the attack takes out the guard at (-8, 0) and
        // leaves only the one at (-8, 2).
        Assert.Equal("attack right", PlayerSprite);
        Assert.Equal(new[] { new Vector3(-8, 2, 0) }, GameObject.FindGameObjectsWithTag("Guard").Select(g => g.transform.position));
        // The attack sprite lasts under 0.3 seconds before it returns to norm.
        Do("wait 0.3");
        Assert.Equal("norm", PlayerSprite);
    }

    [Fact]
    public void GuardKillsThePlayerAndTheGoalWinsTheLevel()
    {
        Load("Level2");
        Place(-20, -13, right);
        Place(-19, -13, right);
        Place(-18, -13, right);
        Do("click start", "wait 2");
        Assert.True(DieWin.stop);
        Assert.Equal("dead", PlayerSprite);
        // The second right moves the player onto the guard at (-8, 0). The run stops there, so the
        // third right never moves the player.
        Assert.Equal(new Vector3(-8, 0, 0), PlayerPos);

        Load("Level1");
        // Cleared first so the win's unlock can be seen.
        GlobalVolume.level2Unlock = false;
        Place(-20, -13, right);
        Place(-19, -13, Repeat(4));
        Do("click start", "wait 2.5");
        // Right plus Repeat(4) would reach x -5 after five steps. Reaching the goal at x -6 stops
        // the run one step early, even though the wait of 2.5 seconds is long enough for five
        // steps.
        Assert.Equal(new Vector3(-6, 0, 0), PlayerPos);
        Assert.True(DieWin.stop);
        Assert.True(Code.winText.activeSelf && Code.winButton.activeSelf);
        Do("click win");
        Assert.Equal("Level2", Host.scene);
        Assert.True(GlobalVolume.level2Unlock);
        Assert.False(DieWin.stop);
    }

    [Fact]
    public void ResetPutsTheLevelBackAfterADeathAndAfterAWin()
    {
        Load("Level2");
        Place(-20, -13, right);
        Place(-19, -13, right);
        Do("click start", "wait 1.5", "click reset");
        Assert.True(Shows("world camera"));
        Assert.Equal(new Vector3(-10, 0, 0), PlayerPos);
        Assert.Equal("norm", PlayerSprite);
        Assert.False(DieWin.stop);
        // Both guards are back where they started, including the one that was called to the
        // player.
        Assert.Equal(new[] { new Vector3(-8, 0, 0), new Vector3(-8, 2, 0) }, GameObject.FindGameObjectsWithTag("Guard").Select(g => g.transform.position));

        Load("Level1");
        Place(-20, -13, right);
        Place(-19, -13, Repeat(3));
        Do("click start", "wait 2.5");
        // Right plus Repeat(3) is four steps, which is exactly enough to reach the goal at x -6.
        Assert.True(Code.winText.activeSelf);
        Do("click reset");
        Assert.False(Code.winText.activeSelf || Code.winButton.activeSelf || Code.showError.activeSelf);
        Assert.False(DieWin.stop);
        Assert.Equal(new Vector3(-10, 0, 0), PlayerPos);
    }

    [Fact]
    public void KeysDeleteBlocksBeforeARunAndNotAfter()
    {
        Load("Level1");
        Place(-20, -13, up);
        Place(-19, -13, right);
        Do("key Space");
        // Space removed only the last block placed, the right move.
        Assert.Equal(new[] { "MoveUp_Func(Clone)" }, Blocks.Select(b => b.name));
        Place(-19, -13, down);
        Do("key Backspace");
        // Backspace left neither of the two blocks.
        Assert.Empty(Blocks);

        Place(-20, -13, up);
        Do("click start", "key Space", "key Backspace");
        // Once a run has started, neither key deletes anything.
        Assert.Single(Blocks);
    }

    [Fact]
    public void TheOtherGuardIsCalledToThePlayer()
    {
        Load("Level2");
        Place(-20, -13, right);
        Place(-19, -13, right);
        Do("click start", "wait 1.5");
        // After the death at (-8, 0), the guard from (-8, 2) has moved onto the player.
        Assert.Equal(new[] { new Vector3(-8, 0, 0), new Vector3(-8, 0, 0) }, GameObject.FindGameObjectsWithTag("Guard").Select(g => g.transform.position));

        Load("Level2");
        Place(-20, -13, up);
        Place(-19, -13, Repeat(1));
        Place(-18, -13, right);
        Do("pick dropdown 4");
        Place(-17, -13, new string[0]);
        // The code is up, Repeat(1), right, Repeat(1), where each repeat repeats the block just
        // before it. That gives up, up, right, right, which ends on the guard at (-8, 2) after
        // four steps.
        Do("click start", "wait 3");
        Assert.Equal(new Vector3(-8, 2, 0), PlayerPos);
        Assert.Equal(new[] { new Vector3(-8, 2, 0), new Vector3(-8, 2, 0) }, GameObject.FindGameObjectsWithTag("Guard").Select(g => g.transform.position));
    }

    //Level 3 has one main slot: Func_1 there, and the program in function one's column
    static void PlaceTotemAttacks()
    {
        Load("Level3");
        Place(-20, -13, func1);
        // Function one's column starts at x -1, so the two attacks run in order through the Func_1
        // block.
        Place(-1, -13, atkUp);
        Place(0, -13, atkRight);
    }

    [Fact]
    public void DestroyedTotemsShowTheBarrelAndResetBringsThemBack()
    {
        GlobalVolume.level3Unlock = true;
        PlaceTotemAttacks();
        // The two attacks run at 0.5 and 1.0 seconds.
        Do("click start", "wait 1.1");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Totem"));
        Assert.True(Shows("final win barrel"));
        Do("click reset");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Totem").Length);
        Assert.False(Shows("final win barrel"));
    }

    [Fact]
    public void TheBarrelLoadsTheFinalWinScene()
    {
        PlaceTotemAttacks();
        Place(1, -13, right);
        // After the attacks, three moves right reach the barrel, which loads the final scene.
        Place(2, -13, Repeat(2));
        Do("click start", "wait 3");
        Assert.Equal("FinalWinScene", Host.scene);
    }

    [Fact]
    public void FinalWinScreenGoesBackToStartOrQuits()
    {
        Load("FinalWinScene");
        Do("click tostart");
        Assert.Equal("StartScreen", Host.scene);
        Load("FinalWinScene");
        // The exit button's state string is "quit", and it sets Host.quit.
        Assert.Equal("quit", Do("click toexit"));
        Assert.True(Host.quit);
        // Cleared so that no later test starts with quit set.
        Host.quit = false;
    }

    [Fact]
    public void SceneButtonsLoadTheSceneTheyName()
    {
        Load("StartScreen");
        Do("click tutorial");
        Assert.Equal("Tutorial", Host.scene);
        Do("click back");
        Assert.Equal("StartScreen", Host.scene);
        Do("click play");
        Assert.Equal("Level1", Host.scene);
    }

    [Fact]
    public void SettingsKeepTheVolumeSwitchMusicAndSetTheIntroFlag()
    {
        Load("StartScreen");
        GlobalVolume.IntroDone = true;
        bool music1 = GlobalVolume.useMusic1;
        // The slider value 73.8 is stored as volume 73, cut down rather than rounded. The check
        // reads the second-to-last part of the " | "-separated state.
        Assert.EndsWith("volume 73", Do("slide 73.8").Split(" | ")[^2]);
        Do("click switch");
        Assert.NotEqual(music1, GlobalVolume.useMusic1);
        Do("click play");
        // The volume carries over into Level1's slider and label.
        Assert.Equal(73, GameObject.Find("slider").GetComponent<UnityEngine.UI.Slider>().value);
        Assert.Equal("73", Object.FindObjectOfType<GlobalVolume>().VolumeName.text);
        Assert.False(GlobalVolume.IntroDone);
        // Put back because the volume is static and would carry into other tests.
        GlobalVolume.volume = 50;
    }

    [Fact]
    public void LoadCode_ReadsTheMainLineRowByRowAndExpandsFunctions()
    {
        Load("Tutorial");
        Place(-21, -16, up);
        Place(-20, -13, right);
        Place(-19, -13, func1);
        Place(-21, -19, func2);
        Place(0, -16, left);
        Place(-1, -13, down);
        Place(5, -13, right);
        Do("click start");
        Vector3[] steps = Enumerable.Range(0, 5).Select(i => { Do("wait 0.5"); return PlayerPos; }).ToArray();
        // Row -13 is read first. Right at x -20 runs, then Func_1 expands its column row by row:
        // down at (-1, -13), then left at (0, -16). Next comes row -16 with up, then row -19,
        // whose Func_2 runs right from function two's column. That gives the five steps listed.
        Assert.Equal(new[] { new Vector3(-9, 0, 0), new Vector3(-9, -1, 0), new Vector3(-10, -1, 0), new Vector3(-10, 0, 0), new Vector3(-9, 0, 0) }, steps);
    }

    [Fact]
    public void Repeat_OfARepeatRecursesFurtherBack()
    {
        Load("Level1");
        Place(-20, -13, up);
        Place(-19, -13, Repeat(1));
        Place(-18, -13, copy);
        Do("click start", "wait 3");
        // Up, Repeat(1) and another Repeat(1) give three moves up, from y 0 to 3.
        Assert.Equal(new Vector3(-10, 3, 0), PlayerPos);
    }

    [Fact]
    public void Repeat_WithNothingBeforeItShowsTheErrorPanel()
    {
        Load("Tutorial");
        Place(-20, -13, func1);
        Place(-1, -13, Repeat(1));
        Place(0, -13, up);
        Do("click start", "wait 2");
        Assert.True(Code.showError.activeSelf);
        // The repeat heads function one's column with nothing before it, so the error panel shows
        // and the up after it never moves the player.
        Assert.Equal(new Vector3(-10, 0, 0), PlayerPos);
    }

    [Fact]
    public void BlockMovedBetweenTwoRuns_RunsFromItsNewSlotOnly()
    {
        Load("Level1");
        Place(-20, -13, up);
        // The drag starts at the block's slot rather than the spawn point.
        Do("click start", "wait 1", "click reset", "drag -20 -13 -19 -13", "click start", "wait 1.5");
        // Only one move up runs, so the block no longer counts from its old slot.
        Assert.Equal(new Vector3(-10, 1, 0), PlayerPos);
    }
}
