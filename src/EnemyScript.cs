/*
 * Spawns and recycles pooled hazard objects as the player travels. A level load builds a pool of
 * three instances for each hazard type the level lists, then clears the active type list.
 * FixedUpdate therefore spawns nothing until IncrementEnemies, which runs every timetochange*60
 * fixed steps while the player lives, brings the types back in a fixed order and sets the spawn
 * gap. FixedUpdate spawns a random active type at distance intervals and moves enemies that are
 * off the view to the front of their pool, where generateEnemies takes its next object from.
 */
using System;
using System.Collections;
using UnityEngine;

public class EnemyScript : MonoBehaviour, ILevelLoad {
	public int counter;
	
	public GameObject[] enemyPrefabs = new GameObject[GameStateScript.numLevelThemes];
	/// <summary>
	/// One pool per hazard type, indexed by the HazardType value; an entry stays null until
	/// SetupEnemyPool builds it.
	/// </summary>
	public ArrayList[] enemies = new ArrayList[GameStateScript.numLevelThemes];
	/// <summary>
	/// Never reset, so a pool built on one level load is reused on later loads rather than rebuilt.
	/// </summary>
	private bool[] hasSpawnedEnemy = new bool[GameStateScript.numLevelThemes];

	public HazardType[] EnemyTypes;
	public GameObject dogWarning;
	public bool dogactive = false;

	/// <summary>
	/// Counted in units of 60 fixed steps: with 10, IncrementEnemies runs after 600 FixedUpdate
	/// calls while the player is alive.
	/// </summary>
	public int timetochange = 10;
	public int EnemyDensity;
	private int EnemyDensTemp=0;
	public int EnemyStep = 100;
	private int spawnGap;

	private float spawnProbability = 8;
	private float difficultyMultiplier = 0.5f;
	private float seagullGap = 20;
	private float trashGap = 15;

	private int currentLevel;
	private int lastGenerationPoint;

	private Camera cam;
	private Player player;

	private Vector3 playerPosition;

	private int distanceTraveled;

	// Use this for initialization
	void Start () {

		player = GameObject.FindWithTag ("Player").GetComponent<Player> ();
		cam = GameObject.FindWithTag ("MainCamera").GetComponent<Camera> ();
	}
	
	void FixedUpdate () {
		if (!Player.dead)
			counter++;
		if (counter/60 >= timetochange) {
			IncrementEnemies();
			counter = 0;
		}

		distanceTraveled = player.getDistanceTraveled();


		//Generate one enemy at a certain interval
		if (distanceTraveled % spawnGap == 2 && lastGenerationPoint != distanceTraveled && distanceTraveled > 50) {
			// The test passes on each distance that is 2 past a multiple of spawnGap, and the
			// stored point stops one distance from spawning twice. Right after a load spawnGap is
			// 1, so the remainder is always 0 and nothing spawns until IncrementEnemies sets a
			// density.
			lastGenerationPoint = distanceTraveled;

			//Pick a type of enemy to generate
			if(EnemyTypes.Length > 0){
				int index = UnityEngine.Random.Range(0, EnemyTypes.Length);
				// Draws again until it finds a slot that is not None, since ClearEnemies and early
				// stages leave None slots.
				while(EnemyTypes[index] == HazardType.None)
					index = UnityEngine.Random.Range(0, EnemyTypes.Length);		
					generateEnemies( (int)EnemyTypes[index]);
			}
		}

		//Recycle enemies that are off screen
		for (int i=0; i<enemies.Length; i++) {
			if(hasSpawnedEnemy[i]) {
				for (int j = 0; j < enemies[i].Count; j++) {
					GameObject enemy = (GameObject)enemies [i] [j];
		
					Vector3 bottomRight = cam.ScreenToWorldPoint (new Vector3 (cam.pixelWidth, 0f, 0f));
					Vector3 topLeft = cam.ScreenToWorldPoint (new Vector3 ( 0f, cam.pixelHeight, 0f));
		
					float bottomRightX = bottomRight [0];
					float topLeftX = topLeft [0];

					float distX = Mathf.Abs (bottomRightX - topLeftX);
				
					// Off screen means more than one and a half view widths left of the view's
					// left edge, or below y -10.
					if (enemy.transform.position.x < (topLeftX - distX * 1.5) || enemy.transform.position.y < -10) {
						if (enemy.activeInHierarchy) {
							enemy.SetActive (false);
							enemies [i].RemoveAt (j);
							// The deactivated object goes to index 0 because generateEnemies takes
							// from the front and appends at the back.
							enemies [i].Insert (0, enemy);
						}
					}
				}
			}
		
		}

		
	}

