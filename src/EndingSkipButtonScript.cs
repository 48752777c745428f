/*
 * During the ending, draws a skip button at the top left, scaled by the vertical screen factor.
 * Pressing it clears the ending flag and loads Credits.
 */
using UnityEngine;

public class EndingSkipButtonScript: MonoBehaviour {

	public Texture skipButton;
	public GUISkin buttonSkin;

	private void OnGUI() {

		if(GameStateScript.isEnding == true) {

			GUI.skin = buttonSkin;
			GUI.depth = 0;

			if (GUI.Button (new Rect (GameStateScript.screenWidth*0.03f, GameStateScript.screenHeight*0.03f, skipButton.width * GameStateScript.scale.y, skipButton.height * GameStateScript.scale.y), " ", "skip")) {
				GameStateScript.setIsEnding(false);
				Application.LoadLevel ("Credits");
			}

		}

	}

}
