/*
 * Turns code blocks that the player spawns from dropdowns and drags onto the snap grid into moves
 * and attacks of the player character. The dropdown handlers instantiate block prefabs into the
 * static codeBlocks array, which grid_func also reads. The start button's loadCode orders the
 * placed blocks by grid position into sortedCode, putting the blocks on a function block's own
 * grid columns in place of a Func_1 or Func_2 block on the main line. runCode then plays that list
 * one block at a time through Wait, which checks the shared flags stay, noRep and DieWin.stop
 * before moving the player. Update keeps stay in step with which camera is active, and resetCode
 * undoes a run's effects on the player, the win UI, guards and totems.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class dropdown_funct : MonoBehaviour
{
    public Dropdown dropdown;
    public Dropdown move_dropdown;
    public Dropdown attack_dropdown;
    public Dropdown repeat_dropdown;
    public Dropdown function_dropdown;
    public GameObject Vdropdown;
    public GameObject Vmove_dropdown;
    public GameObject Vattack_dropdown;
    public GameObject Vrepeat_dropdown;
    public GameObject Vfunction_dropdown;
    public GameObject moveUp;
    public GameObject moveDown;
    public GameObject moveLeft;
    public GameObject moveRight;
    public GameObject atkUp;
    public GameObject atkDown;
    public GameObject atkLeft;
    public GameObject atkRight;
    public GameObject rep1;
    public GameObject rep2;
    public GameObject rep3;
    public GameObject rep4;
    public GameObject function1;
    public GameObject function2;
    public GameObject spawnObj;
    public Vector3 spawnPoint;
    /// <summary>
    /// Every spawned block, indexed by the spawn order kept in count; static so grid_func can check
    /// placed blocks against its snap slots. It has 1000 slots and is never grown, so a count of
    /// 1000 makes the next spawn throw IndexOutOfRangeException.
    /// </summary>
    public static GameObject[] codeBlocks = new GameObject[1000];
    private float[] xValues = new float[1001];
    /// <summary>
    /// Per-run tables keyed by the slot number loadCode derives from a block's grid position: the
    /// main line for x below -1, the Func_1 body for x from -1 up to 5, and the Func_2 body beyond
    /// that.
    /// </summary>
    private GameObject[] mainFunction = new GameObject[1000];
    private GameObject[] oneFunction = new GameObject[1000];
    private GameObject[] twoFunction = new GameObject[1000];
    private List<GameObject> sortedCode;

    public GameObject access;
    private GameObject player;

    public SpriteRenderer playerRend;
    public Sprite norm;

    public GameObject[] guards = new GameObject[0];
    public GameObject guardReferance;

    /// <summary>
    /// Static copy of isRunPub made in Start; runCode sets it true and resetCode sets it false.
    /// </summary>
    public static bool isRun;
    public bool isRunPub;
    /// <summary>
    /// Index of the next free codeBlocks slot; the spawn handlers move it forward, and Backspace
    /// and Space in Update move it back.
    /// </summary>
    public int count;
    /// <summary>
    /// Code of the last block chosen from a sub-dropdown, numbered as in findFunc (1 to 14), used
    /// by the copy option of the main dropdown.
    /// </summary>
    public int spawnChoice;
    public int index;
    public float time = 1f;
    public Button startButton;
    public Button resetButton;
    public Vector3 newPos;
    /// <summary>
    /// True while the world camera is active; Wait then leaves the player where it is.
    /// </summary>
    public bool stay = true;
    public GameObject startPos;
    public GameObject worldCam;
    public GameObject playerCam;
    public GameObject winText;
    public GameObject winButton;
    public GameObject ATD;

    /// <summary>
    /// Set when a repeat block finds no earlier block to replay, or through setStopTrue; while it
    /// is set, Wait does nothing but show showError.
    /// </summary>
    public bool noRep = false;
    public GameObject showError;
    // Start is called before the first frame update

    void Start()
    {
        dropdown.onValueChanged.AddListener(OnDropdownValueChanged);
        move_dropdown.onValueChanged.AddListener(spawnMove);
        attack_dropdown.onValueChanged.AddListener(spawnAttack);
        repeat_dropdown.onValueChanged.AddListener(spawnRepeat);
        function_dropdown.onValueChanged.AddListener(spawnFunction);

        spawnPoint = spawnObj.transform.position;

        startButton.onClick.AddListener(loadCode);
        resetButton.onClick.AddListener(resetCode);
        // Start needs an object tagged Player in the scene, because Update and Wait dereference
        // player.
        player = GameObject.FindGameObjectWithTag("Player");
        newPos = player.transform.position;
        isRun = isRunPub;
    }

    //Starts function chain on the start of the button
    void loadCode()
    {
        Debug.Log("AAA");

        worldCam.SetActive(false);
        playerCam.SetActive(true);

        // Making reset interactable also turns off the Backspace and Space editing keys handled in
        // Update.
        resetButton.interactable = true;

        // Fresh tables on each start, so blocks moved or deleted since the last run leave no
        // entries behind.
        sortedCode = new List<GameObject>();
        mainFunction = new GameObject[1000];
        oneFunction = new GameObject[1000];
        twoFunction = new GameObject[1000];

        for(int i = 0; i < codeBlocks.Length; i++)
        {
            if(codeBlocks[i] != null)
            {
                // The cast truncates toward zero, so negative and positive x get different offsets
                // to keep slots apart: x = -21 gives 14, x = -2 gives 33, x = -1 gives 34, x = 0
                // gives 50 and x = 10 gives 60. Slots therefore rise from left to right along a
                // row.
                if(codeBlocks[i].transform.position.x < 0)
                {
                    index = ((int)codeBlocks[i].transform.position.x) + 35;
                }
                else
                {
                    index = ((int)codeBlocks[i].transform.position.x) + 50;
                }

                // The grid_func rows sit at y -13, -16 and -19, so the second and third rows are
                // moved to the 100s and 200s and come after the whole first row; a block at (-20,
                // -16) lands in slot 115. When two blocks share a slot, only the later one stays
                // in the table.
                if(codeBlocks[i].transform.position.y == -16)
                {
                    index += 100;
                }
                else if(codeBlocks[i].transform.position.y == -19)
                {
                    index += 200;
                }

                // The split uses the same x bounds as grid_func's three snap prefabs, so each
                // block goes into the table of the line it was dropped on.
                if(codeBlocks[i].transform.position.x < -1)
                {
                    mainFunction[index] = codeBlocks[i];
                }
                else if(codeBlocks[i].transform.position.x < 5)
                {
                    oneFunction[index] = codeBlocks[i];
                }
                else
                {
                    twoFunction[index] = codeBlocks[i];
                }

                Debug.Log("AAAA");

            }
        }

        // Builds the run order by walking main-line slots in ascending order. A Func_1 or Func_2
        // block adds all 1000 entries of its table, nulls included, each time it appears. Any
        // other block is added as it is.
        for(int i = 0; i < 1000; i++)
        {
            if(mainFunction[i] == null){
                continue;
            }
            else
            {
                if(mainFunction[i].name == "Func_1(Clone)"){
                    for(int x = 0; x < 1000; x++)
                        sortedCode.Add(oneFunction[x]);
                }
                else if(mainFunction[i].name == "Func_2(Clone)"){
                    for(int y = 0; y < 1000; y++)
                        sortedCode.Add(twoFunction[y]);
                }
                else
                {
                    sortedCode.Add(mainFunction[i]);
                }
            }
        }

        // A second start, or a start after a reset mid-run, stops the older run and its steps
        // first, and puts back the normal sprite of an attack it cut short.
        StopAllCoroutines();
        if(!DieWin.stop)
            playerRend.sprite = norm;
        StartCoroutine(runCode());
        
    }

    /// <summary>
    /// Plays the blocks strictly in sequence: each yield waits until Wait, including any replays it
    /// starts, has finished. Null entries and unknown names (code 0) are skipped, but the list
    /// position is still passed on, so a repeat can look backwards through sortedCode.
    /// </summary>
    IEnumerator runCode()
    {
        isRun = true;

        for(int i = 0; i < sortedCode.Count; i++)
        {
            if(sortedCode[i] != null)
            {
                int val = findFunc(sortedCode[i]);
                index = i;
                if(val != 0)
                    yield return StartCoroutine(Wait(0.5f, val, index));
            }
            
        }
    }

    /// <summary>
    /// Executes one block code after a half-second pause. A move only changes newPos, which is
    /// written to the player at the end. An attack starts a sprite coroutine, and repeat codes 9 to
    /// 12 replay an earlier block by calling Wait on it recursively. The index parameter is this
    /// block's position in sortedCode and hides the field of the same name.
    /// </summary>
    IEnumerator Wait(float waitTime, int func, int index)
    {
        // Read before the pause; if no branch changes it, the assignment at the end leaves the
        // player where it stood at this moment.
        newPos = player.transform.position;
        yield return new WaitForSeconds(waitTime);

        // Nothing runs once the level has ended (DieWin.stop), after a failed repeat, or while the
        // world camera is active.
        if(!DieWin.stop && !noRep && !stay)
        {
            if(func == 1)
            {
                newPos.Set(player.transform.position.x, player.transform.position.y + 1, player.transform.position.z);
            }
            else if(func == 2)
            {
                newPos.Set(player.transform.position.x, player.transform.position.y -1, player.transform.position.z);
            }
            else if(func == 3)
            {
                newPos.Set(player.transform.position.x - 1, player.transform.position.y, player.transform.position.z);
            }
            else if(func == 4)
            {
                newPos.Set(player.transform.position.x + 1, player.transform.position.y, player.transform.position.z);
            }
            else if(func == 5)
            {
                ShowAttack(1);
            }
            else if(func == 6)
            {
                ShowAttack(2);
            }
            else if(func == 7)
            {
                ShowAttack(3);
            }
            else if(func == 8)
            {
                ShowAttack(4);
            }

            // A repeat at list position 0 has nothing before it and does nothing.
            if(index > 0)
            {
                if(func == 9)
                {
                    // Repeat_1 to Repeat_4 give 1 to 4 replays. index steps back once before the
                    // loop, then back past nulls, such as the empty entries of a spliced function,
                    // to the nearest earlier block, so every pass replays that same block. For
                    // example, [MoveUp, Repeat_2] moves up once and then twice more. If that block
                    // is itself a repeat, the replays nest. If the walk stops at an empty position
                    // 0, noRep is set and a later Wait call shows the error.
                    int repeat = 1;
                    index--;
                    for(int i = 0; i < repeat; i++)
                    {
                        while(sortedCode[index] == null && index > 0)
                        {
                            index--;
                        }

                        if(sortedCode[index] != null)
                        {
                            yield return StartCoroutine(Wait(0.5f, findFunc(sortedCode[index]), index));
                        }
                        else
                        {
                            noRep = true;
                        }
                    }
                }
                else if(func == 10)
                {
                    // Same backward walk as above, with two replays.
                    int repeat = 2;
                    index--;
                    for(int i = 0; i < repeat; i++)
                    {
                        while(sortedCode[index] == null && index > 0)
                        {
                            index--;
                        }

                        if(sortedCode[index] != null)
                        {
                            yield return StartCoroutine(Wait(0.5f, findFunc(sortedCode[index]), index));
                        }
                        else
                        {
                            noRep = true;
                        }
                    }
                }
                else if(func == 11)
                {
                    int repeat = 3;
                    index--;
                    for(int i = 0; i < repeat; i++)
                    {
                        while(sortedCode[index] == null && index > 0)
                        {
                            index--;
                        }

                        if(sortedCode[index] != null)
                        {
                            yield return StartCoroutine(Wait(0.5f, findFunc(sortedCode[index]), index));
                        }
                        else
                        {
                            noRep = true;
                        }
                        
                    }
                }
                else if(func == 12)
                {
                    int repeat = 4;
                    index--;
                    for(int i = 0; i < repeat; i++)
                    {
                        while(sortedCode[index] == null && index > 0)
                        {
                            index--;
                        }

                        if(sortedCode[index] != null)
                        {
                            yield return StartCoroutine(Wait(0.5f, findFunc(sortedCode[index]), index));
                        }
                        else
                        {
                            noRep = true;
                        }

                    }
                }
                else if(func == 13)
                {
                    // A function block reaches here only when it sits inside a function body,
                    // because loadCode replaces main-line function blocks with their bodies; here
                    // it only logs.
                    Debug.Log("Function One");
                }
                else if(func == 14)
                {
                    Debug.Log("Function Two");
                }
            }


                // For codes other than moves, newPos still holds the position read before the
                // pause, or the position left by a repeat's replays, so the player does not move.
                player.transform.position = newPos;
                newPos = player.transform.position;
        }
        else if(noRep)
        {
            showError.SetActive(true);
        }
        

    }

    /// <summary>
    /// Maps a block to its code by the name Unity gives an instantiated prefab, which is the prefab
    /// name plus "(Clone)". Codes 1-4 are moves up, down, left and right, 5-8 are attacks in the
    /// same order, 9-12 repeat 1 to 4 times, and 13-14 are the function blocks. Any other name
    /// gives 0, which runCode skips.
    /// </summary>
    private int findFunc(GameObject func)
    {
        int returnVal = 0;
        if(func.name == "MoveUp_Func(Clone)")
        {
            returnVal = 1;
        }
        else if(func.name == "MoveDown_Func(Clone)")
        {
            returnVal = 2;
        }
        else if(func.name == "MoveLeft_Func(Clone)")
        {
            returnVal = 3;
        }
        else if(func.name == "MoveRight_Func(Clone)")
        {
            returnVal = 4;
        }
        else if(func.name == "AttackUp_Func(Clone)")
        {
            returnVal = 5;
        }
        else if(func.name == "AttackDown_Func(Clone)")
        {
            returnVal = 6;
        }
        else if(func.name == "AttackLeft_Func(Clone)")
        {
            returnVal = 7;
        }
        else if(func.name == "AttackRight_Func(Clone)")
        {
            returnVal = 8;
        }
        else if(func.name == "Repeat_1(Clone)")
        {
            returnVal = 9;
        }
        else if(func.name == "Repeat_2(Clone)")
        {
            returnVal = 10;
        }
        else if(func.name == "Repeat_3(Clone)")
        {
            returnVal = 11;
        }
        else if(func.name == "Repeat_4(Clone)")
        {
            returnVal = 12;
        }
        else if(func.name == "Func_1(Clone)")
        {
            returnVal = 13;
        }
        else if(func.name == "Func_2(Clone)")
        {
            returnVal = 14;
        }

        return returnVal;
    }

    //Resets the world/player when the reset button is clicked
    public void resetCode()
    {
        // Restores the editing view. With the world camera active, Update pins the player to
        // startPos and sets stay, so the remaining steps of a run still in progress leave the
        // player in place; the next loadCode stops that run.
        worldCam.SetActive(true);
        playerCam.SetActive(false);
        //put the player back at the start when the reset button has been pressed
        player.transform.position = startPos.transform.position;
        winText.SetActive(false);
        winButton.SetActive(false);
        DieWin.stop = false;
        playerRend.sprite = norm;
        isRun = false;
        noRep = false;
        showError.SetActive(false);

        // Every entry of guards must be assigned; entries without a GuardUI component are skipped.
        for(int i = 0; i < guards.Length; i++)
        {
            GuardUI guard = guards[i].GetComponent<GuardUI>();

            if(guard != null)
            {
                guard.Reset();
            }
        }

        // The totem reset is attempted only once level 3 is unlocked and ATD is set.
        if (GlobalVolume.level3Unlock && ATD != null)
        {
            ATD.GetComponent<allTotemsDestroyed>().Reset();
        }

        
    }

    //Function to rotate the sprite of the player for the different directions
    private void ShowAttack(int UDLR)
    {
        // Directions 1-4 map to SpriteModify arguments 0-3, and other values do nothing. The
        // coroutine is started on this component, so StopAllCoroutines in loadCode also ends an
        // attack animation in progress.
        access = GameObject.FindGameObjectWithTag("Player");
        Attack attack = access.GetComponent<Attack>();

        if (UDLR == 1)
        {
            StartCoroutine(attack.SpriteModify(0));
            Debug.Log("ATTACK UP");
        }
        else if (UDLR == 2)
        {
            StartCoroutine(attack.SpriteModify(1));
            Debug.Log("ATTACK DOWN");
        }
        else if (UDLR == 3)
        {
            StartCoroutine(attack.SpriteModify(2));
            Debug.Log("ATTACK LEFT");
        }
        else if (UDLR == 4)
        {
            StartCoroutine(attack.SpriteModify(3));
            Debug.Log("ATTACK RIGHT");
        }
    }


    //Currently not in use
    private void EraseCode()
    {
        for(int i = 0; i <1000; i++)
        {
            if(codeBlocks[i] != null)
            {
                codeBlocks[i].SetActive(false);
            }
        }

        codeBlocks = new GameObject[1000];
    }

    //Tasked on the initial dropdown box, determining which function the player wants to use
    private void OnDropdownValueChanged(int value)
    {
        // Option 0 is the placeholder the list returns to at the end, so selecting it does
        // nothing. Options 1-3 swap the main list for the move, attack or function list.
        if (value == 1) // Move Function
        {
            Vmove_dropdown.SetActive(true);
            Vdropdown.SetActive(false);
        }
        else if (value == 2) // Attack Function
        {
            Vattack_dropdown.SetActive(true);
            Vdropdown.SetActive(false);
        }
        else if (value == 3) // Function Function
        {
            Vfunction_dropdown.SetActive(true);
            Vdropdown.SetActive(false);
        }
        else if (value == 4) // Spawn another copy of the last chosen block
        {
            // Spawns one more copy of the block last chosen from a sub-dropdown. With spawnChoice
            // at 0, nothing is spawned but count still advances and leaves an empty slot.
            Debug.Log(spawnChoice);
            if(spawnChoice == 1)
                codeBlocks[count] = Instantiate(moveUp, spawnPoint, Quaternion.identity);
            else if(spawnChoice == 2)
                codeBlocks[count] = Instantiate(moveDown, spawnPoint, Quaternion.identity); 
            else if(spawnChoice == 3)
                codeBlocks[count] = Instantiate(moveLeft, spawnPoint, Quaternion.identity);
            else if(spawnChoice == 4)
                codeBlocks[count] = Instantiate(moveRight, spawnPoint, Quaternion.identity);
            else if(spawnChoice == 5)
                codeBlocks[count] = Instantiate(atkUp, spawnPoint, Quaternion.identity);
            else if(spawnChoice == 6)
                codeBlocks[count] = Instantiate(atkDown, spawnPoint, Quaternion.identity);
            else if(spawnChoice == 7)
                codeBlocks[count] = Instantiate(atkLeft, spawnPoint, Quaternion.identity);
            else if(spawnChoice == 8)
                codeBlocks[count] = Instantiate(atkRight, spawnPoint, Quaternion.identity);
            else if(spawnChoice == 9)
                codeBlocks[count] = Instantiate(rep1, spawnPoint, Quaternion.identity);
            else if(spawnChoice == 10)
                codeBlocks[count] = Instantiate(rep2, spawnPoint, Quaternion.identity);
            else if(spawnChoice == 11)
                codeBlocks[count] = Instantiate(rep3, spawnPoint, Quaternion.identity);
            else if(spawnChoice == 12)
                codeBlocks[count] = Instantiate(rep4, spawnPoint, Quaternion.identity);
            else if(spawnChoice == 13)
                codeBlocks[count] = Instantiate(function1, spawnPoint, Quaternion.identity);
            else if(spawnChoice == 14)
                codeBlocks[count] = Instantiate(function2, spawnPoint, Quaternion.identity);

            count++;
            
        }
        // Setting value back to 0 calls this handler again with 0, which only reaches this line
        // again and changes nothing, so the list is ready for the next choice.
        dropdown.value = 0;
    }

    //Sets the count of codeBlocks as well as instantiate the prefab into level
    private void spawnMove(int value)
    {
        // Options 1-4 spawn up, down, left or right at spawnPoint and record spawnChoice 1-4.
        if (value == 1)
        {
            codeBlocks[count] = Instantiate(moveUp, spawnPoint, Quaternion.identity);
            spawnChoice = 1;
        }
        else if (value == 2)
        {
            codeBlocks[count] = Instantiate(moveDown, spawnPoint, Quaternion.identity);
            spawnChoice = 2; 
        }
        else if (value == 3)
        {
            codeBlocks[count] = Instantiate(moveLeft, spawnPoint, Quaternion.identity);
            spawnChoice = 3;
        }
        else if (value == 4)
        {
            codeBlocks[count] = Instantiate(moveRight, spawnPoint, Quaternion.identity);       
            spawnChoice = 4;
             
        }
        // count advances even for option 0. The reset of move_dropdown on the next line calls this
        // handler again with 0, which spawns nothing but advances count once more. A spawn from
        // this list therefore leaves count two past the block's slot: spawning into slot 4 leaves
        // count at 6 and slot 5 empty.
        count++;
        move_dropdown.value = 0;
        Vmove_dropdown.SetActive(false);
        Vdropdown.SetActive(true);
    }

    //Sets the count of codeBlocks as well as instantiate the prefab into level
    private void spawnAttack(int value)
    {
        if (value == 1)
        {
            codeBlocks[count] = Instantiate(atkUp, spawnObj.transform.position, Quaternion.identity);
            spawnChoice = 5;
        }
        else if (value == 2)
        {
            codeBlocks[count] = Instantiate(atkDown, spawnPoint, Quaternion.identity);
            spawnChoice = 6;
        }
        else if (value == 3)
        {
            codeBlocks[count] = Instantiate(atkLeft, spawnPoint, Quaternion.identity);
            spawnChoice = 7;
        }
        else if (value == 4)
        {
            codeBlocks[count] = Instantiate(atkRight, spawnPoint, Quaternion.identity);
            spawnChoice = 8;
        }
        // Same double advance as in spawnMove, through the reset of attack_dropdown.
        count++;
        attack_dropdown.value = 0;
        Vattack_dropdown.SetActive(false);
        Vdropdown.SetActive(true);
    }

    //Sets the count of codeBlocks as well as instantiate the prefab into level
    private void spawnRepeat(int value)
    {
        if (value == 1)
        {
            codeBlocks[count] = Instantiate(rep1, spawnPoint, Quaternion.identity);
            spawnChoice = 9;
        }
        else if (value == 2)
        {
            codeBlocks[count] = Instantiate(rep2, spawnPoint, Quaternion.identity);
            spawnChoice = 10;
        }
        else if (value == 3)
        {
            codeBlocks[count] = Instantiate(rep3, spawnPoint, Quaternion.identity);
            spawnChoice = 11;
        }
        else if (value == 4)
        {
            codeBlocks[count] = Instantiate(rep4, spawnPoint, Quaternion.identity);
            spawnChoice = 12;
        }
        // Same double advance as in spawnMove, through the reset of repeat_dropdown.
        count++;
        repeat_dropdown.value = 0;
        Vrepeat_dropdown.SetActive(false);
        Vdropdown.SetActive(true);
    }

    //Sets the count of codeBlocks as well as instantiate the prefab into level for functions
    private void spawnFunction(int value)
    {
        if (value == 1)
        {
            codeBlocks[count] = Instantiate(function1, spawnPoint, Quaternion.identity);
            spawnChoice = 13;
        }
        else if (value == 2)
        {
            codeBlocks[count] = Instantiate(function2, spawnPoint, Quaternion.identity);
            spawnChoice = 14;
        }
        // Same double advance as in spawnMove, through the reset of function_dropdown.
        count++;
        function_dropdown.value = 0;
        Vfunction_dropdown.SetActive(false);
        Vdropdown.SetActive(true);
    }

    /// <summary>
    /// Lets other components halt a run: with noRep set, each later Wait step is skipped and shows
    /// the error panel until resetCode clears it.
    /// </summary>
    public void setStopTrue()
    {
        noRep = true;
    }

    // Update is called once per frame
    void Update()
    {
        // The player camera follows the player in x and y every frame, at a fixed z of -10.
        Vector3 camPos = new Vector3(player.transform.position.x, player.transform.position.y, -10);
        playerCam.transform.position = camPos;
        //If the reset button is not interactable yet and the backspace button has been pressed, delete all code blocks, on space remove the most recent code block
        if(!resetButton.interactable)
        {
            // Backspace destroys every placed block and starts a fresh, empty array; grid_func
            // sees the new array through the static field.
            if(Input.GetKeyDown(KeyCode.Backspace))
            {
                for(int i = 0; i < codeBlocks.Length; i++)
                {
                    if(codeBlocks[i] != null)
                    {
                        Destroy(codeBlocks[i].gameObject);
                    }
                }
                codeBlocks = new GameObject[1000];
                count = 0;
            }
            else if(Input.GetKeyDown(KeyCode.Space))
            {
                // Space steps count back by two to reach the block most recently spawned from a
                // sub-dropdown (see spawnMove) and destroys it. With count at 6 it destroys slot
                // 4, and the next spawn reuses that slot; counts of 0 or 1 go to slot 0. A
                // destroyed block compares equal to null under Unity's equality, so loadCode and
                // grid_func skip it.
                if(count > 1)
                {
                    count-=2;
                }
                else
                {
                    count = 0;
                }
                if(codeBlocks[count] != null)
                {
                    Destroy(codeBlocks[count].gameObject);
                }
            }
        }

        // While the world camera is active, for editing or after a reset, the player is held at
        // the start and stay makes Wait skip its steps; loadCode turns this camera off so a run
        // can move the player.
        if(worldCam.activeSelf)
        {
            player.transform.position = startPos.transform.position;
            stay = true;
        }
        else
        {
            stay = false;
        }
    }
}
