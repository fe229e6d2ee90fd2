/*
 * Builds a blocker for patrol sight from a collision placement record. Initialize adds a kinematic
 * rigidbody and a collider shaped by the record, moves the object to the Gimmick layer and marks
 * it invalid. FieldGimmickPatrol's sight raycast masks that layer and treats any hit carrying this
 * component as blocking its view.
 */
using UnityEngine;

namespace Garveto
{
	public class FieldGimmickPatrolCollision : FieldGimmick
	{
		//=========================================================================
		// 定数
		//=========================================================================

		//=========================================================================
		// 変数(const readonly)
		//=========================================================================

		//=========================================================================
		// 変数(static)
		//=========================================================================

		//=========================================================================
		// 変数
		//=========================================================================

		//=========================================================================
		// プロパティ(public)
		//=========================================================================

		//=========================================================================
		// プロパティ(override)
		//=========================================================================

		//=========================================================================
		// public関数
		//=========================================================================

		//---------------------------------------------------------
		// 初期化
		//---------------------------------------------------------
		public void Initialize( MstPatrolCollisionPlacementData.Param placementData )
		{
			// A null placement or a missing position record returns before any component is added,
			// leaving the object without a collider or the Gimmick layer.
			if ( placementData == null )
			{
				return;
			}

			// 配置データを取得.
			MstPlacementCollisionData.Param collisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData( placementData.m_placementPosId );
			if ( collisionData == null )
			{
				return;
			}

			// スクリプトを追加.
			Rigidbody rigidbodyComponent = gameObject.AddComponent<Rigidbody>();
			rigidbodyComponent.freezeRotation = false;
			rigidbodyComponent.isKinematic = true;
			rigidbodyComponent.useGravity = false;

			// Collider dimensions come from the record's scale values; a type outside these three
			// cases adds no collider.
			switch ( (ExcelDefine.CollisionType)collisionData.m_type )
			{
				case ExcelDefine.CollisionType.Sphere:
					{
						var collider = gameObject.AddComponent<SphereCollider>();
						// A sphere uses the mean of the three scales as its radius. Example:
						// scales 1, 2 and 3 give radius 2.
						collider.radius = ( collisionData.m_scaleX + collisionData.m_scaleY + collisionData.m_scaleZ ) / 3.0f;
						break;
					}
				case ExcelDefine.CollisionType.Capsule:
					{
						var collider = gameObject.AddComponent<CapsuleCollider>();
						// A capsule takes the mean of the X and Z scales as its radius and the Y
						// scale as its height. Example: X 1, Z 3 and Y 4 give radius 2 and height
						// 4.
						collider.radius = ( collisionData.m_scaleX + collisionData.m_scaleZ ) * 0.5f;
						collider.height = collisionData.m_scaleY;
						break;
					}
				case ExcelDefine.CollisionType.Box:
					{
						var collider = gameObject.AddComponent<BoxCollider>();
						collider.size = new Vector3( collisionData.m_scaleX, collisionData.m_scaleY, collisionData.m_scaleZ );
						break;
					}
			}

			// レイヤーを変更.
			gameObject.layer = LayerMask.NameToLayer( "Gimmick" );

			// 無効化.
			isInvalid = true;
		}

		//=========================================================================
		// override関数
		//=========================================================================

		//=========================================================================
		// private関数
		//=========================================================================
	}
}
