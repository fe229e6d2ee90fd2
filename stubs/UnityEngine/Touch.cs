// Stand-in for the Unity engine's Touch: one finger on a touch screen (this desktop player has none).
namespace UnityEngine
{
	public struct Touch
	{
		public TouchPhase phase { get; set; }

		public Vector2 position { get; set; }
	}
}
