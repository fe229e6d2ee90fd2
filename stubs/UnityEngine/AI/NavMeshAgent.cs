// Stand-in for the Unity engine's NavMeshAgent: on the open ground of the stand-in NavMesh, it
// moves its object over frames in a straight line toward its destination at its speed; a Move
// stops short of the holes that obstacles carve.
using System.Collections.Generic;

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		static readonly List<NavMeshAgent> s_agents = new List<NavMeshAgent>();
		Vector3 m_destination;
		bool m_stopped;

		public NavMeshAgent()
		{
			s_agents.Add(this);
		}

		public float speed { get; set; } = 3.5f;
		public float angularSpeed { get; set; } = 120f;
		public float acceleration { get; set; } = 8f;
		public float stoppingDistance { get; set; }
		public bool autoBraking { get; set; } = true;
		public bool autoRepath { get; set; } = true;
		public bool autoTraverseOffMeshLink { get; set; } = true;
		public bool updateRotation { get; set; } = true;
		public int areaMask { get; set; } = NavMesh.AllAreas;
		public int avoidancePriority { get; set; } = 50;
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		public float baseOffset { get; set; }
		public float height { get; set; } = 2f;
		public float radius { get; set; } = 0.5f;
		public Vector3 velocity { get; set; }
		public bool hasPath { get; private set; }
		public bool pathPending { get { return false; } }
		public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
		public bool isOnOffMeshLink { get { return false; } }
		public OffMeshLinkData currentOffMeshLinkData { get { return new OffMeshLinkData(); } }
		public OffMeshLinkData nextOffMeshLinkData { get { return new OffMeshLinkData(); } }

		public float remainingDistance
		{
			get { return hasPath ? Vector3.Distance(transform.position, m_destination) : 0f; }
		}

		// The straight way from the agent to its destination.
		public NavMeshPath path
		{
			get
			{
				var way = new NavMeshPath();
				if (hasPath)
				{
					way.corners = new Vector3[] { transform.position, m_destination };
				}
				return way;
			}
			set
			{
				if (value.corners.Length > 0)
				{
					SetDestination(value.corners[value.corners.Length - 1]);
				}
			}
		}

		public bool SetDestination(Vector3 target)
		{
			m_destination = target;
			hasPath = true;
			m_stopped = false;
			return true;
		}

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			return NavMesh.CalculatePath(transform.position, targetPosition, areaMask, path);
		}

		public bool Raycast(Vector3 targetPosition, out NavMeshHit hit)
		{
			hit = NavMesh.Ground(targetPosition);
			return false;
		}

		public void ResetPath()
		{
			hasPath = false;
			velocity = Vector3.zero;
		}

		public void Stop()
		{
			m_stopped = true;
			velocity = Vector3.zero;
		}

		// A move into a hole that an obstacle carves stays where it was.
		public void Move(Vector3 offset)
		{
			Vector3 to = transform.position + offset;
			if (!NavMeshObstacle.IsCarved(to, radius, gameObject) || NavMeshObstacle.IsCarved(transform.position, radius, gameObject))
			{
				transform.position = to;
			}
		}

		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			ResetPath();
			return true;
		}

		// Disabled, the agent drops its path, so enabled again it starts from where its object stands.
		internal override void Refresh()
		{
			if (!isActiveAndEnabled)
			{
				ResetPath();
			}
		}

		// Called once a frame, after the Update calls.
		internal static void UpdateAll()
		{
			s_agents.RemoveAll(a => a == null);
			foreach (NavMeshAgent agent in s_agents.ToArray())
			{
				if (agent.isActiveAndEnabled)
				{
					agent.Step(Time.deltaTime);
				}
			}
		}

		void Step(float deltaTime)
		{
			if (!hasPath || m_stopped)
			{
				return;
			}
			Vector3 toTarget = m_destination - transform.position;
			float distance = toTarget.magnitude;
			if (distance <= Mathf.Max(stoppingDistance, 1e-4f) || deltaTime <= 0f)
			{
				velocity = Vector3.zero;
				return;
			}
			Vector3 direction = toTarget / distance;
			float step = Mathf.Min(speed * deltaTime, distance - stoppingDistance);
			transform.position += direction * step;
			velocity = direction * (step / deltaTime);
			var facing = new Vector3(direction.x, 0f, direction.z);
			if (updateRotation && facing.sqrMagnitude > 1e-8f)
			{
				transform.rotation = Quaternion.LookRotation(facing);
			}
		}
	}

	public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, MedQualityObstacleAvoidance, GoodQualityObstacleAvoidance, HighQualityObstacleAvoidance }

	public struct OffMeshLinkData
	{
		public bool valid { get; }
		public bool activated { get; }
		public Vector3 endPos { get; }
	}
}
