/*
 * Converts a numeric state string into eAdsState and passes it to every subscriber of the static
 * event.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour {
	
	public static event OnVservInterstitialStateChanged VservInterstitialStateChanged;
	public delegate void OnVservInterstitialStateChanged(eAdsState state);
	
	public void VservState (string stateAsString)
	{
		// For example, "2" becomes (eAdsState)2, and non-numeric text makes Convert.ToInt32 throw.
		eAdsState state = (eAdsState)System.Convert.ToInt32(stateAsString);
		
		if (VservInterstitialStateChanged != null)
		{
			VservInterstitialStateChanged(state);
		}
	}
}
