using UnityEngine;

/// <summary>
/// The in-game screen.
/// </summary>
public class InGameUIController : UIController
{
	public ObjectiveNotification m_notification;

	public void onCrash ()
	{
		m_notification.ShowObjectiveNotification (NotificationDB.c_Notificaton_Crashed);
	}
}
