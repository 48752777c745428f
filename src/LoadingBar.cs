/*
 * Fills a slider with elapsed time: Start sets its range from now to loadTime seconds later, and
 * each frame the value tracks Time.time and loads Game once the maximum is reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingBar : MonoBehaviour {

    public Slider OrangeBar; 
    public Text CurrentLevel;
    public Text NextLevel; 

    public float loadTime;
	
	// Use this for initialization
	void Start () {
        OrangeBar.minValue = Time.time;
        OrangeBar.maxValue = Time.time + loadTime;

        CurrentLevel.text = "*";
        NextLevel.text = "1";

    }
	
	// Update is called once per frame
	void Update () {


        UpdateBarFill();
	
	}

    void UpdateBarFill()
    {
        OrangeBar.value = Time.time;

        if (OrangeBar.value >= OrangeBar.maxValue)
        {
            Application.LoadLevel("Game");
        }
    }
}
