// Stand-in for the Unity engine's Physics queries: rays and swept spheres are tested against the
// boxes that hold the live colliders.
namespace UnityEngine
{
	public static class Physics
	{
		public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask)
		{
			return Cast(origin, 0f, direction, results, maxDistance, layerMask);
		}

		public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask)
		{
			return Cast(origin, radius, direction, results, maxDistance, layerMask);
		}

		// A ray that starts inside a box does not hit it; a sphere that starts inside one does.
		static int Cast(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask)
		{
			Collider.s_colliders.RemoveAll(c => c == null);
			Vector3 dir = direction.normalized;
			int count = 0;
			foreach (Collider collider in Collider.s_colliders)
			{
				if (count == results.Length || !collider.enabled || !collider.gameObject.activeInHierarchy || (layerMask & (1 << collider.gameObject.layer)) == 0)
				{
					continue;
				}
				Bounds box = collider.WorldBounds;
				box.extents += Vector3.one * radius;
				float enter = 0f, exit = maxDistance;
				for (int axis = 0; axis < 3 && enter <= exit; axis++)
				{
					if (Mathf.Abs(dir[axis]) < 1e-8f)
					{
						if (origin[axis] < box.min[axis] || origin[axis] > box.max[axis])
						{
							enter = float.MaxValue;
						}
						continue;
					}
					float near = (box.min[axis] - origin[axis]) / dir[axis];
					float far = (box.max[axis] - origin[axis]) / dir[axis];
					enter = Mathf.Max(enter, Mathf.Min(near, far));
					exit = Mathf.Min(exit, Mathf.Max(near, far));
				}
				if (enter <= exit && (radius > 0f || enter > 0f || !box.Contains(origin)))
				{
					results[count++] = new RaycastHit { collider = collider };
				}
			}
			return count;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector2 textureCoord { get; set; }
	}
}
