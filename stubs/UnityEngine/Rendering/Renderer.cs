// Stand-in for the Unity engine's renderers (Renderer and its kinds): they keep their materials and
// settings and compute their bounds; nothing is drawn.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] Material[] m_sharedMaterials = new Material[0];
		bool m_materialsInstanced;

		public bool enabled { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;
		public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;
		public int lightmapIndex { get; set; } = -1;
		public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);
		public int realtimeLightmapIndex { get; set; } = -1;
		public Vector4 realtimeLightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }

		public Material sharedMaterial
		{
			get { return m_sharedMaterials.Length > 0 ? m_sharedMaterials[0] : null; }
			set { sharedMaterials = new Material[] { value }; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_sharedMaterials.Clone(); }
			set
			{
				m_sharedMaterials = (Material[])value.Clone();
				m_materialsInstanced = false;
			}
		}

		// The first read gives the renderer its own copies of its shared materials.
		public Material[] materials
		{
			get
			{
				if (!m_materialsInstanced)
				{
					m_sharedMaterials = Array.ConvertAll(m_sharedMaterials, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
					m_materialsInstanced = true;
				}
				return (Material[])m_sharedMaterials.Clone();
			}
			set { sharedMaterials = value; }
		}

		public Material material
		{
			get { return materials.Length > 0 ? materials[0] : null; }
			set { sharedMaterial = value; }
		}

		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter != null ? filter.sharedMesh : null;
				// Every renderer kind reads a MeshFilter here, and without one it gets an empty
				// box at the transform's origin. In Unity, a SkinnedMeshRenderer or a
				// TrailRenderer takes its bounds from its own mesh or trail.
				return ToWorld(transform, mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.zero));
			}
		}

		// The world box that holds a box given in the transform's local space.
		internal static Bounds ToWorld(Transform transform, Bounds local)
		{
			var world = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
			for (int corner = 0; corner < 8; corner++)
			{
				Vector3 extents = local.extents;
				var offset = new Vector3((corner & 1) == 0 ? -extents.x : extents.x, (corner & 2) == 0 ? -extents.y : extents.y, (corner & 4) == 0 ? -extents.z : extents.z);
				world.Encapsulate(transform.TransformPoint(local.center + offset));
			}
			return world;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform rootBone { get; set; }
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public bool autodestruct { get; set; }
	}
}
