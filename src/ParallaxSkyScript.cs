/*
 * Rebuilds a 3x3 sky grid each time a level loads and keeps it around the player. OnLevelLoad
 * arrives through LevelEditor.LevelLoadEvent while the component is enabled, and must run before
 * Update, which reads skyParent, player and sky. Update moves the parent to the camera's x and
 * recycles one row when the player nears the top or bottom row. The second index of sky is the
 * row, counted from the bottom.
 */
using UnityEngine;

public class ParallaxSkyScript : MonoBehaviour, ILevelLoad
{

    public GameObject skyStart;
    public Camera cam;
    public Sprite skyImage;
    public int cellNum;


    float tileWidth;
    float tileHeight;
    GameObject[,] sky;
    GameObject skyParent;

    int leftMostCell;
    int bottomMostCell;

    GameObject player;


    void Update()
    {
        skyParent.transform.position = new Vector3(cam.transform.position.x, skyParent.transform.position.y, skyParent.transform.position.z);
        // The triggers are the top row's lower edge and the bottom row's upper edge.
        if (player.transform.position.y >= sky[0, 2].transform.position.y - tileHeight / 2)
        {
            ShiftBottomToTop();
        }
        else if (player.transform.position.y <= sky[0, 0].transform.position.y + tileHeight / 2)
        {
            ShiftTopToBottom();
        }
        // Reapplies skyImage every frame, so assigning it elsewhere shows on the next frame.
        levelChange();
    }

    /// <summary>
    /// Column 0's top tile becomes the reference; the old bottom row moves above the top row,
    /// then two swaps reorder the rows to bottom, middle, top.
    /// </summary>
    void ShiftBottomToTop()
    {
        Vector3 topLeft = sky[0, 2].transform.position;
        // Positions are world-space and relative to column 0's top tile, so row i lands one tile
        // above it.
        for (int i = 0; i < cellNum; i++)
        {
            sky[i, 0].transform.position = new Vector3(topLeft.x + i * tileWidth, topLeft.y + tileHeight, topLeft.z);
        }
        SwapRow(ref sky, 2, 0);
        SwapRow(ref sky, 1, 0);

    }

    /// <summary>
    /// Mirrors ShiftBottomToTop: the old top row moves below the bottom row.
    /// </summary>
    void ShiftTopToBottom()
    {
        Vector3 bottomLeft = sky[0, 0].transform.position;
        for (int i = 0; i < cellNum; i++)
        {
            sky[i, 2].transform.position = new Vector3(bottomLeft.x + i * tileWidth, bottomLeft.y - tileHeight, bottomLeft.z);
        }
        // Rows start as (old bottom, old middle, new bottom). Swapping 2 and 0 then 1 and 2 leaves
        // (new bottom, old bottom, old middle).
        SwapRow(ref sky, 2, 0);
        SwapRow(ref sky, 1, 2);
    }

    public void levelChange()
    {
        for (int x = 0; x < sky.GetLength(0); x++)
        {
            for (int y = 0; y < sky.GetLength(1); y++)
            {
                sky[x, y].GetComponent<SpriteRenderer>().sprite = skyImage;
            }
        }
    }


    public void OnLevelLoad(Level level)
    {
        skyImage = level.SkySprite;
        player = GameObject.FindGameObjectWithTag("Player");
        // A later load replaces the previous sky and its tiles.
        if (skyParent != null) Destroy(skyParent);
        skyParent = new GameObject();
        skyParent.name = "MotherSky";
        cellNum = 3;
        sky = new GameObject[cellNum, cellNum];
        // Sizes come from the level's sprite; height uses the y scale and width the x scale.
        tileHeight = level.SkySprite.bounds.max[1] * 2f * skyStart.transform.localScale.y;
        tileWidth = level.SkySprite.bounds.max[0] * 2f * skyStart.transform.localScale.x;

        for (int x = 0; x < sky.GetLength(0); x++)
        {
            for (int y = 0; y < sky.GetLength(1); y++)
            {
                // Centred on the origin at depth 2 and parented, so moving skyParent carries all
                // nine tiles; sorting order -20 keeps them behind other sprites.
                sky[x, y] = (GameObject)Instantiate(skyStart, new Vector3((x - 1) * tileWidth, (y - 1) * tileHeight, 2f), Quaternion.identity);
                sky[x, y].transform.SetParent(skyParent.transform);
                sky[x, y].GetComponent<SpriteRenderer>().sortingOrder = -20;
                sky[x, y].GetComponent<Rigidbody>().isKinematic = true;
            }
        }
        levelChange();
    }

    /// <summary>
    /// Swaps two rows column by column; the loop uses GetLength(1) as the column count, which
    /// matches only because the grid is square.
    /// </summary>
    void SwapRow(ref GameObject[,] GOArray, int rowA, int rowB)
    {
        for (int i = 0; i < GOArray.GetLength(1); i++)
        {
            GameObject temporaryGO = GOArray[i, rowA];
            GOArray[i, rowA] = GOArray[i, rowB];
            GOArray[i, rowB] = temporaryGO;
        }
    }

    /// <summary>
    /// The handler is registered only while the component is enabled.
    /// </summary>
    void OnEnable()
    {
        LevelEditor.LevelLoadEvent += OnLevelLoad;
    }

    void OnDisable()
    {
        LevelEditor.LevelLoadEvent -= OnLevelLoad;
    }

}
