using UnityEngine;

public class UmbrellaScript : MonoBehaviour {
	
	private float rotateSpeed = 120;
	
	void FixedUpdate(){
		// Spins at 120 degrees per second around the Y axis.
		transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
	}
	
}
