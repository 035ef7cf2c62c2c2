// Stands in for the phone essentials plugin (namespaces Prime31 and Prime31.WinPhoneEssentials):
// the flip tile, the application tile and the store review page. The phone's tile store is kept in
// memory and a review page request is recorded. ObjectiveNotification only imports Prime31, which
// this namespace declares.
using System.Collections.Generic;

namespace Prime31.WinPhoneEssentials
{
	public static class Utilities
	{
		// The pinned flip tile's fields, null while no flip tile is pinned.
		public static Dictionary<string, string> flipTile;

		public static void CreateFlipTile(Dictionary<string, string> data)
		{
			flipTile = new Dictionary<string, string>(data);
		}

		public static bool IsFlipTileExist()
		{
			return flipTile != null;
		}
	}

	public static class Sharing
	{
		public static int reviewPageRequests;

		public static void showMarketplaceReviewPage()
		{
			reviewPageRequests++;
		}
	}

	public class StandardTileData
	{
		public string backContent;
		public int count;
	}

	public static class Tiles
	{
		// The application tile as last updated.
		public static StandardTileData applicationTile;

		public static void updateApplicationTile(StandardTileData data)
		{
			applicationTile = data;
		}
	}
}
