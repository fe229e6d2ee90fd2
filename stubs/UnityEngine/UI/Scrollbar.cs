// Stand-in for the Unity engine's UnityEngine.UI.Scrollbar: a ScrollRect's bar; it draws nothing.
namespace UnityEngine.UI
{
	public class Scrollbar : Selectable
	{
	}
}
