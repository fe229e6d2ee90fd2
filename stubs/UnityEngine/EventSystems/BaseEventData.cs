// Stand-in for the Unity engine's UnityEngine.EventSystems.BaseEventData: the data an event
// system event carries.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
	}
}
