/*
 * When firsttime is 2, hides the loading bar and text, counts fixed steps and loads Game once
 * counter/60 reaches timetochange.
 */
using UnityEngine;

public class alreadyplayedchecker : MonoBehaviour {

	int counter = 0;
	public int timetochange = 20;


	public GameObject loadingtext,loadingbar;

	void Start () 
	{
		if(PlayerPrefs.GetInt("firsttime")==2)
		{
			loadingbar.SetActive(false);
			loadingtext.SetActive(false);
		}
	}

	void FixedUpdate()
	{
		if(PlayerPrefs.GetInt("firsttime")==2)
		{
			if(counter/60 < timetochange)
			{
				counter++;
			}
			else
			{

				Application.LoadLevel("Game");
			}
		}


	}



}
