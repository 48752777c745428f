/*
 * Draws one parallax layer as a ring of cellNum copies of sceneryStart, rebuilt whenever
 * LevelEditor raises its load event. OnLevelLoad picks the layer's sprite and tile width, then
 * creates a holder that follows the camera's x, a child under it that scrolls left, and the cells
 * under that child. Each FixedUpdate moves the holder, lets MoveCells recycle the left-most cell
 * and scroll, then has levelChange reapply sprite and sort order. FixedUpdate relies on
 * OnLevelLoad having built the cells first.
 */
using UnityEngine;

public class ParallaxBGScript : MonoBehaviour, ILevelLoad {
    public GameObject sceneryStart;
    public float speed = 1f;
    public int layer;
    public Sprite imageToDisplay;
    public Camera cam;
    public int cellNum;
    private float tileWidth;
    private GameObject[] scenery;
    private GameObject sceneryParent;
    private GameObject sceneryGrandParent;

    private int currentLvl;
    private int leftMostCell = 0;

    /// <summary>
    /// Shared by every layer: when true, all layers stop scrolling, though cell recycling still
    /// runs.
    /// </summary>
    public static bool bgStop = false;

    void Awake() {
        currentLvl = GameStateScript.currentLevel;
    }

    void FixedUpdate() {

        sceneryGrandParent.transform.position = new Vector3(cam.transform.position.x, sceneryParent.transform.position.y, sceneryParent.transform.position.z);

        int _middle = scenery.Length / 2;
        float z_lowerBound = scenery[_middle].transform.position.x - (tileWidth / 2);
        float z_upperBound = scenery[_middle].transform.position.x + (tileWidth / 2);
        float camRight = cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth, 0)).x * (1 / speed);
        // World x of the screen's left edge scaled by 1/speed, so with speed 0.5 an edge at -10
        // gives -20.
        float camLeft = cam.ScreenToWorldPoint(new Vector3(0, cam.pixelHeight)).x * (1 / speed);

        MoveCells(camLeft);
        levelChange();
    }

    /// <summary>
    /// moves the left-most cell to the right end once it is far enough left of the given line, then scrolls the layer
    /// </summary>
    /// <param name="_camLeft"></param>
    void MoveCells(float _camLeft) {
        //move scene begins -----------------------------------
        // A layer with speed 0 does not scroll, so it needs no recycling (its line would be infinite).
        if (speed > 0 && scenery[leftMostCell].transform.position.x <= _camLeft - tileWidth * 2) {
            //edit the x value of the background scene cell
            scenery[leftMostCell].transform.position = new Vector3(scenery[(leftMostCell + cellNum - 1) % cellNum].transform.position.x + tileWidth,
                scenery[leftMostCell].transform.position.y, scenery[leftMostCell].transform.position.z);
            // The ring index advances: with cellNum 5, after cell 0 moves behind cell 4, cell 1
            // becomes the left-most.
            leftMostCell = (leftMostCell + 1) % cellNum;
        }
        if (speed > 0 && !bgStop) {

            // Scrolls speed/64 units each fixed step, along the child's local axes.
            sceneryParent.transform.Translate(Vector3.left * speed / 64, Space.Self);
        }
        // Once the child has moved two tiles left, its x snaps back to 0, keeping its offset
        // within two tiles.
        if (sceneryParent.transform.localPosition.x <= -2 * tileWidth) {
            sceneryParent.transform.localPosition = new Vector3(0, sceneryParent.transform.position.y, sceneryParent.transform.position.z);
        }
        //move scene ends -----------------------------------
    }

    public void levelChange() {
        currentLvl = GameStateScript.currentLevel;
        for (int i = 0; i < scenery.Length; i++) {
            scenery[i].GetComponent<SpriteRenderer>().sprite = imageToDisplay;
            // Sort order is layer minus 10, so layer 0 draws at -10, behind layer 2 at -8.
            scenery[i].GetComponent<SpriteRenderer>().sortingOrder = (layer - 10);
        }
    }

    public void OnLevelLoad(Level level) {
        if (layer == 0) {
            imageToDisplay = level.BackgroundSprite;
            // bounds.max.x is doubled and scaled, so 5 * 2 * 2 gives a 20-unit tile. Layer values
            // other than 0 to 2 keep the previous sprite and width.
            tileWidth = level.BackgroundSprite.bounds.max.x * 2 * sceneryStart.transform.localScale.x;
        }
        else if (layer == 1) {
            imageToDisplay = level.MiddlegroundSprite;
            tileWidth = level.MiddlegroundSprite.bounds.max.x * 2 * sceneryStart.transform.localScale.x;
        }
        else if (layer == 2) {
            imageToDisplay = level.ForegroundSprite;
            tileWidth = level.ForegroundSprite.bounds.max.x * 2 * sceneryStart.transform.localScale.x;
        }

        cellNum = 5;
        // A later load replaces the previous holder and its cells, and starts the ring at cell 0.
        if (sceneryGrandParent != null) Destroy(sceneryGrandParent);
        leftMostCell = 0;
        sceneryGrandParent = new GameObject();
        sceneryGrandParent.name = "MScene Layer: " + (layer + 1);
        sceneryParent = new GameObject();
        sceneryParent.name = "Scene Layer: " + (layer + 1);
        sceneryParent.transform.parent = sceneryGrandParent.transform;
        scenery = new GameObject[cellNum];
        for (int i = 0; i < scenery.Length; i++) {
            // Cells start one tile left of the origin: with tileWidth 20 they sit at -20, 0, 20,
            // 40 and 60, each 0.001 further in z than the one before.
            scenery[i] = (GameObject)Instantiate(sceneryStart, new Vector3((i - 1) * tileWidth, 0, 1.5f + i * .001f), Quaternion.identity);
            scenery[i].transform.parent = sceneryParent.transform;
        }
        levelChange();
    }



    void OnEnable() {
        // Subscribing only while enabled means a disabled layer ignores level loads.
        LevelEditor.LevelLoadEvent += OnLevelLoad;
    }
    void OnDisable() {
        LevelEditor.LevelLoadEvent -= OnLevelLoad;
    }


}
