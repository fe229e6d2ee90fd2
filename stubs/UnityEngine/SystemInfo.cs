// Stand-in for the Unity engine's SystemInfo: a desktop machine with no vibration, whose (absent)
// graphics device takes every texture format.
namespace UnityEngine
{
	public class SystemInfo
	{
		public static bool supportsVibration
		{
			get { return false; }
		}

		public static bool SupportsTextureFormat(TextureFormat format)
		{
			return true;
		}

		public static bool SupportsRenderTextureFormat(RenderTextureFormat format)
		{
			return true;
		}
	}
}
