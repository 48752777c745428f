using UnityEngine;

/// <summary>
/// Holds game state in static fields that outlive scene loads, and persists it through PlayerPrefs.
/// </summary>
public class GameStateScript : MonoBehaviour, ILevelLoad {

	public static int furthestLevel = 0;

	public static float screenWidth;
	public static float screenHeight;
	public static Vector3 scale;
	float originalWidth = 2048f;
	float originalHeight = 1152f;

	public static int currentLevel = 0;
	int tempLevel = -1;

	public static int freePlayLevelDistance = 350;

	public static int numLevelThemes = 6;
	
	public static int dieHeight = -7;

	public static int numCoins = 50;

	public static bool isPlaying = false;
	
	public static bool isSFX = true;
	public static bool isMusic = true;
	public static bool isTutorialPopups = true;
	public static bool isLevelMapTutorial = true;
	public static bool storyPlayed = false;
	
	public static bool isStory = true;
	public static bool isEnding = false;

	public static bool hasLoaded = false;

	public static bool titleScreenAnimation = false;

	private bool devCheatsUnlocked = false;

	static string skinEquip;
	static string itemEquip;

	string scene;

	public static string message;

	public static GameStateScript gamestate;

	void Awake () {
		// A duplicate returns at once, so the session count, LoadGame and the screen scale run
		// only on the surviving instance.
		if(gamestate) {
			Destroy(gameObject);
			return;
		} else {
			gamestate = this;
			DontDestroyOnLoad(gameObject);
			//Check if its the first time loading for this device
			int numSessions = PlayerPrefs.GetInt("Sessions");
			PlayerPrefs.SetInt("Sessions", numSessions + 1);
			if(!hasLoaded){
				hasLoaded = true;
				LoadGame();
			}
		}

		screenWidth = Screen.width;
		screenHeight = Screen.height;
		
		// Scale is relative to a 2048×1152 layout. At 1024×576 it is (0.5, 0.5, 1).
		scale.x = screenWidth/originalWidth;
		scale.y = screenHeight/originalHeight;
		scale.z = 1;

		isPlaying = false;

		numLevelThemes = 6;

		dieHeight = -7;
		if (devCheatsUnlocked){
			currentLevel = 59;
			furthestLevel = 59;
			AddCoinsToTotal(10000);
		}
	}

	void OnApplicationResume() {
		int numSessions = PlayerPrefs.GetInt("Sessions");
		PlayerPrefs.SetInt("Sessions", numSessions + 1 );
	}

	void OnApplicationPause(bool pauseStatus) {
		// The engine sends no resume message of its own: coming back from a pause is a resume.
		if (!pauseStatus)
			OnApplicationResume();
		// State is saved on both pausing and resuming.
		SaveState ();
	}

	void OnApplicationQuit() {
		SaveState ();
	}

	void Update () {
		// T toggles between normal and half game speed.
		if(Input.GetKeyDown(KeyCode.T)) {
			if(Time.timeScale == 1) {
				Time.timeScale = 0.5f;
			} else {
				Time.timeScale = 1f;
			}
		}
	}

