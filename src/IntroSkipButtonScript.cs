/*
 * While StartMenuScript on the same object reports the intro story, draws a skip button sized by
 * the vertical scale. Pressing it logs the skip, turns story off in saved state, stops the story
 * audio and loads the Tutorial scene.
 */
using UnityEngine;

public class IntroSkipButtonScript : MonoBehaviour {

	public Texture skipButton;
	private StartMenuScript SMScript;

	void Awake () {
		SMScript = gameObject.GetComponent<StartMenuScript>();
	}

	void OnGUI() {
		if(SMScript.IsStory) {
			GUI.skin = SMScript.customSkin;
			GUI.depth = 0;
			if(GUI.Button(new Rect(SMScript.screenWidth*.03f, SMScript.screenHeight*.03f, skipButton.width*SMScript.Scale.y, skipButton.height*SMScript.Scale.y), " ", "skip")) {
				MixPanelScript.IntroductionComplete("Skipped");
				GameStateScript.setIsStory(false);
				SMScript.IsStory = false;
				SMScript.storyMusic.Stop();
				SMScript.storySFX.Stop();
				Application.LoadLevel("Tutorial");
			}
		}
	}
}
