// Stand-in for the Unity engine's UnityEngine.EventSystems.BaseRaycaster: the base of what finds
// the objects under a pointer.
namespace UnityEngine.EventSystems
{
	public abstract class BaseRaycaster : UIBehaviour
	{
	}
}
