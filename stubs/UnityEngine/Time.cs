// Stand-in for the Unity engine's Time: the frame clock that PlayerLoop advances. Every frame lasts
// 1/60 s (or 1/targetFrameRate); PlayerLoop.Run paces frames to the wall clock, tests step them.
namespace UnityEngine
{
	public class Time
	{
		public static float time { get; private set; }

		public static float deltaTime { get; private set; }

		public static float unscaledTime { get; private set; }

		public static float unscaledDeltaTime { get; private set; }

		public static float realtimeSinceStartup
		{
			get { return unscaledTime; }
		}

		public static int frameCount { get; private set; }

		public static float timeScale { get; set; } = 1f;

		public static float fixedDeltaTime { get; set; } = 0.02f;

		internal static void NextFrame(float unscaledDelta)
		{
			frameCount++;
			unscaledDeltaTime = unscaledDelta;
			unscaledTime += unscaledDelta;
			deltaTime = unscaledDelta * timeScale;
			time += deltaTime;
		}
	}
}
