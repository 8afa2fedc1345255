// Stand-in for UnityEngine.Time: simulated frame time (see Engine.Frame).
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float time { get { return (float)Engine.time; } }
		public static float fixedTime { get { return (float)Engine.fixedTime; } }
		public static float timeSinceLevelLoad { get { return (float)Engine.levelTime; } }
		public static float realtimeSinceStartup { get { return (float)Engine.realTime; } }
	}
}
