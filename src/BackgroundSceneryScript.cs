/*
 * Keeps a row of five copies of a scenery sprite under the camera by shifting the whole row one
 * tile width whenever a camera edge passes the middle tile's edge. Start measures the tile size,
 * spawns the copies and applies the current level's sprite. levelChange can be called again later
 * to re-skin every tile.
 */
using UnityEngine;

public class BackgroundSceneryScript : MonoBehaviour
{

    public GameObject sceneryStart;
    public Camera cam;
    public float sceneryHeight;

    /// <summary>
    /// Indexed by GameStateScript.currentLevel in levelChange.
    /// </summary>
    public Sprite[] sceneryLevels = new Sprite[GameStateScript.numLevelThemes];
    GameObject[] scenery = new GameObject[5];

    float tileHeight;
    float tileWidth;
    int currentLvl;
    Vector3 explosionPosition;

    // Use this for initialization
    void Awake()
    {
        currentLvl = GameStateScript.currentLevel;
    }
    void Start()
    {
        // bounds.max is the sprite's half-extent about a centred pivot, so doubling it and
        // applying the scale gives the world size. Both sizes use the x scale.
        tileHeight = sceneryStart.GetComponent<SpriteRenderer>().sprite.bounds.max[1] * 2f * sceneryStart.transform.localScale.x;
        tileWidth = sceneryStart.GetComponent<SpriteRenderer>().sprite.bounds.max[0] * 2f * sceneryStart.transform.localScale.x;

        for (int i = 0; i < scenery.Length; i++)
        {
            // For i = 0..4, tiles sit at -1, 0, 1, 2 and 3 tile widths, at depth 1.5.
            scenery[i] = (GameObject)Instantiate(sceneryStart, new Vector3((i - 1) * tileWidth, 0f, 1.5f), Quaternion.identity);
        }
        levelChange();
    }

    void FixedUpdate()
    {

        // With five tiles this is 2, the tile whose edges are checked.
        int middle = scenery.Length / 2;

        Vector3 secondTileRight = scenery[middle].transform.position + new Vector3(tileWidth / 2, -tileHeight / 2, 0);
        Vector3 secondTileLeft = scenery[middle].transform.position + new Vector3(-tileWidth / 2, tileHeight / 2, 0);

        float rightborder = secondTileRight[0];
        float leftborder = secondTileLeft[0];

        Vector3 camRightMost = cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth, 0));
        Vector3 camLeftMost = cam.ScreenToWorldPoint(new Vector3(0, cam.pixelHeight));

        float camRightest = camRightMost[0];
        float camLeftest = camLeftMost[0];

        //for the tiles in the front (2nd column)
        if ((camRightest > rightborder))
        {
            // Moves every tile one width right. Only one shift happens per step, so a camera
            // faster than a tile per step would run ahead of the row.
            shiftCells(1);
        }
        if ((camLeftest < leftborder))
        {
            shiftCells(-1);
        }

        explosionPosition = secondTileLeft;
    }

    public void levelChange()
    {
        currentLvl = GameStateScript.currentLevel;
        for (int i = 0; i < scenery.Length; i++)
        {
            scenery[i].GetComponent<SpriteRenderer>().sprite = sceneryLevels[currentLvl];
        }
    }

    void shiftCells(int direction)
    {
        for (int i = 0; i < scenery.Length; i++)
        {
            scenery[i].transform.Translate((direction) * tileWidth, 0, 0f);
        }
    }
}
