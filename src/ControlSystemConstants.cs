/*
 * Holds the string keys, subject names and numeric limits that the rest of the program reads and
 * writes through `ControlSystemConstants`, grouped by area: session info, subjects, tracks,
 * power-ups, scores, objectives, store, waypoints, tutorial and coin packs. It has no methods and
 * no state, only `const` members. Several groups reuse the same string value under different
 * names, so lookups and comparisons made through either name treat them as the same key.
 */
using UnityEngine;

/// <summary>
/// Every member is a C# `const`, so its value is copied into each use at compile time. Changing a
/// value means rebuilding all code that refers to it.
/// </summary>
public class ControlSystemConstants {

    /// <summary>
    /// These keys name entries for the current level, stars, level info and an error message and
    /// title.
    /// </summary>
    public const string kCntlCurrentLevelNumber     = "currentLevelNumber";
    public const string kCntlStarsEarned            = "starsEarned";
    public const string kCntlUserInfoLevelInfo      = "levelInfo";
    public const string kCntlUserInfoErrorMsg       = "errorMsg";
    public const string kCntlUserInfoErrorTitle     = "errorTitle";

    /// <summary>
    /// Session keys come in pairs: a "till now" running total and a "since last frame" or "last
    /// frame" amount for coins, distance and score. `kCntlUserInfoTotalCoins` has no per-frame
    /// partner.
    /// </summary>
    public const string kCntlUserInfoSessionCoinsCollectedTillNow           = "sessionCoinsCollectedTillNow";
    public const string kCntlUserInfoSessionCoinsCollectedSinceLastFrame    = "sessionCoinsCollectedSinceLastFrame";
    public const string kCntlUserInfoSessionDistanceSinceLastFrame          = "sessionDistanceSinceLastFrame";
    public const string kCntlUserInfoSessionDistanceTillNow                 = "sessionDistanceTillNow";
    public const string kCntlUserInfoSessionScoreTillNow                    = "sessionScoreTillNow";
    public const string kCntlUserInfoSessionScoreLastFrame                  = "sessionScoreLastFrame";
    public const string kCntlUserInfoTotalCoins                             = "totalCoins";

    /// <summary>
    /// The `f` suffix makes this a `float` literal, 0.8. The other two values in this group are
    /// plain `int`s.
    /// </summary>
    public const float cNormalisedTimeForTriggerWhenAboutToFinish           = .8f;
    public const int cMultiplesOfStarsNeededForEachLevelUp                  = 5;
    public const int cNotifyHighValueCoinPlacementBeforeMtrs                = 200;

    /// <summary>
    /// Subject names. `cSubject_Coins`, `cSubject_Nitro`, `cSubject_CoinMagnet` and
    /// `cSubject_MegaCoins` hold the same strings as `tCoins`, `cNitro`, `cCoinMagnet` and
    /// `cMegaCoins`, so they compare equal to them.
    /// </summary>
    public const string cSubject_Coins          = "Coins";
    public const string cSubject_PoliceCar      = "PoliceCar";
    public const string cSubject_Score          = "Score";
    public const string cSubject_Nitro          = "Nitro";
    public const string cSubject_CoinMagnet     = "CoinMagnet";
    public const string cSubject_Distance       = "Distance";
    public const string cSubject_MegaCoins      = "MegaCoins";

    /// <summary>
    /// `cSubject_StoreBikes` is the singular "Bike", while `kStoreBikes` below is the lower-case
    /// plural "bikes". These two do not match in a string comparison.
    /// </summary>
    public const string cSubject_StoreBikes     = "Bike";
    public const string cSubject_StoreCostume   = "Costume";
    /// <summary>
    /// These subject names use the same strings as the power-up names `cArmour`, `cSonicPulse`,
    /// `cHeadStart` and `cSaveMe`.
    /// </summary>
    public const string cSubject_Shield         = "Armour";
    public const string cSubject_Sonic          = "SonicPulse";
    public const string cSubject_Vehicle        = "Vehicle";
    public const string cSubject_HeadStart      = "Headstart";
    public const string cSubject_WoodenBarricade= "WoodenBarricade";
    public const string cSubject_SaveMe         = "SaveMe";

    public const string cStuntWheelie       = "Wheelie";
    public const string cStuntJump          = "Jump";

    //Game and character related tokens
    public const string cGame       = "Game";
    /// <summary>
    /// `cCharacter` is named for the character, but its value is "Self", not "Character".
    /// </summary>
    public const string cCharacter  = "Self";