	/// <summary>
	/// Places a third of the pool (integer division, so a pool of 3 gives one object) just right of
	/// the screen and activates it. Type 6, and a type the level did not pool, is ignored.
	/// </summary>
	private void generateEnemies(int spawnType) {

		if (spawnType == (int)HazardType.None || !hasSpawnedEnemy[spawnType])
			return;


		Vector3 bottomRight = cam.ScreenToWorldPoint (new Vector3 (cam.pixelWidth, 0f, 0f));
		Vector3 topLeft = cam.ScreenToWorldPoint (new Vector3 ( 0f, cam.pixelHeight, 0f));

		
		float bottomRightX = bottomRight[0];
		float topLeftX = topLeft[0];

		float distX = Mathf.Abs (bottomRightX - topLeftX);



		for (int i=0; i < enemies[spawnType].Count/3; i++) {

			GameObject enemy = (GameObject)enemies[spawnType][0];
			enemies[spawnType].RemoveAt (0);

		
			//Set position depending on spawnIndex
			float extraGap = 10;

			switch(spawnType) {
			case (int)HazardType.Seagull:
			{
				// With seagullGap 20 the spacing is 57 to 63 and the height is 15 to 21; the
				// spacing only shifts objects after the first, where i is 0.
				float newSeaGap = UnityEngine.Random.Range(seagullGap-1,seagullGap+1)*3;
				float height = UnityEngine.Random.Range(seagullGap-5,seagullGap+1);
				enemy.transform.position = new Vector3( bottomRightX + i*newSeaGap + extraGap, height, 0);
				enemy.transform.rotation = Quaternion.identity;
				enemy.transform.Rotate(0, -90, 0);
				enemy.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
				enemy.GetComponent<Rigidbody>().velocity = new Vector3( -2f, 0f, 0);
				break;
			}
			case (int)HazardType.Trash:
			{
				float newTrashGap = UnityEngine.Random.Range(trashGap-1,trashGap+1)*3;
				enemy.transform.position = new Vector3( bottomRightX + newTrashGap + extraGap, 3f, 0);
				// TrashScript disables this collider on a player hit, so a reused trash object
				// needs it back on, and resetTrash clears its flying and splat state.
				enemy.GetComponent<Collider>().enabled = true;
				enemy.GetComponent<TrashScript>().resetTrash();
				break;
			}
			case (int)HazardType.Dog:
			{
				// A warning is made only when no dogshark object or earlier warning exists; naming
				// it DogEnemy lets this Find see it on later calls.
				if(GameObject.Find("animated dogshark prefab(Clone)") == null && GameObject.Find("DogEnemy")==null)
				{
					GameObject dog = (GameObject)Instantiate(dogWarning, new Vector3(topLeftX-25,-9f,0),Quaternion.identity);
					dog.GetComponent<CapsuleCollider>().enabled = false;
					dog.GetComponent<DogsharkScript>().enabled = false;
					dog.GetComponent<Rigidbody>().useGravity = false;
					dog.AddComponent<DogSharkWarning>();
					dog.GetComponent<DogSharkWarning>().seaGullGap = seagullGap;
					dog.GetComponent<DogSharkWarning>().index = i;
					dog.GetComponent<DogSharkWarning>().extraGap = extraGap;
					dog.GetComponent<DogSharkWarning>().currentEnemy = enemy;
					dog.GetComponent<DogSharkWarning>().enemyScript = this;
					dog.GetComponent<DogSharkWarning>().spawnType = spawnType;
					dog.name = "DogEnemy";
				}

				break;
			}
			case (int)HazardType.Tornado:
				enemy.transform.position = new Vector3(bottomRightX + distX * 0.1f + extraGap, 5f, 0);
				break;
			case (int)HazardType.Yodeler:
				enemy.transform.position = new Vector3(bottomRightX + distX * 0.1f + extraGap, -5f, 0);
				break;
			case (int)HazardType.Aliens:
				enemy.transform.position = new Vector3(bottomRightX + distX * 0.3f + extraGap, 5f, 0);
				break;
			}


			//Reset enemy and spawn it
			enemies[spawnType].Add(enemy);
			enemy.SetActive (true);
		}
		
	}
	//Calculates spawnGap depending on the density (as a percentage)
	private void CalculateSpawnGap(int densityPercent) {
		// Maps density 0..100 to a gap of 1..100: density 30 gives 30*99/100+1 = 30.7, truncated
		// to 30.
		float maxGap = 100;
		float minGap = 1;
		spawnGap = (int)(densityPercent * (maxGap-minGap) / 100 + minGap);		
	}

