/*
 * Keeps the pause panel in step with the HUD's pause state and handles the pause menu buttons.
 * Each frame, Update copies the HUD state into isPaused, and NewUI shows or hides the panel. The
 * buttons save coins, load scenes or open options. unPause restores time and tells the HUD and
 * GameStateScript that play has resumed.
 */
using UnityEngine;

public class PauseMenuScript : MonoBehaviour
{
    private static bool isPaused;
    public hudScript hudController;
    public Player playerController;
    public OptionsScript optionController;
    public GameObject loadingImage;
    public GameObject skipTutButton;
    public GameObject levelSelectButton;

    public GameObject pausePanel;

	// Use this for initialization
	void Start ()
    {
        isPaused = false;
        NewUIStart();
        // These lookups replace whatever was set in the inspector, so a HUD and a Player must be
        // tagged in the scene.
        hudController = GameObject.FindWithTag("HUD").GetComponent<hudScript>();
        playerController = GameObject.FindWithTag("Player").GetComponent<Player>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        isPaused = hudController.getPauseState();

        NewUI();
	}

    private void NewUIStart()
    {
        levelSelectButton.SetActive(true);
        skipTutButton.SetActive(false);
        loadingImage.SetActive(false);
    }

    private void NewUI()
    {
        // When paused with options open, neither branch runs and the panel keeps its current
        // state.
        if(isPaused && !OptionsScript.isOptionsOpen)
        {
            pausePanel.SetActive(true);
        }

        if(!isPaused)
        {
            pausePanel.SetActive(false);
        }
    }

    public void RetryButton()
    {
        PlayerPrefs.SetInt("alreadyplaying", 1);
        Debug.LogError("saving coins - restart");
        GameStateScript.AddCoinsToTotal(playerController.getCoinCount());
        GameStateScript.SaveState();
        Application.LoadLevel("Game");
        // The load is not immediate, so unPause still runs here; the timeScale of 1 it sets is
        // global and holds in the new scene.
        unPause();
    }

    public void LevelSelectButton()
    {
        PlayerPrefs.SetInt("alreadyplaying", 1);
        loadingImage.SetActive(true);
        pausePanel.SetActive(false);
        GameStateScript.AddCoinsToTotal(playerController.getCoinCount());
        GameStateScript.SaveState();
        Application.LoadLevel("LevelMap");
        unPause();
    }

    public void OptionsButton()
    {
        optionController.SetIsOptions(true);
        pausePanel.SetActive(false);
        // Clearing the HUD pause stops Update from reopening the panel; OptionsScript.BackButton
        // sets it true again on return.
        isPaused = false;
        GameObject.FindWithTag("HUD").GetComponent<hudScript>().setPauseState(isPaused);
    }

    public void PlayButton()
    {
        unPause();
    }

    private void unPause()
    {
        isPaused = false;
        Time.timeScale = 1;
        GameObject.FindWithTag("HUD").GetComponent<hudScript>().setPauseState(isPaused);
        GameObject.FindWithTag("GameController").GetComponent<GameStateScript>().setIsPlaying(true);
    }

    public void setIsOptions(bool state)
    {
        GameObject.FindWithTag("HUD").GetComponent<hudScript>().setPauseState(false);
    }
}
