// Stand-in for the Unity engine's Ray: an origin and a unit direction.
namespace UnityEngine
{
	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			m_direction = direction.normalized;
		}

		Vector3 m_direction;

		public Vector3 origin { get; set; }

		public Vector3 direction
		{
			get { return m_direction; }
			set { m_direction = value.normalized; }
		}
	}
}
