// Stand-in for the Unity engine's Rigidbody and Rigidbody2D: state kept, no simulation.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		bool m_sleeping;

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool freezeRotation { get; set; }

		public bool IsSleeping()
		{
			return m_sleeping;
		}

		public void Sleep()
		{
			m_sleeping = true;
		}

		public void WakeUp()
		{
			m_sleeping = false;
		}
	}

	public class Rigidbody2D : Component
	{
	}
}
