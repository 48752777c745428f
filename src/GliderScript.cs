/*
 * Turns the object 180 degrees at start, then rocks it gently about its x axis.
 */
using UnityEngine;

public class GliderScript : MonoBehaviour {
	
	private float rotateSpeed = 120;

	// Use this for initialization
	void Start () {
		transform.Rotate(0, 180, 0);
	}
	
	void FixedUpdate () {
		transform.Rotate(Mathf.Sin(Time.time * 4) * 2, 0, 0);
	}
}
