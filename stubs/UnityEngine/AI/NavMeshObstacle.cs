// Stand-in for the Unity engine's NavMeshObstacle and OffMeshLink: their settings, kept. An enabled
// carving obstacle cuts its shape, grown by an agent's radius, out of the stand-in NavMesh for the
// agents that it does not stand on (NavMeshAgent.Move stops short of it).
using System.Collections.Generic;

namespace UnityEngine.AI
{
	public class NavMeshObstacle : Behaviour
	{
		static readonly List<NavMeshObstacle> s_obstacles = new List<NavMeshObstacle>();

		// Named as the engine's scene files name them, so that a view gives the obstacle its shape.
		[SerializeField]
		bool m_Carve;
		[SerializeField]
		Vector3 m_Center;
		[SerializeField]
		Vector3 m_Extents = Vector3.one * 0.5f;

		public NavMeshObstacle()
		{
			s_obstacles.Add(this);
		}

		public NavMeshObstacleShape shape { get; set; } = NavMeshObstacleShape.Box;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 1f;
		public bool carving { get { return m_Carve; } set { m_Carve = value; } }
		public bool carveOnlyStationary { get; set; } = true;

		// Whether a point lies in a hole that an enabled carving obstacle cuts for an agent of that
		// radius, other than the obstacles on the agent's own object.
		internal static bool IsCarved(Vector3 point, float agentRadius, GameObject agent)
		{
			s_obstacles.RemoveAll(o => o == null);
			foreach (NavMeshObstacle o in s_obstacles)
			{
				if (!o.carving || !o.isActiveAndEnabled || o.gameObject == agent)
				{
					continue;
				}
				Vector3 local = o.transform.InverseTransformPoint(point) - o.center;
				if (o.shape == NavMeshObstacleShape.Box
					? Mathf.Abs(local.x) <= o.size.x * 0.5f + agentRadius && Mathf.Abs(local.z) <= o.size.z * 0.5f + agentRadius && Mathf.Abs(local.y) <= o.size.y * 0.5f
					: new Vector2(local.x, local.z).magnitude <= o.radius + agentRadius && Mathf.Abs(local.y) <= o.height * 0.5f)
				{
					return true;
				}
			}
			return false;
		}
	}

	public enum NavMeshObstacleShape { Capsule, Box }

	public class OffMeshLink : Behaviour
	{
		public Transform startTransform { get; set; }
		public Transform endTransform { get; set; }
		public bool biDirectional { get; set; } = true;
		public int area { get; set; }
	}
}
