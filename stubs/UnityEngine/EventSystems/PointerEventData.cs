// Stand-in for the Unity engine's UnityEngine.EventSystems.PointerEventData: where a pointer is
// and what it is over.
namespace UnityEngine.EventSystems
{
	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }

		public RaycastResult pointerCurrentRaycast { get; set; }
	}
}
