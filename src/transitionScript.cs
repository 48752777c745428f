using UnityEngine;

/// <summary>
/// Ends a won level and takes the run on to the next one. At the last level (59) Player loads the
/// credits itself after calling SetLevelDone.
/// </summary>
public class transitionScript : MonoBehaviour {

	public static bool levelDone;

	void Awake () {
		levelDone = false;
	}

	public void SetLevelDone() {
		levelDone = true;
		if(GameStateScript.currentLevel != 59) {
			GameStateScript.currentLevel++;
			Application.LoadLevel("Game");
		}
	}
}
