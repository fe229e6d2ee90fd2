// Stand-in for the Unity engine's Debug: the log goes to the console (errors to standard error).
using System;

namespace UnityEngine
{
	public class Debug
	{
		public static bool isDebugBuild
		{
			get { return false; }
		}

		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}

		// A failed assertion is logged as an error; the program goes on.
		public static void Assert(bool condition, object message)
		{
			if (!condition)
			{
				LogError("Assertion failed: " + message);
			}
		}

		internal static void LogException(Exception exception, Object context = null)
		{
			Console.Error.WriteLine(exception);
		}
	}
}
