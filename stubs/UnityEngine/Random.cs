// Stand-in for the engine's Random: one seedable generator shared by the game.
namespace UnityEngine
{
	public static class Random
	{
		static int s_Seed = System.Environment.TickCount;
		static System.Random s_Rng = new System.Random(s_Seed);

		public static int seed
		{
			get { return s_Seed; }
			set { s_Seed = value; s_Rng = new System.Random(value); }
		}

		// 0..1, both ends included.
		public static float value { get { return (float)(s_Rng.Next(0x1000001) / (double)0x1000000); } }

		public static float Range(float min, float max) { return min + (max - min) * value; }
		// The maximum is excluded; an empty range gives min.
		public static int Range(int min, int max) { return max > min ? min + s_Rng.Next(max - min) : min; }
	}
}
