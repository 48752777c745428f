/*
 * A hidden transition mesh periodically sweeps across the view and swaps the four parallax layer
 * sprites as it passes. FixedUpdate counts physics steps while the player is alive. Once
 * timetochange seconds' worth of steps pass, StartWave picks a new sprite group, recolours
 * platforms and foreground, places the mesh left of the camera and shows it. Each later step moves
 * the mesh by wavespeed along its local x, and ChangeBackground runs once when its x crosses a
 * threshold near the right edge. Update refreshes the camera edges that FixedUpdate reads.
 */
using UnityEngine;

public class BackgroundChange : MonoBehaviour
{
    public GameObject foreground;
    public GameObject middleground;
    public GameObject background;
    public GameObject sky;

    public GameObject platformcontroller;
    public GameObject foregroundcontroller;

    /// <summary>
    /// Read in groups of four starting at imagenum: foreground, middleground, background, then sky.
    /// The array must hold at least imagenum + 4 sprites.
    /// </summary>
    public Sprite[] images;
    public Material[] transitionwaves;
    /// <summary>
    /// Static, so the last chosen group outlives this instance; Start reads it to restore the same
    /// backgrounds.
    /// </summary>
    public static int backgroundnum;
    /// <summary>
    /// Measured in seconds through counter / 60, so 30 fires after 1800 counted physics steps.
    /// </summary>
    public int timetochange = 30;
    public int wavetime = 5;

    private int counter;
    private int counter2;
    private int imagenum;
    private Camera cam;
    private Player player;
    private float camRight;
    private float camBottom;
    private float camLeft;
    private float camTop;
    private float camWidth;
    private bool haschanged;
    public float wavespeed;
    public void OnLevelLoad(Level level)
    {
    }

    void Start()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        counter2 = wavetime * 60;
        imagenum = backgroundnum;
        foreground.GetComponent<ParallaxBGScript>().imageToDisplay = images[imagenum];
        middleground.GetComponent<ParallaxBGScript>().imageToDisplay = images[imagenum + 1];
        background.GetComponent<ParallaxBGScript>().imageToDisplay = images[imagenum + 2];
        sky.GetComponent<ParallaxSkyScript>().skyImage = images[imagenum + 3];
    }

    // Update is called once per frame
    void Update()
    {
        // The bottom-right and top-left screen corners give the world-space edges that FixedUpdate
        // uses for its thresholds.
        Vector3 camRightMost = cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth, 0));
        Vector3 camLeftMost = cam.ScreenToWorldPoint(new Vector3(0, cam.pixelHeight));
        camRight = camRightMost[0];
        camBottom = camRightMost[1];
        camLeft = camLeftMost[0];
        camTop = camLeftMost[1];
        camWidth = Mathf.Abs(camRight - camLeft);
    }

    void FixedUpdate()
    {
        // The timer pauses while the player is dead, so no wave starts during death.
        if (!player.getDeadState()) { counter++; }
        if (counter / 60 >= timetochange)
        {
            StartWave();
            counter = 0;
            // Cleared so the new wave swaps the backgrounds exactly once.
            haschanged = false;
        }
        if (gameObject.GetComponent<MeshRenderer>().enabled && gameObject.transform.position.x < camRight + 25)
        {
            float transX = wavespeed * Time.deltaTime;
            transform.Translate(-transX, 0, 0);
            // Pins y to 0 and z to 1.4 after the move, so only x changes.
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0, 1.4f);
            // The swap point is camRight + 15% of the camera width - 36. For example, camRight 20
            // and width 40 give -10.
            if (gameObject.transform.position.x > camRight + camWidth * 0.15F - 36 && !haschanged)
            {
                ChangeBackground();
                haschanged = true;
            }
        }
        else
        {
            // The mesh is hidden once it is more than 25 units past the right edge, which ends the
            // wave.
            if (gameObject.transform.position.x > camRight + 25)
            {
                gameObject.GetComponent<MeshRenderer>().enabled = false;
            }
        }
    }
    void OnEnable()
    {
        LevelEditor.LevelLoadEvent += OnLevelLoad;
    }

    void OnDisable()
    {
        LevelEditor.LevelLoadEvent -= OnLevelLoad;
    }

    void StartWave()
    {
        ChooseBackground();
        // Rerolls until the new foreground sprite's name differs from the one showing, so each
        // wave changes the scene.
        while (foreground.GetComponent<ParallaxBGScript>().imageToDisplay.name == images[imagenum].name)
        {
            ChooseBackground();
        }
        platformcontroller.GetComponent<PlatformScript>().ChooseWaveColor();
        foregroundcontroller.GetComponent<ForegroundScript>().ChooseColors();
        // Starts 25 units left of the view's left edge.
        gameObject.transform.position = new Vector3(camLeft - 25, 0, 0);
        gameObject.GetComponent<MeshRenderer>().enabled = true;
    }

    void ChangeBackground()
    {
        foreground.GetComponent<ParallaxBGScript>().imageToDisplay = images[imagenum];
        middleground.GetComponent<ParallaxBGScript>().imageToDisplay = images[imagenum + 1];
        background.GetComponent<ParallaxBGScript>().imageToDisplay = images[imagenum + 2];
        sky.GetComponent<ParallaxSkyScript>().skyImage = images[imagenum + 3];
    }

    void ChooseBackground()
    {
        // The int Range excludes 45, so only 0 to 44 is possible. Keeping multiples of 4 leaves 0,
        // 4, ..., 44, which is 12 groups.
        imagenum = Random.Range(0, 45);
        while (imagenum % 4 != 0)
        {
            imagenum = Random.Range(0, 45);
        }
        backgroundnum = imagenum;
        // Picks the wave material by group: 0–8 use [0], 12–28 use [1], 32 uses [2], and 36–44 use
        // [3].
        if (backgroundnum <= 8)
        { gameObject.GetComponent<MeshRenderer>().material = transitionwaves[0]; }
        else if (backgroundnum >= 12 && backgroundnum < 32)
        { gameObject.GetComponent<MeshRenderer>().material = transitionwaves[1]; }
        else if (backgroundnum >= 32 && backgroundnum < 36)
        { gameObject.GetComponent<MeshRenderer>().material = transitionwaves[2]; }
        else
        { gameObject.GetComponent<MeshRenderer>().material = transitionwaves[3]; }
    }
}
