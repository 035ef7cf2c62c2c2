/// <summary>
/// Interstitial ad state as the native side reports it by number; the game names none of the
/// states, it only passes them on to AdsManager's subscribers.
/// </summary>
public enum eAdsState
{
}
