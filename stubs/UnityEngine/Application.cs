// Stand-in for the Unity engine's Application: the running player. Quit asks PlayerLoop to end
// after the current frame; data come from the Resources folder beside the program.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public class Application
	{
		internal static bool s_quitRequested;

		public static bool isPlaying
		{
			get { return true; }
		}

		public static RuntimePlatform platform
		{
			get
			{
				return RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer
					: RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
			}
		}

		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(dataPath, "Resources"); }
		}

		public static string persistentDataPath
		{
			get { return Path.Combine(dataPath, "PersistentData"); }
		}

		public static int targetFrameRate { get; set; } = -1;

		public static void Quit()
		{
			s_quitRequested = true;
		}
	}
}
