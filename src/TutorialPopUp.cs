using UnityEngine;
using UnityEngine.UI;

public partial class TutorialPopUp : MonoBehaviour, ILevelLoad
{

	//Menu panels
	public GameObject HUDPanel;
	public GameObject menuPanel, tutorialPanel;
	public GameObject progressPanel;
	public GameObject loadingimage;
	public OptionsScript optionController;
	public bool isShowingPopUps;
	public bool levelNeedsPopUps;
	public GameObject leftBack;
	public GameObject rightBack;
	public Vector3 leftBackPos;
	public Vector3 rightBackPos;
	private int levelNumber;
	public GameObject objectivePanel;
	public GameObject objectiveDisplay;
	public Sprite[] objectiveImageSprite;
	public Text PopUpTextBox;
	public Text levelIndicator;
	public Text objectiveType;
	public Image objectiveImage;
	private GoalType endRequirement;
	private bool showingObjective;
	private float animationTimer;
	private bool objectiveShown;
	private bool renderBool;
	private GameObject catModel;
	private GameObject boardModel;
	private GameObject glassesModel;
	private GameObject hatHolder;



	void Start () 
	{
		ConvertPosToScale(ref leftBackPos);
		ConvertPosToScale(ref rightBackPos);
	}
	//Load all data associated with level
	public void OnLevelLoad(Level level)
	{
		//Get References to player Elements
		catModel = GameObject.FindWithTag("catModel");
		boardModel = GameObject.FindWithTag("surfboard");
		glassesModel = GameObject.FindWithTag("Glasses");
		hatHolder = GameObject.FindWithTag("Hat Holder");

		// Pop-ups show only when the option is on and the level has tutorial content. Otherwise
		// the objective banner animates instead.
		levelNeedsPopUps = level.HasTutorialElements;//check if the current level has any popups
		isShowingPopUps = GameStateScript.isTutorialPopups;
		levelIndicator.text = "Level: " +level.LevelNumber.ToString();//Display Level Indicator
		endRequirement =level.TypeOfGoal; //Display which goal to play
		// Each goal type maps to a fixed sprite index 0 to 2, so objectiveImageSprite needs at
		// least three entries.
		switch (endRequirement)
		{
		case GoalType.GetToEnd:
			objectiveType.text = "Travel the Distance!";
			objectiveImage.sprite = objectiveImageSprite[0];
			break;
		case GoalType.CollectNumCoins:
			objectiveType.text = "Collect "+level.Amount.ToString()+" coins!";
			objectiveImage.sprite = objectiveImageSprite[1];
			break;
		case GoalType.BounceNumWaves:
			objectiveType.text = "Bounce on "+level.Amount.ToString()+" waves!";
			objectiveImage.sprite = objectiveImageSprite[2];
			break;
		}

		if(isShowingPopUps && levelNeedsPopUps)//Check if the tut pop-up options are activated and if the current level has required pop-ups。 
		{
			//Check if the player has already played this level
			if (PlayerPrefs.GetInt("alreadyplaying")!=1)
			{
				//Hide the components of the player
				catModel.GetComponent<SkinnedMeshRenderer>().enabled=false;
				boardModel.GetComponent<MeshRenderer>().enabled=false;
				glassesModel.GetComponent<MeshRenderer>().enabled=false;
				hatHolder.SetActive(false);
				
				//Pause the game
				Time.timeScale=0;
				
				//Display the level popUp
				DisplayPopUp(level.PopUpText);
				
				//Hide the unnecessary UI elements
				HUDPanel.SetActive(false);
				progressPanel.SetActive(false);
				
				//Enable the menu where the directions will be displayed
				menuPanel.SetActive(true);
			}
			
			//The player has alreay played the level
			else
			{
				Time.timeScale = 1;
			}

		}
		else
		{
			showingObjective=true;

		}
		
	}
	
	void Update()
	{
		if(showingObjective && !objectiveShown)
		{
			DisplayObjective();
		}
	}
	
	public void DisplayObjective()
	{
		// Time.fixedDeltaTime inside MoveTo ignores timeScale, so the panels still move while the
		// game is paused.
		MoveTo(leftBack, leftBackPos,1000);
		MoveTo(rightBack, rightBackPos,1000);
		if(leftBack.transform.position.x>=leftBackPos.x*0.5f)
		{
			objectiveDisplay.SetActive(true);
		}

		// The timer uses unscaled time so it runs even when timeScale is 0. After 1.2 s the panel
		// hides and play resumes.
		animationTimer+=Time.unscaledDeltaTime;
		if(animationTimer>=1.2f) //Display for this amount of seconds before starting
		{
				
				objectivePanel.SetActive(false);
				Time.timeScale=1;
				animationTimer=0;
				objectiveShown = true;
		}
	}
	
	private void MoveTo(GameObject _obj, Vector3 _endPos,float _speed)//New speed attribute for all MoveTo() invocations. E.g375.0f
	{
		float distanceToMove =_speed*Screen.width / 535.0f * Time.fixedDeltaTime;
		_obj.transform.position = Vector3.MoveTowards(_obj.transform.position, _endPos, distanceToMove);
	}
	
	public void ContinueButton()
	{
		// "firsttime" is 0 before any run, 1 after the skipper sends the player to the tutorial,
		// and 2 after the first Continue. The first press only closes the tutorial panel; later
		// presses restore the player and HUD.
		if(PlayerPrefs.GetInt("firsttime")== 2)//special case for the first level
		{
			catModel.GetComponent<SkinnedMeshRenderer>().enabled=true;
			boardModel.GetComponent<MeshRenderer>().enabled=true;
			glassesModel.GetComponent<MeshRenderer>().enabled=true;
			hatHolder.SetActive(true);
			HUDPanel.SetActive(true);
			progressPanel.SetActive(true);
			menuPanel.SetActive(false);
			Time.timeScale=1;
		}
		else
		{
			PlayerPrefs.SetInt("firsttime", 2);//check if it is the first time or not
			tutorialPanel.SetActive(false);
		}
	}
	
	public void OptionsButton()
	{
		menuPanel.SetActive(false);
		optionController.SetIsOptions(true);
		optionController.startMenuController=gameObject;
	}

	public void CreditsButton()
	{
		loadingimage.SetActive(true);
		Application.LoadLevel("Credits");
	}
	
	public void ShopButton()
	{
		loadingimage.SetActive(true);
		Time.timeScale = 1;
		Application.LoadLevel("LevelMap");
	}

	private void DisplayPopUp(string textToDisplay)
	{
		PopUpTextBox.text = textToDisplay;
	}


	void OnEnable()
	{
		// The event is unsubscribed on disable so a disabled popup gets no level loads.
		LevelEditor.LevelLoadEvent+= OnLevelLoad;
	}
	void OnDisable()
	{
		LevelEditor.LevelLoadEvent -= OnLevelLoad;
	}
}
