/*
 * Gives a falling rock hazard a hit sound and keeps its velocity cleared. Start and resetRocks
 * zero its linear and angular velocity, and Update repeats this on each frame the rock is below
 * local y -8. A player collision plays the hit clip only when sound effects are on and neither the
 * picnic nor the rocket powerup is active.
 */
using UnityEngine;

public class RocksScript : MonoBehaviour {
	private AudioSource sfxHit;
	public AudioClip sfxHitClip;
	private AudioSource sfxSplash;
	public AudioClip sfxSplashClip;
	
	// Use this for initialization
	void Start () {
		GetComponent<Rigidbody> ().velocity = Vector3.zero;
		GetComponent<Rigidbody> ().angularVelocity = Vector3.zero;
		sfxHit = gameObject.AddComponent<AudioSource> ();
		sfxHit.clip = sfxHitClip;
		sfxHit.loop = false;
		sfxHit.playOnAwake = false;
		sfxSplash = gameObject.AddComponent<AudioSource> ();
		sfxSplash.clip = sfxSplashClip;
		sfxSplash.loop = false;
		sfxSplash.playOnAwake = false;
	}
	
	// Update is called once per frame
	void Update () {
	
		if (transform.localPosition.y < -8) {
			resetRocks	();
		}
	
	}

	public void resetRocks() {
		GetComponent<Rigidbody> ().velocity = Vector3.zero;
		GetComponent<Rigidbody> ().angularVelocity = Vector3.zero;
	}

	void OnCollisionEnter(Collision collision) {
		GameObject hit = collision.gameObject;
		if (hit.CompareTag ("Player") && !Player.picnicPowerup && !Player.rocketing && GameStateScript.isSFX) {
			sfxHit.PlayOneShot(sfxHit.clip, 1.0f);
		}
		if (hit.CompareTag ("wave") && GameStateScript.isSFX) {

		}
	}
}
