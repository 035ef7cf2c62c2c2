using UnityEngine;

/// <summary>
/// The base of every screen. UICentralisedProcessor shows and hides screens through onEnter and
/// onExit as it opens and leaves them.
/// </summary>
public class UIController : MonoBehaviour
{
	// Update is called once per frame
	public virtual void Update ()
	{
	}

	// The screen shows; the common UI's buttons act for it.
	public virtual void onEnter ()
	{
		gameObject.SetActive (true);
		UICommon common = FindObjectOfType (typeof(UICommon)) as UICommon;
		if (common != null)
			common.setParentControllerForButtons (this);
	}

	// The screen hides.
	public void onExit ()
	{
		gameObject.SetActive (false);
	}

	// Leaves this screen for the one below it.
	public void popController ()
	{
		GameObject.Find ("UICentralisedProcessor").GetComponent<UICentralisedProcessor> ().popController (this);
	}
}
