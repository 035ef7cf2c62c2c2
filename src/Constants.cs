/*
 * Holds the game's fixed settings as named string and number constants: app identifiers for each
 * platform, social sharing texts, field names for server requests and replies, ad and reward-video
 * limits, saved-preference keys and in-app product identifiers. Every member is const or static
 * readonly, so other code reads them through the class name and never needs an instance, even
 * though the class derives from MonoBehaviour. Many values are lookup keys rather than display
 * text, so they must match the exact text on the other side of the lookup.
 */
using UnityEngine;
//application specific constants... keeping it separate from game  specific constants (GameConstants.cs) will make this file and hence code more re- usable
public class Constants : MonoBehaviour
{
	/// <summary>
	/// This holds the same text as cServer_CommonData_Version but is a separate constant, so
	/// changing one does not change the other.
	/// </summary>
	public const string kGame_Version = "version";
	/// <summary>
	/// A const value is copied into each compiled assembly that reads it, so a change only takes
	/// effect after those assemblies are rebuilt.
	/// </summary>
	public const string kApp_Version = "1.0.14";
	public const string cGame_BundleId = "com.ExampleStudio.DoomT";
	/// <summary>
	/// The iOS and Android identifiers differ only in letter case, and a case-sensitive comparison
	/// treats them as two different strings.
	/// </summary>
	public const string cGame_Ios_BundleId = "com.ExampleGames.dhoom3";
	//Android
	public const string cGame_Android_BundleId = "com.examplegames.dhoom3";
	public const string cGame_Android_DeveloperKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

	//BlackBerry
	public const string cGameName_BlackBerry = "Dhoom:3 The Game";
	public const string cAppIconURL_BlackBerry = "";

	//Layer names
	public const string cUI_OrthoCameraName = "OrthoCamera";
	/// <summary>
	/// Unity looks up layer and tag names by exact, case-sensitive string, so these must match the
	/// names set up in the project.
	/// </summary>
	public const string cUI_UILayer = "UI";
	public const string cUI_SubviewLayer = "Subview";

	// Tags
	public const string tUI_OrthoCamera = "OrthoCamera";
	
	/// <summary>
	/// Name of the object used as the parent for interface utility objects.
	/// </summary>
	public const string cInterface_UtilityParent = "InterfaceUtility";


	// Facebook
	public const string cFB_AppId = "YOUR_FACEBOOK_APP_ID";
	public const string cFB_AppSecret = "YOUR_FACEBOOK_APP_SECRET";
	public const string cFB_AppCallbackUrl = "http://games.example/facebook";

	public const string cFB_TellAFriendMsg = "ACP Jai and Ali are hot on your trail! Hit that Nitrous and leave them far behind in #Dhoom3TheGame ! Get it now";
	public const string cFB_TellAFriendDownloadLink_WP8 = "http://www.games.example/#!portfolio/dhoom3thegame";
	public const string cFB_TellAFriendDownloadLink_IOS = "http://www.games.example/#!portfolio/dhoom3thegame";
	public const string cFB_TellAFriendDownloadLink_ANDROID = "http://www.games.example/#!portfolio/dhoom3thegame";
	public const string cFB_TellAFriendTitle = "Dhoom:3";
	public const string cFB_TellAFriendIconLink = "";
	public const string cFB_TellAFriendCaption = "The Game";
	/// <summary>
	/// Uses two placeholders, {0} and {1}, so a string.Format call on it needs at least two
	/// arguments.
	/// </summary>
	public const string cFB_PostResultMsg = "{0} has blazed past {1} score in #Dhoom3TheGame ! Think you can do better? Prove it!";
	/// <summary>
	/// The placeholders appear in the order {0}, {2}, {1}, so string.Format needs at least three
	/// arguments and the third argument is printed before the second; with only two, string.Format
	/// throws a FormatException.
	/// </summary>
	public const string cFB_PostBeatFriendMsg = "{0} could beat the score of\n {2} in{1}#Dhoom3Game";

	/// <summary>
	/// Keys under which the access tokens and friend lists are stored, not the token values
	/// themselves.
	/// </summary>
	public const string kFB_AccessToken = "FBAccessToken";
	public const string kFB_AppAccessToken = "FBAppAccessToken";
	public const string kFB_AllFriends = "allFriends";
	public const string kFB_FriendsScoreAboveMe = "friendsScoreAboveMe";


