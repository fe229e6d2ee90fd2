using UnityEngine;
using System;



namespace Garveto
{
/// <summary>
/// Trigger collision capsule for a battle character.
/// </summary>
public class BattleCollisionCharacter : VisualizationObject
{
	private CapsuleCollider m_hitCollider = null;



	private void Update()
	{
		if (m_hitCollider != null)
		{
			// The layer is set again every frame, so any outside change to the layer is
			// overwritten.
			m_hitCollider.gameObject.ChangeLayer("BattleCollision");

			UpdateCollisionSize();
		}
	}

	public static BattleCollisionCharacter Create(Transform transParent, float radius)
	{
		BattleCollisionCharacter obj = new GameObject("BattleCollision").AddComponent<BattleCollisionCharacter>();
		obj.Initialize(transParent, radius);

		return (obj);
	}

	private void Initialize(Transform transParent, float radius)
	{
		// CapsuleCollider
		m_hitCollider = this.gameObject.AddComponent<CapsuleCollider>();
		m_hitCollider.isTrigger = true;
		m_hitCollider.radius = radius;
		UpdateCollisionSize();

		// Transform
		this.transform.SetParent(transParent, true);
		this.transform.ResetPosition(false);
		this.transform.ResetRotation(false);
	}

	/// <summary>
	/// Updates the size of the collision.
	/// </summary>
	private void UpdateCollisionSize()
	{
		// Collider reaches down (or up) to the height of the battle center.
		float bottomHeight;
		bottomHeight = BattleManager.instance.battleCenterPosition.y;

		float colliderHeight;
		// The height is the vertical gap to the battle centre, whichever side the character is on.
		// Example: y 3 with centre 1 gives 2, and so does y -1.
		colliderHeight = (this.transform.position.y > bottomHeight) ? (this.transform.position.y - bottomHeight) : (bottomHeight - this.transform.position.y);

		m_hitCollider.height = colliderHeight + 1;	// Extended by 1m.
		Vector3 center = Common.VECTOR3_ZERO;
		// The centre is moved half the gap towards the battle centre, so one end reaches that
		// height. Example: gap 2 above gives center.y -1.
		center.y = (this.transform.position.y > bottomHeight) ? -(colliderHeight / 2) : (colliderHeight / 2);
		m_hitCollider.center = center;
	}

	public void Destroy()
	{
		UnityEngine.Object.Destroy(this);
		UnityEngine.Object.Destroy(this.gameObject);
	}
}
}
