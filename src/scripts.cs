using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// When raycasting is false the graphic lets every UI click pass through to what is behind it.
/// </summary>
public class IgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter 
{
	public bool raycasting;
	public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
	{
		return raycasting;
	}
}

public class dldasklj : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
public class hasdkljhdfashjdaskldaskldjasklklj : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
