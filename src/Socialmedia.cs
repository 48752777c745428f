using UnityEngine;

/// <summary>
/// Opens the game's social media pages in the external browser.
/// </summary>
public class Socialmedia : MonoBehaviour {

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
    }
    public void OnFacebook() {
        Application.OpenURL("https://www.facebook.com/ExampleGamePage/?fref=ts");
    }
    public void OnTwitter() {
        Application.OpenURL("https://twitter.com/ExampleGameAccount");
    }
}
