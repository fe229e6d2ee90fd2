// Stand-in for the Unity engine's HorizontalWrapMode: whether text wraps at its rectangle's edge.
namespace UnityEngine
{
	public enum HorizontalWrapMode
	{
		Wrap,
		Overflow,
	}
}
