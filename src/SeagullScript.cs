/*
 * Sends a seagull hazard drifting left and, on player contact, stops the player's body, playing a
 * hit sound unless sound is off or a powerup is active. The caw plays only if sound effects were
 * on at Start.
 */
using UnityEngine;

public class SeagullScript : MonoBehaviour {
	private AudioSource sfx;
	public AudioClip sfxClip;
	private AudioSource cawSource;
	public AudioClip cawSound;

	// Use this for initialization
	void Start () {
		GetComponent<Rigidbody> ().velocity = new Vector3 (-2.0f, 0f, 0f);

		sfx = gameObject.AddComponent<AudioSource> ();
		if (GameStateScript.isSFX) {
			cawSource = gameObject.AddComponent<AudioSource> ();
			cawSource.clip = cawSound;
			cawSource.Play();
		}
		sfx.clip = sfxClip;
		sfx.loop = false;
		sfx.playOnAwake = false;
	}

	void OnCollisionEnter(Collision collision) {
		GameObject hit = collision.gameObject;
		if (hit.CompareTag ("Player")) {
			hit.GetComponent<Rigidbody>().velocity = Vector3.zero;
			if(!Player.picnicPowerup && !Player.rocketing && GameStateScript.isSFX) {
				sfx.PlayOneShot(sfx.clip, 1.0f);
			}
		}
	}
}
