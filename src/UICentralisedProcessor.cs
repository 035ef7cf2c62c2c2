using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every button press reaches actionForButton, which acts on the button's name. It keeps the stack
/// of open screens: only the top one shows.
/// </summary>
public class UICentralisedProcessor : MonoBehaviour
{
	public UIController m_ingameScreenUIController;
	public UIController m_menuScreenUIController;
	public UIController m_creditsScreenUIController;
	public UIController m_powerupStoreUIController;
	public UIController m_costumeStoreUIController;
	// The in-game power-ups, kept switched off until their buttons are tapped, and how long they
	// last, in seconds.
	public GameObject m_shield;
	public GameObject m_sonic;
	public float m_powerUpDuration = 10.0f;

	private Stack<UIController> m_controllersStack = new Stack<UIController> ();

	public void actionForButton (UIController parent, GameObject button)
	{
		switch (button.name) {
		case ButtonsDB.cGeneral_BackBtn:
		case ButtonsDB.cGeneral_SubMenuBackBtn:
		case ButtonsDB.cStore_SubStoreBackBtn:
			popController (parent);
			break;
		case ButtonsDB.cHome_MenuBtn:
			pushController (parent, m_menuScreenUIController);
			break;
		case ButtonsDB.cMenu_AboutBtn:
			pushController (parent, m_creditsScreenUIController);
			break;
		case ButtonsDB.cStore_PowerupsBtn:
			pushController (parent, m_powerupStoreUIController);
			break;
		case ButtonsDB.cStore_CostumesBtn:
			pushController (parent, m_costumeStoreUIController);
			break;
		case ButtonsDB.cHome_TapToPlayBtn:
		case ButtonsDB.cGeneral_PlayBtn:
			SceneLoader.LoadScene (ControlSystemConstants.cGame);
			break;
		case ButtonsDB.cInGame_Armour:
			startPowerUp (m_shield, NotificationDB.c_Notificaton_Shield, "endShield");
			break;
		case ButtonsDB.cInGame_Sonic:
			startPowerUp (m_sonic, NotificationDB.c_Notificaton_Sonic, "endSonic");
			break;
		case ButtonsDB.cResult_Restart:
			// The SaveMe screen shows outside the stack of screens, so it is hidden here.
			parent.onExit ();
			CancelInvoke ();
			endShield ();
			endSonic ();
			(FindObjectOfType (typeof(ResetLevel)) as ResetLevel).Reset ();
			break;
		}
	}

	// Switches a power-up on with its notice on the in-game screen; it goes off after
	// m_powerUpDuration seconds, counted from the last tap.
	void startPowerUp (GameObject powerUp, string notification, string end)
	{
		powerUp.SetActive (true);
		(m_ingameScreenUIController as InGameUIController).m_notification.ShowObjectiveNotification (notification);
		CancelInvoke (end);
		Invoke (end, m_powerUpDuration);
	}

	void endShield ()
	{
		m_shield.SetActive (false);
	}

	void endSonic ()
	{
		m_sonic.SetActive (false);
	}

	// Opens a screen over the current one, which hides until the new one is left. The first
	// screen opened sits over the screen of the button that opened it.
	public void pushController (UIController parent, UIController controller)
	{
		if (m_controllersStack.Count == 0 && parent != null)
			m_controllersStack.Push (parent);
		if (m_controllersStack.Count > 0)
			m_controllersStack.Peek ().onExit ();
		m_controllersStack.Push (controller);
		controller.onEnter ();
	}

	// Leaves the top screen for the one below it, which shows again. Leaving any other screen, or
	// one with no screen below it, changes nothing.
	public void popController (UIController controller)
	{
		if (m_controllersStack.Count > 1 && m_controllersStack.Peek () == controller) {
			controller.onExit ();
			m_controllersStack.Pop ();
			m_controllersStack.Peek ().onEnter ();
		}
	}
}
