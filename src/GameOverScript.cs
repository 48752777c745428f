/*
 * Each frame copies the player's dead state, distance and coin count. It shows the game-over panel
 * and the ads button only when the player is dead, play has stopped, the loading image is hidden
 * and options are closed. The panel's texts come from GameStateScript and from saved scores. Its
 * buttons change scenes, show the leaderboard or open options.
 */
using UnityEngine;
using UnityEngine.UI;


public class GameOverScript : MonoBehaviour {
	// UI stuff
	public GameObject loadingImage;
	public GameObject gameOverPanel;
	public GameObject AdsWheelButton;
	public GameObject Thumbsupkai;
	public Text punnyText;
	public Text coinsTotal;
	public Text bscoretext;
	public Text cscoretext;

	public Sprite losebackboard;
	public Sprite winbackboard;

	// Free Play UI
	public GameObject gameOverPanelFP;
	public Text scoreFP;
	public Text punnyTextFP;
	public Text coinsEarnedFP;
	public Text coinsTotalFP;
	public Text highScoreFP;
	public GameObject recordDistanceFP;

	// Options for controlling mute
	public OptionsScript optionController;

	private Player player;
	private float screenWidth;
	private float screenHeight;
	private Vector3 scale;
	private Camera cam;

	// UI Textures
	public Texture2D border_ui;
	public Texture2D borderFreePlay_ui;
	public Texture levelScreen_ui;
	public Texture levelRetry_ui;
	public Texture recordDistance_ui;

	public GUISkin customSkin;
	public GUIStyle scoreStyle;
	public GUIStyle kaiStyle;

	public bool optionsopen = false;

	public bool dead = false;
	float buttonWidth;
	
	// Transition Screens
	private float alpha = 0;
	public Texture blackTexture;
	private GUITexture guiTexture;
	
	// Text Info
	private float distance;
	private int coinCount = 0;
	private int totalCoins;
	private int bestScore;
	private int curScore;

	
	void Start () {
		player = GameObject.FindWithTag ("Player").GetComponent<Player>();
	}

	void Update () {
		dead = player.getDeadState ();
		distance = player.getDistanceTraveled ();
		coinCount = player.getCoinCount ();
		NewUI ();
	}
	Rect borderRect;
	private void NewUI () {
		// Totals and scores are read only while the panel is shown, but the texts below are
		// written every frame from the last values read.
		if (dead && !GameStateScript.isPlaying && !loadingImage.activeInHierarchy && !optionsopen) {
			//show game over ui
			totalCoins = GameStateScript.numCoins;
			bestScore = PlayerPrefs.GetInt("bestscore");
			curScore = PlayerPrefs.GetInt("currentscore");
			gameOverPanel.SetActive(true);
			AdsWheelButton.SetActive(true);


		}
		else {
			//hide ui
			gameOverPanel.SetActive(false);
			AdsWheelButton.SetActive(false);
		}
		
		punnyText.text = GameStateScript.message;
		coinsTotal.text = totalCoins.ToString ("0");
		bscoretext.text = bestScore.ToString("0");
		cscoretext.text =  curScore.ToString("0");
		// A tie counts as a win: a best score of 120 and a current score of 120 give the win board
		// and show the thumbs-up image.
		if(bestScore > curScore){
			gameOverPanel.GetComponent<Image>().sprite = losebackboard;
			Thumbsupkai.SetActive(false);
		}else{
			gameOverPanel.GetComponent<Image>().sprite = winbackboard;
			Thumbsupkai.SetActive(true);
		}
		
	}

	public void LevelSelectButton(){
		loadingImage.SetActive(true);
		gameOverPanel.SetActive(false);
		AdsWheelButton.SetActive(false);
		PlayerPrefs.SetInt("alreadyplaying",1);
		Application.LoadLevel("LevelMap");
	}
	
	public void RestartButton(){

		PlayerPrefs.SetInt("alreadyplaying",1);
		Application.LoadLevel("Game");
	}

	public void LeaderBoardButton(){
		// Without an authenticated local user this button does nothing.
		if (Social.localUser.authenticated){
			
			Social.ShowLeaderboardUI();
		}

	}

	public void OptionsButton(){
		// optionsopen stays true so that NewUI keeps the panel hidden while options are open.
		optionsopen = true;
		gameOverPanel.SetActive(false);
		optionController.SetIsOptions(true);
		optionController.gameOverController= this.gameObject;
	}
}
