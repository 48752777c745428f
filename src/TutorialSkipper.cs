/*
 * On the first run (firsttime 0) marks firsttime 1 and opens Tutorial; otherwise opens Game.
 */
using UnityEngine;

public class TutorialSkipper : MonoBehaviour {

	
	// Use this for initialization
	void Start () 
	{
		PlayerPrefs.SetInt("alreadyplaying", 0);
		if(PlayerPrefs.GetInt("firsttime")==0)
		{
			PlayerPrefs.SetInt("firsttime", 1);
			Application.LoadLevel("Tutorial");
		}
		else
		{
			Application.LoadLevel("Game");
		}
	}
	

}
