using UnityEngine;

/// <summary>
/// The in-game screen.
/// </summary>
public class InGameUIController : UIController
{
	public ObjectiveNotification m_notification;

	// The notices of the power-up types, in the order of CPowerUp.ePowerUpType.
	private static readonly string[] c_powerUpNotifications = {
		NotificationDB.c_Notificaton_Magnet,
		NotificationDB.c_Notificaton_MegaCoin,
		NotificationDB.c_Notificaton_Nitro,
		NotificationDB.c_Notificaton_Multiplier,
		NotificationDB.c_Notification_BririnexNitro,
	};

	public void onPowerUp (CPowerUp.ePowerUpType powerUpType)
	{
		m_notification.ShowObjectiveNotification (c_powerUpNotifications [(int)powerUpType]);
	}

	public void onCrash ()
	{
		m_notification.ShowObjectiveNotification (NotificationDB.c_Notificaton_Crashed);
	}
}
