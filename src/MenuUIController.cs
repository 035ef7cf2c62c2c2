/*
 * Closes sub-menus by calling onExit on each UIController found under one assigned object.
 */
using UnityEngine;

public class MenuUIController : UIController{

	public GameObject m_subUIControllers;
	public void disableAllSubUI()
	{
		// Only active objects are searched, including m_subUIControllers itself.
		UIController[] allSubUIcontrollers = m_subUIControllers.GetComponentsInChildren<UIController>();

		for(int i=0; i < allSubUIcontrollers.Length; i++)
		{
			allSubUIcontrollers[i].onExit();
		}
	}

	
}
