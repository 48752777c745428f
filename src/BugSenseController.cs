/*
 * Keeps one instance of this object alive across scene loads and, when it starts, passes the
 * current Android activity and the key to the BugSense handler's initAndStartSession so reporting
 * begins.
 */
using UnityEngine;

public class BugSenseController : MonoBehaviour
{
	private static BugSenseController instance; 
	private string key = "YOUR_BUGSENSE_API_KEY";

	void Awake() 
	{
		if (instance == null) 
		{
			instance = this;
		}
		// A later copy finds another instance already stored and destroys its whole GameObject, so
		// only the first one survives and starts the session.
		if (instance != this)
		{
			Destroy(gameObject);
		}
		else 
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	void Start() 
	{
		using(var unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{
			AndroidJavaObject context = unity.GetStatic<AndroidJavaObject>("currentActivity");
			
			if (context == null) 
			{
				Debug.LogError("BugSense context is null - something was not initialized correctly");
				return;
			}
			
			using (AndroidJavaClass bugsense = new AndroidJavaClass("com.bugsense.trace.BugSenseHandler")) 
			{
				bugsense.CallStatic("initAndStartSession", context, key);
			}
		}
	}
}
