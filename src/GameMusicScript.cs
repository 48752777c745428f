using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps one persistent set of audio sources and switches tracks mostly by muting rather than
/// stopping.
/// </summary>
public class GameMusicScript : MonoBehaviour, ILevelLoad {

	private AudioSource levelMusic;
	public AudioClip[] lvlClips = new AudioClip[GameStateScript.numLevelThemes];
	public AudioClip rewardClip;
	private AudioSource rewardMusic;

	public AudioClip picnicClip;
	private AudioSource picnicMusic;

	public AudioClip gliderClip;
	private AudioSource gliderMusic;

	public AudioClip rocketClip;
	private AudioSource rocketSound;

	public AudioClip tutorialClip;
	private AudioSource tutorialSound;

	public AudioClip levelSuccessClip;
	private AudioSource levelSuccessSound;

	private bool musicPlaying;

	private bool isMusicCheck;
	private bool isSFXCheck;

	private bool hasLoaded;
	private MusicTheme LevelMusicTheme;

	public static bool musicFading = false;

	static GameMusicScript instance;

	/// <summary>
	/// A copy arriving with a later scene destroys itself, so the surviving instance keeps playing
	/// across loads.
	/// </summary>
	void Awake () {
		if(instance) {
			Destroy(gameObject);
		}
		else {
			Debug.Log ("music flag");
			instance = this;
			DontDestroyOnLoad(gameObject);
		}

	}
	
	// Update is called once per frame
	void Update () {
		//Check for SFX
		if(!GameStateScript.isSFX){
			// The audio sources exist only after the first OnLevelLoad, so this must not run
			// before it. isSFXCheck is set again only on a level load.
			RocketSound(false);
			isSFXCheck = false;
		}
		//Check if not music
		if(!GameStateScript.isMusic) {
			muteAllMusic();
			isMusicCheck = false;
		}
		//If music setting is on, and it hasnt been checked yet
		else if(GameStateScript.isMusic && !isMusicCheck){

			//Mark the music as checked
			isMusicCheck = true;
			//Mute everything
			muteAllMusic();
			//If nothing is playing for cean, play it
			if(!levelMusic.isPlaying) {
				levelMusic.Play();
			}
			levelMusic.mute = false; //levelMusic is Ocean
			levelMusic.loop = true;
		}
	}

	public void PicnicMusic(bool play) {
		if(play) {
			if(isMusicCheck) {
				//Mute everything
				muteAllMusic();
				//Start Picnic Music
				picnicMusic.Play();
				//Unmute
				picnicMusic.mute = false;
				//Make it loop
				picnicMusic.loop = true;
			}
		}
		//Stop Picnic Music
		else {
			picnicMusic.mute = true;
			// Clearing the check makes the next Update mute everything and resume the level music.
			isMusicCheck = false;
		}
	}

	public void RewardMusic(bool play) {
		if(play) {
			if(isMusicCheck) {
				//Mute everything
				muteAllMusic();
				//Start Reward Music
				rewardMusic.Play();
				//Unmute
				rewardMusic.mute = false;
				//Make it loop
				rewardMusic.loop = true;
			}
		}
		//Stop Reward Music
		else {
			rewardMusic.mute = true;
			isMusicCheck = false;
		}
	}

	public void GliderMusic(bool play) {
		//We always want this to be playing when men is gliding
		if(play && picnicMusic.mute && !Player.rocketing) {
			if(isMusicCheck) {
				//Mute everything
				muteAllMusic();
				//Start the glider music
				gliderMusic.Play();
				//Unmute
				gliderMusic.mute = false;
				//Make it loop
				gliderMusic.loop = true;
			}
		}
		else if(!gliderMusic.mute) {
			//Mute the glider music
			gliderMusic.mute = true;
			isMusicCheck = false;
		}
	}

	public void RocketSound(bool play) {
		if(play){
			if(isSFXCheck){
				// Play restarts the clip from the beginning on every call.
				rocketSound.Play();
				rocketSound.mute = false;
				rocketSound.loop = true;
			}
		}
		else {
			rocketSound.mute = true;
		}
	}

	private void muteAllMusic() {
		levelMusic.mute = true;
		rewardMusic.mute = true;
		picnicMusic.mute = true;
		gliderMusic.mute = true;
		rocketSound.mute = true;
		tutorialSound.mute = true;
	}

