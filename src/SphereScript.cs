using UnityEngine;

/// <summary>
/// Pressing O toggles this object's renderer on and off; it has no other effect.
/// </summary>
public class SphereScript : MonoBehaviour {
    private bool trigger = true;
	
	// Update is called once per frame
	void Update () {


        if (Input.GetKeyDown(KeyCode.O))
        {
            if (trigger)
            {
                GetComponent<Renderer>().enabled = false;
                trigger = false;
            }
            else if (!trigger)
            {
                GetComponent<Renderer>().enabled = true;
                trigger = true;

            }
        }
    }
}