    /// <summary>
    /// Track keys are digit strings, not integers. A numeric track index has to be turned into text
    /// before it can match "1", "2" or "3".
    /// </summary>
    public const string kLvlTrackProperties = "trackProperties";
    public const string kLvlTrackOne        = "1";
    public const string kLvlTrackTwo        = "2";
    public const string kLvlTrackThree      = "3";

    /// <summary>
    /// This limit of 3 matches the three track keys above.
    /// </summary>
    public const int cMaxTracksInGame = 3;

    /// <summary>
    /// `kPwrUpSaveMe` holds the same value as `cSaveMe`, `cSubject_SaveMe` and `tSaveMe`.
    /// </summary>
    public const string kPwrUpPowerupsList              = "PowerupsList";
    public const string kPwrUpSaveMe                    = "SaveMe";
    public const string kPwrUpName                      = "name";
    public const string kPwrUpCoinsValue                = "coinsValue";
    public const string kPwrUpDisplayName               = "displayName";
    public const string kPwrUpIsCancellable             = "isCancellable";
    public const string kPwrUpIsOneTimeUse              = "isOneTimeUse";
    public const string kPwrUpCurrentLevel              = "currentLevel";
    public const string kPwrUpInitialStrength           = "initialStrength";
    public const string kPwrUpStrengthToUse             = "strengthToUse";
    public const string kPwrUpType                      = "type";
    public const string kPwrUpDescription               = "description";
    public const string kPwrUpLevels                    = "levels";
    public const string kPwrUpCost                      = "cost";
    public const string kPwrUpBoostBy                   = "boostBy";
    /// <summary>
    /// The constant is named `kPwrUpAvailableCount`, but the key it stores is just "count".
    /// </summary>
    public const string kPwrUpAvailableCount            = "count";
    public const string kPwrUpShowInStore               = "showInStore";
    public const string kPwrUpAvailableitemDescription  = "availableItemCountDescription";
    public const string kPwrUpPurchasedCount            = "purchasedCount";
    /// <summary>
    /// `kPwrUpCost` and `kPwrUpName` hold the same strings as `kStoreItemValue`, `kStoreItemName`
    /// and `cGetCoins_Cost`. A record read through one group's key also answers to the other's.
    /// </summary>
    public const string kPwrUpLastAppliedCost           = "lastAppliedCost";

    /// <summary>
    /// Power-up identifiers. `cHeadStart` is spelled "Headstart", with a lower-case s, so a match
    /// on "HeadStart" would fail.
    /// </summary>
    public const string cMegaCoins          = "MegaCoins";
    public const string cNearMiss           = "NearMiss";
    public const string cCoinMagnet         = "CoinMagnet";
    public const string cNitro              = "Nitro";
    public const string cScoreMultiplier    = "ScoreMultiplier";
    public const string cHeadStart          = "Headstart";
    public const string cSonicPulse         = "SonicPulse";
    public const string cArmour             = "Armour";
    public const string cSaveMe             = "SaveMe";

    /// <summary>
    /// This is a plain integer; the code here gives it no unit.
    /// </summary>
    public const int    cPopUpLastsFor      = 3;
    /// <summary>
    /// Both power-ups and objectives use the key "curState" (see also `kObjctvState`).
    /// </summary>
    public const string kPwrUpCurState      = "curState";

    /// <summary>
    /// Distance-based and time-based power-ups each keep a progress value and a target value, under
    /// separate key pairs.
    /// </summary>
    public const string kDistanceBasedPwrUpDistanceCoveredSinceStartState   = "distanceCoveredSinceStartState";
    public const string kDistanceBasedPwrUpTargetDistance                   = "targetDistance";
    public const string kTimeBasedPwrUpTimeElapsedSinceStartState           = "timeElapsedSinceStartState";
    public const string kTimeBasedPwrUpTargetTimeLength                     = "targetTimeLength";

    /// <summary>
    /// Cumulative score keys cover totals (distance, coins, session count) and maxima (distance,
    /// coins, score).
    /// </summary>
    public const string kScorCumulativeDistance         = "cumulativeDistance";
    public const string kScorCumulativeCoins            = "cumulativeCoins";
    public const string kScorCumulativeSessionCount     = "cumulativeSessionCount";
    public const string kScorCumulativeMaxDistance      = "cumulativeMaxDistance";
    public const string kScorCumulativeMaxCoins         = "cumulativeMaxCoins";
    public const string kScorCumulativeMaxScore         = "cumulativeMaxScore";