	public GoalType endRequirement;
	public float amount;
	void FixedUpdate () {
		if(isPlaying) {
			if(Application.loadedLevelName == "Game"){
				//Getting a reference to the player
				GameObject tempPlayer = GameObject.FindWithTag("Player");
				Player tempPlayerScript = tempPlayer.GetComponent<Player>();

				//Getting the distance
				float currentDistance = tempPlayerScript.getDistanceTraveled();

				//Looping through each different level theme
				for(int i = 1; i < numLevelThemes + 1; i++) {

					switch(endRequirement) {
					case GoalType.GetToEnd:
						//Checking if the level is over
						if(currentDistance >= amount) {
							//Call this once to end the level, and dont call it if isWinning is false
							if(!Player.isWinning){
								tempPlayerScript.StartEndOfLevel();
							}

							//Check to see if the music has fadedand call the fade if not
							if(!GameMusicScript.musicFading){
								GameObject.FindWithTag("gamemusic").GetComponent<GameMusicScript>().StartMusicFade();
							} 

							//Save the current level to furthestLevel
							if(currentLevel > furthestLevel) {
								furthestLevel = currentLevel;
								SaveState ();
							}

							//Check if player is in the ending level
							if((Player.isWinning) && (currentLevel == 59) && !isEnding) {
								SaveState ();
								isEnding = true;
								isStory = false;
								tempPlayerScript.StartEndOfLevel ();
							}
						}
						break;
					case GoalType.BounceNumWaves:
						if(tempPlayerScript.getBounceCount() >= amount) {
							//Call this once to end the level, and dont call it if isWinning is false
							if(!Player.isWinning){
								tempPlayerScript.StartEndOfLevel();
							}
							//Check to see if the music has fadedand call the fade if not
							if(!GameMusicScript.musicFading){
								GameObject.FindWithTag("gamemusic").GetComponent<GameMusicScript>().StartMusicFade();
							} 
							//Save the current level to furthestLevel
							if(currentLevel > furthestLevel) {
								furthestLevel = currentLevel;
								SaveState ();
							}
							//Check if player is in the ending level
							if((Player.isWinning) && (currentLevel == 59) && !isEnding) {
								SaveState ();
								isEnding = true;
								isStory = false;
								tempPlayerScript.StartEndOfLevel ();
							}
						}
						break;
					case GoalType.CollectNumCoins:
						if(tempPlayerScript.getCoinCount() >= amount) {
							//Call this once to end the level, and dont call it if isWinning is false
							if(!Player.isWinning){
								tempPlayerScript.StartEndOfLevel();
							}
							//Check to see if the music has fadedand call the fade if not
							if(!GameMusicScript.musicFading){
								GameObject.FindWithTag("gamemusic").GetComponent<GameMusicScript>().StartMusicFade();
							} 
							//Save the current level to furthestLevel
							if(currentLevel > furthestLevel) {
								furthestLevel = currentLevel;
								SaveState ();
							}
							//Check if player is in the ending level
							if((Player.isWinning) && (currentLevel == 59) && !isEnding) {
								SaveState ();
								isEnding = true;
								isStory = false;
								tempPlayerScript.StartEndOfLevel ();
							}
						}
						break;
					}
				}
			}
		}
	}

	void OnLevelWasLoaded(int level)
	{
		// The cases follow scene build indices 0, 1 and 2. The death count resets only on index 0.
		switch(level)
		{
		case 0:
			scene = "levelmap";
			Player.deathCount = 0;
			break;
		case 1:
			scene = "game";
			break;
		case 2:
			scene = "credits";
			break;
		default:
			scene = "unknown";
			break;
		}

		tempLevel = level;
	}

	public void setIsPlaying(bool newState) {
		// A message is chosen only when play goes from running to stopped. Range(0,100) yields
		// 0–99, so "Poop." appears 1% of the time. A score equal to the best uses the good puns.
		if(!newState && isPlaying) {
			int roll = Random.Range (0,100);
			if(roll == 0) {
				message = "Poop.";
			} else if(PlayerPrefs.GetInt("currentscore") < PlayerPrefs.GetInt("bestscore")) {
				message = badPuns[Random.Range (0,badPuns.Length)];
			} else {
				message =  puns[Random.Range (0,puns.Length)];
			}
		}
		isPlaying = newState;
		SaveState();
	}

	public static void AddCoinsToTotal(int amount) {
		numCoins += amount;
	}

	public static void decreaseCoins(int amount) {
		numCoins -= amount;
	}

