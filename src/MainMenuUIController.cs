/*
 * Subscribes the touch handler while this menu is enabled and unsubscribes it when disabled, so an
 * inactive menu never reacts to touches.
 */
using UnityEngine;

public class MainMenuUIController : UIController
{
	public virtual void OnEnable()
	{
		TouchInputManager.OnTouchDetection += onTouchDetection;
	}
		
	public virtual void OnDisable()
	{
		TouchInputManager.OnTouchDetection -= onTouchDetection;
	}
	
	private void onTouchDetection(GameObject touchedObject,  TouchPrint[] touchDecription)
	{
		if(touchedObject == null && touchDecription[0].tapCount == 1)
		{
		}
	}

}
