/*
 * Raises callBackOnButtonPressed with no arguments after the base press handling, whenever a
 * listener is subscribed.
 */
using UnityEngine;

public class UILabeledButtonWithCallback : UILabeledButton 
{
	public delegate void CallbackForUIButton();
	public event CallbackForUIButton callBackOnButtonPressed;
	
	public override void onPressed (TouchPrint touch)
	{
		base.onPressed(touch);
		if (callBackOnButtonPressed != null)
			callBackOnButtonPressed();
	}
}
