// Stand-in for the Unity engine's Screen: the window's size and mode, kept as set (nothing is shown).
namespace UnityEngine
{
	public class Screen
	{
		public static int width { get; private set; } = 1280;

		public static int height { get; private set; } = 720;

		public static bool fullScreen { get; set; }

		public static Resolution[] resolutions
		{
			get { return new[] { new Resolution { width = width, height = height } }; }
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}
}
