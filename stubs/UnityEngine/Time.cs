// Stand-in of the Unity engine: game time, advanced by a fixed 1/30 s each frame so that runs repeat. Not Unity's code.
namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameSeconds = 1f / 30f;

		static double elapsed;
		static float scale = 1f;

		public static float deltaTime { get; private set; } = FrameSeconds;
		public static float time { get { return (float)elapsed; } }
		public static float fixedTime { get { return (float)elapsed; } }
		// One physics step each frame.
		public static float fixedDeltaTime { get { return FrameSeconds; } }

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			deltaTime = FrameSeconds * scale;
			elapsed += (double)FrameSeconds * scale;
		}

		internal static void Reset()
		{
			elapsed = 0.0;
			scale = 1f;
			frameCount = 0;
			deltaTime = FrameSeconds;
		}
	}
}
