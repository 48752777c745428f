/*
 * Drives a trash hazard that, when the player enters its trigger, throws five pooled pieces that
 * grow and then fall while a full-screen splatter is drawn. OnTriggerEnter launches the pieces and
 * disables the collider. Update grows and retires them and times the splatter, which OnGUI draws
 * while isSplat is set. resetTrash clears the flight and splat state when the object is reused.
 */
using UnityEngine;

public class TrashScript : MonoBehaviour {
	public GameObject[] trash = new GameObject[5];
	private GameObject[] activeTrash = new GameObject[5];
	public Texture splatter;
	private float rotateSpeed = 120;
	private float zoomingSpeed = 0.3f;
	private float maxTrashSize = 9.0f;
	public AudioClip hitSFXClip;
	public AudioClip splatSFXClip;
	private AudioSource hitSFX;
	private AudioSource splatSFX;

	private bool hasSplatPlayed = false;

	float screenHeight;
	float screenWidth;
	Vector3 scale;

	int numActiveTrash = 0;
	bool isFlying = false;
	bool isSplat = false;
	float splatStart;
	float splatDuration = 3.5f;
	float alpha = 1.0f;

	float splatOffset = 0.0f;

	// Use this for initialization
	void Start () {
		// One instance per prefab slot, so trash must hold five prefabs; each one gets its own
		// Rigidbody and waits inactive.
		for (int i = 0; i < activeTrash.Length; i++) {
			activeTrash[i] = (GameObject)Instantiate(trash[i], transform.localPosition, Quaternion.identity);
			activeTrash[i].AddComponent<Rigidbody>();
			activeTrash[i].SetActive (false);
		}
		isSplat = false;
		transform.Rotate (0, 0, 0);
		hitSFX = gameObject.AddComponent<AudioSource> ();
		hitSFX.clip = hitSFXClip;
		hitSFX.loop = false;
		hitSFX.playOnAwake = false;

		splatSFX = gameObject.AddComponent<AudioSource> ();
		splatSFX.clip = splatSFXClip;
		splatSFX.loop = false;
		splatSFX.playOnAwake = false;

		scale = GameStateScript.scale;
		screenWidth = GameStateScript.screenWidth;
		screenHeight = GameStateScript.screenHeight;
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate (0, rotateSpeed * Time.deltaTime, 0);
		GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
		if (isFlying) {
			for (int i = 0; i < activeTrash.Length; i++) {
				GameObject currTrash = activeTrash[i];
				// Growing by 0.3 per frame from scale 1, a piece reaches 9 after 27 frames and
				// then drops at 5 units per second. splatStart is reset on each such frame, so the
				// 3.5 second timer counts from when flying stops.
				if (currTrash.transform.localScale.x >= maxTrashSize) {
					currTrash.GetComponent<Rigidbody>().velocity = new Vector3(0, -5, 0);
					isSplat = true;
					splatStart = Time.time;
					if(GameStateScript.isSFX && !hasSplatPlayed) {
						splatSFX.PlayOneShot(splatSFX.clip, 1.0f);
						hasSplatPlayed = true;
					}
					// Only active pieces are counted, so each piece lowers the count once.
					if (currTrash.transform.localPosition.y <= -20 && currTrash.activeSelf) {
						numActiveTrash--;
						currTrash.SetActive(false);
					}
				} else {
					currTrash.transform.localScale = currTrash.transform.localScale + new Vector3(1,1,1)*zoomingSpeed;
					currTrash.transform.Rotate(0, rotateSpeed*Time.deltaTime*Random.Range(0.0f, 2.0f), rotateSpeed*Time.deltaTime*Random.Range(0.0f, 1.0f));
				}
			}
			if (numActiveTrash <= 0) {
				isFlying = false;
			}
		}

		if (isSplat && (Time.time >= splatStart + splatDuration)) {
			isSplat = false;
			hasSplatPlayed = false;
		}
		// Ending the level or leaving play hides the splatter at once.
		if (transitionScript.levelDone || !GameStateScript.isPlaying) {
			isSplat = false;
		}

	}

	void OnTriggerEnter(Collider collision) {
		GameObject hit = collision.gameObject;
		if (hit.CompareTag ("Player")) {
			GetComponent<Animation>().Play("barf");
			if (GameStateScript.isSFX) {
				hitSFX.PlayOneShot(hitSFX.clip, 1.0f);
			}
			isFlying = true;
			GetComponent<Collider>().enabled = false;
			foreach(GameObject trash in activeTrash) {
				trash.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
				trash.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				// Integer ranges give an x speed of 5 to 34 and a y speed of 9 to 19.
				float xRand = Random.Range(5, 35);
				float yRand = Random.Range(4, 15);
				trash.GetComponent<Rigidbody>().velocity = new Vector3(xRand, 5 + yRand, -1);
				trash.SetActive(true);
			}
			numActiveTrash = activeTrash.Length;
			isSplat = false;
			splatOffset = Random.Range(-Screen.width*0.2f, Screen.width*0.2f);
		}
	}

	void OnGUI()
	{
		if (isSplat) {

			GUI.color = new Color(1,1,1,alpha);
			// The rectangle extends past the screen by a tenth of its width on each side and a
			// quarter of its height above and below.
			GUI.DrawTexture(new Rect(-Screen.width*0.1f,-Screen.height*0.25f,Screen.width*1.2f,Screen.height*1.5f), splatter);
		}
	}

	public void resetTrash() {
		isFlying = false;
		isSplat = false;
		hasSplatPlayed = false;
		alpha = 1.0f;
	}
}
