// Stand-in for the Unity engine's UIVertex: one vertex of a UI mesh.
namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Color color;
		public Vector2 uv1;
	}
}
