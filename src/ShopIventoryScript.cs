using UnityEngine;

public class ShopIventoryScript : MonoBehaviour {
	/// <summary>
	/// Holds a single static reference for this script.
	/// </summary>
	private static ShopIventoryScript shopIven;
	
	// Use this for initialization
	void Start () {
			
	}//End of Start
	
	// Update is called once per frame
	void Update () {
		
	}//End of Update
	
	
	
}//End of ShopInventoryScript.cs