	// Server
	public const string cServer_TestServer = "http://devmobi.studio.example/dhoom/clientside_php/common.php";
	public const string cServer_LiveServer = "https://rodeo.gamesmobi.example/clientside_php/common.php";
	/// <summary>
	/// This is the same text as cServer_LiveServer, so requests sent to the base address reach the
	/// live endpoint.
	/// </summary>
	public const string cServer_BaseAddress = "https://rodeo.gamesmobi.example/clientside_php/common.php";
	public const string cBlackBerryServer_LeaderBoardAddress = "http://temptest.gamesmobi.example/dhoom/clientside_php/common.php";
	public const string cServer_SponserAddress = "http://devmobi.studio.example/dhoom/clientside_php/common.php";

	/// <summary>
	/// Top-level field names of a server message: the message type and its data block.
	/// </summary>
	public const string cServer_MessgeType = "message_type";
	public const string cServer_Data = "data";

	/// <summary>
	/// Name of the shared block in each request, with the per-device field names that follow.
	/// </summary>
	public const string cServer_CommonData = "common";
	public const string cServer_CommonData_UserId = "user_id";
	public const string cServer_CommonData_Version = "version";
	public const string cServer_CommonData_AppId = "app_id";
	public const string cServer_CommonData_Platform = "platform";
	public const string cServer_CommonData_DeviceName = "device_name";
	public const string cServer_CommonData_SystemVersion = "system_version";
	public const string cServer_CommonData_DeviceModel = "device_model";
	public const string cServer_CommonData_Compression = "compression";

	public const string cServer_MessageData = "message_data";
	/// <summary>
	/// Paging fields: page_index picks the page and limit sets the number of entries per page.
	/// </summary>
	public const string cServer_MessageData_PageIndex = "page_index";
	public const string cServer_MessageData_Limit = "limit";
	public const string cServer_MessageData_FirstName = "first_name";
	public const string cServer_MessageData_MiddleName = "middle_name";
	public const string cServer_MessageData_LastName = "last_name";
	public const string cServer_MessageData_Gender = "gender";
	public const string cServer_MessageData_Score = "score";
	public const string cServer_MessageData_Duration = "duration";
	public const string cServer_MessageData_Email = "email";
	public const string cServer_MessageData_LevelNum = "level_num";
	public const string cServer_MessageData_Distance = "distance";
	public const string cServer_MessageData_Coins = "coins";
	public const string cServer_MessageData_Bonus = "bonus";

	/// <summary>
	/// The reply uses the same field names as the request, "message_data" and "message_type", so
	/// one key reads both directions.
	/// </summary>
	public const string cServer_ResponseData = "message_data";
	public const string cServer_ResponseType = "message_type";
	public const string cServer_ResponseStatus = "status";
	public const string cServer_ResponseMyScore = "myscore";
	public const string cServer_ResponseOthersScore = "scores";

	/// <summary>
	/// Field names for each leaderboard entry in a reply; "score" is also the request field name in
	/// cServer_MessageData_Score.
	/// </summary>
	public const string cServer_EntryName = "name";
	public const string cServer_EntryScore = "score";
	public const string cServer_EntryRank = "rank";
	public const string cServer_EntryIsMine = "isMine";

	/// <summary>
	/// Field names for ad and sponsor settings returned by the server.
	/// </summary>
	public const string cServer_AdType = "ad_type";
	public const string cServer_AdSkipCount = "skip_count";
	public const string cServer_SponsorType = "sponsor_type";
    public const string cServer_SponsorGulfPlaces = "gulf_places";
	public const string cServer_VservEnabled = "is_vserve_enabled";

	/// <summary>
	/// The ad distribution block lists percentages; cServer_AdPercent names the field that holds
	/// each share.
	/// </summary>
	public const string cServer_AdDistribution = "ad_distribution";
	public const string cServer_AdPercent = "percent";

	public const string cServer_NoNetworkTitle = "connection failure";
	/// <summary>
	/// The \n breaks split the message into three lines when it is displayed.
	/// </summary>
	public const string cServer_NoNetworkDescription = "you must be connected to wi-fi\nor cellular data network to\naccess the required content.";
	public const string cServer_NoNetworkButtonText = "ok";