    /// <summary>
    /// Objective keys. `kObjctvIsOneTimeAction` maps to "isOneShotAction", not "isOneTimeAction".
    /// `kObjctvTitle` shares "title" with `cGetCoins_Title`.
    /// </summary>
    public const string kObjctvObjectives               = "Objectives";
    public const string kObjctvRepeatableObjectives     = "RepeatableObjectives";
    public const string kObjctvTitle                    = "title";
    public const string kObjctvActionType               = "actionType";
    public const string kObjctvSubject                  = "subject";
    public const string kObjctvNumericTarget            = "numericTarget";
    public const string kObjctvDurationTarget           = "durationTarget";
    public const string kObjctvIsSessionBased           = "isSessionBased";
    public const string kObjctvIsNumericTarget          = "isNumericTarget";
    public const string kObjctvIsOneTimeAction          = "isOneShotAction";
    public const string kObjctvIsRepeatable             = "isRepeatable";
    public const string kObjctvState                    = "curState";
    public const string kObjctvStars                    = "stars";
    /// <summary>
    /// This key's prefix is `kObjct`, not `kObjctv` like its neighbours. Its value is
    /// "inProgressTargetData".
    /// </summary>
    public const string kObjctInProgressTempData        = "inProgressTargetData";
    public const string kObjctvResetTempDataToValue     = "resetTempDataToValue";
    public const string kObjctvId                       = "id";
    public const string kObjctvSpecialCase              = "isSpecialCase";
    /// <summary>
    /// Caps the number of objectives shown at once at 3.
    /// </summary>
    public const int    cMaxObjectivesShownAtATime      = 3;

    /// <summary>
    /// Caps power-up level at 6.
    /// </summary>
    public const int cMaxPowerupLevel                   = 6;

    /// <summary>
    /// The embedded `\n` splits the message across two lines when it is displayed.
    /// </summary>
    public const string cErrorNoSufficientMoneyMsg      = "Would you like to get\nmore coins?";
    public const string cErrorNoSufficientMoneyTitle    = "Need More coins!";
    /// <summary>
    /// The `{0}` placeholder is filled by composite formatting, for example
    /// `string.Format(eUnlockLevel, 4)` gives "Will be unlocked after level 4".
    /// </summary>
    public const string eUnlockLevel                    = "Will be unlocked after level {0}";

    /// <summary>
    /// Store category keys are lower-case plurals.
    /// </summary>
    public const string kStoreBikes                     = "bikes";
    public const string kStoreCostumes                  = "costumes";
    public const string kStorePowerups                  = "powerups";
    public const string kStoreIsItemBought              = "isItemBought";
    /// <summary>
    /// The item price key is "cost", the same string used for power-up and coin-pack cost.
    /// </summary>
    public const string kStoreItemValue                 = "cost";
    public const string kStoreItemName                  = "name";
    public const string kStoreItemUnlockLevel           = "unlockLevel";
    /// <summary>
    /// The image path key is the bare word "path".
    /// </summary>
    public const string kStoreItemImgPath               = "path";

    /// <summary>
    /// Waypoint keys for the three lanes, in lower case.
    /// </summary>
    public const string kWayPointMiddle                 = "middle";
    public const string kWayPointLeft                   = "left";
    public const string kWayPointRight                  = "right";

    // For Tutorial Customization
    public const string tCoins                          = "Coins";
    /// <summary>
    /// Tutorial keys repeat the power-up identifiers' exact strings, so they compare equal to their
    /// `c` counterparts.
    /// </summary>
    public const string tMegaCoins                      = "MegaCoins";
    public const string tCoinMagnet                     = "CoinMagnet";
    public const string tNitro                          = "Nitro";
    public const string tScoreMultiplier                = "ScoreMultiplier";
    public const string tHeadStart                      = "Headstart";
    public const string tSonicPulse                     = "SonicPulse";
    public const string tArmour                         = "Armour";
    public const string tSaveMe                         = "SaveMe";
    public const string tNearMiss                       = "NearMiss";

    // For coin pack purchases
    public const string cGetCoins_PackList              = "CoinsPack";
    /// <summary>
    /// Coin pack entries are keyed under "CoinsPack". Each entry has a title, a coin count, a cost,
    /// a product id and a purchased flag.
    /// </summary>
    public const string cGetCoins_Title                 = "title";
    public const string cGetCoins_Coins                 = "coins";
    public const string cGetCoins_Cost                  = "cost";
    public const string cGetCoins_ProductId             = "productId";
    /// <summary>
    /// The flag's key is "purchased", not "isPurchased".
    /// </summary>
    public const string cGetCoins_IsPurchased           = "purchased";
}
