/*
 * Runs a loop of swimming, leaping and falling for a shark enemy. While swimming, it is kinematic,
 * held at y = −6 and nudged 0.1 units along its local x each step. DogSharkWarning turns it 180°
 * about y, so that step carries it left. Past 60% of the screen from the left edge, it becomes a
 * physics body and is launched once. Falling below −8 resets it to swimming.
 */
using UnityEngine;

public class DogsharkScript : MonoBehaviour {

	public AudioClip sfxBiteClip;
	private AudioSource sfxBite;
	public AudioClip sfxLeapClip;
	private AudioSource sfxLeap;
	float startTime;
	
	Vector3 jumpForce = new Vector3(-35.0f, 75.0f, 0);
	float swimmingInterval = 0.4f;
	bool isSwimming = true;
	
	Camera cam;

	void Start() {
		GetComponent <Rigidbody> ().velocity = Vector3.zero;
		cam = GameObject.FindWithTag ("MainCamera").GetComponent<Camera>();
		
		sfxBite = gameObject.AddComponent<AudioSource> ();
		sfxBite.clip = sfxBiteClip;
		sfxBite.loop = false;
		sfxBite.playOnAwake = false;

		sfxLeap = gameObject.AddComponent<AudioSource> ();
		sfxLeap.clip = sfxLeapClip;
		sfxLeap.loop = false;
		sfxLeap.playOnAwake = false;
	}

	void FixedUpdate() {

		// The screen edges are recomputed every step, so the chomp and leap thresholds follow the
		// camera.
		Vector3 bottomRightPosition = cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth, 0, 0));
		Vector3 topLeftPosition = cam.ScreenToWorldPoint(new Vector3(0, cam.pixelHeight, 0));
		
		float screenWorldRightX = bottomRightPosition[0];
		float screenWorldLeftX = topLeftPosition[0];
		float screenWorldWidth = Mathf.Abs (screenWorldRightX - screenWorldLeftX);
	
		// Swimming requires zero velocity. The reset below zeroes velocity for this reason, so
		// swimming resumes on the next step.
		if(gameObject.activeSelf && GetComponent<Rigidbody>().velocity == Vector3.zero && isSwimming){
			GetComponent<Rigidbody>().isKinematic = true;
			transform.Translate(0.1f, 0f, 0f);
			transform.position = new Vector3(transform.position.x, -6.0f, transform.position.z);
		}
		
		if(gameObject.activeSelf) {
			if(transform.position.x < screenWorldLeftX + screenWorldWidth * 0.9f && isSwimming) {
				GetComponent<Animation>().Play ("chomp");
			}
		}
		
		if(gameObject.activeSelf) {
			if(transform.position.x < screenWorldLeftX + screenWorldWidth * 0.6f && isSwimming) {
				isSwimming = false;
				GetComponent <Rigidbody>().isKinematic = false;
				// AddForce with the default force mode is applied once, pushing the shark left and
				// up. Clearing isSwimming stops this block from firing again during the same leap.
				GetComponent <Rigidbody>().AddForce (jumpForce);
				if(GameStateScript.isSFX) { sfxLeap.PlayOneShot(sfxLeap.clip, 1.0f); }
			}
		}
		
		// The isKinematic and isSwimming checks limit the reset to a shark that is falling from a
		// leap.
		if(transform.localPosition.y < -8.0f && !GetComponent <Rigidbody>().isKinematic && !isSwimming) {
			isSwimming = true;
			startTime = 0;
			GetComponent<Animation>().Play ("idle");
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			GetComponent<Rigidbody>().isKinematic = true;
		}

	}

	void OnTriggerEnter(Collider collision) {
		GameObject thingHit = collision.gameObject;
		if(thingHit.CompareTag ("Player")) {
			if (!Player.picnicPowerup && !Player.rocketing) {
				if(GameStateScript.isSFX) { sfxBite.PlayOneShot(sfxBite.clip, 1.0f); }
			}
		}
	}
	
}
