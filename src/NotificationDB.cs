/*
 * Holds the fixed upper-case texts shown for gameplay notifications as public string constants, so
 * every caller shares one spelling of each message.
 */
using UnityEngine;
//Put in Notification Strings here. Its easier than implementing localization. 
public class NotificationDB 
{
    public const string c_Notificaton_Nearmiss = "NEAR MISS";
    public const string c_Notificaton_Crashed = "CRASHED";
    public const string c_Notificaton_Magnet = "MAGNET";
    public const string c_Notificaton_MegaCoin = "MEGACOINS";
    public const string c_Notificaton_Multiplier = "MULTIPLIER";
    public const string c_Notificaton_Mystery = "MYSTERY";
    public const string c_Notificaton_Nitro = "NITRO";
    /// <summary>
    /// The trailing space is part of this value and is kept wherever the constant is shown or
    /// joined to other text.
    /// </summary>
    public const string c_Notification_BririnexNitro = "NITRO BOOST ";
    public const string c_Notificaton_Sonic = "SONIC";
    public const string c_Notificaton_Shield = "SHIELD";
    public const string c_Notificaton_Highscore = "HIGH SCORE";
    public const string c_Notificaton_LevelUp = "LEVEL UP";
}
