using UnityEngine;

public class RocketScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Turns the model once; nothing else happens per frame.
		transform.Rotate(0, 90, 0);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
