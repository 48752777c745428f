/*
 * Spins the object about its vertical axis at 120 degrees per second.
 */
using UnityEngine;

public class ChestScript : MonoBehaviour {
	
	private float rotateSpeed = 120;
	
	void FixedUpdate(){
		transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
	}
	
}