	public void StartMusicFade(){
			StartCoroutine(fadeAllMusic());
	}

	IEnumerator fadeAllMusic(){
		levelSuccessSound.mute = false;
		musicFading = true;
		// Volume falls 0.75 per second, so it takes about 1.3 s to go from 1 to below 0.05. Only
		// unmuted tracks fade.
		float vol = 1;
		while (vol > .05f){
			vol -= .75f*Time.deltaTime;
			if (!levelMusic.mute) {
				levelMusic.volume = vol;
			}
			if (!picnicMusic.mute){
				picnicMusic.volume = vol;
			}
			if(!gliderMusic.mute) {
				gliderMusic.volume = vol;
			}
			if(!tutorialSound.mute) {
				tutorialSound.volume = vol;
			}
			yield return null;
		}
		// musicFading stays true until the next OnLevelLoad, so each level fades only once.
		muteAllMusic ();
		if(GameStateScript.isMusic){
			levelSuccessSound.PlayOneShot(levelSuccessClip,1f);

		}
		if (LevelMusicTheme == MusicTheme.Ocean){
			levelMusic.volume = .41f;
		}
		else levelMusic.volume = 1;
		picnicMusic.volume = 1;
		gliderMusic.volume = 1;
		tutorialSound.volume = 1;
	}

	// Create the tracks
	private void CreateClips() {

		// levelSuccessSound starts unmuted and is left out of muteAllMusic, because it is played
		// with PlayOneShot after everything else goes silent.
		picnicMusic = gameObject.AddComponent<AudioSource>();
		picnicMusic.clip = picnicClip;
		picnicMusic.mute = true;

		gliderMusic = gameObject.AddComponent<AudioSource>();
		gliderMusic.clip = gliderClip;
		gliderMusic.mute = true;

		rocketSound = gameObject.AddComponent<AudioSource>();
		rocketSound.clip = rocketClip;
		rocketSound.mute = true;
		rocketSound.volume = .33f;

		tutorialSound = gameObject.AddComponent<AudioSource>();
		tutorialSound.clip = tutorialClip;
		tutorialSound.mute = true;

		levelSuccessSound = gameObject.AddComponent<AudioSource>();
		levelSuccessSound.clip = levelSuccessClip;
		levelSuccessSound.mute = false;

		rewardMusic = gameObject.AddComponent<AudioSource>();
		rewardMusic.clip = rewardClip;
		rewardMusic.mute = true;
	}
	
	void OnLevelWasLoaded(int level) {
	}
	
	// Called on level load
	public void OnLevelLoad(Level level) {
		//Check if this is the first time the game is being run
		//If so, we need to make the level
		if(!hasLoaded){
			//Check what the theme is and set it
			LevelMusicTheme = level.Music;

			//Initialize the clips for the other music in the game
			CreateClips();

			//Initialize the level music
			levelMusic = gameObject.AddComponent<AudioSource>();
			// The MusicTheme value is used as an index, so lvlClips must be ordered like the enum
			// and hold numLevelThemes clips.
			levelMusic.clip = lvlClips[(int)LevelMusicTheme];

			//Set has loaded to true, we dont need to call this again
			hasLoaded = true;
		}
		//If its not the first load and the level music theme is NOT the one from the level we are loading
		else if(level.Music != LevelMusicTheme){
			//Check what the theme is and set it
			LevelMusicTheme = level.Music;

			//Load the next ocean level song into the level music
			levelMusic.clip = lvlClips[(int)LevelMusicTheme];
		}
		
		//Reset the members so the music will be played on this level
		isMusicCheck = false;
		// Rocket sound can play this level only if SFX is on at load time.
		isSFXCheck = GameStateScript.isSFX;
		musicFading = false;

		//Uses parallel indexes of Music Theme and LevelMusic array
		if (LevelMusicTheme == MusicTheme.Ocean){
			levelMusic.volume = .35f;
		}
		else levelMusic.volume = 1;
	}

	private void OnEnable() {
		LevelEditor.LevelLoadEvent += OnLevelLoad;
	}
	
	private void OnDisable() {
		LevelEditor.LevelLoadEvent -= OnLevelLoad;
	}
}
