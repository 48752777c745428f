/*
 * Plays one random yodel as the yodeler enters the view from the right, and drops a rock once it
 * has passed left of the player while still on screen. The rock and the nine audio sources are
 * created at Start.
 */
using UnityEngine;

public class YodelScript : MonoBehaviour {
	public GameObject rockPrefab;
	private GameObject[] rocks = new GameObject[1];
	private float rockGap = 4;
	private bool isRocksGenerated = false;
	private GameObject player;
	private Camera cam;
	public AudioClip[] yodelClip = new AudioClip[9];
	private AudioSource[] yodel = new AudioSource[9];
	private int numYodels = 9;
	private bool hasYodelPlayed = false;
	
	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag ("Player");
		cam = GameObject.FindWithTag ("MainCamera").GetComponent<Camera> ();

		for (int i = 0; i < rocks.Length; i++) {
			rocks [i] = (GameObject)Instantiate(rockPrefab, transform.localPosition, Quaternion.identity);
			rocks[i].SetActive(false);
		}
		// Needs nine clips in yodelClip, one for each source.
		for (int i = 0; i < numYodels; i++) {
			yodel[i] = gameObject.AddComponent<AudioSource>();
			yodel[i].clip = yodelClip[i];
			yodel[i].loop = false;
			yodel[i].playOnAwake = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 bottomRight = cam.ScreenToWorldPoint (new Vector3 (cam.pixelWidth, 0f, 0f));
		Vector3 topLeft = cam.ScreenToWorldPoint (new Vector3 ( 0f, cam.pixelHeight, 0f));
		
		float bottomRightX = bottomRight[0];
		float topLeftX = topLeft[0];
		float topLeftY = topLeft[1];

		float distX = Mathf.Abs (bottomRightX - topLeftX);

		if (transform.position.x < bottomRightX) {
			if(GameStateScript.isSFX && !hasYodelPlayed) {
				int yodelIndex = Random.Range(0, numYodels);
				yodel[yodelIndex].PlayOneShot(yodel[yodelIndex].clip, 1.0f);
				hasYodelPlayed = true;
			}
		}
		else {
			// Cleared while the yodeler is right of the view's edge, so a reused yodeler yodels
			// again on its next entry.
			hasYodelPlayed = false;
		}

		if (transform.position.x < player.transform.position.x && !isRocksGenerated) {
			if (transform.position.x > topLeftX) { //Only generate rocks if inside visible area
				isRocksGenerated = true;
				for (int i = 0; i < rocks.Length; i++) {
					float newRockGap = Random.Range(rockGap-1,rockGap+1)*2.0f;
					// The rock appears between 0.9 and 1.05 screen widths from the left edge, at
					// the screen's top edge in world y.
					rocks[i].transform.position = new Vector3(Random.Range(topLeftX + distX*0.9f, topLeftX+distX*1.05f), topLeftY, 0);
					rocks[i].SetActive (true);
					rocks[i].GetComponent<RocksScript>().resetRocks();
				}
			}
		}

		if(isRocksGenerated) {
			for (int i=0; i<rocks.Length; i++) {
				// A rock below y -8 is retired and the flag is cleared, which lets another rock
				// drop later while the yodeler is still left of the player and on screen.
				if(rocks[i].transform.position.y < -8) {
					rocks[i].SetActive(false);
					isRocksGenerated = false;
				}
				// An active rock keeps the flag set, so no second drop starts.
				if(rocks[i].activeSelf) {
					isRocksGenerated = true;
				}
			}
		}
	}
}
