/*
 * Runs the options overlay and the scene switches shared by menus and gameplay. The toggle methods
 * flip flags held in GameStateScript and repaint the matching check-box sprite, and SetIsOptions
 * shows or hides the overlay and repaints all three boxes. BackButton, also fired by Escape, hands
 * control back to whichever caller is wired in. The scene-switch methods stop every active
 * AudioSource before loading. OnGUI draws a dimmed backdrop with a border while the static
 * isOptionsOpen flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsScript : MonoBehaviour
{

    /// <summary>
    /// Static, so every script sees one value; PauseMenuScript reads it to keep its pause panel
    /// hidden, and OnGUI draws only while it is true.
    /// </summary>
    public static bool isOptionsOpen = false;
    public GameObject optionsCanvas;
    public GameObject gameOverController;
    public GameObject startMenuController;

    // current screen dimensions
    private float screenHeight;
    private float screenWidth;
    private Vector3 scale;

    public Texture check_ui;
    public Texture uncheck_ui;
    public Texture back_ui;
    public Texture tutorial_ui;
    public Texture reset_ui;
    public Texture resetPopup_ui;
    public Texture yes_ui;
    public Texture no_ui;
    public Texture border_ui;
    public Texture circleButton_ui;
    public Texture loading_ui;

    public GameObject endButtonLocked;
    public GameObject endButtonUnlocked;

    public GameObject optionsOverlay;

    public GameObject loadingText;

    public Image musicCheckBox;
    public Image SFXCheckBox;
    public Image tutorialCheckBox;

    /// <summary>
    /// Index 0 is the sprite for a setting that is on, index 1 for one that is off.
    /// </summary>
    public Sprite[] checkBoxes = new Sprite[2];

    public GUISkin customSkin;



    //Fading stuff
    private float alpha;
    public Texture blackTexture;
    GUITexture guiTexture;

    //window settings
    private Rect optionsRect;
    private Rect popupRect;

    private bool isLoading;
    private AudioSource[] allAudioSources;

    // Use this for initialization

    void Start() {
        // Screen size and scale are copied once here, so the rectangles below keep the values from
        // this moment.
        scale = GameStateScript.scale;
        screenWidth = GameStateScript.screenWidth;
        screenHeight = GameStateScript.screenHeight;
        // Width and height are the border's size scaled by scale.x, the same size the centring
        // uses, so the box keeps its aspect and sits in the middle of the screen.
        optionsRect = new Rect((screenWidth - border_ui.width * scale.x) * 0.5f, (screenHeight - border_ui.height * scale.x) / 2, border_ui.width * scale.x, border_ui.height * scale.x);
        popupRect = new Rect((screenWidth - resetPopup_ui.width * scale.x) * 0.5f, (screenHeight - resetPopup_ui.height * scale.x) / 2, resetPopup_ui.width * scale.x, resetPopup_ui.height * scale.x);
        isLoading = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Escape calls BackButton on every press, whether or not the overlay is showing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackButton();
        }

    }

    private void OnLevelWasLoaded(int level)
    {
        if (isLoading)
        {
            isLoading = false;
        }


    }
    //Starting, level 1 and 2, and the start of levels
    public void StartScreens()
    {
        // Time scale is put back to 1 before the load because Time.timeScale is global, and a
        // paused value would carry into the next scene.
        isLoading = true;
        loadingText.SetActive(true);
        optionsCanvas.SetActive(false);
        isOptionsOpen = false;
        Time.timeScale = 1;
        // Only in scene index 1 (Game) is a HUD expected; elsewhere FindWithTag would find nothing
        // to unpause.
        if(Application.loadedLevel == 1)
        {
            GameObject.FindWithTag("HUD").GetComponent<hudScript>().setPauseState(false);
        }

        optionsOverlay.SetActive(false);
        GameStateScript.setIsStory(true);

        // Only active objects are returned, so any source playing now is stopped before the scene
        // switch.
        allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

        foreach (AudioSource audio in allAudioSources)
        {
            audio.Stop();
        }

        Application.LoadLevel("LevelMap");
    }

    //Ending, leading to the credits scene
    public void EndScreens()
    {
        isLoading = true;
        loadingText.SetActive(true);
        optionsCanvas.SetActive(false);
        isOptionsOpen = false;
        Time.timeScale = 1;

        // As in StartScreens, the HUD is looked for only in scene index 1 (Game).
        if (Application.loadedLevel == 1)
        {
            GameObject.FindWithTag("HUD").GetComponent<hudScript>().setPauseState(false);
        }

        optionsOverlay.SetActive(false);
        // Sets the ending flag in GameStateScript before Credits loads; CreditsButton loads the
        // same scene without setting it.
        GameStateScript.setIsEnding(true);

        allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

        foreach (AudioSource audio in allAudioSources)
        {
            audio.Stop();
        }

        Application.LoadLevel("Credits");
    }

    // controls the turning on and off of options UI check boxes
    public void UpdateMusicUI()
    {
        if(GameStateScript.isMusic)
        {
            musicCheckBox.sprite = checkBoxes[0];
        }
        else
        {
            musicCheckBox.sprite = checkBoxes[1];
        }
    }

    public void UpdateSFXUI()
    {
        if(GameStateScript.isSFX)
        {
            SFXCheckBox.sprite = checkBoxes[0];
        }
        else
        {
            SFXCheckBox.sprite = checkBoxes[1];
        }
    }

    public void UpdateTutorialUI()
    {
        if(GameStateScript.isTutorialPopups)
        {
            tutorialCheckBox.sprite = checkBoxes[0];
        }
        else
        {
            tutorialCheckBox.sprite = checkBoxes[1];
        }
    }

    // +++++++ OPTIONS BUTTONS +++++++++

    public void ToggleMusic()
    {
        // The flag is saved straight away, then the sprite is refreshed from the new value.
        GameStateScript.isMusic = !GameStateScript.isMusic;
        GameStateScript.SaveState();
        UpdateMusicUI();
    }

    public void ToggleSFX()
    {
        GameStateScript.isSFX = !GameStateScript.isSFX;
        GameStateScript.SaveState();
        UpdateSFXUI();

    }

    public void ToggleTutorials()
    {
        // Only the flag and its sprite change here; this method makes no SaveState call.
        GameStateScript.isTutorialPopups = !GameStateScript.isTutorialPopups;
        UpdateTutorialUI();
    }

    /// <summary>
    /// Repainting all three boxes on every open or close keeps them in step with GameStateScript,
    /// even if the flags changed elsewhere.
    /// </summary>
    public void SetIsOptions(bool state)
    {
        if(state)
        {
            optionsOverlay.SetActive(true);
        }
        else
        {
            optionsOverlay.SetActive(false);
        }
        UpdateMusicUI();
        UpdateSFXUI();
        UpdateTutorialUI();
    }

    public void BackButton()
    {
        optionsOverlay.SetActive(false);
        // The return target follows which controllers are assigned. With neither, play is in
        // progress and the HUD is paused again. With only gameOverController, its options flag is
        // cleared. With startMenuController set, its menu panel is shown again, even if
        // gameOverController is also set.
        if (gameOverController == null && startMenuController == null)
        {
            // Setting pause to true lets PauseMenuScript.Update bring its pause panel back on the
            // next frame.
            GameObject.FindWithTag("HUD").GetComponent<hudScript>().setPauseState(true);
          
        }
        else if (startMenuController == null)
        {
            gameOverController.GetComponent<GameOverScript>().optionsopen = false;
        }
        else
        {
            startMenuController.GetComponent<TutorialPopUp>().menuPanel.SetActive(true);
        }
    }

    public void CreditsButton()
    {
        // Same stop-then-load order as StartScreens, but timeScale and the overlay are left as
        // they are.
        allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

        foreach (AudioSource audio in allAudioSources)
        {
            audio.Stop();
        }
        Application.LoadLevel("Credits");
    }

    public void Menu()
    {
        allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

        foreach (AudioSource audio in allAudioSources)
        {
            audio.Stop();
        }
        Application.LoadLevel("startup");
    }

    private void OnGUI()
    {
        GUI.skin = (customSkin);
        if (isOptionsOpen)
        {
            // A full-screen black texture at 60% alpha dims the scene, then alpha returns to 1 so
            // the border draws opaque.
            alpha = 0.6f;
            GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha);
            GUI.DrawTexture(new Rect(0, 0, screenWidth, screenHeight), blackTexture);
            alpha = 1.0f;
            GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha);


            GUI.Label(optionsRect, border_ui);

            // The background colour ends as opaque white for any GUI drawn after this.
            GUI.backgroundColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
            GUI.backgroundColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }
}
