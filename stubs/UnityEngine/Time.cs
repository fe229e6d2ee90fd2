// Stand-in for the Unity engine's Time: the frame clock that PlayerLoop advances. Every frame lasts
// 1/60 s (or 1/targetFrameRate); PlayerLoop.Run paces frames to the wall clock, tests step them.
// realtimeSinceStartup is the wall clock.
using System.Diagnostics;

namespace UnityEngine
{
	public class Time
	{
		static double s_time;

		public static float time
		{
			get { return (float)s_time; }
		}

		public static float deltaTime { get; private set; }

		internal static float unscaledTime { get; private set; }

		public static float unscaledDeltaTime { get; private set; }

		static readonly Stopwatch s_clock = Stopwatch.StartNew();

		public static float realtimeSinceStartup
		{
			get { return (float)s_clock.Elapsed.TotalSeconds; }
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
			s_time += deltaTime;
		}
	}
}