	//Pools the enemy types number of times
	private void SetupEnemyPool(int numToSpawn) {

		GameObject parent = new GameObject ();
		parent.name = "Enemy Parent";

		for (int i = 0; i < EnemyTypes.Length; i++) {
			int spawnIndex = (int)EnemyTypes[i];

			if (EnemyTypes [i] != HazardType.None) {
				if(!hasSpawnedEnemy[spawnIndex]) { //Only generate enemies if you haven't already generated ones
					hasSpawnedEnemy[spawnIndex] = true;

					enemies[spawnIndex] = new ArrayList ();

					for (int j=0; j<numToSpawn; j++) {
						GameObject newEnemy  = (GameObject)Instantiate(enemyPrefabs[spawnIndex], new Vector3(0,0,0), Quaternion.identity);
						newEnemy.transform.SetParent(parent.transform, false);
						enemies[spawnIndex].Add(newEnemy);
						if(spawnIndex == (int)HazardType.Seagull) {
							newEnemy.transform.Rotate(0f, -90f, 0f);
						}
						newEnemy.SetActive (false);
					}
				}
			}

		}
	}

	//ILevelLoad
	public void OnLevelLoad(Level level){
		// Order matters: the pool is built from the level's hazards before ClearEnemies wipes
		// this copy of them, so hazards are then reintroduced only through IncrementEnemies. The
		// level's own list stays whole for the next load of it.
		EnemyTypes = (HazardType[])level.Hazards.Clone();
		// Stays 0 until the first IncrementEnemies call copies HazardDensity from EnemyDensTemp.
		EnemyDensity=0;
		EnemyDensTemp = level.HazardDensity;
		SetupEnemyPool (3);
		ClearEnemies ();
		CalculateSpawnGap (EnemyDensity);
	}

	void OnEnable(){
		LevelEditor.LevelLoadEvent += OnLevelLoad;
	}
	
	void OnDisable(){
		LevelEditor.LevelLoadEvent -= OnLevelLoad;
	}

	private void ClearEnemies(){
	
		for(int i=0; i<EnemyTypes.Length;i++){
			EnemyTypes[i] = HazardType.None;
		}
	}

	private void IncrementEnemies(){
		// Each call moves one stage: 100 adds seagulls and dogs and sets the density, then 90, 80,
		// 70 and 60 add trash, tornado, yodeler and aliens. Indexes 0 to 5 are written, so the
		// hazard list needs at least six entries.
		if(EnemyStep>90){
			EnemyDensity = EnemyDensTemp;
			// Inverted so that a higher level density gives a smaller gap: HazardDensity 70 gives
			// a gap of 30.
			EnemyDensity = 100 - EnemyDensity;
			EnemyTypes[0]=HazardType.Seagull; //SEAGULLS
			EnemyTypes[1]=HazardType.Dog; //DOGS
			EnemyStep-=10;
		}
		else if(EnemyStep<=90 && EnemyStep>80){
			EnemyTypes[2] = HazardType.Trash;
			EnemyStep-=10;
		}
		else if(EnemyStep<=80 &&EnemyStep>70){
			EnemyTypes[3] = HazardType.Tornado;
			EnemyStep-=10;
		}
		else if(EnemyStep<=70 &&EnemyStep>60){
			EnemyTypes[4] = HazardType.Yodeler;
			EnemyStep-=10;
		}
		else if(EnemyStep<=60 &&EnemyStep>50){
			EnemyTypes[5] = HazardType.Aliens;
			EnemyStep-=10;
		}

		// EnemyStep stops at 50, so this recomputes the same gap on every later call.
		if(EnemyStep>=30){
			CalculateSpawnGap (EnemyDensity);
		}
	}
}
