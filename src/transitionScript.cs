using UnityEngine;

/// <summary>
/// Ends a won level and takes the run on to the next one. At the last level (59) Player loads the
/// credits itself after calling SetLevelDone. The run's coins are banked once per won level.
/// </summary>
public class transitionScript : MonoBehaviour {

	public static bool levelDone;

	void Awake () {
		levelDone = false;
	}

	public void SetLevelDone() {
		if(levelDone)
			return;
		levelDone = true;
		GameStateScript.AddCoinsToTotal(GameObject.FindWithTag("Player").GetComponent<Player>().getCoinCount());
		GameStateScript.SaveState();
		if(GameStateScript.currentLevel != 59) {
			GameStateScript.currentLevel++;
			Application.LoadLevel("Game");
		}
	}
}
