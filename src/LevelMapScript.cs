/*
 * Drives the level-select map. On start it reads the furthest level from GameStateScript, or uses
 * 60 in Dev_Mode, along with screen size and scale. It then lays out six button rectangles over a
 * map image scaled to screen width and scrolls the map in proportion to progress. Each FixedUpdate
 * refreshes the coin count and hides the map while the shop or options panel is open. It also
 * shows the loading image once loading starts and sways a pointer arrow while furthestLevel is 0.
 * The button handlers play a sound if effects are on, then load the Game scene or reload the
 * current one.
 */
using UnityEngine;


using UnityEngine.UI;

public class LevelMapScript : MonoBehaviour {

    //UI elements
    public OptionsScript optionController;
    public GameObject arrowPointer;
    public GameObject loadingImage;

    public GameObject levelMapCanvas;
    public Button[] newLevelButtons;
    public Button newfreePlayButton;
    public Text coinCountText;
    public GameObject StartPanel;

    public Scrollbar levelMapScrollbar;
    public float buttonPosMin;
    public float buttonPosMax;

    public Texture coin_ui;
    public Texture options_ui;
    public Texture arrow_ui;
    Texture FP_arrow_ui;
    Texture shop_arrow_ui;
    public Texture freePlay_ui;
    public Texture back_ui;
    public Texture empty_ui;
    public Texture loading_ui;
    public Texture map_ui;

    Rect[] levelButtons = new Rect[6];
    float betweenLevelButtons = 575f;

    public static float rectTop = 0;


    public GUIStyle scoreFont;
    public GUIStyle centeredStyle;

    public GameObject catWorld;

    public GUISkin customSkin;
    public Camera cam;
    public static Rect mapRect;
    float camAspect;

    public AudioSource levelButtonSFX;
    public AudioSource levelStartSFX;
    public AudioSource popupCloseSFX;
    public AudioSource optionsSFX;

    bool shopState;

    float screenHeight, screenWidth;

    Vector3 scale;
    bool isLoading = false;

    int coinCount;
    int furthestLevel;

    int currentPopup = 0;

    float barTipStart;
    bool isOffset = false;

    float weirdOffset;

    float oscillation;

    static float x;
    static float y;

    public bool Dev_Mode = false;


    void Start()
    {
        // Player.localDeathCount is reset to zero each time the map starts.
        Player.localDeathCount = 0;
        if (Dev_Mode)
        {
            furthestLevel = 60;
        }
        else
        {
            furthestLevel = (GameStateScript.getFurthestLevel());
        }

        FP_arrow_ui = arrow_ui;
        shop_arrow_ui = arrow_ui;

        scale = GameStateScript.scale;

        screenWidth = GameStateScript.screenWidth;
        screenHeight = GameStateScript.screenHeight;

        cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();

        camAspect = cam.aspect;

        // rectTop centres the map vertically. The map is drawn at full screen width, with its
        // height scaled by the texture's aspect. For example, a 1000×500 map on an 800×600 screen
        // is 400 high, which leaves (600−400)/2 = 100 above it.
        rectTop = (screenHeight - (screenWidth * map_ui.height / map_ui.width)) * 0.5f;

        mapRect = new Rect(0, rectTop, screenWidth, screenWidth * map_ui.height / map_ui.width);

        // Each button sits at fixed fractions of the map's size, offset down by rectTop. It is
        // sized from empty_ui scaled by scale.x on both axes, so it keeps the texture's
        // proportions.
        levelButtons[0] = new Rect((mapRect.width * 0.16f), (mapRect.height * 0.6f) + rectTop, empty_ui.width * scale.x, empty_ui.height * scale.x);
        levelButtons[1] = new Rect((mapRect.width * 0.41f), (mapRect.height * 0.56f) + rectTop, empty_ui.width * scale.x, empty_ui.height * scale.x);
        levelButtons[2] = new Rect((mapRect.width * 0.61f), (mapRect.height * 0.62f) + rectTop, empty_ui.width * scale.x, empty_ui.height * scale.x);
        levelButtons[3] = new Rect((mapRect.width * 0.7f), (mapRect.height * 0.38f) + rectTop, empty_ui.width * scale.x, empty_ui.height * scale.x);
        levelButtons[4] = new Rect((mapRect.width * 0.37f), (mapRect.height * 0.29f) + rectTop, empty_ui.width * scale.x, empty_ui.height * scale.x);
        levelButtons[5] = new Rect((mapRect.width * 0.07f), (mapRect.height * 0.37f) + rectTop, empty_ui.width * scale.x, empty_ui.height * scale.x);

        NewCanvasSetup();
    }

