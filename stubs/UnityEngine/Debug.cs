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

		public static void LogException(Exception exception, Object context = null)
		{
			Console.Error.WriteLine(exception);
		}
	}
}
