// Stand-in for the Unity engine's TextAnchor: where text sits in its rectangle.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0,
		LowerLeft = 6,
		LowerCenter = 7,
	}
}