	/// <summary>
	/// Flags are stored as "true"/"false" strings. LoadGame treats anything but "false", including
	/// a key never saved, as true.
	/// </summary>
	public static void SaveState() {
		//Save the game
		PlayerPrefs.SetInt("coins", numCoins);
		PlayerPrefs.SetInt ("furthestLevel", furthestLevel);

		if(isMusic)
			PlayerPrefs.SetString ("isMusic", "true");
		else
			PlayerPrefs.SetString ("isMusic", "false");
		
		if(isSFX)
			PlayerPrefs.SetString ("isSFX", "true");
		else
			PlayerPrefs.SetString ("isSFX", "false");
		
		if(isTutorialPopups)
			PlayerPrefs.SetString ("isTutPop", "true");
		else
			PlayerPrefs.SetString ("isTutPop", "false");


		if(isStory)
			PlayerPrefs.SetString ("isStory", "true");
		else
			PlayerPrefs.SetString ("isStory", "false");

		PlayerPrefs.Save ();
	}

	void LoadGame() {
		numCoins = PlayerPrefs.GetInt ("coins");
		furthestLevel = PlayerPrefs.GetInt ("furthestLevel");

		string isMusicString = PlayerPrefs.GetString ("isMusic");
		string isSFXString = PlayerPrefs.GetString ("isSFX");
		string isTutPopString = PlayerPrefs.GetString ("isTutPop");
		string isStoryString = PlayerPrefs.GetString ("isStory");

		if(isMusicString == "false")
			isMusic = false;
		else
			isMusic = true;
		if(isSFXString == "false")
			isSFX = false;
		else
			isSFX = true;
		if(isTutPopString == "false")
			isTutorialPopups = false;
		else
			isTutorialPopups = true;
		if(isStoryString == "false")
			isStory = false;
		else
			isStory = true;

	}

	public static int getFurthestLevel() {
		return furthestLevel;
	}
	
	public static int getLevel() {
		return currentLevel;
	}

	public void setCurrentLevel(int currentLvl) {
		currentLevel = currentLvl;
	}

	public static void setIsLevelMapTutorial(bool state) {
		isLevelMapTutorial = state;
	}

	public static void setIsStory(bool state) {
		isStory = state;
		if(isStory)
			PlayerPrefs.SetString ("isStory", "true");
		else
			PlayerPrefs.SetString ("isStory", "false");
		
		SaveState ();
	}

	public static void setIsEnding(bool state) {
		isEnding = state;
	}
	
	public static void setItemEquip(string newItem) {
		itemEquip = newItem;
	}
	
	public static string getItemEquip() {
		return itemEquip;
	}

	public static void setSkinEquip(string newSkin) {
		skinEquip = newSkin;
	}

	public static string getSkinEquip() {
		return skinEquip;
	}






	public void OnLevelLoad(Level level) {
		// LevelNumber starts at 1 and currentLevel at 0, so level 60 becomes index 59, the ending
		// level.
		currentLevel = level.LevelNumber -1;
		
		endRequirement = level.TypeOfGoal;
		amount = level.Amount;

	}
	
	private void OnEnable() {
		LevelEditor.LevelLoadEvent += OnLevelLoad;
	}
	
	private void OnDisable() {
		LevelEditor.LevelLoadEvent -= OnLevelLoad;
	}







	string[] puns = new string[]{
		"Con-cat-ulations!", "Purrfect Job!", "Pawsome Job!", 
		"You're one cool cat!", "Paw-sitively \nPaw-some!", 
		"You're kitten' me!", "Cool Cat-ittude",
		"Too Good! Are you \na Cheetah?","E-fur-yone thinks \nyou're paw-some!",
		"Too Good! You're \nfreaking Meow-t!"
	};
	string[] badPuns = new string[]{
		"You're kitten' me!","I'm appawlled!",
		"What a \nCAT-astrophe!","I just want to \nfurget this...",
		"Stay pawsitive!", "Is there a \npurr-oblem?",
		"I'm gonna throw \na hissy fit",
		"You're making me a \nsour puss!","You're making me \nfur-own!",
		"Purrr-haps you could \ntry again?", "You've got to \nim-purr-ove!",
		"Paw-lease stop \ndying!"
	};
}
