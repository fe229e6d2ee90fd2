// Stand-in for the Unity engine's physics: rays and swept spheres are tested against the boxes
// that hold the live colliders, and trigger messages are sent when those boxes meet; nothing moves.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Trigger pairs are taken from the world bounds of all live colliders, and contacts from
	/// ordinary collisions are never reported.
	/// </summary>
	public static class Physics
	{
		static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

		// Called once a frame, after FixedUpdate: a trigger meets another collider when one of the
		// two has a Rigidbody, and both objects hear OnTriggerEnter, OnTriggerStay and OnTriggerExit.
		internal static void UpdateTriggers()
		{
			Collider.s_colliders.RemoveAll(c => c == null);
			Collider[] live = Collider.s_colliders.Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
			var touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Length; i++)
			{
				for (int j = i + 1; j < live.Length; j++)
				{
					Collider a = live[i], b = live[j];
					Rigidbody bodyA = a.GetComponentInParent<Rigidbody>(), bodyB = b.GetComponentInParent<Rigidbody>();
					if ((a.isTrigger || b.isTrigger) && (bodyA != null || bodyB != null) && bodyA != bodyB && Overlap(a.WorldBounds, b.WorldBounds))
					{
						touching.Add((a, b));
					}
				}
			}
			foreach ((Collider a, Collider b) in touching)
			{
				Notify(s_touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter", a, b);
			}
			foreach ((Collider a, Collider b) in s_touching.Except(touching).Where(pair => pair.Item1 != null && pair.Item2 != null))
			{
				Notify("OnTriggerExit", a, b);
			}
			s_touching = touching;
		}

		internal static void Forget(Collider collider)
		{
			s_touching.RemoveWhere(pair => pair.Item1 == collider || pair.Item2 == collider);
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			for (int axis = 0; axis < 3; axis++)
			{
				if (a.min[axis] > b.max[axis] || b.min[axis] > a.max[axis])
				{
					return false;
				}
			}
			return true;
		}

		static void Notify(string message, Collider a, Collider b)
		{
			foreach ((Collider self, Collider other) in new[] { (a, b), (b, a) })
			{
				var targets = new HashSet<GameObject> { self.gameObject };
				Rigidbody body = self.GetComponentInParent<Rigidbody>();
				if (body != null)
				{
					targets.Add(body.gameObject);
				}
				foreach (MonoBehaviour behaviour in targets.SelectMany(target => target.GetComponents<MonoBehaviour>()))
				{
					if (behaviour != null)
					{
						behaviour.SendMessage(message, other);
					}
				}
			}
		}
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
					// Each hit records only its collider. The point, normal and distance that
					// Unity reports for a hit are not kept in this stub's RaycastHit.
					results[count++] = new RaycastHit { collider = collider };
				}
			}
			return count;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		/// <summary>
		/// No cast ever sets this, so it always stays zero, whereas Unity fills it in for hits on a
		/// MeshCollider.
		/// </summary>
		public Vector2 textureCoord { get; set; }
	}
}
