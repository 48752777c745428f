/*
 * Lays out numCoins coins in a chain to the right with random gaps and heights. Each physics step,
 * it moves the leftmost coin from behind the player to ahead of the player. While the chest
 * powerup is on, it also pulls nearby active coins toward the player. The list stays in x order,
 * so index 0 is always the leftmost coin.
 */
using System.Collections;
using UnityEngine;

public class CoinScript: MonoBehaviour {

	
	public GameObject coinObject;
	public int numCoins;
	public float minXGap, maxXGap, minY, maxY;				// Bounds the random generator.

	private GameObject leftMost;
	private ArrayList coins = new ArrayList();
	private Player player;

	void Start() {
		player = GameObject.FindGameObjectWithTag ("Player").GetComponent <Player> ();
		float newX = 10.0f;		// Just for the first time
		float randomXGap = 0f;
		// The first coin sits at x = 10 with no gap, and each next one at the previous x plus a
		// fresh gap. With gaps of 2 to 4, the second coin lands between 12 and 14.
		for(int i = 0; i < numCoins; i++) {
			coins.Add (Instantiate (coinObject, new Vector3(newX+randomXGap, Random.Range (minY, maxY), 0), Quaternion.identity));
			newX = ((GameObject)coins[i]).transform.position.x;
			randomXGap = Random.Range (minXGap, maxXGap);
		}
	}

	void FixedUpdate() {
		recycleCheck ();
		chestCheck ();
	}

	void recycleCheck() {

		// Recycle leftmost coin.

		leftMost = (GameObject) (coins [0]);

		// coins must hold at least one coin here, or reading index 0 throws. At most one coin is
		// recycled per step.
		if(leftMost.transform.position.x < (player.transform.position.x-75.0f)) {
			coins.RemoveAt (0);
			// Adding (player.x − coin.x) puts the coin at player.x + 75 + gap. With the player at
			// 200 and a gap of 3, it moves to 278 and joins the end of the list.
			leftMost.transform.position += new Vector3 ((player.transform.position.x - leftMost.transform.position.x)+75.0f+Random.Range (minXGap, maxXGap), 0, 0);
			leftMost.transform.position = new Vector3 (leftMost.transform.position.x, Random.Range (minY, maxY), leftMost.transform.position.z);
			leftMost.SetActive(true);
			leftMost.GetComponent <SphereCollider> ().enabled = true;	// For iOS, the disabled coin was considered.
			coins.Add (leftMost);
		}

	}

	void chestCheck() {

		if (Player.chestPowerup) {		// Magnetic effect for chest.

			foreach (GameObject coin in coins) {
				
				float dist = Vector3.Distance (player.transform.position, coin.transform.position);
				float magneticSpeed;
				// There are two rings, scaled by coinFieldMultiplier. Within 6 units, coins move
				// 30 units/s; within 12 units, they move 5 units/s. With a multiplier of 1, a coin
				// 8 units away creeps at 5 units/s.
				if(dist < 6.0f * player.coinFieldMultiplier && coin.activeSelf) {
					magneticSpeed = 30.0f;
					coin.transform.position = Vector3.MoveTowards (coin.transform.position, player.transform.position, magneticSpeed * Time.deltaTime);
				} else if(dist < 12.0f * player.coinFieldMultiplier && coin.activeSelf) {
					magneticSpeed = 5.0f;
					coin.transform.position = Vector3.MoveTowards (coin.transform.position, player.transform.position, magneticSpeed * Time.deltaTime);
				}

			}

		}

	}

}
