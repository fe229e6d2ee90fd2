// Stand-in for the Unity engine's UnityEngine.EventSystems.EventTriggerType: which event an
// EventTrigger entry answers.
namespace UnityEngine.EventSystems
{
	public enum EventTriggerType
	{
	}
}
