// Stand-in for the engine's legacy ParticleEmitter and its ParticleSystem: they keep their switches, nothing is simulated.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
	}

	public sealed class ParticleSystem : Component
	{
		public void Play() { }
		public void Stop() { }
	}
}
