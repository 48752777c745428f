/*
 * Bobs the platforms and ocean layers vertically each fixed step, each nudged by a sine of time
 * with its own frequency; the ocean layers use 0.3 of the amplitude.
 */
using UnityEngine;

public class tutorialBackground : MonoBehaviour {


	public GameObject oceanBack, oceanFront, platformMain , platformLeft, platformRight;
	private float amplitute = 0.01f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		{
			// Offsets are added each step rather than set, so each object oscillates around a
			// point, with faster multipliers giving smaller swings.
			float mainOffset = Mathf.Sin(Time.time*3)*amplitute;
			platformMain.transform.Translate(0,mainOffset,0);
			float leftOffset = Mathf.Sin(Time.time*2)*amplitute;
			platformLeft.transform.Translate(0,leftOffset,0);
			float rightOffset = Mathf.Sin(Time.time*2.8f)*amplitute;
			platformRight.transform.Translate(0,rightOffset,0);
			
			
			float oceanBackOffset = Mathf.Sin(Time.time*1f)*amplitute*0.3f;
			oceanBack.transform.Translate(0,oceanBackOffset,0);
			float oceanFrontOffset = Mathf.Sin(Time.time*4.5f)*amplitute*0.3f;
			oceanFront.transform.Translate(0,oceanFrontOffset,0);
		}
	}
}
