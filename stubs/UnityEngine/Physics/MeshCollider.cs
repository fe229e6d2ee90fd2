// Stand-in for the Unity engine's MeshCollider: a collider of a mesh's triangles, which rays test
// for real.
namespace UnityEngine
{
	/// <summary>
	/// Tests a ray against each world-space mesh triangle, keeping the nearest; unlike Unity, this
	/// stub fills only the hit's collider and textureCoord, not point, normal or distance.
	/// </summary>
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }

		internal override Bounds LocalBounds
		{
			get { return sharedMesh != null ? sharedMesh.bounds : base.LocalBounds; }
		}

		// The nearest triangle that the ray crosses within maxDistance, with the texture coordinate there.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (sharedMesh == null)
			{
				return false;
			}
			Vector3[] vertices = sharedMesh.vertices;
			Vector2[] uvs = sharedMesh.uv;
			int[] triangles = sharedMesh.triangles;
			float nearest = maxDistance;
			bool found = false;
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 a = transform.TransformPoint(vertices[triangles[i]]);
				Vector3 ab = transform.TransformPoint(vertices[triangles[i + 1]]) - a;
				Vector3 ac = transform.TransformPoint(vertices[triangles[i + 2]]) - a;
				Vector3 p = Vector3.Cross(ray.direction, ac);
				float det = Vector3.Dot(ab, p);
				if (Mathf.Abs(det) < 1e-8f)
				{
					continue;
				}
				Vector3 s = ray.origin - a;
				float u = Vector3.Dot(s, p) / det;
				Vector3 q = Vector3.Cross(s, ab);
				float v = Vector3.Dot(ray.direction, q) / det;
				float t = Vector3.Dot(ac, q) / det;
				if (u < 0f || v < 0f || u + v > 1f || t < 0f || t > nearest)
				{
					continue;
				}
				nearest = t;
				found = true;
				hitInfo.collider = this;
				if (uvs.Length == vertices.Length)
				{
					hitInfo.textureCoord = uvs[triangles[i]] * (1f - u - v) + uvs[triangles[i + 1]] * u + uvs[triangles[i + 2]] * v;
				}
			}
			return found;
		}
	}
}
