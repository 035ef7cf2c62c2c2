using UnityEngine;

public class UIUtility
{
	// The camera that draws the 2D UI.
	public static Camera Get2dCamera ()
	{
		return GameObject.Find (Constants.cUI_OrthoCameraName).camera;
	}
}
