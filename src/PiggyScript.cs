/*
 * A spinning bank that, when the player touches it, plays a hit sound, adds 20 coins and bursts a
 * pool of coin objects around it. Start builds the pool of numCoins inactive coins and the sound
 * source. Each physics step recycles coins that have fallen below the bottom of the camera view
 * and, while the chest powerup is on, pulls nearby coins toward the player. The loops in
 * FixedUpdate and OnTriggerEnter assume coins holds exactly numCoins entries, so numCoins must not
 * change after Start.
 */
using UnityEngine;
using System.Collections;

public class PiggyScript : MonoBehaviour {
	private float rotateSpeed = 120;	
	public GameObject coinObject;
	public AudioClip hitSFXClip;
	private AudioSource hitSFX;
	private Camera cam;
	public int numCoins = 144;
	private ArrayList coins = new ArrayList();
	private GameObject player;
	private int coinTimer = 50;
	
	// Use this for initialization
	void Start () {
		cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		player = GameObject.FindWithTag("Player");
		for(int i = 0; i < numCoins; i++){
			coins.Add(Instantiate(coinObject, new Vector3(0, 0, 0), Quaternion.identity));
			((GameObject)coins[i]).SetActive(false);
		}
		
		hitSFX = gameObject.AddComponent<AudioSource>();
		hitSFX.clip = hitSFXClip;
		hitSFX.loop = false;
		hitSFX.playOnAwake = false;
	}
	
	void FixedUpdate () {
		transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
		for(int i = 0; i < numCoins; i++){
			GameObject currCoin = (GameObject)coins[i];
			// World y of the bottom edge of the camera view; a coin below it counts as gone.
			float bottom = cam.ScreenToWorldPoint(new Vector3 (cam.pixelWidth, 0)).y;
			if(currCoin.transform.position.y < bottom && currCoin.activeInHierarchy ) {
				currCoin.SetActive (false);
				// Moving a coin from index i to index 0 only shifts the entries before it, so
				// entry i+1 stays in place and the loop misses none.
				coins.RemoveAt(i);
				coins.Insert(0, currCoin);
			}
			
		}
		chestCheck();
	}
	
	void OnTriggerEnter(Collider collision){
		GameObject other = collision.gameObject;
		if(other.CompareTag ("Player")){
			if(GameStateScript.isSFX){
				hitSFX.PlayOneShot(hitSFX.clip, 1f);
			}
			player.GetComponent<Player>().coinCount += 20;
			for(int i = 0; i < numCoins; i++){
				((GameObject)coins[i]).transform.localPosition = 
					new Vector3(Random.Range(transform.position.x - 13f, transform.position.x+13f), 
					            		Random.Range(10f, 105f), 0);
				// Integer Random.Range excludes its maximum, so x is 8 to 21 and y is -30 to -11,
				// giving a vertical speed of -17 to 2.
				float x = Random.Range(8, 22);
				float y= Random.Range(-30, -10);
				((GameObject)coins[i]).GetComponent<Rigidbody>().velocity = new Vector3(x, 13f + y, 0);
				((GameObject)coins[i]).SetActive(true);
			}
			// The bank is hidden after one hit (the player's touch has turned its collider off),
			// so a burst happens only once. It stays active, so FixedUpdate still recycles the
			// burst coins and the chest still pulls them; the spawner shows it again when reused.
			foreach(Renderer r in GetComponentsInChildren<Renderer>())
				r.enabled = false;
		}
	}

	void chestCheck(){
		if(Player.chestPowerup){
			foreach(GameObject coin in coins){
				float distance = Vector3.Distance(player.transform.position, coin.transform.position);
				// Only active coins closer than 6 units move, at 25 units per second toward the
				// player.
				if(distance < 6.0 && coin.activeSelf){
					float speed = 25f;
					coin.transform.position = Vector3.MoveTowards(coin.transform.position, player.transform.position, speed * Time.deltaTime);
				}
			}
		}
	}

}
