using UnityEngine;

/// <summary>
/// Offers the player another chance after a crash.
/// </summary>
public class SaveMe : MonoBehaviour
{
	public UIController m_saveMeUIController;

	public void ShowSaveMeController()
	{
		m_saveMeUIController.onEnter();
	}
}
