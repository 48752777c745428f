/*
 * Runs the player character in a side-scrolling surf run. Each FixedUpdate keeps the body inside
 * the camera view, steers its offset from the camera by touch, tracks distance and the
 * distance-based coin multiplier, and checks for a fall. Collisions and triggers bounce off waves,
 * collect coins and start the power-up coroutines. Those coroutines and the enemy handling share
 * state through static flags such as gliding, rocketing, picnicPowerup and coolingJets. The first
 * fall pauses the game behind adpanel: OnClickyes revives through adRespawn, and OnClickno calls
 * die, which saves scores, sends analytics and stops play.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Player : MonoBehaviour {
	private Vector2 jumpVelocity = new Vector2(0, 17.0f);
	private float speed = 0.5f;
	
	private string currentAnim = "idle";
	
	/// <summary>
	/// Start pairs each of the 11 AudioSources with the clip at the same index, so this array needs
	/// at least 11 entries. Indices used: 0 coin, 1 umbrella, 3 death, 4 picnic, 5 smashed enemy, 6
	/// chest, and 7 to 9 picked at random for wave hits.
	/// </summary>
	public AudioClip[] sfxClips = new AudioClip[11];
	AudioSource[] sfx = new AudioSource[11];

    /// <summary>
    /// Rate at which accelerationL and accelerationR grow per second of held touch. Start
    /// overwrites any Inspector value with 4.
    /// </summary>
    public float accelerationThreshold;
    private bool noAcceleration;

    /// <summary>
    /// When true, Start clears noAcceleration, so steering ramps up through four step sizes instead
    /// of moving at full step at once.
    /// </summary>
    public bool Momentum;

	public Text distanceText;
	public int highestDistance;	//saved highest high score for that specific player
    /// <summary>
    /// Ramp counters for steering: time held multiplied by accelerationThreshold. FixedUpdate
    /// resets both to zero only when no finger is down.
    /// </summary>
    private float accelerationR;
    private float accelerationL;
	private GameObject playerModel;

    string PlayerKilledBy = "DEFAULT VALUE";    //if we cant find kill animation for enemy hits

	private float startDistance;
	public int coinCount;
	private int currentLvl;
	public static bool dead;
	public static int deathCount;
    public static int localDeathCount;
	/// <summary>
	/// Time.time at the first physics step. Analytics subtract it to get the length of play in
	/// seconds.
	/// </summary>
	float timer;

    /// <summary>
    /// During a glide the camera is moved glidePos ahead of the player, and the player is held
    /// glidePos behind the camera. Afterwards playerPosition becomes -glidePos, so the normal
    /// follow keeps the same spot.
    /// </summary>
    private float glidePos = 5f;	//default return -5
    private float picnicLength = 12f;
	private float speedMultiplier = 1f;
	public float coinFieldMultiplier = 1f;
	private float bounceHeightMultiplier = 1f;
	private float characterSizeMultiplier = 1f;
	private float gliderLengthMultiplier = 1f;
	private float magnetLengthMultiplier = 1f;
	private float rocketLengthMultiplier = 1f;
	private float picnicLengthMultiplier = 1f;
	/// <summary>
	/// Static, so Awake zeroes it on every scene load. It only ever grows, holding the furthest x
	/// reached.
	/// </summary>
	private static float distanceTraveled = 0;

	Camera cam; GameObject camObject;
	Vector3 camTopLeft; Vector3 camTopRight;
	float camLeft; float camRight;
	float camAspect;

	/// <summary>
	/// Target x offset of the player from the camera, steered by touch and followed with a lerp in
	/// FixedUpdate.
	/// </summary>
	float playerPosition; float tempPosition;
    /// <summary>
    /// Set to 17.5 in Start. Steering stops below -17.5 on the left and above 18 on the right.
    /// </summary>
    private float positionBounds;

	bool jumping;
	bool coinCollecting;
    float tutorialStart;
    Vector3 vel;

    /// <summary>
    /// gliderLerping is true while CamToGlidePos is still moving the camera. Picking up another
    /// glider resets glideTimer, which extends the current glide.
    /// </summary>
    public GameObject glider; public static bool gliding; private bool gliderLerping; float glideTimer;
    /// <summary>
    /// coolingJets is raised when a rocket ends and cleared by the next wave contact. While it is
    /// set, enemies are destroyed on contact as they are during a rocket.
    /// </summary>
    public GameObject rocket; public static bool rocketing; public static bool coolingJets; float rocketTimer;
	/// <summary>
	/// Absolute Time.time at which the current picnic, or the revive protection, ends.
	/// </summary>
	public static bool picnicPowerup; public static float endTime;
	public static bool chestPowerup;
    private GameObject catSplasher;
    private Vector3 lastVelocity;
	GameObject gameMusic;
	GameObject hudObject;
	/// <summary>
	/// Set by EndOfLevelCoroutine. It stops steering, makes enemy contact harmless and lets the
	/// normal camera follow run even during a glide or rocket.
	/// </summary>
	public static bool isWinning;
	public bool firstPlay;

	//MixPanel stuff
	public string powerUp;
	int speedModifier;
	int coinFieldModifier;
	int bounceHeightModifier;
	int characterSizeModifier;
	int powerUpLengthModifier;
	bool modifiersOn;
	int numBounces;

    /// <summary>
    /// Static and set true in Start. The first fall of a run shows adpanel, and either answer
    /// clears it so the next fall goes straight to die.
    /// </summary>
    private static bool Respawn;
	private float x; private float y; private float z;
    public GameObject adpanel;

	//spawn position
	public GameObject spawn;

	//coinmultiplier by distance
	public int coinmultiplier;
	/// <summary>
	/// mcoin indexes entries 0 to 8, so at least nine indicator objects must be assigned.
	/// </summary>
	public GameObject[] multi;


	/// <summary>
	/// Runs before Start and zeroes the per-run totals, since distanceTraveled is static and would
	/// otherwise carry over from the last scene load.
	/// </summary>
	void Awake() {
		distanceTraveled = 0.0f;
		coinCount = 0;
		
		numBounces = 0;
	}

	void Start() {
		dead = false;
		picnicPowerup = false;
		chestPowerup = false;
        gliding = false; gliderLerping = false;
		rocketing = false;
		jumping = false;
		coinCollecting = false;
		isWinning = false;
		firstPlay = true;
        Respawn = true;
		playerPosition = 0.0f;
		
		currentAnim = "idle";

		cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		camObject = GameObject.FindWithTag("MainCamera");
		camAspect = cam.aspect;
		
		print(cam.aspect);
		
		playerModel = GameObject.FindWithTag("playerModel");

		positionBounds = 17.5f;
		
		PlayerKilledBy = "DEFAULT VALUE";
		
		GetComponent<Collider>().enabled = true;	//sometimes gets disabled?
		GameObject.FindWithTag("GameController").GetComponent<GameStateScript>().setIsPlaying(true);

        catSplasher = GameObject.FindWithTag("catsplash");
		gameMusic = GameObject.FindWithTag("gamemusic");
		hudObject = GameObject.FindWithTag("HUD");

		currentLvl = GameStateScript.currentLevel;

		// Each AudioSource is added to this GameObject, so all eleven play from the player's
		// position.
		for(int i=0; i<sfx.Length; i++)
		{
			sfx[i] = gameObject.AddComponent<AudioSource>();
			sfx[i].clip = sfxClips[i];
		}
			
		sfx[0].volume = 0.3f;
		playerModel.GetComponent<Animation>().Play("idle");
		// The lift of 5 units and the upward speed of 10 give the run an opening drop onto the
		// wave.
		transform.Translate(0.0f, 5.0f, 0.0f);
		
		GetComponent<Rigidbody>().velocity = new Vector3(0.0f, 10.0f, 0.0f);
		
		tutorialStart = Time.realtimeSinceStartup;
		
		// ChangeModifier multiplies localScale by characterSizeMultiplier, so every call
		// compounds. A size multiplier of 1.4 applied twice gives 1.96.
		ChangeModifier();
		
		playerModel = GameObject.FindWithTag("playerModel");

        ParallaxBGScript.bgStop = false;

        accelerationThreshold = 4f;


        // Decides which steering branch FixedUpdate uses: a fixed step when Momentum is false, the
        // ramp when it is true.
        noAcceleration = !Momentum;



		// PlayerPrefs.GetInt returns 0 for a missing key, so the first ever run starts its best
		// distance at 0.
		highestDistance = PlayerPrefs.GetInt ("bestscore");
	}

	void FixedUpdate() {
		// Records the time of the first physics step once, as the baseline for play duration.
		if (timer == 0)
			timer = Time.time;

		// The respawn point is kept 15 units above and 10 along z from the camera, so adRespawn
		// always drops the player in view.
		setSpawn();

		mcoin ();
		// A stored 0, meaning the key is missing or was reset by EndOfLevelCoroutine, marks this
		// run as a first play. The key is then set to 1 so this happens only once.
		if(PlayerPrefs.GetInt("Firstplay") == 0)
		{
			firstPlay = true;
			PlayerPrefs.SetInt("Firstplay", 1);
		}
		
		//for mixpanel
		if(GameStateScript.isPlaying && PlayerPrefs.GetInt ("Playing") == 0)
		{
			powerUp = "none";
			
			int startedCount = PlayerPrefs.GetInt("Started");
			startedCount = startedCount + 1;
			PlayerPrefs.SetInt ("Started", startedCount);
			// The stored level is 1-based: currentLevel 0 is stored as "1".
			PlayerPrefs.SetString ("CurrentLevel", (GameStateScript.currentLevel+1).ToString());
			MixPanelScript.GameStarted (PlayerPrefs.GetInt("Started"));
			// The four branches differ only in sending "Default" in place of a null skin or hat.
			if(gameObject.GetComponent<TextureScript>().GetCurrentSkin() == null && gameObject.GetComponent<TextureScript>().GetCurrentHat() == null)
			{
				MixPanelScript.GamePlay (PlayerPrefs.GetString("CurrentLevel"), "Default", "Default", firstPlay);
			}
			else if(gameObject.GetComponent<TextureScript>().GetCurrentSkin() == null && gameObject.GetComponent<TextureScript>().GetCurrentHat() != null)
			{
				MixPanelScript.GamePlay (PlayerPrefs.GetString("CurrentLevel"), "Default", gameObject.GetComponent<TextureScript>().GetCurrentHat(), firstPlay);
			}
			else if(gameObject.GetComponent<TextureScript>().GetCurrentSkin() != null && gameObject.GetComponent<TextureScript>().GetCurrentHat() == null)
			{
				MixPanelScript.GamePlay (PlayerPrefs.GetString("CurrentLevel"), gameObject.GetComponent<TextureScript>().GetCurrentSkin(), "Default", firstPlay);
			}
			else
			{
				MixPanelScript.GamePlay (PlayerPrefs.GetString("CurrentLevel"), gameObject.GetComponent<TextureScript>().GetCurrentSkin(), gameObject.GetComponent<TextureScript>().GetCurrentHat(), firstPlay);
			}
			PlayerPrefs.SetInt ("Playing", 1);
		}

		if(GameStateScript.isPlaying == true) {
            
			// World x of the screen's left and right edges, used both for the clamp below and for
			// the fall check.
			camTopLeft = cam.ScreenToWorldPoint(new Vector3(0, cam.pixelHeight));
			camTopRight = cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth, cam.pixelHeight));

			camLeft = camTopLeft[0];
			camRight = camTopRight[0];
			
			// The cast truncates, so 123.9 meters shows as "123 meters".
			int intDist = (int)(distanceTraveled);
			distanceText.text = intDist.ToString() + " meters";

			//store current highest distance
			if (highestDistance <= intDist)
			{
				highestDistance = intDist;
			}
			
			if(Time.frameCount % 2 == 0)
				lastVelocity = GetComponent<Rigidbody>().velocity;
			
			// Keeps the body at least 4 units inside each edge, keeping y and forcing z to 0. With
			// camLeft at -30, a player at -27 is moved to -26.
			if(transform.position.x < camLeft + 4f) {
				Vector3 stopMove = camTopLeft;
				stopMove.x = camLeft + 4.0f;
				stopMove.y = transform.position.y;
				stopMove.z = 0.0f;
				transform.position = stopMove;
			}
            if (transform.position.x > camRight - 4f)
            {
                Vector3 stopMove = camTopLeft;
				stopMove.x = camRight - 4.0f;
				stopMove.y = transform.position.y;
				stopMove.z = 0.0f;
				transform.position = stopMove;
            }
		}
		
		// Once the camera lerp has finished, a glide pins x glidePos behind the camera while the
		// glide coroutine drives y.
		if(GameStateScript.isPlaying && gliding && !gliderLerping && !rocketing && !isWinning)
		{
			transform.position = new Vector3(camObject.transform.position.x - glidePos, transform.position.y, transform.position.z);
		}
		
		// The normal follow runs unless a glide or rocket is active, and the isWinning clauses let
		// it run during the end-of-level slide anyway.
		if(GameStateScript.isPlaying == true && ((!gliding || gliding && isWinning) && (!rocketing || rocketing && isWinning))) {
			Vector3 camPos = new Vector3((camObject.transform.position.x) + playerPosition, transform.position.y, transform.position.z);
						
			// Inside FixedUpdate Time.deltaTime is the fixed step. At 0.02 s the factor is 0.5, so
			// each step closes half the gap to the target.
			GetComponent<Rigidbody>().MovePosition(Vector3.Lerp(transform.position, camPos, Time.deltaTime * 25f));

            // Only the first touch is read, and touches are ignored while gliding or rocketing
            // because Glide reads them itself.
            if (Input.touchCount > 0 && !gliding && !rocketing)
            {
                Touch touch = Input.GetTouch(0);
				//LEFT SCREEN (MINUS MOVEMENT)
				if(touch.position.y < Screen.height * 0.8f)
				{
	                if (touch.position.x < Screen.width / 2 && playerPosition > -positionBounds && !isWinning)		//if screen tapped on left, move player left until position bounds are met
	                {
	                    if (currentAnim == "idle" && !playerModel.GetComponent<Animation>()["flip"].enabled)
	                    {
	                        playerModel.GetComponent<Animation>().Play("mainToSlow");
	                        playerModel.GetComponent<Animation>().PlayQueued("slow", QueueMode.CompleteOthers);
	                        currentAnim = "slow";
	                    }

	                    // With the ramp and a threshold of 4 at 0.02 s steps, accelerationL grows
	                    // 0.08 per step. Steps 1 to 3 move 0.04, steps 4 to 6 move 0.1, steps 7 to
	                    // 9 move 0.23, and steps from 10 on move 0.4, each times speedMultiplier.
	                    if (noAcceleration)
	                        playerPosition -= 0.4f * speedMultiplier;
	                    else
	                    {
	                        accelerationL += Time.deltaTime * accelerationThreshold;

	                        if (accelerationL < 0.25)
	                            playerPosition -= 0.04f * speedMultiplier;
	                        else if (accelerationL < 0.5)
	                            playerPosition -= 0.1f * speedMultiplier;
	                        else if (accelerationL < 0.75)
	                            playerPosition -= 0.23f * speedMultiplier;
	                        else if (accelerationL > 0.75)
	                            playerPosition -= 0.4f * speedMultiplier;
	                    }
	                }
	                //RIGHT SCREEN (PLUS MOVEMENT)
	                if (touch.position.x > Screen.width / 2 && playerPosition < positionBounds + 0.5f && !isWinning) //converse of above
	                {
	                    // Steering right puts the model back in idle unless a flip is playing.
	                    if (currentAnim != "idle" && !playerModel.GetComponent<Animation>()["flip"].enabled)
	                    {
	                        playerModel.GetComponent<Animation>().Play("idle");
	                        currentAnim = "idle";
	                    }

	                    if (noAcceleration)
	                        playerPosition += 0.4f * speedMultiplier;
	                    else
	                    {
	                        accelerationR += Time.deltaTime * accelerationThreshold;

	                        if (accelerationR < 0.25)
	                            playerPosition += 0.04f * speedMultiplier;
	                        else if (accelerationR < 0.5)
	                            playerPosition += 0.1f * speedMultiplier;
	                        else if (accelerationR < 0.75)
	                            playerPosition += 0.23f * speedMultiplier;
	                        else if (accelerationR > 0.75)
	                            playerPosition += 0.4f * speedMultiplier;
	                    }
	                }

	                // A lower-screen touch off the left half returns the "slow" pose to idle, so
	                // the pose holds while steering left. The flip animation, started by an
	                // umbrella, is never interrupted.
	                if (currentAnim == "slow" && touch.position.x >= Screen.width / 2 && !playerModel.GetComponent<Animation>()["flip"].enabled)
	                {
	                    playerModel.GetComponent<Animation>().Play("slowToMain");
	                    playerModel.GetComponent<Animation>().PlayQueued("idle", QueueMode.CompleteOthers);
	                    currentAnim = "idle";
	                }
				}
            }
            else
            {
                // Lifting every finger resets both ramps, so the next touch starts again at the
                // smallest step.
                accelerationL = 0.0f;
                accelerationR = 0.0f;
            }
		}
		else if (!GameStateScript.isPlaying && Input.GetKey(KeyCode.Space))
		{
			// Once play has stopped, Space reloads the "Game" scene.
			Application.LoadLevel("Game");		//restart level if space pressed
		}
		
		// Keeps only the furthest x, so moving back never lowers the distance.
		if (transform.localPosition.x + startDistance > distanceTraveled) {
			distanceTraveled = transform.localPosition.x + startDistance;
		}
		
		if (currentLvl != GameStateScript.currentLevel) {
			currentLvl = GameStateScript.getLevel();
		}
		
		//die when fall off
		if (transform.localPosition.y < GameStateScript.dieHeight ||
			(transform.localPosition.x < camLeft - 20f && transform.localPosition.y < 5f))
		{
			// The fall is only named the cause when no enemy recorded a killer first.
			if (PlayerKilledBy == "DEFAULT VALUE") {
				PlayerKilledBy = "Falling Off";
			}
			// The dead flag stops die from running twice. Setting timeScale to 0 also halts
			// coroutines waiting on scaled time until OnClickyes or OnClickno restores it.
			if(!dead)
            {
                if (Respawn == true)
                {
                    adpanel.SetActive(true);
                    Time.timeScale = 0;
                }
                else if (Respawn == false)
                {
                    die();
                    // Parks the now kinematic body just left of the visible edge.
                    transform.localPosition = new Vector3(camLeft - 1.5f, transform.localPosition.y, transform.localPosition.z);
                }
            }
		}
	}

	void OnCollisionEnter(Collision collision) {
		GameObject go = collision.gameObject;
		// A waveTip always bounces; a plain wave bounces only when not gliding. Any wave contact
		// ends coolingJets.
		if (go.CompareTag("waveTip") || (go.CompareTag("wave") && !gliding)) {
			if (coolingJets) coolingJets = false;
            // JumpWait keeps jumping true for 0.2 s, so repeated contacts with one wave give a
            // single bounce.
            if (!jumping)
            {
				ParticleScript.Instance.WaveHit(transform.position);
				
				if (GameStateScript.isSFX) {
					// The integer form of Random.Range excludes its upper bound, so one of clips
					// 7, 8 or 9 plays.
					int tipIndex = Random.Range(7, 10);
					sfx[tipIndex].PlayOneShot(sfx[tipIndex].clip, 1f);
				}
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                // Bounce speed scales with the skin: at bounceHeightMultiplier 1.7 the upward
                // speed is 29.75.
                GetComponent<Rigidbody>().velocity = new Vector3(0.0f, 17.5f * bounceHeightMultiplier, 0.0f);
                StartCoroutine(JumpWait());
            }
        }
        if (go.CompareTag("enemy"))
        {
			hitEnemy(go);
        }
		// Every contact is reported, but the enemy is removed only while one of the four
		// protections is active.
		if (go.CompareTag("enemy_nonlethal"))
		{
			MixPanelScript.HitByNonlethal(go.name);
			
			if(picnicPowerup || rocketing || isWinning || coolingJets)
			{
				if(rocketing)
					MixPanelScript.HitByNonlethal("Rocket Killed: " + go.name);
				if(picnicPowerup)
					MixPanelScript.HitByNonlethal("Picnic Killed: " + go.name);
				
				go.SetActive(false);
				ParticleScript.Instance.Smoke(transform.position);
            }	//death is handled in EnemyScript
		}
	}
	
	void OnTriggerEnter(Collider other) {
		GameObject go = other.gameObject;
		if (go.CompareTag("coin")) {
			// The coin's collider is disabled before anything else so the same coin cannot trigger
			// twice.
			other.enabled = false;

			go.SetActive(false);
			if (GameStateScript.isSFX) {
				sfx[0].PlayOneShot(sfx[0].clip, 1f);
			}
			// coinCollecting blocks a second coin inside CoinWait's tiny window; its sound still
			// plays. Each coin adds coinmultiplier, so 3 coins at distance 1200.
			if (!coinCollecting) {
				coinCount = coinCount + coinmultiplier;
				
				StartCoroutine(CoinWait());
			}
		}
		
		// An umbrella is ignored while gliding or rocketing. Its collider is disabled so it fires
		// once, and the upward speed is set to 25 while horizontal speed is kept.
		if (go.CompareTag("umbrella") && !gliding && !rocketing) {
			if (GameStateScript.isSFX) {
				sfx[1].PlayOneShot(sfx[1].clip, 1f);
			}
			go.GetComponent<Collider>().enabled = false;
			go.GetComponent<Animation>().Play("open");
			playerModel.GetComponent<Animation>().Play("flip");
			playerModel.GetComponent<Animation>().PlayQueued("idle", QueueMode.CompleteOthers);
			vel = GetComponent<Rigidbody>().velocity;
			vel.y = 25;
			GetComponent<Rigidbody>().velocity = vel;
		}
		
		if (go.CompareTag("piggybank")) {
			go.GetComponent<Collider>().enabled = false;
		}
		
		if (go.CompareTag("picnic")) {
			if (GameStateScript.isSFX) {
				sfx[4].PlayOneShot(sfx[4].clip, 1f);
			}
			// A second picnic moves endTime later. Every running Picnic loop reads the shared
			// endTime, so all of them end together.
			endTime = Time.time + (picnicLength * picnicLengthMultiplier);
			go.SetActive(false);
			
			powerUp = "Picnic";
			StartCoroutine(Picnic());
			gameMusic.GetComponent<GameMusicScript>().PicnicMusic(true);
		}
		
		if (go.CompareTag("glider")) {
			go.SetActive(false);
            // A glider does nothing while a rocket runs. During a glide it restarts glideTimer
            // instead of starting a second Glide.
            if (!rocketing && !gliding)
            {
				powerUp = "Glider";
                StartCoroutine(Glide());
            }
            if (gliding)
            {
                glideTimer = 0;
            }
			gameMusic.GetComponent<GameMusicScript>().GliderMusic(true);
		}
		
		if (go.CompareTag("chest")) {
			if (GameStateScript.isSFX) {
				sfx[6].PlayOneShot(sfx[6].clip, 1f);
			}
			go.SetActive(false);
			StartCoroutine(Chest());
		}
		
		if (go.CompareTag("rocket")) {
			// A rocket is only consumed when none is running; otherwise it stays in place.
			if (!rocketing) {
				powerUp = "Rocket";
				go.SetActive(false);
				StartCoroutine(Rocket());
			}
			gameMusic.GetComponent<GameMusicScript>().RocketSound(true);
		}
        if (go.CompareTag("enemy"))
        {
			hitEnemy(go);
        }
		// Same protection rule as the collision path, without the analytics call.
		if (go.CompareTag("enemy_nonlethal"))
		{
			if(picnicPowerup || rocketing || isWinning || coolingJets)
			{
				go.SetActive(false);
				ParticleScript.Instance.Smoke(transform.position);
            }
		}

    }

	/// <summary>
	/// Keeps chestPowerup set for 12 s times magnetLengthMultiplier of scaled frame time, for
	/// example 18 s at 1.5.
	/// </summary>
	IEnumerator Chest() {
		chestPowerup = true;
		float time = 0f;
		while (time < 12f * magnetLengthMultiplier) {	//12 secs
			time += Time.deltaTime;
			yield return null;
		}
		chestPowerup = false;
	}

	/// <summary>
	/// Polls once per frame until endTime, then clears the flag and stops the picnic music.
	/// </summary>
	IEnumerator Picnic() {
		picnicPowerup = true;
		// endTime already holds the length scaled by picnicLengthMultiplier: with a multiplier of
		// 1.5 a picnic picked up at 100 lasts until Time.time reaches 118.
		while (Time.time < endTime)
            yield return null;
		picnicPowerup = false;
		gameMusic.GetComponent<GameMusicScript>().PicnicMusic(false);
	}
    /// <summary>
    /// The same loop as Picnic, used by OnClickyes to give protection right after a revive.
    /// </summary>
    IEnumerator spawnPicnic()
    {
        picnicPowerup = true;
        // OnClickyes sets endTime half a picnic ahead, so a revive at 100 protects until 106.
        while (Time.time < endTime)
            yield return null;
        picnicPowerup = false;
        gameMusic.GetComponent<GameMusicScript>().PicnicMusic(false);
    }

	/// <summary>
	/// numBounces counts completed bounces and is the progress value for the bounce goal.
	/// </summary>
	IEnumerator JumpWait() {
		jumping = true;
		yield return new WaitForSeconds(0.2f);
		jumping = false;
		numBounces++;
	}

	IEnumerator CoinWait() {
		coinCollecting = true;
		yield return new WaitForSeconds(0.001f);
		coinCollecting = false;
	}

	/// <summary>
	/// Switches off gravity, zeroes velocity and rotation, and moves the camera ahead. Each frame
	/// then tilts the body by 5 degrees per input and turns the tilt into vertical speed. The loop
	/// ends after 7.5 s times gliderLengthMultiplier, or earlier if gliding is cleared by die or
	/// hitEnemy, or a rocket starts.
	/// </summary>
	IEnumerator Glide() {
		playerModel.GetComponent<Animation>().Play("glider");
        glider.SetActive(true);
		gliding = true;

        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
        GetComponent<Rigidbody>().rotation = Quaternion.Euler(Vector3.zero);

        // GameObject.Find returns null when no object has this exact name, and the Renderer
        // lookups below would then throw.
        GameObject childRenderer = GameObject.Find("KaiandBoardl_REFERENCE:Glider_July1_Model_10_finalModel_:HangGlider_Mesh");
		Quaternion originalRotation = transform.rotation;
        
        glideTimer = 0;
		StartCoroutine(CamToGlidePos(0.4f));

        while (glideTimer < (7.5f * gliderLengthMultiplier) && gliding && !rocketing)
        {
            glideTimer += Time.deltaTime;
            if (Input.GetKey(KeyCode.RightArrow) && GameStateScript.isPlaying)
            {
                transform.Rotate(0f, 0f, 5f);
            }
            if (Input.GetKey(KeyCode.LeftArrow) && GameStateScript.isPlaying)
            {
                transform.Rotate(0f, 0f, -5f);
            }
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
				//LEFT SCREEN (MINUS MOVEMENT)
				if(touch.position.y < Screen.height * 0.8f)		//upper 20% disabled input
				{
	                if (touch.position.x < Screen.width / 2 && GameStateScript.isPlaying)
	                {
	                    transform.Rotate(0f, 0f, 5f);
	                }
	                //RIGHT SCREEN (PLUS MOVEMENT)
	                if (touch.position.x > Screen.width / 2 && GameStateScript.isPlaying)
	                {
	                    transform.Rotate(0f, 0f, -5f);
	                }
				}
            }
            // In the last 2 s, scaled by the multiplier, the glider blinks 0.25 s on and 0.25 s
            // off as a warning.
            if (glideTimer > (5.5f * gliderLengthMultiplier))
            {
				//Blink
                if (Time.time % 0.5f <= 0.25f)
                    childRenderer.GetComponent<Renderer>().enabled = true;
                else if (Time.time % 0.5f > 0.25f)
                    childRenderer.GetComponent<Renderer>().enabled = false;
            }
			else {
				childRenderer.GetComponent<Renderer>().enabled = true;
			}
            float zRot = transform.eulerAngles.z;
            // Vertical speed is the sine of the tilt times 15: a 30 degree tilt climbs at 7.5, and
            // 330 degrees sinks at 7.5.
            float woosh = Mathf.Sin(zRot * Mathf.PI / 180);
            GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x,
                                                        woosh * 15f,
                                                        GetComponent<Rigidbody>().velocity.z);
            yield return null;
        }

		transform.rotation = originalRotation;
		// Hands control back to the normal follow at the offset the glide held.
		playerPosition = (-glidePos);
        GetComponent<Rigidbody>().useGravity = true;
        gliding = false;
        playerModel.GetComponent<Animation>().Play("idle");
		childRenderer.GetComponent<Renderer>().enabled = true;
        glider.SetActive(false);
		gameMusic.GetComponent<GameMusicScript>().GliderMusic(false);
    }

    /// <summary>
    /// Moves the camera over the given time so it ends about glidePos ahead of the player's x at
    /// the start, while Glide holds the player until gliderLerping clears.
    /// </summary>
    IEnumerator CamToGlidePos(float time)
    {
        gliderLerping = true;
        float elapsedTime = 0;
		Vector3 startPos = camObject.transform.position;
		Vector3 gliderPos = new Vector3(transform.position.x + glidePos, camObject.transform.position.y, camObject.transform.position.z);
        while (elapsedTime < time)
        {
            camObject.transform.position = Vector3.Lerp(startPos, gliderPos, (elapsedTime / time));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        gliderLerping = false;
    }

    /// <summary>
    /// Waits for any glide to end, swaps the board for the rocket, removes gravity and drives both
    /// camera and player at the same horizontal speed. When it ends it restores the board, sets
    /// coolingJets and launches the player at (24, 24).
    /// </summary>
    IEnumerator Rocket()
    {
        rocketing = true;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        while (gliding)
        {
            yield return new WaitForSeconds(0.1f);  //to let quad stop before winning
        }

		gameMusic.GetComponent<GameMusicScript>().RocketSound(true);
        playerModel.GetComponent<Animation>().Play("rocket");
        // FindWithTag only finds active objects, so the board reference is kept here to reactivate
        // it later.
        GameObject board = GameObject.FindWithTag("surfboard");
        board.SetActive(false);
        rocket.SetActive(true);
        
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        GetComponent<Rigidbody>().useGravity = false;

        Vector3 temp = GetComponent<Rigidbody>().velocity;
		Quaternion originalRotation = transform.rotation;

		GameObject childRenderer = GameObject.Find("KaiandBoardl_REFERENCE:Rocket_Model_July_7_1:Rocket_Mesh");

        temp.y = 0;
        rocketTimer = 0f;
        GetComponent<Rigidbody>().velocity = temp;
        while (rocketTimer < (5f * rocketLengthMultiplier) && rocketing)
        {
            rocketTimer += Time.deltaTime;
            // The speed rises slightly with level: at level 10 it is (0.1 + 15) × 2 = 30.2, and
            // the camera then moves at 60.4.
            float scrollSpeed = .01f * GameStateScript.currentLevel + 15f;
            scrollSpeed *= 2f;
            camObject.GetComponent<Rigidbody>().velocity = new Vector3(scrollSpeed * 2f, 0f, 0f);
            GetComponent<Rigidbody>().velocity = camObject.GetComponent<Rigidbody>().velocity;

			if (rocketTimer > (3.2f * gliderLengthMultiplier))
            {
				//Blink
                if (Time.time % 0.5f <= 0.25f)
					childRenderer.GetComponent<Renderer>().enabled = true;
                else if (Time.time % 0.5f > 0.25f)
					childRenderer.GetComponent<Renderer>().enabled = false;
            }
			else {
				childRenderer.GetComponent<Renderer>().enabled = true;
			}
            yield return null;
        }
		transform.rotation = originalRotation;
        GetComponent<Rigidbody>().useGravity = true;
        playerModel.GetComponent<Animation>().Play("idle");
        board.SetActive(true);
        rocket.SetActive(false);
		childRenderer.GetComponent<Renderer>().enabled = true;
        coolingJets = true;
        rocketing = false;
        GetComponent<Rigidbody>().velocity = new Vector3(24f, 24f, 0f);

        gameObject.transform.Translate(0, 0, -gameObject.transform.position.z);		//leaves us back in the Z = 0 plane  (fixed during log impact after rocket)
		
		gameMusic.GetComponent<GameMusicScript>().RocketSound(false);
    }

	/// <summary>
	/// Public entry that starts the end-of-level sequence.
	/// </summary>
	public void StartEndOfLevel() {
		StartCoroutine(EndOfLevelCoroutine());
	}
	
	/// <summary>
	/// Reports completion and freezes vertical motion, then stops camera and background and slides
	/// the player off screen. playerPosition grows 0.5 per frame until it reaches positionBounds +
	/// 20, which takes 75 frames from 0. Level 59 gets its transition before the slide and loads
	/// Credits after it; other levels mark the level done after it.
	/// </summary>
	IEnumerator EndOfLevelCoroutine() {
		
		if(gameObject.GetComponent<TextureScript>().GetCurrentSkin() == null && gameObject.GetComponent<TextureScript>().GetCurrentHat() == null)
			MixPanelScript.GameResult (returnGoalTypeName(), (int)(Time.time - timer), coinCount, PlayerPrefs.GetString("CurrentLevel"), "Complete", 100f, powerUp, "Default", "Default", "null");
		else if(gameObject.GetComponent<TextureScript>().GetCurrentSkin() != null && gameObject.GetComponent<TextureScript>().GetCurrentHat() == null)
			MixPanelScript.GameResult (returnGoalTypeName(), (int)(Time.time - timer), coinCount, PlayerPrefs.GetString("CurrentLevel"), "Complete", 100f, powerUp, gameObject.GetComponent<TextureScript>().GetCurrentSkin(), "Default", "null");
		else if(gameObject.GetComponent<TextureScript>().GetCurrentSkin() == null && gameObject.GetComponent<TextureScript>().GetCurrentHat() != null)
			MixPanelScript.GameResult (returnGoalTypeName(), (int)(Time.time - timer), coinCount, PlayerPrefs.GetString("CurrentLevel"), "Complete", 100f, powerUp, "Default", gameObject.GetComponent<TextureScript>().GetCurrentHat(), "null");
		else
			MixPanelScript.GameResult (returnGoalTypeName(), (int)(Time.time - timer), coinCount, PlayerPrefs.GetString("CurrentLevel"), "Complete", 100f, powerUp, gameObject.GetComponent<TextureScript>().GetCurrentSkin(), gameObject.GetComponent<TextureScript>().GetCurrentHat(), "null");
		
		isWinning = true;
		
		// Resetting both keys makes the next run send its start report and count as a first play.
		PlayerPrefs.SetInt ("Playing", 0);
		PlayerPrefs.SetInt ("Firstplay", 0);
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
		GameObject.FindWithTag ("MainCamera").GetComponent<CameraScript>().stopCamera();

		
        if (GameStateScript.currentLevel == 59)
        {
            hudObject.GetComponent<hudScript>().SetLoad(true);
            GameObject.FindWithTag ("transition").GetComponent<transitionScript>().SetLevelDone();
        }
		
		ParallaxBGScript.bgStop = true;
		
		while (playerPosition < positionBounds + 20)
		{
			playerPosition += 0.5f;
			yield return null;
		}
		
		if (GameStateScript.currentLevel != 59) {
			GameObject.FindWithTag ("MainCamera").GetComponent<CameraScript>().stopCamera();
			
			GameObject.FindWithTag ("transition").GetComponent<transitionScript>().SetLevelDone();
		}

		if (GameStateScript.currentLevel == 59) {
			Application.LoadLevel("Credits");
		}
	}

	/// <summary>
	/// Ends the run: saves scores and coins, sends the failure analytics, stops power-up music and
	/// freezes the body.
	/// </summary>
	void die() {
		ParallaxBGScript.bgStop = true;
		PlayerPrefs.SetInt("currentscore", (int)distanceTraveled);
		GameStateScript.AddCoinsToTotal(coinCount);
		// Compares against the stored best before the line below overwrites it, so only a real
		// improvement is posted to LB_GooglePlay.
		if (distanceTraveled > PlayerPrefs.GetInt("bestscore"))
        { 
            LB_GooglePlay.instance.GoogleplayPOSTSCORE((long)distanceTraveled);
        }
		// highestDistance started from the stored best, so this write never lowers it.
		PlayerPrefs.SetInt("bestscore", highestDistance);
        cleanlevel();


		if(gameObject.GetComponent<TextureScript>().GetCurrentSkin() == null && gameObject.GetComponent<TextureScript>().GetCurrentHat() == null)
			MixPanelScript.GameFailed (returnGoalTypeName(), (int)(Time.time - timer), coinCount, PlayerPrefs.GetString("CurrentLevel"), "Failed", GameObject.FindWithTag("GameController").GetComponent<GameStateScript>().amount, returnRequirements(), powerUp, "Default", "Default", PlayerKilledBy);
		else if(gameObject.GetComponent<TextureScript>().GetCurrentSkin() != null && gameObject.GetComponent<TextureScript>().GetCurrentHat() == null)
			MixPanelScript.GameFailed (returnGoalTypeName(), (int)(Time.time - timer), coinCount, PlayerPrefs.GetString("CurrentLevel"), "Failed", GameObject.FindWithTag("GameController").GetComponent<GameStateScript>().amount, returnRequirements(), powerUp, gameObject.GetComponent<TextureScript>().GetCurrentSkin(), "Default", PlayerKilledBy);
		else if(gameObject.GetComponent<TextureScript>().GetCurrentSkin() == null && gameObject.GetComponent<TextureScript>().GetCurrentHat() != null)
			MixPanelScript.GameFailed (returnGoalTypeName(), (int)(Time.time - timer), coinCount, PlayerPrefs.GetString("CurrentLevel"), "Failed", GameObject.FindWithTag("GameController").GetComponent<GameStateScript>().amount, returnRequirements(), powerUp, "Default", gameObject.GetComponent<TextureScript>().GetCurrentHat(), PlayerKilledBy);
		else
			MixPanelScript.GameFailed (returnGoalTypeName(), (int)(Time.time - timer), coinCount, PlayerPrefs.GetString("CurrentLevel"), "Failed", GameObject.FindWithTag("GameController").GetComponent<GameStateScript>().amount, returnRequirements(), powerUp, gameObject.GetComponent<TextureScript>().GetCurrentSkin(), gameObject.GetComponent<TextureScript>().GetCurrentHat(), PlayerKilledBy);
		
		// Running count of failures kept across sessions in PlayerPrefs.
		int failedCount = PlayerPrefs.GetInt("Failed");
		failedCount = failedCount + 1;
		PlayerPrefs.SetInt ("Failed", failedCount);
		
		MixPanelScript.GameFailed(PlayerPrefs.GetInt("Failed"));

		MixPanelScript.CoinCount(GameStateScript.numCoins, PlayerPrefs.GetInt("SpentCoins") + GameStateScript.numCoins);
		PlayerPrefs.SetInt ("Playing", 0);
		firstPlay = false;
		
		if (GameStateScript.isSFX) {
			sfx[3].PlayOneShot(sfx[3].clip, 1f);
		}
		if (picnicPowerup) {
			gameMusic.GetComponent<GameMusicScript>().PicnicMusic(false);
			picnicPowerup = false;
		}
		if (gliding) {
			gameMusic.GetComponent<GameMusicScript>().GliderMusic(false);
			gliding = false;
		}
		
		playerModel.GetComponent<Animation>().Play("drowning");
		GameObject.FindWithTag("GameController").GetComponent<GameStateScript>().setIsPlaying(false);
		// Making the body kinematic stops physics moving it after death.
		GetComponent<Rigidbody>().isKinematic = true;
		dead = true;
		
		//mixpanel stuff for player ending level
		MixPanelScript.End (coinCount, getDistanceTraveled());  //coins and distance
		
		deathCount++;
		localDeathCount++;
	}

	void hitEnemy(GameObject enemy) {
		// Under any protection the enemy is removed. Otherwise the killer is recorded and play
		// stops, and the player drops through with colliders off until the fall check in
		// FixedUpdate calls die or shows the ad panel.
		if (picnicPowerup || rocketing || isWinning || coolingJets) {
			if(rocketing)
				MixPanelScript.HitByNonlethal("Rocket Killed: " + enemy.name);
			if(picnicPowerup)
				MixPanelScript.HitByNonlethal("Picnic Killed: " + enemy.name);
			if (GameStateScript.isSFX) {
				sfx[5].PlayOneShot(sfx[5].clip, 1f);
			}
			enemy.SetActive(false);
			ParticleScript.Instance.Smoke(transform.position);
		}
		else {
            gliding = false;  //fixes a bug where you can die while gliding and stay in the glider stance after respawn
			// Killers are matched on the instantiated object name, which carries Unity's "(Clone)"
			// suffix.
			if (enemy.name == "seagull prefab(Clone)") {
				PlayerKilledBy = "Seagull";

			}
            else if (enemy.name == "animated dogshark prefab(Clone)") {
				PlayerKilledBy = "Dog Shark";
			}
            else if (enemy.name == "rocks prefab(Clone)") {
				PlayerKilledBy = "Rock";
			}
			else if (enemy.name == "sandstorm prefab(Clone)") {
				PlayerKilledBy = "Sandstorm";
			}
			else if (enemy.name == "ufo prefab(Clone)") {
				PlayerKilledBy = "UFO";
			}
			else
				Debug.LogError("Player killed by unlisted enemy... check names of if statements");

			playerModel.GetComponent<Animation>().Play("drowningTransition");
			GameObject.FindWithTag("GameController").GetComponent<GameStateScript>().setIsPlaying(false);
			// Non-kinematic so gravity pulls the player down to the fall height.
			GetComponent<Rigidbody>().isKinematic = false;
			// GetComponentsInChildren includes this object's own collider, so nothing is left to
			// hit.
			Collider[] childColliders = gameObject.GetComponentsInChildren<Collider>();
			foreach(Collider c in childColliders) {
				c.enabled = false;
			}
		}
	}

	//mixpanel methods

	public int getCoinCount() {
		return coinCount;
	}
	
	public int getBounceCount() {
		return numBounces;
	}
	
	/// <summary>
	/// The cast truncates toward zero: 123.9 gives 123.
	/// </summary>
	public int getDistanceTraveled() {
		System.Math.Round(distanceTraveled);
		return (int)distanceTraveled;
	}
	
	/// <summary>
	/// Progress toward the level's goal. Any goal other than GetToEnd or CollectNumCoins is treated
	/// as the bounce goal.
	/// </summary>
	int returnRequirements() {
		if(GameObject.FindWithTag("GameController").GetComponent<GameStateScript>().endRequirement == GoalType.GetToEnd)
			return getDistanceTraveled();
		else if(GameObject.FindWithTag("GameController").GetComponent<GameStateScript>().endRequirement == GoalType.CollectNumCoins)
			return getCoinCount();
		else
			return getBounceCount();
	}

	/// <summary>
	/// Same three-way mapping as returnRequirements, producing the label sent with results.
	/// </summary>
	string returnGoalTypeName()
	{
		if(GameObject.FindWithTag("GameController").GetComponent<GameStateScript>().endRequirement == GoalType.GetToEnd)
			return "Get To End";
		else if(GameObject.FindWithTag("GameController").GetComponent<GameStateScript>().endRequirement == GoalType.CollectNumCoins)
			return "Collect Coins";
		else
			return "Bounce on Waves";
	}

	public bool getDeadState() {
		return dead;
	}

	//store modifier values
	public void ChangeModifier()
	{
		// Modifiers are on while a skin or hat is equipped; otherwise the else branch resets every
		// multiplier to 1.
		modifiersOn = GameStateScript.getSkinEquip() != null || GameStateScript.getItemEquip() != null;
		// A skin sets speed, bounce and power-up length codes, and a hat sets size and coin-field
		// codes. The switches below turn these codes into multipliers. A name that no case matches
		// leaves its codes as they were, which is 0 before any match.
		if (modifiersOn)
		{
			string skinEquip = GameStateScript.getSkinEquip();
			if (skinEquip != null) {
				switch (skinEquip) {
				case "Siamese Kai":
				speedModifier = 1;
				bounceHeightModifier = 0;
				powerUpLengthModifier = 0;
					break;
				case "Skippy":
				speedModifier = 2;
				bounceHeightModifier = 0;
				powerUpLengthModifier = 0;
					break;
				case "Groovy Kai":
					speedModifier = 3;
					bounceHeightModifier = 0;
					powerUpLengthModifier = 0;
					break;
				case "Tiger Kai":
					bounceHeightModifier = 1;
					speedModifier = 0;
					powerUpLengthModifier = 0;
					break;
				case "Zombie Kai":
					bounceHeightModifier = 2;
					speedModifier = 0;
					powerUpLengthModifier = 0;
					break;
				case "Ninja Kai":
					powerUpLengthModifier = 1;
					speedModifier = 0;
					bounceHeightModifier = 0;
					break;
				case "Adventure Kai":
					powerUpLengthModifier = 2;
					speedModifier = 0;
					bounceHeightModifier = 0;
					break;
				case "Strawberry Kai":
					powerUpLengthModifier = 3;
					speedModifier = 0;
					bounceHeightModifier = 0;
					break;
				case "Gold Kai":
					powerUpLengthModifier = 4;
					speedModifier = 0;
					bounceHeightModifier = 0;
					break;
				}
			}
			string itemEquip = GameStateScript.getItemEquip();
			if (itemEquip != null) {
				switch(itemEquip) {
				case "Fez Hat":
					characterSizeModifier = 1;
					coinFieldModifier = 0;
					break;
				case "Top Hat":
					characterSizeModifier = 2;
					coinFieldModifier = 0;
					break;
				case "Lili Hat":
					coinFieldModifier = 1;
					characterSizeModifier = 0;
					break;
				case "Matt Hat":
					coinFieldModifier = 1;
					characterSizeModifier = 0;
					break;
				case "Cowboy Hat":
					coinFieldModifier = 2;
					characterSizeModifier = 0;
					break;
				case "Sombrero":
					coinFieldModifier = 3;
					characterSizeModifier = 0;
					break;
				}
			}
            
			// For example, speed code 3 gives 2.0, so the full steering step becomes 0.8.
			switch (speedModifier) {
			case 1:
				speedMultiplier = 1.25f;
				break;
			case 2:
				speedMultiplier = 1.5f;
				break;
			case 3:
				speedMultiplier = 2.0f;
				break;
			default:
				speedMultiplier = 1f;
				break;
			}

			switch (coinFieldModifier) {
			case 1:
				coinFieldMultiplier = 1.25f;
				break;
			case 2:
				coinFieldMultiplier = 1.5f;
				break;
			case 3:
				coinFieldMultiplier = 2.0f;
				break;
			default:
				coinFieldMultiplier = 1f;
				break;
			}

			// Code 1 raises bounces to 1.7 times; code 2 lowers them to 0.75.
			switch (bounceHeightModifier) {
			case 1:
				bounceHeightMultiplier = 1.7f;
				break;
			case 2:
				bounceHeightMultiplier = 0.75f;
				break;
			default:
				bounceHeightMultiplier = 1f;
				break;
			}

			switch (characterSizeModifier) {
			case 1:
				characterSizeMultiplier = 1.4f;
				break;
			case 2:
				characterSizeMultiplier = 0.7f;
				break;
			default:
				characterSizeMultiplier = 1f;
				break;
			}

			// Codes 1 to 3 lengthen a single power-up by half; code 4 lengthens all four.
			switch (powerUpLengthModifier) {
			case 1:
				gliderLengthMultiplier = 1.5f;
				magnetLengthMultiplier = 1f;
				rocketLengthMultiplier = 1f;
				picnicLengthMultiplier = 1f;
				break;
			case 2:
				magnetLengthMultiplier = 1.5f;
				gliderLengthMultiplier = 1f;
				rocketLengthMultiplier = 1f;
				picnicLengthMultiplier = 1f;
				break;
			case 3:
				rocketLengthMultiplier = 1.5f;
				gliderLengthMultiplier = 1f;
				magnetLengthMultiplier = 1f;
				picnicLengthMultiplier = 1f;
				break;
			case 4:
				gliderLengthMultiplier = 1.5f;
				magnetLengthMultiplier = 1.5f;
				rocketLengthMultiplier = 1.5f;
				picnicLengthMultiplier = 1.5f;
				break;
			default:
				gliderLengthMultiplier = 1f;
				magnetLengthMultiplier = 1f;
				rocketLengthMultiplier = 1f;
				picnicLengthMultiplier = 1f;
				break;
			}
		}
		else
		{
			speedMultiplier = 1f;
			coinFieldMultiplier = 1f;
			bounceHeightMultiplier = 1f;
			characterSizeMultiplier = 1f;

			gliderLengthMultiplier = 1f;
			magnetLengthMultiplier = 1f;
			rocketLengthMultiplier = 1f;
			picnicLengthMultiplier = 1f;
		}

		// Applied on every call, even when the multiplier is 1.
		gameObject.transform.localScale = gameObject.transform.localScale * characterSizeMultiplier;
	}
    
	/// <summary>
	/// Writes six hazard types back into slots 0 to 5 of the enemy controller's EnemyTypes, on
	/// death and on quit. The array needs at least six entries.
	/// </summary>
	public void cleanlevel()
	{
		EnemyScript EScont = GameObject.FindWithTag("EnemyController").GetComponent<EnemyScript>();

		EScont.EnemyTypes[0] = HazardType.Seagull;
		EScont.EnemyTypes[1] = HazardType.Dog;
		EScont.EnemyTypes[2] = HazardType.Trash;
		EScont.EnemyTypes[3] = HazardType.Yodeler;
		EScont.EnemyTypes[4] = HazardType.Tornado;
		EScont.EnemyTypes[5] = HazardType.Aliens;
	}

    private void OnApplicationQuit()
    {
        cleanlevel();
    }

    /// <summary>
    /// Shows the ad, clears Respawn so the next fall goes to die, and starts half a picnic of
    /// protection before adRespawn resumes play.
    /// </summary>
    public void OnClickyes()
    {
        ChartBoostScript.ShowAd();

        Respawn = false;
        adpanel.SetActive(false);
        endTime = Time.time + (picnicLength * picnicLengthMultiplier / 2);
        powerUp = "Picnic";
        StartCoroutine(spawnPicnic());
        adRespawn();
    }
    /// <summary>
    /// Restores timeScale before die, then parks the body left of the view as the fall path does.
    /// </summary>
    public void OnClickno()
    {
        Respawn = false;
        adpanel.SetActive(false);
        Time.timeScale = 1;
        die();
        transform.localPosition = new Vector3(camLeft - 1.5f, transform.localPosition.y, transform.localPosition.z);
    }
	
	void setSpawn()
	{
		spawn.transform.position = new Vector3 (cam.transform.position.x, cam.transform.position.y + 15f, cam.transform.position.z+10f);
	}

    /// <summary>
    /// Drops the player at the spawn point kept by setSpawn and restarts play. It re-enables every
    /// collider hitPlayer disabled, destroys one object tagged enemy and restores timeScale.
    /// </summary>
    void adRespawn()
    {
		
        transform.position = spawn.transform.position;
        playerModel.GetComponent<Animation>().Play("mainToHula");
        GameObject.FindWithTag("GameController").GetComponent<GameStateScript>().setIsPlaying(true);

        GetComponent<Rigidbody>().isKinematic = false;

        // Passing true includes colliders on inactive children too.
        Collider[] childColliders = gameObject.GetComponentsInChildren<Collider>(true);
        foreach (Collider c in childColliders)
        {
            c.enabled = true;
        }

        Destroy(GameObject.FindWithTag("enemy"));
        Time.timeScale = 1;

    }
	/// <summary>
	/// Sets the coin multiplier from distance bands and shows that band's indicator. At distance
	/// 1200 the multiplier is 3, multi[1] is shown and multi[0] hidden.
	/// </summary>
	void mcoin()
	{
		if (distanceTraveled < 500)
		{
			coinmultiplier = 1;
			
			// Below 500 all nine indicators are hidden and each coin is worth 1.
			for(int i =0; i < 9; i++)
				multi[i].SetActive(false);
			
		}
		if (distanceTraveled > 500 & distanceTraveled< 1000)
		{
			coinmultiplier = 2;
			multi[0].SetActive(true);
		}
		if (distanceTraveled > 1000 & distanceTraveled< 1500)
		{
			coinmultiplier = 3;
			multi[1].SetActive(true);
			multi[0].SetActive(false);
		}
		if (distanceTraveled > 1500 & distanceTraveled < 2000)
		{
			coinmultiplier = 4;
			multi[2].SetActive(true);
			multi[1].SetActive(false);
		}
		if (distanceTraveled > 2000 & distanceTraveled < 3000)
		{
			coinmultiplier = 5;
			multi[3].SetActive(true);
			multi[2].SetActive(false);
		}
		if (distanceTraveled > 3000 & distanceTraveled < 4000)
		{
			coinmultiplier = 6;
			multi[4].SetActive(true);
			multi[3].SetActive(false);
		}
		if (distanceTraveled > 4000 & distanceTraveled < 5000)
		{
			coinmultiplier = 7;
			multi[5].SetActive(true);
			multi[4].SetActive(false);
		}
		if (distanceTraveled > 5000 & distanceTraveled < 6000)
		{
			coinmultiplier = 8;
			multi[6].SetActive(true);
			multi[5].SetActive(false);
		}
		if (distanceTraveled > 6000 & distanceTraveled < 8000)
		{
			coinmultiplier = 9;
			multi[7].SetActive(true);
			multi[6].SetActive(false);
		}
		if (distanceTraveled > 10000)
		{
			coinmultiplier = 10;
			multi[8].SetActive(true);
			multi[7].SetActive(false);
		}
	}
}
