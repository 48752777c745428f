/*
 * Spins and pulses a sandstorm hazard, pushes it right while waves touch it, and plays a hit sound
 * on player contact. Every collision and trigger event goes through checkForIntersection.
 */
using UnityEngine;

public class SandstormScript : MonoBehaviour {
	private AudioSource sfxHit;
	public AudioClip sfxHitClip;

	float period = 2.5f;
	float amplitute = 0.25f;
	float rotateSpeed = 1000.0f;
	// Use this for initialization

	void Start () {
		sfxHit = gameObject.AddComponent<AudioSource> ();
		sfxHit.clip = sfxHitClip;
		sfxHit.loop = false;
		sfxHit.playOnAwake = false;
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate (0, rotateSpeed * Time.deltaTime, 0);
		// Scale swings between 2.25 and 2.75 on each axis, with one cycle about every 2.5 seconds
		// (2π/2.5).
		float t = Mathf.Sin (Time.time * period) * amplitute;
		transform.localScale = new Vector3(1,1,1)*t + new Vector3(2.5f, 2.5f, 2.5f);
	}

	void OnCollisionEnter(Collision collision) {
		checkForIntersection (collision.gameObject);
	}

	void OnTriggerEnter(Collider collision) {
		checkForIntersection (collision.gameObject);
	}

	/// <summary>
	/// Runs on each physics step of an overlap, so a wave keeps pushing the storm 1 unit right per
	/// step.
	/// </summary>
	void OnTriggerStay(Collider collision) {
		GameObject hitThing = collision.gameObject;
		if (hitThing.CompareTag ("wave") || hitThing.CompareTag ("waveTip")) {
			checkForIntersection (hitThing);
		}
	}

	private void checkForIntersection(GameObject thingHit) {
		if (thingHit.CompareTag ("wave") || thingHit.CompareTag ("waveTip")) {
			print ("stuff in the storm " + thingHit + " " + transform.position.x);
			transform.position = transform.position + new Vector3(1, 0, 0);
		}
		if (thingHit.CompareTag ("Player") && !Player.picnicPowerup && !Player.rocketing&& GameStateScript.isSFX) {
			sfxHit.PlayOneShot(sfxHit.clip, 1.0f);
		}
	}
}
