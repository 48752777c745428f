using UnityEngine;

public partial class StartMenuScript
{
	/// <summary>
	/// Turns a position given at the reference resolution (2048x1152) into the current screen's.
	/// </summary>
	void ConvertPosToScale(ref Vector3 pos)
	{
		pos.x *= GameStateScript.scale.x;
		pos.y *= GameStateScript.scale.y;
	}
}
