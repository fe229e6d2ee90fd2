// Stand-in for the Unity engine's UnityEngine.UI.VertexHelper: the vertices of a UI mesh as a
// stream of triangles; it keeps them for real.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class VertexHelper
	{
		private readonly List<UIVertex> m_triangleStream = new List<UIVertex>();

		public void Clear()
		{
			m_triangleStream.Clear();
		}

		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			stream.AddRange(m_triangleStream);
		}

		public void AddUIVertexTriangleStream(List<UIVertex> verts)
		{
			m_triangleStream.AddRange(verts);
		}
	}
}
