// Stand-in for the Unity engine's UnityEngine.EventSystems.RaycastResult: the object a pointer ray
// hit.
namespace UnityEngine.EventSystems
{
	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
	}
}
