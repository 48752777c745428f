/*
 * Drives the in-game HUD from FixedUpdate: each step it polls the player for distance and death
 * state, shows the main HUD only while the player is alive and no level end or win is under way,
 * and pulses the two tutorial circles when tutorial popups are on. Pause and Play toggle
 * Time.timeScale, the shared static pause flag and GameStateScript's playing state. The level
 * label is set through LevelEditor's load event, subscribed only while the component is enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class hudScript : MonoBehaviour, ILevelLoad {

	//New Hud version
	public GameObject newHUD, pauseButton;

	//free play
	public GameObject freePlayHUD;
	public Text currentLevel;
	public Text freePlayScore;
	public Text freePlayMultiplier;

	//public variables
	private float screenHeight, screenWidth;
	private Vector3 scale;
	private int distanceTraveled;
	public GameObject levelTrigger;
	private float startHeight;

	public Image leftCircle, rightCircle;
	
	//private variables
	private static bool isPaused;
	private bool dead;
	public Texture newLevel_ui;
	private bool levelAnimating;
	private bool scrollDown;
	private float barTime;
	private float barHeight;
	private float progress;//progress from 0.0 to 1.0
	
	//Objects
	private bool isLoading;
	public Player PlayerInstance;
	// Use this for initialization
	void Start ()
	{
		// isPaused is static and outlives scene loads, so each new HUD clears it.
		isPaused = false;
		dead = false;
		scale = GameStateScript.scale;
		screenWidth = GameStateScript.screenWidth;
		screenHeight = GameStateScript.screenHeight;
		PlayerInstance = GameObject.FindWithTag("Player").GetComponent<Player>();

	}

	void FixedUpdate ()
	{
		distanceTraveled = PlayerInstance.getDistanceTraveled();
		dead = PlayerInstance.getDeadState();
		NewGUI();
		if(dead)
		{
			if(leftCircle.gameObject.activeSelf)
			{
				leftCircle.gameObject.SetActive(false);
			}
			if(rightCircle.gameObject.activeSelf)
			{
				rightCircle.gameObject.SetActive(false);
			}
		}
	}
	
	void NewGUI()
	{
		freePlayHUD.SetActive(false);
		// Flags from other scripts gate the HUD: it hides as soon as the player dies, the level is
		// done or the player is winning.
		if(!dead && !transitionScript.levelDone &&!Player.isWinning )
		{
			newHUD.SetActive(true);
			if (GameStateScript.isTutorialPopups)
			{
				if(!leftCircle.gameObject.activeSelf)
				{
					leftCircle.gameObject.SetActive(true);
				}
				if(!rightCircle.gameObject.activeSelf)
				{
					rightCircle.gameObject.SetActive(true);
				}
				AnimateCircles();
			}
			else
			{
				if(leftCircle.gameObject.activeSelf)
				{
					leftCircle.gameObject.SetActive(false);
				}
				if(rightCircle.gameObject.activeSelf)
				{
					rightCircle.gameObject.SetActive(false);
				}
			}

		}
		else
		{
			newHUD.SetActive(false);
		}
		if(isPaused)
		{
			pauseButton.SetActive(false);
		}
		else
		{
			pauseButton.SetActive(true);
		}
	}
	
	
	
	public void PauseButton()
	{
		// While options are open the pause request is ignored, though the log line still runs.
		if (!OptionsScript.isOptionsOpen)
		{
			pauseButton.SetActive(false);
			Time.timeScale = 0;
			isPaused = true;
			GameObject.FindWithTag("GameController").GetComponent<GameStateScript>().setIsPlaying(false);
		}
		Debug.Log("PAUSE!");
	}
	
	public void PlayButton()
	{
		if (!OptionsScript.isOptionsOpen)
		{
			isPaused = false;
			GameObject.FindWithTag("GameController").GetComponent<GameStateScript>().setIsPlaying(true);
			Time.timeScale = 1;
		}
	}
	

	/// <summary>
	/// Raises barHeight at 2.5 per second until it passes -5, holds 1.5 s, then lowers it back
	/// below -(height + 50) * scale.x and clears levelAnimating.
	/// </summary>
	IEnumerator ScrollLevelBar()
	{
		while(barHeight<-5)
		{
			barHeight+=2.5f*Time.deltaTime;
			yield return null;
		}

		yield return new WaitForSeconds(1.5f);

		while(barHeight>0-(newLevel_ui.height+50)*scale.x)
		{
			barHeight-=2.5f*Time.deltaTime;
			yield return null;
		}
		levelAnimating = false;



	}
	
	void AnimateCircles()
	{
		// Scale swings between 0.9 and 1.1, one cycle about every 2.5 s (2π / 2.5).
		float currValue = 0.1f* Mathf.Cos(2.5f*Time.time)+1.0f;
		leftCircle.rectTransform.localScale = new Vector3(currValue, currValue, leftCircle.rectTransform.localScale.z);
		rightCircle.rectTransform.localScale = new Vector3(currValue, currValue, rightCircle.rectTransform.localScale.z);
	}

	public void SetLoad(bool load)
	{
		if (load)
		{
			isLoading=true;
		}
		else
		{
			isLoading=false;
		}
	}

	public bool getPauseState()
	{
		return isPaused;
	}
	
	public void setPauseState(bool pauseInput)
	{
		isPaused = pauseInput;
	}

	public void newLevelBar()
	{
		levelAnimating = true;
		barTime = 0;
		// The starting height matches the coroutine's lower bound, e.g. a 100-pixel-high texture
		// at scale.x 1 gives -150.
		barHeight = 0-(newLevel_ui.height+50)*scale.x;
		scrollDown = true;
	}

	public void OnLevelLoad(Level level)
	{
		currentLevel.text = "Level "+ level.LevelNumber.ToString();
	}

	/// <summary>
	/// Subscribing in OnEnable and removing in OnDisable keeps the static event from calling a
	/// disabled HUD.
	/// </summary>
	void OnEnable()
	{
		LevelEditor.LevelLoadEvent+= OnLevelLoad;
	}
	void OnDisable()
	{
		LevelEditor.LevelLoadEvent -= OnLevelLoad;
	}

}
