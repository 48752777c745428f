/*
 * Pins the object 26 world units right of the given camera's x on every physics step, keeping its
 * own y and z.
 */
using UnityEngine;

public class CATSUNGOD : MonoBehaviour {
    public GameObject camera;

	void FixedUpdate () {
        gameObject.transform.position = new Vector3(camera.transform.position.x + 26, transform.position.y, transform.position.z);
	}
}
