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

	// The screen shows.
	public virtual void onEnter ()
	{
		gameObject.SetActive (true);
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
