/*
 * Entering fills a vertical scroll view with the store's powerup items, and pressing Escape pops
 * this controller.
 */
using UnityEngine;
using System.Collections.Generic;
public class PowerupUIController : UIController 
{
	public UIVerticalScrollView m_PowerupScrollView;


	public override void onEnter ()
	{
		base.onEnter ();

		List<object> storeItems = ControlSystem.SharedInstance().getStorePowerupItems();

		m_PowerupScrollView.addSubviews(storeItems.ToArray(),true);
	}

	public override void Update()
	{
		// GetKeyDown is true only on the frame the key goes down, so one press pops once.
		if(Input.GetKeyDown (KeyCode.Escape)) 
		{
			popController();
		}
	}
}
