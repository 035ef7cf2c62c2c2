// Stand-in for the engine's TextMesh (with its TextAnchor and TextAlignment): keeps the text settings.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperRight = 2, MiddleCenter = 4, MiddleRight }

	public enum TextAlignment { Left }

	[RequireComponent(typeof(MeshRenderer))]
	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public float characterSize { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
		public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;
		public TextAlignment alignment { get; set; } = TextAlignment.Left;
		public Font font { get; set; }

		// Plain layout rule: every character is a square cell characterSize wide and each line is
		// characterSize high; the box sits against the pivot as the anchor says.
		internal Bounds LocalBounds()
		{
			string[] lines = string.IsNullOrEmpty(text) ? new string[0] : text.Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Mathf.Max(longest, l.Length);
			float w = longest * characterSize, h = lines.Length * characterSize;
			int a = (int)anchor;
			float cx = (a % 3 == 0) ? w * 0.5f : (a % 3 == 1) ? 0f : -w * 0.5f;
			float cy = (a / 3 == 0) ? -h * 0.5f : (a / 3 == 1) ? 0f : h * 0.5f;
			return new Bounds(new Vector3(cx, cy, 0f), new Vector3(w, h, 0f));
		}
	}
}
