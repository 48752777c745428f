/*
 * Covers the view with a 3x3 grid of sky tiles at depth 2. Each physics step it moves all nine
 * tiles one whole tile in whichever direction a camera edge has crossed the centre tile's edge.
 * Start builds the grid and levelChange applies the sprite for GameStateScript.currentLevel.
 */
using UnityEngine;

public class BackgroundSkyScript : MonoBehaviour
{

    public GameObject skyStart;
    public Camera cam;

    public Sprite[] skyLevels = new Sprite[GameStateScript.numLevelThemes];


    GameObject[,] sky = new GameObject[3, 3];
    int currentLvl;
    float tileHeight;
    float tileWidth;


    // Use this for initialization
    void Awake()
    {
        currentLvl = GameStateScript.currentLevel;
    }

    void Start()
    {
        // Both sizes use the x scale.
        tileHeight = skyStart.GetComponent<SpriteRenderer>().sprite.bounds.max[1] * 2f * skyStart.transform.localScale.x;
        tileWidth = skyStart.GetComponent<SpriteRenderer>().sprite.bounds.max[0] * 2f * skyStart.transform.localScale.x;

        for (int x = 0; x < sky.GetLength(0); x++)
        {
            for (int y = 0; y < sky.GetLength(1); y++)
            {
                // Offsets of -1..1 centre the grid on the origin, with sky[1, 1] at (0, 0).
                sky[x, y] = (GameObject)Instantiate(skyStart, new Vector3((x - 1) * tileWidth, (y - 1) * tileHeight, 2f), Quaternion.identity);
            }
        }
        levelChange();
    }

    void FixedUpdate()
    {

        Vector3 camRightMost = cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth, 0));
        Vector3 camLeftMost = cam.ScreenToWorldPoint(new Vector3(0, cam.pixelHeight));

        float camRightest = camRightMost[0];
        float camBottom = camRightMost[1];
        float camLeftest = camLeftMost[0];
        float camTop = camLeftMost[1];

        // 1 for a 3x3 grid, which is the centre tile.
        int middle = sky.GetLength(0) / 2;

        // These are the centre tile's bottom-right and top-left corners, giving all four of its
        // edges.
        Vector3 secondTileRight = sky[middle, middle].transform.position + new Vector3(tileWidth / 2, -tileHeight / 2, 0);
        Vector3 secondTileLeft = sky[middle, middle].transform.position + new Vector3(-tileWidth / 2, tileHeight / 2, 0);

        float rightborder = secondTileRight[0];
        float lowerborder = secondTileRight[1];
        float leftborder = secondTileLeft[0];
        float upperborder = secondTileLeft[1];

        if ((camRightest > rightborder))
        {
            shiftCells(1, 0);
        }
        // The camera's bottom has dropped below the centre tile's lower edge, so the grid moves
        // down one tile.
        if ((camBottom < lowerborder))
        {
            shiftCells(0, -1);
        }
        if ((camLeftest < leftborder))
        {
            shiftCells(-1, 0);
        }
        if ((camTop > upperborder))
        {
            shiftCells(0, 1);
        }

    }

    /// <summary>
    /// Can be called after a level change to re-skin all nine tiles at once.
    /// </summary>
    public void levelChange()
    {
        currentLvl = GameStateScript.currentLevel;
        for (int x = 0; x < sky.GetLength(0); x++)
        {
            for (int y = 0; y < sky.GetLength(1); y++)
            {
                sky[x, y].GetComponent<SpriteRenderer>().sprite = skyLevels[currentLvl];
            }
        }
    }

    void shiftCells(int horizontal, int vertical)
    {

        for (int x = 0; x < sky.GetLength(0); x++)
        {
            for (int y = 0; y < sky.GetLength(1); y++)
            {
                // Each check can shift once per step, so a diagonal move shifts on both axes in
                // the same step.
                sky[x, y].transform.Translate((horizontal) * tileWidth, (vertical) * tileHeight, 0f);
            }
        }
    }
}