	//Twitter
	// WP8
	public const string cTwitter_ConsumerKey_WP8 = "YOUR_TWITTER_CONSUMER_KEY_WP8";
	/// <summary>
	/// Each platform has its own key and secret pair; only the pair for the running platform is
	/// relevant.
	/// </summary>
	public const string cTwitter_ConsumerSecret_WP8 = "YOUR_TWITTER_CONSUMER_SECRET_WP8";
	// iOS
	public const string cTwitter_ConsumerKey_IOS = "YOUR_TWITTER_CONSUMER_KEY_IOS";
	public const string cTwitter_ConsumerSecret_IOS = "YOUR_TWITTER_CONSUMER_SECRET_IOS";
	// Android
	public const string cTwitter_ConsumerKey_ANDROID = "YOUR_TWITTER_CONSUMER_KEY_ANDROID";
	public const string cTwitter_ConsumerSecret_ANDROID = "YOUR_TWITTER_CONSUMER_SECRET_ANDROID";

	/// <summary>
	/// Same text and placeholders as cFB_PostResultMsg, so it also needs two format arguments.
	/// </summary>
	public const string cTwitter_PostResultMsg = "{0} has blazed past {1} score in #Dhoom3TheGame ! Think you can do better? Prove it!";
	public const string cTwitter_TellAFriendMsg = "ACP Jai and Ali are hot on your trail! Hit that Nitrous and leave them far behind in #Dhoom3TheGame ! Get it now";
	public const string cTwitter_TellADownloadLink_WP8 = "http://www.games.example/#!portfolio/dhoom3thegame";
	public const string cTwitter_TellADownloadLink_IOS = "http://www.games.example/#!portfolio/dhoom3thegame";
	public const string cTwitter_TellADownloadLink_ANDROID = "http://www.games.example/#!portfolio/dhoom3thegame";

	//Inapp - Android
	public static readonly string[] CInapp_Android_ProductIds =
    {
        "com.examplegames.dhoom3.coinpack1",
        "com.examplegames.dhoom3.coinpack2",
        "com.examplegames.dhoom3.coinpack3",
        "com.examplegames.dhoom3.coinpack4",
        "com.examplegames.dhoom3.coinpack5"
    };
	//ios
	public static readonly string[] CInapp_Ios_ProductIds =
    {
        "com.ExampleGames.dhoom3.coinpack1",
        "com.ExampleGames.dhoom3.coinpack2",
        "com.ExampleGames.dhoom3.coinpack3",
        "com.ExampleGames.dhoom3.coinpack4",
        "com.ExampleGames.dhoom3.coinpack5"
    };
	//BlackBerry
	public const string cInapp_Consumable = "Consumable";
	/// <summary>
	/// Product type names and purchase result strings; callers compare against these exact
	/// spellings.
	/// </summary>
	public const string cInapp_Durable = "Durable";
	public const string CInapp_PurchaseSuccessful = "PurchaseSuccessful";
	public const string CInapp_PurchaseFaild = "PurchaseFaild";
	/// <summary>
	/// Prefix text for product identifiers.
	/// </summary>
	public const string cInapp_BlackBerry_Prefix = "dhoom3_";



	//Online leaderboard
	public const string kPreference_UsingBike = "bikeUsed";
	/// <summary>
	/// Keys for the bike and costume the player currently uses.
	/// </summary>
	public const string kPreference_UsingCostume = "costumeUsed";
	
	//main menu controls
	public const string kPreference_GotoMenu = "gotoMenuUI";
	/// <summary>
	/// Keys naming which menu screen to open.
	/// </summary>
	public const string kPreference_GotoStore = "gotoStoreUI";
	public const string kPreference_GotoRanks = "gotoLeaderBoardUI";
	public const string kPreference_GotoSettings = "gotoSettingsUI";

	
	//Preference keys
	public const string kPreference_UseTouch = "useTouch";
	/// <summary>
	/// Preference keys: renaming any of these strings means values saved under the old text are no
	/// longer found through the new key.
	/// </summary>
	public const string kPreference_LaunchCount = "lnchCount";
	public const string kPreference_Musicvolume = "MUSICVOLUME";
	public const string kPreference_Sfxvolume = "SFXVOLUME";
	public const string kPreference_Quality = "QUALITY";
	public const string kPreference_Sensitivity = "SENSITIVITY";
	public const string kPreference_ShownSensitivityDialogue = "ShownSensitivityDialogue";
	public const string kPreference_CreatedFlipTile = "FLPTILE";
	public const string kPreference_UserCtrlQuality = "QualityCtrlbyUser";
	public const string kPreference_NetworkAvailability = "NetworkAvailability";
	public const string kPreference_Fb_Reward_Coins = "FbRewardCoins";


