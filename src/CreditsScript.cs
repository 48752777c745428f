using UnityEngine;

public class CreditsScript : MonoBehaviour {
	
	public Texture back_ui;
	private float screenHeight, screenWidth;
	public GameObject loadingImage;
	private Vector3 scale;

	public GameObject[] creditsPieces = new GameObject[3];
	public float speed = 4f;
	public GameObject credits;
	public GameObject startPos;
	public GameObject endPos;
	public GameObject midPoint;

	public AudioSource creditsMusic;
	public AudioSource endingSFX;

	//ENDING
	public Texture[] ending = new Texture[10];
	public int display; 
	private int lerp2;
	private bool isEnding;
	public bool IsEnding {
		get {
			return isEnding;
		}
		set {
			isEnding = value;
		}
	}
	private float displayStartTime;
	private float lerpStartTime;
	private float fadeStartTime;
	public bool isFading;
	private float distSM;
	private float distME;
	public Texture storyInstructions;
	public GameObject black;
	private int currentFrame;
	private bool firstPass;
	//

	private Rect creditRect;

		
	void Start () {
		// Resets timeScale, which an earlier paused scene may have left at 0 and which would
		// freeze the scroll and the timers.
		Time.timeScale = 1; //This assures that normal game's time is back 
		scale = GameStateScript.scale;
		screenHeight = GameStateScript.screenHeight;
		screenWidth = GameStateScript.screenWidth;
		isEnding = GameStateScript.isEnding;
		currentFrame = 0;

		// Shown first and then hidden if this is not the ending, so black always ends up matching
		// isEnding.
		black.SetActive (true);
		if(!isEnding) { //Hide the black background if not on ending
			black.SetActive (false);
		}

		// distSM and distME are worked out here but never read.
		distSM = Vector3.Distance (startPos.transform.position, midPoint.transform.position);
		distME = Vector3.Distance (midPoint.transform.position, endPos.transform.position);

		if(GameStateScript.isMusic) {
			creditsMusic.Play ();
		}

		displayStartTime = Time.time;

		// The ending music plays over quieter credits music, which goes back to full volume once
		// the ending is over.
		if (isEnding && GameStateScript.isMusic) {
			endingSFX.Play (); //Play the ending music (120bpm)
			creditsMusic.volume = 0.45f;
		}
	}

	void Update() {
		// Once display is at least the number of pieces, or while the ending is playing, scrolling
		// is never started.
		if(!isFading && display < creditsPieces.Length && !isEnding) { //Assures that the isFading boolean is only switched once.
			isFading = true;
			displayStartTime = Time.time;
		}
		else if(Input.GetMouseButtonUp(0) && isEnding) {
		}

		if(isEnding) {
			//Ending (120 BPM)
			float timeSpent = Time.time - displayStartTime;
			// Frames move on at fixed seconds after the scene opened. Each check also needs the
			// frame before it, so only one step happens per update. The ending closes 3 s after
			// frame 9 appears, at 28 s.
			if(timeSpent > 28.0f && currentFrame == 9) {
				GameStateScript.setIsEnding (false);
				isEnding = false;
				displayStartTime = Time.time;

				if (GameStateScript.isMusic) {
					creditsMusic.volume = 1f; //Revert the volume back to normal
				}

			}
			if(timeSpent > 25.0f && currentFrame == 8) {
				currentFrame = 9;
			}
			else if(timeSpent > 23.076 && currentFrame == 7) { //All numbers are the counts spent to play the whole thing
				currentFrame = 8;
			}
			else if(timeSpent > 18.092 && currentFrame == 6) {
				currentFrame = 7;
			}
			else if(timeSpent > 16.642 && currentFrame == 5) {
				currentFrame = 6;
			}
			else if(timeSpent > 12.323 && currentFrame == 4) {
				currentFrame = 5;
			}
			else if(timeSpent > 9.0 && currentFrame == 3) {
				currentFrame = 4;
			}
			else if(timeSpent > 6.01 && currentFrame == 2) {
				currentFrame = 3;
			}
			else if(timeSpent > 5.225 && currentFrame == 1) {
				currentFrame = 2;
			}
			else if(timeSpent > 2.748 && currentFrame == 0) {
				currentFrame = 1;
			}
		}

		// Scrolling stops once the last credits piece has reached endPos height, and display then
		// keeps it from starting again.
		if(isFading) {
			credits.transform.Translate(Vector3.up * speed * Time.deltaTime); //Translate the whole credits until they stop
			if(creditsPieces[creditsPieces.Length - 1].transform.position.y >= endPos.transform.position.y) {
				isFading = false;
				display = creditsPieces.Length;
			}
		}
	}

	void OnGUI() {

		//Ending

		if(isEnding) {

			// Guard against a frame index past the end of the array; this ends the ending instead
			// of throwing.
			if(currentFrame >= ending.Length) {
				GameStateScript.setIsEnding (false);
				isEnding = false;
			} else {
				
				black.SetActive (true);
				
				// The picture is 4/3 of the screen height tall, with width set by the texture's
				// own aspect ratio, and it is centred. So with a 600 px screen it is 800 px tall
				// and may overflow the screen edges.
				GUI.Label (new Rect (0, 0, screenHeight * (4.0f/3.0f) * ending [currentFrame].width / ending [currentFrame].height, screenHeight * (4.0f/3.0f))
				           {
					center = new Vector2(screenWidth * 0.5f, screenHeight * 0.5f)
				}, 
				           ending [currentFrame]);

			}

		} else {
			black.SetActive (false);
		}
	}

	public void BackButton() {
		loadingImage.SetActive (true);
		Application.LoadLevel ("Game");
	}
	
}
