// Stand-in for the Unity engine's Mesh, MeshFilter and CombineInstance: mesh data kept in arrays,
// bounds and combining computed for real; nothing is uploaded or drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];
		Vector3[] m_normals = new Vector3[0];
		Vector4[] m_tangents = new Vector4[0];
		Color[] m_colors = new Color[0];
		Vector2[][] m_uvs = { new Vector2[0], new Vector2[0], new Vector2[0], new Vector2[0] };
		List<int[]> m_subMeshes = new List<int[]> { new int[0] };
		Bounds? m_bounds;

		/// <summary>
		/// This is always true here, whereas Unity reports false for a mesh imported without
		/// read/write access.
		/// </summary>
		public bool isReadable { get { return true; } }
		public int vertexCount { get { return m_vertices.Length; } }

		public Vector3[] vertices
		{
			get { return (Vector3[])m_vertices.Clone(); }
			set
			{
				m_vertices = (Vector3[])value.Clone();
				m_bounds = null;
			}
		}

		public Vector3[] normals { get { return (Vector3[])m_normals.Clone(); } set { m_normals = (Vector3[])value.Clone(); } }
		public Vector4[] tangents { get { return (Vector4[])m_tangents.Clone(); } set { m_tangents = (Vector4[])value.Clone(); } }
		public Color[] colors { get { return (Color[])m_colors.Clone(); } set { m_colors = (Color[])value.Clone(); } }
		public Vector2[] uv { get { return GetUVs(0); } set { m_uvs[0] = (Vector2[])value.Clone(); } }
		public Vector2[] uv2 { get { return GetUVs(1); } set { m_uvs[1] = (Vector2[])value.Clone(); } }
		public Vector2[] uv3 { get { return GetUVs(2); } set { m_uvs[2] = (Vector2[])value.Clone(); } }
		public Vector2[] uv4 { get { return GetUVs(3); } set { m_uvs[3] = (Vector2[])value.Clone(); } }

		// All sub-meshes' indices, one after another.
		public int[] triangles
		{
			get { return m_subMeshes.SelectMany(indices => indices).ToArray(); }
			// The indices are stored unchecked, and bounds set earlier stay in place, whereas
			// Unity checks the indices against the vertex count and recalculates the bounds when
			// triangles are assigned.
			set { m_subMeshes = new List<int[]> { (int[])value.Clone() }; }
		}

		public int subMeshCount
		{
			get { return m_subMeshes.Count; }
			set
			{
				while (m_subMeshes.Count < value)
				{
					m_subMeshes.Add(new int[0]);
				}
				m_subMeshes.RemoveRange(value, m_subMeshes.Count - value);
			}
		}

		// Set bounds stay until the vertices change; otherwise they hold every vertex.
		public Bounds bounds
		{
			get
			{
				if (m_bounds.HasValue)
				{
					return m_bounds.Value;
				}
				if (m_vertices.Length == 0)
				{
					return new Bounds(Vector3.zero, Vector3.zero);
				}
				var box = new Bounds(m_vertices[0], Vector3.zero);
				foreach (Vector3 vertex in m_vertices)
				{
					box.Encapsulate(vertex);
				}
				return box;
			}
			set { m_bounds = value; }
		}

		Vector2[] GetUVs(int channel)
		{
			return (Vector2[])m_uvs[channel].Clone();
		}

		public void Clear()
		{
			m_vertices = new Vector3[0];
			m_normals = new Vector3[0];
			m_tangents = new Vector4[0];
			m_colors = new Color[0];
			for (int channel = 0; channel < m_uvs.Length; channel++)
			{
				m_uvs[channel] = new Vector2[0];
			}
			m_subMeshes = new List<int[]> { new int[0] };
			m_bounds = null;
		}

		public void MarkDynamic()
		{
		}

		public int[] GetTriangles(int submesh)
		{
			return (int[])m_subMeshes[submesh].Clone();
		}

		public void SetIndices(int[] indices, MeshTopology topology, int submesh)
		{
			// The topology is ignored and the indices are not checked, whereas Unity records the
			// topology for the sub-mesh and rejects indices beyond the vertex count.
			m_subMeshes[submesh] = (int[])indices.Clone();
		}

		public void GetUVs(int channel, List<Vector2> uvs)
		{
			uvs.Clear();
			uvs.AddRange(m_uvs[channel]);
		}

		public void SetUVs(int channel, List<Vector2> uvs)
		{
			m_uvs[channel] = uvs.ToArray();
		}

		public void SetVertices(List<Vector3> inVertices)
		{
			vertices = inVertices.ToArray();
		}

		public void SetNormals(List<Vector3> inNormals)
		{
			m_normals = inNormals.ToArray();
		}

		public void SetTangents(List<Vector4> inTangents)
		{
			m_tangents = inTangents.ToArray();
		}

		// Appends each instance's vertices (moved by its matrix) and the indices of its sub-mesh;
		// a channel that some meshes lack is filled with zeros for them.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
		{
			var parts = combine.Where(c => c.mesh != null).ToArray();
			Matrix4x4 Place(CombineInstance c) => useMatrices ? c.transform : Matrix4x4.identity;
			int[] Offset(CombineInstance c, int start) => c.mesh.m_subMeshes[c.subMeshIndex].Select(i => i + start).ToArray();
			var starts = new int[parts.Length];
			for (int i = 1; i < parts.Length; i++)
			{
				starts[i] = starts[i - 1] + parts[i - 1].mesh.vertexCount;
			}
			var indices = parts.Select((c, i) => Offset(c, starts[i])).ToList();
			m_vertices = Gather(parts, m => m.m_vertices, (c, v) => Place(c).MultiplyPoint3x4(v));
			m_normals = Gather(parts, m => m.m_normals, (c, n) => Place(c).MultiplyVector(n).normalized);
			m_tangents = Gather(parts, m => m.m_tangents, (c, t) => t);
			m_colors = Gather(parts, m => m.m_colors, (c, color) => color);
			for (int channel = 0; channel < m_uvs.Length; channel++)
			{
				m_uvs[channel] = Gather(parts, m => m.m_uvs[channel], (c, v) => v);
			}
			m_subMeshes = mergeSubMeshes ? new List<int[]> { indices.SelectMany(i => i).ToArray() } : indices;
			m_bounds = null;
		}

		internal Mesh Copy()
		{
			return new Mesh
			{
				name = name + " Instance",
				m_vertices = m_vertices,
				m_normals = m_normals,
				m_tangents = m_tangents,
				m_colors = m_colors,
				m_uvs = (Vector2[][])m_uvs.Clone(),
				m_subMeshes = new List<int[]>(m_subMeshes),
				m_bounds = m_bounds,
			};
		}

		static T[] Gather<T>(CombineInstance[] parts, Func<Mesh, T[]> channel, Func<CombineInstance, T, T> place)
		{
			if (parts.All(c => channel(c.mesh).Length == 0))
			{
				return new T[0];
			}
			return parts.SelectMany(c => channel(c.mesh).Length == 0 ? new T[c.mesh.vertexCount] : channel(c.mesh).Select(v => place(c, v))).ToArray();
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_mesh;
		bool m_meshInstanced;

		public Mesh sharedMesh
		{
			get { return m_mesh; }
			set
			{
				m_mesh = value;
				m_meshInstanced = false;
			}
		}

		// The first read gives the filter its own copy of its shared mesh.
		public Mesh mesh
		{
			get
			{
				if (!m_meshInstanced && m_mesh != null)
				{
					m_mesh = m_mesh.Copy();
					m_meshInstanced = true;
				}
				return m_mesh;
			}
			set { sharedMesh = value; }
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public int subMeshIndex { get; set; }
		public Matrix4x4 transform { get; set; }
	}
}