	// Message Box Constants
	public const string cOkButtonText = "yes";
	/// <summary>
	/// The OK button is labelled "yes" and the cancel button "no".
	/// </summary>
	public const string cCancelButtonText = "no";
	// Rate App dialogue
	public const int cRateAppInterval = 5;
	/// <summary>
	/// At 40 metres per second, a head start lasting 3 seconds covers 120 metres.
	/// </summary>
	public const float cHeadStartSpeedInMetresPerSec = 40;
	// Flurry specific constants : Do not modify these variables if you dont know what you are doing : DangerZone
	// WP8
	public const string cFlurryID_WindowsTest = "YOUR_FLURRY_WINDOWS_TEST_KEY";
	/// <summary>
	/// Each platform has a test key and a release key for analytics; only one of them should be
	/// active at a time.
	/// </summary>
	public const string cFlurryID_Windows = "YOUR_FLURRY_WINDOWS_KEY";
	// iOS iPhone
	public const string cFlurryID_iPhoneTest = "YOUR_FLURRY_IPHONE_TEST_KEY";
	public const string cFlurryID_iPhone = "YOUR_FLURRY_IPHONE_KEY";
	// Android
	public const string cFlurryID_AndroidTest = "YOUR_FLURRY_ANDROID_TEST_KEY";
	public const string cFlurryID_Android = "YOUR_FLURRY_ANDROID_KEY";

	//Score submitter
	public const string cLeaderboardID = "Global";
	//Parameters for result scene
	public const string cResultScene_EntryCount = "ResSceneEntryCount";

	// Vserv specific constants
	public const string cVservZoneId = "YOUR_VSERV_ZONE_ID";
	/// <summary>
	/// Key that stores whether ads are turned on.
	/// </summary>
	public const string cIsAdsEnabled = "isAdsEnabled";

	public const int cVservTimeOutPeriod = 20;//20 seconds

	/// <summary>
	/// Name of the file that stores ad distribution data, and the keys for the current, provided,
	/// distribution and selected ad slots.
	/// </summary>
	public const string cAd_DistributionFile = "AdDistribution.txt";
	public const string cAd_CurrentSlot = "currentSlot";
	public const string cAd_CurrentAdType = "currentAdType";
	public const string cAd_ProvidedSlots = "providedAdslots";
	public const string cAd_DstrbtnSlots = "DstrbtnSlots";
	public const string cAd_SelectedSlot = "SelectedSlot";
	/// <summary>
	/// Highest number of ad slots.
	/// </summary>
	public const int cAd_MAXSLOTS = 10;

	// PopUp UI
	public const string cSupportURL = "http://www.games.example/support/";
	/// <summary>
	/// Support and more-games pages opened from the pop-up interface.
	/// </summary>
	public const string cMoreGamesURL = "http://www.games.example";

	// More Games
	public const string cMoreGamesURLiPad = "https://gamesmobi.example/wordsworth/php/MarketingInterface/moregames.php?apptype=DhoomThreeHD";
	/// <summary>
	/// A separate more-games page for iPad, iPhone and Android.
	/// </summary>
	public const string cMoreGamesURLiPhone = "https://gamesmobi.example/wordsworth/php/MarketingInterface/moregames.php?apptype=DhoomThree";
	public const string cMoreGamesURLAndroid = "https://gamesmobi.example/wordsworth/php/MarketingInterface/moregames.php?apptype=DhoomThreeAndroid";


	// Teasers
	public const string cGameLogoURL = "http://www.games.example/d3tg/icon.png";
	public const string cTrailerURL = "https://www.youtube.com/watch?v=hRXP2T-z4Ug";


    // Level wise speed file name
    public const string cLevelwiseSpeedFilename = "LevelwiseSpeed.txt";
	
	// RewardVideo ads: constants
	public const int cMaxRewardVideoAdsSessionCount = 3;
	/// <summary>
	/// 15 * 60 is evaluated at compile time as 900 and stored as 900.0 seconds.
	/// </summary>
	public const double cMaxRewardVideoAdCoolDownTime = 15 * 60; // player cant watch more than 3 ads in 15 minutes.
	/// <summary>
	/// Keys that store when the reward-video cool-down began and how many reward videos have been
	/// shown.
	/// </summary>
	public const string cVideoAdCoolDoenStartTime  = "rewVidCoolTime";
	public const string cVideoAdShowCount = "rewVidShCnt";

	// Rewards : Used to change player's name after winning a race
	public const  string cPlyerNameKey = "playername";
}
