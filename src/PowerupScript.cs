/*
 * Object-pool spawner for the powerups a level allows. When the level-load event fires, it records
 * the level's powerup types and builds an inactive pool of three objects for each new type. Each
 * physics step, addPowerups checks the player's distance and, at most once per matching distance,
 * places a random allowed type just past the right edge of the camera view. FixedUpdate then
 * deactivates powerups left far behind or fallen below the view and moves them to the front of
 * their list for reuse. PowerupTypes is null until a level loads, so OnLevelLoad must run before
 * the first physics step.
 */
using UnityEngine;
using System.Collections;

public class PowerupScript : MonoBehaviour, ILevelLoad {
	
	/// <summary>
	/// Both arrays are indexed by a PowerUpType value cast to int.
	/// </summary>
	public GameObject[] powerupPrefabs = new GameObject[GameStateScript.numLevelThemes];
	private GameObject leftMost;
	private GameObject player;
	
	private Camera cam;
	private float minXGap = 75f;
	private float maxXGap = 150f;
	private float minY = -4f;
	private float maxY = 5f;
	
	/// <summary>
	/// A list exists only for types that have been pooled; hasSpawnedPowerup marks which ones, and
	/// the loop below checks it before touching a list.
	/// </summary>
	private ArrayList[] powerups = new ArrayList[GameStateScript.numLevelThemes];

	private bool[] hasSpawnedPowerup = new bool[GameStateScript.numLevelThemes];
	private PowerUpType[] PowerupTypes;
	
	private int currentLevel;
	private int lastGenerationPoint;

	private int distanceTraveled;
	private bool firstPowerup = true;

	// Use this for initialization
	void Start () {
		cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
	}
	
	void FixedUpdate () {
		addPowerups();

		for(int type = 0; type < powerups.Length; type++){
			if(hasSpawnedPowerup[type]){ //Collectible is present in level
				for(int i = 0; i < powerups[type].Count; i++){
					GameObject currPowerup = (GameObject)powerups[type][i];
					Vector3 top_left, bottom_right;
					// The view edges are recomputed for every powerup on every step.
					top_left = cam.ScreenToWorldPoint(new Vector3 (0, cam.pixelHeight));
					bottom_right = cam.ScreenToWorldPoint(new Vector3 (cam.pixelWidth, 0));
					float right = bottom_right[0];
					float left = top_left[0];
					float bottom = bottom_right[1];
					float screenWidth = Mathf.Abs(right - left);
					// A powerup is recycled once it lies more than one and a half screen widths
					// left of the view, or below it; with a view 20 units wide whose left edge is
					// at 100, that means x below 70.
					if((currPowerup.transform.position.x < left - screenWidth*1.5 || 
					   currPowerup.transform.position.y < bottom) && currPowerup.activeInHierarchy ) {
						currPowerup.SetActive (false);
						// Only entries before index i shift, so the loop still visits the
						// following entry.
						powerups[type].RemoveAt(i);
						powerups[type].Insert(0, currPowerup);
					}
				}
			}

		}

	}

	void addPowerups(){
		currentLevel = GameStateScript.currentLevel;
		distanceTraveled = GameObject.FindWithTag("Player").GetComponent<Player>().getDistanceTraveled();
		// Spawns happen at distances 2, 52, 102 and so on; lastGenerationPoint stops a second
		// spawn while the distance stays at the same value over several steps.
		if(distanceTraveled % 50 == 2 && lastGenerationPoint != distanceTraveled){
			lastGenerationPoint = distanceTraveled;
			float val = Random.value;
			if(PowerupTypes.Length > 0){
				int ran = Random.Range(0, PowerupTypes.Length);
				generatePowerups((int)PowerupTypes[ran]);
			}

		}
	}
	
	void generatePowerups(int spawnType){
		// Chest powerups are never placed by this spawner.
		if(spawnType == (int) PowerUpType.CHEST) return;
		Vector3 top_left, bottom_right;
		top_left = cam.ScreenToWorldPoint(new Vector3 (0, cam.pixelHeight));
		bottom_right = cam.ScreenToWorldPoint(new Vector3 (cam.pixelWidth, 0));
		float right = bottom_right[0];
		float left = top_left[0];
		float screenWidth = Mathf.Abs(right - left);
		// Recycled objects are inserted at the front and placed ones are appended at the back, so
		// index 0 is the entry that has waited longest.
		GameObject powerup = (GameObject) powerups[spawnType][0];
		powerups[spawnType].RemoveAt(0);
		
		// Normally placed 30 to 80 units beyond the right edge of the view; the very first one
		// comes only 5 to 15 units beyond it.
		float randomX = Random.Range(30f,80f);
		float randomY = Random.Range(3.5f, 5f);
		if(firstPowerup){
			randomX = Random.Range(5f, 15f);
			firstPowerup = false;
		}
		
		powerup.transform.position = new Vector3(right + randomX, randomY, 0);
		if(spawnType == (int)PowerUpType.UMBRELLA){
			((Animation)powerup.GetComponent("Animation")).Play ("idle");
		}
		if(distanceTraveled >= 1000){
			spawnType = Random.Range(0, PowerupTypes.Length);
		}
		powerups[spawnType].Add(powerup);
		powerup.SetActive(true);
		// A powerup that has been touched can come back with its collider off and its renderers
		// hidden, so reuse turns both on again.
		powerup.GetComponent<Collider>().enabled =  true;
		powerup.GetComponent<Collider>().isTrigger = true;
		foreach(Renderer r in powerup.GetComponentsInChildren<Renderer>())
			r.enabled = true;
	}

	//Instantiates powerup objects and then places them into an array based on their type
	void SetupPowerupPool(int numToSpawn){
		// Each call makes a new parent object to hold the instances it creates.
		GameObject parent = new GameObject();
		parent.name = "Powerup Parent";
		for(int i = 0; i < PowerupTypes.Length; i++){
			int powVal = (int)PowerupTypes[i];
			// Types already pooled by an earlier level load are skipped, so a repeated load only
			// adds pools for new types.
			if(!hasSpawnedPowerup[powVal]){
				hasSpawnedPowerup[powVal] = true;
				powerups[powVal] = new ArrayList();
				for(int b = 0; b < numToSpawn; b++){
					// Instances are created at the origin and deactivated; generatePowerups sets
					// their real position when it uses them.
					GameObject instance = (GameObject) Instantiate(powerupPrefabs[powVal], new Vector3(0, 0, 0), Quaternion.identity);
					instance.transform.SetParent(parent.transform, false);
					powerups[powVal].Add(instance);
					if(powVal == (int)PowerUpType.UMBRELLA){
						instance.transform.Rotate(0, -20, -40);
					}
					instance.SetActive(false);
				}
			}
		}

	}

	void OnEnable(){
		LevelEditor.LevelLoadEvent += OnLevelLoad;
	}
	void OnDisable(){
		LevelEditor.LevelLoadEvent -= OnLevelLoad;
	}
	public void OnLevelLoad(Level level){
		// PowerupTypes must be set before SetupPowerupPool, which iterates it.
		PowerupTypes = level.Powerups;
		SetupPowerupPool(3);
	}

}