    void FixedUpdate()
    {
        // Escape returns to the title only while neither the shop nor the options panel is open.
        if (Input.GetKeyDown(KeyCode.Escape) && !ShopScript.shopOpen && !OptionsScript.isOptionsOpen)
        {
            BackToTitleButton();
        }

        coinCount = GameStateScript.numCoins;

        // Holding Space loads the Game scene directly, so the level is whatever
        // GameStateScript.currentLevel already holds.
        if (Input.GetKey(KeyCode.Space))
        {
            Application.LoadLevel("Game");
        }

        NewCanvasCheck();
    }

    void NewCanvasSetup()
    {
        // The scrollbar value is progress over 60 levels. For example, furthestLevel 30 gives 0.5
        // and 60 gives 1.
        levelMapScrollbar.value = furthestLevel / 60f;
    }

    void NewCanvasCheck()
    {
       
        coinCountText.text = coinCount.ToString();

        if(!ShopScript.shopOpen && !OptionsScript.isOptionsOpen){

            // When neither panel is open the map canvas is shown; otherwise it is hidden.
            levelMapCanvas.SetActive(true);
        }
        else
        {
            levelMapCanvas.SetActive(false);
        }

        if (isLoading) {

            loadingImage.SetActive(true);
        }
        else
        {
            loadingImage.SetActive(false);
        }

        // The arrow is shown and animated only when furthestLevel is 0 and no panel is open; in
        // every other case it is hidden.
        if ((furthestLevel == 0) && !ShopScript.shopOpen && !OptionsScript.isOptionsOpen)
        {
            if (!arrowPointer.activeInHierarchy)
            {
                arrowPointer.SetActive(true);
            }

            // The cosine divided by 30 swings between −1/30 and 1/30. Multiplied by 2.4, this
            // moves the pivot's x around 0.5 by up to 0.08, so the arrow sways.
            oscillation = Mathf.Cos(Time.time * 4.8f) / 30;
            arrowPointer.GetComponent<RectTransform>().pivot = new Vector2((oscillation * 2.4f) + 0.5f, gameObject.transform.position.y);
        }
        else
        {
            arrowPointer.SetActive(false);
        }
    }

    public void OptionsButton() {

        if (GameStateScript.isSFX)
        {
            optionsSFX.PlayOneShot(optionsSFX.clip, 1f);
        }
        optionController.SetIsOptions(true);
    }

    /// <summary>
    /// Clears titleScreenAnimation and shows StartPanel, then reloads the same scene rather than
    /// another one. isLoading keeps NewCanvasCheck showing the loading image until the reload
    /// happens.
    /// </summary>
    public void BackToTitleButton() {
        if (GameStateScript.isSFX)
        {
            optionsSFX.PlayOneShot(optionsSFX.clip, 1f);
        }
        GameStateScript.titleScreenAnimation = false;
        StartPanel.SetActive(true);
        isLoading = true;
        loadingImage.SetActive(true);

        Application.LoadLevel(Application.loadedLevel);
    }

    public void LevelButton(int levelNum)
    {
        if (GameStateScript.isSFX)
        {
            optionsSFX.PlayOneShot(optionsSFX.clip, 1f);
        }
        isLoading = true;
        loadingImage.SetActive(true);

        // The chosen level is handed to the GameStateScript found by the GameController tag before
        // Game loads.
        GameObject.FindWithTag("GameController").GetComponent<GameStateScript>().setCurrentLevel(levelNum);

        Application.LoadLevel("Game");
    }

    /// <summary>
    /// Loads Game without choosing a level, so it plays whatever level GameStateScript already
    /// holds.
    /// </summary>
    public void FreePlayButton() {
        if (GameStateScript.isSFX)
        {
            optionsSFX.PlayOneShot(optionsSFX.clip, 1f);
        }
        isLoading = true;
        loadingImage.SetActive(true);

        Application.LoadLevel("Game");
    }

    /// <summary>
    /// Only sets the static flag; NewCanvasCheck then hides the map canvas on its next pass.
    /// </summary>
    public void ShopButton()
    {
        ShopScript.shopOpen = true;
    }
}
