// Stand-in for the Unity engine's ICanvasRaycastFilter: what a UI element implements to filter the
// pointer hits on it.
namespace UnityEngine
{
	public interface ICanvasRaycastFilter
	{
	}
}
