// Stand-in for the Unity engine's UnityEngine.UI.Shadow: a drop shadow under a Graphic; it draws
// nothing.
namespace UnityEngine.UI
{
	public class Shadow : BaseMeshEffect
	{
	}
}
