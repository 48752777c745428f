/*
 * Runs the title screen: Start converts the editor-set target positions, adds click sound sources
 * and copies screen metrics from GameStateScript, then Update slides the cat, logo and buttons
 * toward their targets each frame. The Start button either begins the wave transition, which
 * slides the start panel away, or starts a timed story of slides drawn by OnGUI that ends by
 * loading the Tutorial scene. Music mute state follows GameStateScript.isMusic every frame, and
 * the other buttons open options, credits or an external page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public partial class StartMenuScript : MonoBehaviour
{
	//Public properties of start menu for positioning in editor
	public GameObject startPanel;
	public GameObject catOnWave;
	public GameObject titleLogo;
	public GameObject startButtons;
	public GameObject waveTransition;
	public Vector3 catOnWavePos;
	public Vector3 titleLogoPos;
	public Vector3 startButtonsPos;
	public Vector3 wavePosA;
	public Vector3 wavePosB;
	public Vector3 wavePosC;
	public Vector3 startPanelEndPos;
	public GameObject loadingImage;
	public OptionsScript OptionsControl;
	public GameObject loadingIndicator;
	public GUISkin customSkin;
	public AudioSource buildup, storyMusic, storySFX,title;
	public AudioClip startClip, optionsClip;
	private AudioSource startSound, optionsSound;
	public Texture storyInstructions;
	public Texture[] story = new Texture[5];
	public GameObject black;

	//Loose bools
	private int currentFrame;
	private bool isStory;
	private bool isEnding;

	//time variables
	private float displayStartTime;

	private bool isLoading;

	//public variables
	public float screenHeight, screenWidth;
	private Vector3 scale;
	public bool IsStory
	{
		get {return isStory;}
		set {isStory=value;}
	}
	public Vector3 Scale
	{
		get{return scale;}
	}

	public Camera cam;
	private float camAspect;

	private Rect faceRect, twitRect;


	//Distance variable
	private int currentDay;

	//new button variables
	public GameObject secretObject;
	private float secretTimer;
	private bool isSecretShown;
	private bool isTransitioning;


	/// <summary>
	/// Caps the frame rate; MoveTo steps a fixed amount per call, so the slide speeds follow this
	/// rate.
	/// </summary>
	void Awake()
	{
		Application.targetFrameRate = 30;
		Debug.Log("setting frame-rate to 30fps");
	}

	void Start()
	{
		if(GameStateScript.isMusic)
		{
		buildup.Play();
			// The title loop is scheduled to begin 7.79 s after buildup starts.
			title.PlayDelayed(7.79f);
		}
		// Targets are passed by ref so the converted value replaces the editor value before any
		// MoveTo uses it.
		ConvertPosToScale(ref catOnWavePos);
		ConvertPosToScale(ref titleLogoPos);
		ConvertPosToScale(ref startButtonsPos);
		ConvertPosToScale(ref wavePosA);
		ConvertPosToScale(ref wavePosB);
		ConvertPosToScale(ref wavePosC);
		ConvertPosToScale(ref startPanelEndPos);
		startSound = gameObject.AddComponent<AudioSource>();
		startSound.clip = startClip;
		optionsSound = gameObject.AddComponent<AudioSource>();
		optionsSound.clip = optionsClip;
		GameObject.FindWithTag("GameController").GetComponent<GameStateScript>().setIsPlaying(false);
		isEnding = GameStateScript.isEnding;

		scale = GameStateScript.scale;
		screenWidth = GameStateScript.screenWidth;
		screenHeight = GameStateScript.screenHeight;

		// Must follow the screen metric copy above, since the rects are built from screenWidth,
		// screenHeight and scale.
		CalculateSocialRects();
	}

	void Update()
	{
		// The transition takes priority; otherwise the intro slide-in runs every frame outside the
		// story, and MoveTowards stops at the target, so calls after arrival leave objects in
		// place.
		if(isTransitioning)
		{
			LevelTransition();
		}
		else if(!isStory)
		{

			StartTransition();
		}

		if(!GameStateScript.isMusic)
		{
			title.mute = true;
			buildup.mute = true;
		}
		else if(GameStateScript.isMusic)
		{
			if(title.mute || buildup.mute)
				{
				if(!title.isPlaying)
				{
					title.Play();
				}
				title.mute = false;
				buildup.mute=false;
			}
		}



		if(isStory)
		{
			// Seconds since StartButton began the story; the else-if chain advances at most one
			// slide per Update, e.g. at 9 s frame 0 becomes 1 this Update and 2 the next.
			float time = Time.time - displayStartTime;

			//Ending story
			if (time > 22.8f && currentFrame == 4)
			{
				// Past 22.8 s with the fifth slide showing, the story flag is cleared both here
				// and in GameStateScript and the Tutorial scene loads.
				GameStateScript.setIsStory(false);
				isStory = false;
				Application.LoadLevel("Tutorial");
			}
			else if (time > 17.398f && currentFrame == 3)
			{
				currentFrame = 4;
			}
				
			//Middle part of story
			else if (time > 15.005f && currentFrame == 2)
			{
				currentFrame = 3;
			}
			else if (time > 8.477f && currentFrame == 1)
			{
				currentFrame = 2;
			}
			else if (time > 5.494f && currentFrame == 0)
			{
				currentFrame = 1;
			}
		}
		NewButtonsCheck();

	}

	void OnGUI()
	{
		GUI.skin = customSkin;
		if (isStory)
		{
			if (currentFrame < story.Length)
			{
				black.SetActive(true);
				// Draws the slide centred, 4/3 of the screen height tall with a width keeping the
				// texture's ratio, e.g. screenHeight 600 and a 1024x768 texture give 1066.7 by
				// 800.
				GUI.Label(new Rect(0f, 0f, screenHeight*story[currentFrame].width*4f/(story[currentFrame].height*3f),screenHeight*4f/3f){center = new Vector2(screenWidth*0.5f, screenHeight*0.5f)}, story[currentFrame]);
			}
			else
			{
				// First story is now done
				if (PlayerPrefs.GetInt("FirstStory")==0)
				{
					// Only reached once currentFrame is past the end of story; the analytics event
					// is sent just once, with the FirstStory pref marking it done.
					String eventName = "Introduction Completed";
					Dictionary<string, object> props = new Dictionary<string, object> {
						{ "Status", "Completed" }
						                };
					Mixpanel.SendEvent(eventName, props);
					PlayerPrefs.SetInt("FirstStory",1);
				}

				GameStateScript.setIsStory(false);

				GameStateScript.SaveState();
			}
		}
		else
		{
			black.SetActive(false);
		}
	}

	/// <summary>
	/// Keeps the secret object visible until secretTimer, set to 0.4 s by SecretButton, counts down
	/// to zero.
	/// </summary>
	void NewButtonsCheck()
	{
		if(isSecretShown)
		{
			secretObject.SetActive(true);
			secretTimer-=Time.deltaTime;
			if(secretTimer<=0)
			{
				isSecretShown = false;
				secretObject.SetActive(false);
			}
		}
	}
	
	//A universal position interpolator
	public void MoveTo(GameObject _obj, Vector3 _endPos,float _speed)
	{
		// Step length per call is speed times Screen.width / 535 times the fixed timestep, e.g.
		// speed 500, width 1070 and fixedDeltaTime 0.02 give 20 units.
		float distanceToMove =_speed*Screen.width / 535.0f * Time.fixedDeltaTime;
		_obj.transform.position = Vector3.MoveTowards(_obj.transform.position, _endPos, distanceToMove);
	}
	
	public void LevelTransition()
	{
		// Three phases chosen by the wave's x: a fast move to A until within 5 units, a slow move
		// to B while the start panel slides out, then a fast move to C once within 2 units of B.
		if(waveTransition.transform.position.x<wavePosA.x-5)
		{
			MoveTo(waveTransition, wavePosA, 300.0f);
		}
		else if(waveTransition.transform.position.x<wavePosB.x-2)
		{
			MoveTo(waveTransition, wavePosB, 70.0f);
			MoveTo(startPanel, startPanelEndPos, 800.0f);
			// OnLevelWasLoaded reads this flag to keep the start panel hidden when the scene loads
			// again.
			GameStateScript.titleScreenAnimation = true;
		}
		else
		{
			MoveTo(waveTransition, wavePosC, 800.0f);
		}
	}
	
	//Controls the scrolling in and out of the various menu panels
	public void StartTransition()
	{
		MoveTo(catOnWave, catOnWavePos, 850.0f);
		MoveTo(titleLogo, titleLogoPos, 500.0f);
		MoveTo(startButtons, startButtonsPos, 500.0f);
	}

	public void SecretButton()
	{
		secretTimer=0.4f;
		isSecretShown = true;
	}
	public void StartButton()
	{
		if (GameStateScript.isSFX)
		{
			startSound.PlayOneShot(startSound.clip, 1F);
		}
		// The black overlay goes on first; without a story it is cleared and the wave transition
		// begins, otherwise the story clock starts and its audio plays when music is on.
		black.SetActive(true);
		isStory = GameStateScript.isStory;
		if (!isStory)
		{
			black.SetActive(false);
			isTransitioning=true;
		}
		else
		{
			displayStartTime = Time.time;
			black.SetActive(true);
			if (GameStateScript.isMusic)
			{
				storyMusic.Play();
				storySFX.Play();
			}
		}
	}
	
	public void OptionsButton()
	{
		if (GameStateScript.isSFX)
		{
			optionsSound.PlayOneShot(optionsSound.clip, 1F);
		}
		OptionsControl.SetIsOptions(true);
	}

	public void CreditsButton()
	{
		isLoading = true;
		loadingImage.SetActive(true);
		if (GameStateScript.isSFX)
		{
			startSound.PlayOneShot(startSound.clip, 1F);
		}
		Application.LoadLevel("Credits");
	}

	public void TwitterButton()
	{
		OpenTwitterPage ();

	}



	void OnLevelWasLoaded(int level)
	{
		if(GameStateScript.titleScreenAnimation)
		{
			startPanel.SetActive(false);
		}
		else
		{
			startPanel.SetActive(true);
		}
	}

	private void CalculateSocialRects()
	{
		cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		camAspect = cam.aspect;

		Vector2 faceBookOffset = new Vector2();
		Vector2 twitterOffset = new Vector2();
		twitterOffset.y = 0.52f;
		faceBookOffset.y = 0.52f;

		// Aspect buckets place the Twitter rect further right on narrower screens, e.g. 16:9
		// (1.78) gives 0.65 and 4:3 (1.33) gives 0.73; Facebook always sits 0.115 screen widths to
		// its right.
		if(camAspect>1.7f)
		{
			twitterOffset.x = 0.65f;
			faceBookOffset.x = 0.765f;
		}
		else if(camAspect >1.5f&&camAspect<=1.7f)
		{
			twitterOffset.x = 0.68f;
			faceBookOffset.x = 0.795f;
		}
		else if(camAspect > 1.4f && camAspect<=1.5f)
		{
			twitterOffset.x = 0.71f;
			faceBookOffset.x = 0.825f;
		}
		else if(camAspect > 1.3f && camAspect<=1.4f)
		{
			twitterOffset.x = 0.73f;
			faceBookOffset.x = 0.845f;
		}
		else if(camAspect<=1.3f)
		{
			twitterOffset.x = 0.75f;
			faceBookOffset.x = 0.865f;
		}
		// Both rects are squares of 200 times scale.x, anchored at 0.52 of the screen height.
		twitRect = new Rect(screenWidth*twitterOffset.x, screenHeight*twitterOffset.y, 200f*scale.x, 200f*scale.x);
		faceRect = new Rect(screenWidth*faceBookOffset.x, screenHeight*faceBookOffset.y, 200f*scale.x, 200f*scale.x);
	
	}

	void OpenTwitterPage()
	{
		float timePlayed = Time.timeSinceLevelLoad;
		// The twitter: scheme address is opened first, and the web address follows under the time
		// check.
		Application.OpenURL("twitter:///user?screen_name=ExampleGameHandle");
		if (Time.timeSinceLevelLoad-timePlayed <= 1)
		{
			Application.OpenURL("http://www.twitter.com/ExampleGameHandle");
		}
	} // OpenTwitterPage


	void calculateDifferenceDays ()
	{
		// Adds one to DaysSinceStart whenever today's yyyy-MM-dd string differs from the stored
		// FirstDay, then stores today, so repeat calls on one day add nothing.
		int savedDuration = PlayerPrefs.GetInt("DaysSinceStart");
		string currentDate = DateTime.Now.ToString("yyyy-MM-dd");
		
		// Check if the day has passed if not, do nothing
		if (PlayerPrefs.GetString("FirstDay")!=currentDate)
		{
			savedDuration++;
			PlayerPrefs.SetInt("DaysSinceStart", savedDuration);
			PlayerPrefs.SetString("FirstDay", currentDate);
		}
		

	}
}
