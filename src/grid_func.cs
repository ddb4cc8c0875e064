using UnityEngine;

/// <summary>
/// Lays out the snap slots for code blocks and highlights the free one nearest the block being
/// dragged.
/// </summary>
public class grid_func : MonoBehaviour
{
    //Instantiation variables
    public GameObject snapgridManager;
    public GameObject dragFunc;
    public GameObject snapPrefab;
    public GameObject snapPrefab1;
    public GameObject snapPrefab2;
    public static GameObject[,] grid;
    public GameObject start;
    public static int rows;
    public static int columns;
    public static GameObject closeSnap;
    public GameObject prevSnap;
    public Material currentMat;
    public Material defaultMat;
    public Material highMat;

    public bool snapFull = false;
    /// <summary>
    /// Start position of the first slot; x runs -21 to 10 across 32 columns, y steps -13, -16, -19.
    /// </summary>
    public float y = -13;
    public float x = -21;

    public bool reset = false;

    //Determine which level the player is at
    public bool isLevel1;
    public bool isLevel2;
    public bool isLevel3;

    // Start is called before the first frame update
    public void Start()
    {
        //Set the grid array's rows and columns
        rows = 3;
        columns = 32;
        // Statics, so the last grid_func to start owns the shared grid.
        grid = new GameObject[rows, columns];

        //Set a prefab snap block in places
        for(int i = 0; i < rows; i++)
        {
            for(int j = 0; j < columns; j++)
            {
                //Starting x positions on the code line
                if(x < -1)
                {
                    // No level set: every main line cell x below -2, from all three rows.
                    if(!isLevel1 && !isLevel2 && !isLevel3 && x < -2)
                    {
                        grid[i,j] = Instantiate(snapPrefab, new Vector3(x, y, 10), Quaternion.identity, snapgridManager.transform);
                    }
                    else if(isLevel1 && x < -5)
                    {
                        grid[i,j] = Instantiate(snapPrefab, new Vector3(x, y, 10), Quaternion.identity, snapgridManager.transform);
                    }
                    else if(isLevel2 && x < -5 && y > -15)
                    {
                        grid[i,j] = Instantiate(snapPrefab, new Vector3(x, y, 10), Quaternion.identity, snapgridManager.transform);
                    }
                    else if(isLevel3 && x < -19 && y > -15)
                    {
                        grid[i,j] = Instantiate(snapPrefab, new Vector3(x, y, 10), Quaternion.identity, snapgridManager.transform);
                    }
                }
                else if(x < 5)
                {
                    grid[i,j] = Instantiate(snapPrefab1, new Vector3(x, y, 10), Quaternion.identity, snapgridManager.transform);
                }
                else
                {
                    grid[i,j] = Instantiate(snapPrefab2, new Vector3(x, y, 10), Quaternion.identity, snapgridManager.transform);
                }
                // One world unit per column, so column j sits at x = -21 + j.
                x++;

            }
            x = -21;
            y-=3;
        }

    }
    // Update is called once per frame
    public void Update()
    {
        // Clears last frame's highlight first; prevSnap must be set in the inspector or this
        // throws.
        prevSnap.GetComponent<Renderer>().material = defaultMat;

        dragFunc = Drag_func.dragObject;
        closeSnap = null;

        if(dragFunc != null)
        {
            rows = 3;
            columns = 32; 

            GameObject temp = null;
            float closeDist = Mathf.Infinity;
            //Goes through the grids and highlights the closest one to the dragged tile
            for(int i = 0; i < rows; i++)
            {
                for(int j = 0; j < columns; j++)
                {

                    //Skip the main function tile if it has been placed
                    if(i == 0 && j == 0)
                    {
                        j++;
                    }
    
                    temp = grid[i,j];

                    if(temp != null)
                    {
                        float tempDist = Vector3.Distance(temp.transform.position, dragFunc.transform.position);
                        if(tempDist < closeDist)
                        {
                            closeDist = tempDist;
                            closeSnap = temp;
                        }
                    }

                }
            }
            //Goes through the codeBlock with the already placed codeBlocks to make sure no tiles are overlapping
            for(int i = 0; i < dropdown_funct.codeBlocks.Length; i++)
            {
                if(dropdown_funct.codeBlocks[i] != null && closeSnap != null)
                {
                    if(closeSnap.transform.position.x == dropdown_funct.codeBlocks[i].transform.position.x && closeSnap.transform.position.y == dropdown_funct.codeBlocks[i].transform.position.y)
                    {
                        closeSnap = null;
                    }
                }
            }    
            //Highlights the slot only once every placed block has been checked against it
            if(closeSnap != null)
            {
                closeSnap.GetComponent<Renderer>().material = highMat;
                prevSnap = closeSnap;
            }

        }
    }
}
