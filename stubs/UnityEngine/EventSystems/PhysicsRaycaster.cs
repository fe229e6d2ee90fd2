// Stand-in for the Unity engine's UnityEngine.EventSystems.PhysicsRaycaster: a camera's pointer
// raycaster against colliders on the layers of its mask; it finds no hits, as there is no physics.
namespace UnityEngine.EventSystems
{
	public class PhysicsRaycaster : BaseRaycaster
	{
		[SerializeField]
		private LayerMask m_eventMask;

		public LayerMask eventMask
		{
			get { return m_eventMask; }
			set { m_eventMask = value; }
		}
	}
}
