// Stand-in for the game engine (Unity): Time (the scaled clock of the frame loop).
namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		internal static bool inFixedStep;
		static float frameDelta;

		public static float time => (float)now;
		public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
		public static float fixedDeltaTime => EngineHost.FrameTime;
		public static float timeScale { get; set; } = 1;

		internal static void Advance()
		{
			frameDelta = EngineHost.FrameTime * timeScale;
			now += frameDelta;
		}

		internal static void Reset()
		{
			now = 0;
			frameDelta = 0;
			timeScale = 1;
		}
	}
}
