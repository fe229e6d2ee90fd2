// Stand-in for the Unity engine's TouchPhase: the stage of a touch on a touch screen.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}
}
