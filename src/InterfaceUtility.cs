using UnityEngine;

public class InterfaceUtility
{
	/// <summary>
	/// The parent of the plugin interface objects: found by name, or created on first use and kept
	/// across level loads.
	/// </summary>
	public static GameObject GetInterfaceUtilityParent()
	{
		GameObject go = GameObject.Find(Constants.cInterface_UtilityParent);
		if(null == go)
		{
			go = new GameObject(Constants.cInterface_UtilityParent);
			Object.DontDestroyOnLoad(go);
		}
		return go;
	}
}
