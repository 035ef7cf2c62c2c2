/*
 * Wraps Windows Phone live-tile updates and the store review page behind a lazily created
 * singleton component. SharedInstance returns the instance that registered itself in Awake, or
 * builds one under the interface-utility parent object. Creating a flip tile stores a PlayerPrefs
 * flag. Updating resends the tile data only when that flag is set and the platform reports the
 * tile exists. The standard tile is used to show the high score.
 */
using UnityEngine;
using Prime31.WinPhoneEssentials;
using System;
using System.Collections.Generic;
using UnityPluginForWindowsPhone;

public class WinPhoneUtilities : MonoBehaviour
{
	private static WinPhoneUtilities GlobalRef = null;

	void Awake()
	{
		GlobalRef = this;
	}
	public static WinPhoneUtilities SharedInstance()
	{
		if(null == GlobalRef)
		{
			GameObject goParent = InterfaceUtility.GetInterfaceUtilityParent();
			GameObject go = new GameObject("WinPhoneUtilitiesInterface");
			go.transform.parent = goParent.transform;
			// AddComponent runs Awake at once, which assigns GlobalRef as well.
			GlobalRef = go.AddComponent<WinPhoneUtilities>();
		}
		return GlobalRef;
	}
	
	public void CreateFlipTile(FlpTileData flipTileData)
	{

		Dictionary<string,string> fliptile = new Dictionary<string, string>();
		fliptile.Add("Title",flipTileData.Title);
		fliptile.Add("Count",flipTileData.Count);
		fliptile.Add("SmallBackgroundImage",flipTileData.SmallBackgroundImage);
		fliptile.Add("BackgroundImage",flipTileData.BackgroundImage);
		fliptile.Add("WideBackgroundImage",flipTileData.WideBackgroundImage);
		fliptile.Add("BackTitle",flipTileData.BackTitle);
		fliptile.Add("BackContent",flipTileData.BackContent);
		fliptile.Add("WideBackContent",flipTileData.WideBackContent);
		fliptile.Add("BackBackgroundImage",flipTileData.BackBackgroundImage);
		fliptile.Add("WideBackBackgroundImage",flipTileData.WideBackBackgroundImage);
		
		Utilities.CreateFlipTile(fliptile);

		// UpdateFlipTile checks this flag before touching the tile, and Save writes it to storage
		// at once.
		PlayerPrefs.SetString("FLPTILE","True");
		PlayerPrefs.Save();
	}
	
	public void UpdateFlipTile(FlpTileData flipTileData)
	{
		string flpTile = PlayerPrefs.GetString("FLPTILE");
		// Both the stored flag and Utilities.IsFlipTileExist must agree; otherwise the update is
		// silently skipped.
		if(flpTile == "True" && Utilities.IsFlipTileExist())
		{
			Dictionary<string,string> fliptile = new Dictionary<string, string>();
			fliptile.Add("Title",flipTileData.Title);
			fliptile.Add("Count",flipTileData.Count);
			fliptile.Add("SmallBackgroundImage",flipTileData.SmallBackgroundImage);
			fliptile.Add("BackgroundImage",flipTileData.BackgroundImage);
			fliptile.Add("WideBackgroundImage",flipTileData.WideBackgroundImage);
			fliptile.Add("BackTitle",flipTileData.BackTitle);
			fliptile.Add("BackContent",flipTileData.BackContent);
			fliptile.Add("WideBackContent",flipTileData.WideBackContent);
			fliptile.Add("BackBackgroundImage",flipTileData.BackBackgroundImage);
			fliptile.Add("WideBackBackgroundImage",flipTileData.WideBackBackgroundImage);
			
			// An update resends the same ten keys through the creation call.
			Utilities.CreateFlipTile(fliptile);
		}
	}
	
	public void RateThisApplication()
	{
		Prime31.WinPhoneEssentials.Sharing.showMarketplaceReviewPage();
	}

	public void UpdateStandardTile( long score )
	{
		// For a score of 1500 the back shows "Your High Score", two line breaks, then 1500; count
		// 0 clears the tile counter.
		var tileData = new StandardTileData()
		{
			backContent = string.Format( "Your High Score \n\n{0}", score ), count = 0
		};
		Tiles.updateApplicationTile( tileData );
	}
}
