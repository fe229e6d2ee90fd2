// Stand-in for the Unity engine's CanvasRenderer: what hands a UI element's mesh to the canvas;
// here it draws nothing.
namespace UnityEngine
{
	public sealed class CanvasRenderer : Component
	{
	}
}
