/*
 * Groups string constants that name sound effects, menu music and background score tracks, so
 * callers share one spelling of each name.
 */
using UnityEngine;

public class AudioLibrary
{
    //SFX
    public const string c_Button_Sfx = "Button";
    public const string c_NearMiss_Sfx = "NearMiss";
    public const string c_PowerUp_Sfx = "Powerup";

    //Music
    public const string c_MenuBg_Music = "MenuBg";

    //Bg Score
    public const string c_Bg_Music_Low = "BgScore_Low";
    /// <summary>
    /// The score comes in low, medium and high tiers; the next three entries name the crash,
    /// opening and result screen tracks.
    /// </summary>
    public const string c_Bg_Music_Medium = "BgScore_Medium";
    public const string c_Bg_Music_High = "BgScore_High";
    public const string c_Bg_Crash = "CrashScene_Bg_Score";
    public const string c_Bg_InitialBgMusic = "InitialBackgroundMusic";
    public const string c_Bg_ResultBgMusic = "ResultScreenMusic";

}
