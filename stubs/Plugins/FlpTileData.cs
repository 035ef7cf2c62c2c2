// Stands in for the phone plugin's flip tile description (UnityPluginForWindowsPhone.FlpTileData):
// the front and back texts and images of a flip tile.
namespace UnityPluginForWindowsPhone
{
	public class FlpTileData
	{
		public string Title;
		public string Count;
		public string SmallBackgroundImage;
		public string BackgroundImage;
		public string WideBackgroundImage;
		public string BackTitle;
		public string BackContent;
		public string WideBackContent;
		public string BackBackgroundImage;
		public string WideBackBackgroundImage;
	}
}
