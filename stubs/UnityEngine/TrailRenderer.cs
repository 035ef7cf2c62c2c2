// Stands in for the engine's TrailRenderer: keeps the trail settings the scripts set; nothing is drawn.
namespace UnityEngine
{
	public sealed class TrailRenderer : Renderer
	{
		public float startWidth = 1f, endWidth = 1f, time = 5f;
	}
}
