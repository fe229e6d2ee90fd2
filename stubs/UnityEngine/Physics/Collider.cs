// Stand-in for the Unity engine's colliders: shapes kept, with the box in the world that holds
// each, for the simple queries of Physics; no simulation.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal static readonly List<Collider> s_colliders = new List<Collider>();

		public Collider()
		{
			s_colliders.Add(this);
		}

		bool m_enabled = true;

		// A collider turned off loses its contacts with no exit message; turned on, it enters anew.
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				m_enabled = value;
				if (!value)
				{
					Physics.Forget(this);
				}
			}
		}
		public bool isTrigger { get; set; }

		// The shape's box in the object's own space.
		internal virtual Bounds LocalBounds
		{
			get { return new Bounds(Vector3.zero, Vector3.zero); }
		}

		internal Bounds WorldBounds
		{
			get { return Renderer.ToWorld(transform, LocalBounds); }
		}
	}

	public class BoxCollider : Collider
	{
		// Named as the engine's scene files name them, so that a view gives the box its shape.
		[SerializeField]
		Vector3 m_Center;
		[SerializeField]
		Vector3 m_Size = Vector3.one;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}
		public Vector3 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		internal override Bounds LocalBounds
		{
			get { return new Bounds(center, size); }
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		internal override Bounds LocalBounds
		{
			get { return new Bounds(center, Vector3.one * (radius * 2f)); }
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;

		// The axis of the capsule: 0 is x, 1 is y, 2 is z.
		public int direction { get; set; } = 1;

		internal override Bounds LocalBounds
		{
			get
			{
				Vector3 size = Vector3.one * (radius * 2f);
				size[direction] = Mathf.Max(height, radius * 2f);
				return new Bounds(center, size);
			}
		}
	}

	public class Collider2D : Behaviour
	{
	}
}
