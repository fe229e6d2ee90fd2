// Stand-in for the Unity engine's UnityEngine.EventSystems.BaseInputModule: the base of the
// modules that turn input into events.
namespace UnityEngine.EventSystems
{
	public abstract class BaseInputModule : UIBehaviour
	{
	}
}
