// Stand-in for the Unity engine's Resolution: a display mode's size.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }

		public int height { get; set; }
	}
}
