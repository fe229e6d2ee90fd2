/*
 * Turns the attached collider into a navigation obstacle. Initialize adds a NavMeshController
 * sized from a sphere, capsule or box collider. It does nothing when there is no collider or the
 * collider has another shape.
 */
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// フィールドで使用する障害物
    /// </summary>
    public class EventColliderObstacle : EventCollider
    {
		protected NavMeshController m_navMeshCtrl;
		
		public void Initialize()
		{
			var collider = GetComponent<Collider>();

			if(collider == null)
			{
				return;
			}

			// Any controller added by an earlier Initialize call is destroyed first, so calling
			// Initialize again replaces it rather than adding a second one.
			if( m_navMeshCtrl != null)
			{
				Destroy(m_navMeshCtrl);
			}

			// The comparison is an exact type match, so any other collider type gets no obstacle.
			if (collider.GetType() == typeof(SphereCollider))
			 {
				m_navMeshCtrl = this.gameObject.AddComponent<NavMeshController>();
				var sphereCol = (SphereCollider)collider;
				// A sphere passes its radius in both size arguments of this overload.
				m_navMeshCtrl.InitializeObstacle(sphereCol.center, sphereCol.radius, sphereCol.radius, true);
			}
			else if (collider.GetType() == typeof(CapsuleCollider))
			{
				m_navMeshCtrl = this.gameObject.AddComponent<NavMeshController>();
				var capsuleCol = (CapsuleCollider)collider;
				m_navMeshCtrl.InitializeObstacle(capsuleCol.center, capsuleCol.radius, capsuleCol.height, true);
			}
			else if (collider.GetType() == typeof(BoxCollider))
			{
				m_navMeshCtrl = this.gameObject.AddComponent<NavMeshController>();
				var boxCol = (BoxCollider)collider;
				// A box uses the overload that takes the full size vector.
				m_navMeshCtrl.InitializeObstacle(boxCol.center, boxCol.size, true);
			}
		}
		
	}
}
