/*
 * Pressing O toggles its Renderer on and off, with isShown tracking the current state.
 */
using UnityEngine;

public class SphereScript : MonoBehaviour {
    /// <summary>
    /// Starts true, so the first press hides the object.
    /// </summary>
    private bool isShown = true;
	
	// Update is called once per frame
	void Update () {


        if (Input.GetKeyDown(KeyCode.O))
        {
            if (isShown)
            {
                GetComponent<Renderer>().enabled = false;
                isShown = false;
            }
            else if (!isShown)
            {
                GetComponent<Renderer>().enabled = true;
                isShown = true;

            }
        }
    }
}
