/*
 * Moves an enemy left by 0.05 units every physics step while bobbing up and down. It plays a hit
 * sound on touching the player, unless a picnic or rocket powerup is active or sound effects are
 * off.
 */
using UnityEngine;

public class AlienScript : MonoBehaviour {

	public AudioClip sfxHitClip;
	private AudioSource sfxHit;
	private float period = 6.0f, amplitute = 0.20f;

	void Start() {
		sfxHit = gameObject.AddComponent<AudioSource> ();
		sfxHit.clip = sfxHitClip;
		sfxHit.loop = false;
		sfxHit.playOnAwake = false;
	}

	private void FixedUpdate() {
		// theta is added every step, so the sine sets vertical speed rather than height: up to 0.2
		// units per step either way, one cycle every 2π/6 ≈ 1.05 s.
		float theta = Mathf.Sin (Time.time * period) * amplitute;
		transform.Translate(-0.05f, theta, 0f);
	}

	void OnCollisionEnter(Collision collision) {
		checkForIntersection (collision.gameObject);
	}

	void OnTriggerEnter(Collider collision) {
		checkForIntersection (collision.gameObject);
	}

	void checkForIntersection(GameObject thingHit) {
		if (thingHit.CompareTag ("Player")) {
			if(!Player.picnicPowerup && !Player.rocketing) {
				if(GameStateScript.isSFX) { sfxHit.PlayOneShot(sfxHit.clip, 1.0f); }
			}
		}
	}
}
