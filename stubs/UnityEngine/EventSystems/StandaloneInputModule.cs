// Stand-in for the Unity engine's UnityEngine.EventSystems.StandaloneInputModule: the mouse and
// keyboard input module; it keeps its pointer data and draws on no input.
namespace UnityEngine.EventSystems
{
	public class StandaloneInputModule : PointerInputModule
	{
	}
}
