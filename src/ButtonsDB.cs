/*
 * Holds string constants grouped by screen through name prefixes such as Home, Settings and Pause.
 * Being const, each value is inlined at compile time wherever it is used, so no ButtonsDB instance
 * or component is needed to read them. Several constants share a value, so comparing by value
 * cannot tell those entries apart.
 */
using UnityEngine;

public class ButtonsDB : MonoBehaviour 
{
	/// <summary>
	/// Same value as cResult_Menu, cGeneral_MenuBtn and cPause_Menu; changing one does not change
	/// the others.
	/// </summary>
	public const string cHome_MenuBtn = "Menu";
	public const string cHome_StoreBtn = "Store";
	/// <summary>
	/// Shares its value with cLeaderboard_Friends.
	/// </summary>
	public const string cHome_FriendsBtn = "Friends";
	public const string cHome_TapToPlayBtn = "TapToPlay";


	public const string cMenu_AboutBtn = "About";
	public const string cMenu_MoreGamesBtn = "MoreGames";
	public const string cMenu_ObjectivesBtn = "Objectives";
	public const string cMenu_StatisticsBtn = "Statistics";
	public const string cMenu_SettingsBtn = "Settings";
	public const string cMenu_TrailorBtn = "Trailor";

	/// <summary>
	/// Same values as cGeneral_FacebookBtn and cGeneral_TwitterBtn.
	/// </summary>
	public const string cSettings_FBBtn = "FB";
	public const string cSettings_TwitterBtn = "Twitter";
	/// <summary>
	/// The values of these two do not follow the constant names, so a value cannot be derived from
	/// its name.
	/// </summary>
	public const string cSettings_AccelormeterInputBtn = "ControlAccelerometer";
	public const string cSettings_TouchInputBtn = "ControlTouch";
	public const string cSettings_SFXSliderBtn = "SfxSlider";
	public const string cSettings_MusicSliderBtn = "MusicSlider";
	public const string cSettings_Support = "Support";
	public const string cSettings_Music = "Music_Button";
	public const string cSettings_SFX = "SFX_Button";
	/// <summary>
	/// Values end in Thumb rather than SliderBtn; use the constant rather than building the string.
	/// </summary>
	public const string cSettings_QualitySliderBtn = "QualitySliderThumb";
	public const string cSettings_SenstivitySliderBtn = "SensitivitySliderThumb";

	public const string cStore_BikesBtn = "StoreMenuBikes";
	public const string cStore_PowerupsBtn = "StoreMenuPowerups";
	public const string cStore_CostumesBtn = "StoreMenuCostumes";
	public const string cStore_GetCoinsBtn = "StoreMenuGetCoins";
	public const string cStore_SubStoreBackBtn = "SubStoreBack";
	public const string cStore_StoreCoins = "Coins";
	public const string cStore_GotoCoinsScreen = "SubStoreGotoGetCoins";
	/// <summary>
	/// The AccessoryStore entries sit with the Store group but use their own prefix.
	/// </summary>
	public const string cAccessoryStore_NextBtn = "NextItem";
	public const string cAccessoryStore_PrevBtn = "PreviousItem";
	public const string cAccessoryStore_BuyBtn = "Buy";
	
	public const string cResult_Menu = "Menu";
	/// <summary>
	/// Same value as cPause_Restart.
	/// </summary>
	public const string cResult_Restart = "Restart";
	public const string cResult_Objectives = "GotoObjectives";
	public const string cResult_Store = "GotoStore";
	public const string cResult_LoginToFacebook = "LoginFB";
	public const string cResult_Ranks = "Ranks";
	public const string cResult_Share = "Share";

	public const string cGeneral_MenuBtn = "Menu";
	public const string cGeneral_PlayBtn = "Play";
	public const string cGeneral_HomeBtn = "Home";
	public const string cGeneral_BackToHomeBtn = "BackToHome";
	public const string cGeneral_SubMenuBackBtn = "SubMenuBack";
	public const string cGeneral_FacebookBtn = "FB";
	public const string cGeneral_TwitterBtn = "Twitter";
	public const string cGeneral_BackBtn = "Back";

	public const string cObjectives_Current = "CurrentObjectives";
	public const string cObjectives_Completed = "CompletedObjectives";
	public const string cLeaderboard_Friends = "Friends";
	public const string cLeaderboard_Global = "Global";
	public const string cLeaderboard_FBLogin = "FBLoginButton";
	public const string cLeaderboard_FriendsTab = "FriendsTab";
	public const string cLeaderboard_AllTimeTab = "AllTimeTab";
	public const string cLeaderboard_DailyTab = "DailyTab";

	/// <summary>
	/// Resume has no other constant with its value, while Restart and Menu repeat the Result and
	/// Home values.
	/// </summary>
	public const string cPause_Resume = "Resume";
	public const string cPause_Restart = "Restart";
	public const string cPause_Menu = "Menu";
	public const string cPause_Statistics = "StatisticsBtn";
	public const string cPause_Objectives = "ObjectivesBtn";
	
	public const string cInGame_Pause = "Pause";
	public const string cInGame_Armour = "Armour";
	public const string cInGame_HeadStart = "HeadStart";
	public const string cInGame_Sonic = "Sonic";
	
	public const string cSaveme_Save = "Save";
	public const string cSaveme_WatchVideo = "WatchVideo";
	
	public const string cLevelComplete_Ok = "Ok";
	
	/// <summary>
	/// These values differ from cLeaderboard_FBLogin, cResult_LoginToFacebook and
	/// cGeneral_FacebookBtn, so each of these entries has a distinct value.
	/// </summary>
	public const string cLoginPromotion_Fblogin = "FacebookBtn";
	public const string cLoginPromotion_Close = "CloseBtn";
}
