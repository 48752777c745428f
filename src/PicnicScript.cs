/*
 * Turns the object 270 degrees about y at start, then each physics step rocks it about its x axis
 * and bobs it up and down.
 */
using UnityEngine;

public class  PicnicScript : MonoBehaviour {

	private float oscillation;
	private float lastPosition;
	Vector3 position;
	private float rotateSpeed = 120;
	
	// Use this for initialization
	void Start () {
		transform.Rotate(0, 270, 0);
	}
	
	void FixedUpdate () {
		// The offset is added to the current height on every step, so the object moves by at most
		// 1/15 of a unit per step, following a sine wave.
		oscillation = Mathf.Sin(Time.time) / 15.0f;
		transform.Rotate(Mathf.Sin(Time.time * 4) * 2, 0, 0);
		position = transform.position;
		position.y += oscillation;
		transform.position = position;
	}

	void OnTriggerEnter(Collider collision){
		GameObject other = collision.gameObject;
		if(other.CompareTag ("Player")){
		}

	}
}
