/*
 * Sets up a ship that travels on the navmesh area named Sea. Initialize configures a disabled
 * agent and an enabled obstacle through navMeshCtrl, sizes a trigger capsule from master data and
 * makes its rigidbody kinematic. Either component is created on first access if it is missing.
 * SetPosition moves the ship and stops every movement source. Notify ignores all notifications.
 * FieldGimmickPier counts a collider carrying this component as contact while its ship check is
 * on.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Garveto
{
	// 船ギミック
	public class FieldGimmickShip : FieldGimmick
	{
		//=========================================================================
		// 変数(const readonly)
		//=========================================================================

		//=========================================================================
		// 変数(static)
		//=========================================================================

		//=========================================================================
		// 変数
		//=========================================================================

		// キャラクターの当たり判定
		private CapsuleCollider m_capsuleCollider;

		// キャラクターのリジッドボディ
		private Rigidbody m_rigidBody;

		//=========================================================================
		// プロパティ(public)
		//=========================================================================

		// キャラクターの当たり判定
		public new CapsuleCollider capsuleCollider				
		{
			get
			{
				// Created on first access: an existing collider is taken through an as-cast to
				// CapsuleCollider, otherwise a new capsule is added, and the result is cached.
				if ( m_capsuleCollider == null )
				{
					if ( base.collider != null )
					{
						m_capsuleCollider = base.collider as CapsuleCollider;
					}
					else
					{
						m_capsuleCollider = gameObject.AddComponent<CapsuleCollider>();
					}
				}

				return m_capsuleCollider;
			}
		}

		// キャラクターのリジッドボディ
		public new Rigidbody rigidBody
		{
			get
			{
				// Reuses an existing rigidbody or adds one on first access, then caches it.
				if ( m_rigidBody == null )
				{
					if( base.rigidbody != null )
					{
						m_rigidBody = base.rigidbody;
					}
					else
					{
						m_rigidBody = gameObject.AddComponent<Rigidbody>();
					}
				}

				return m_rigidBody;
			}
		}

		//=========================================================================
		// プロパティ(override)
		//=========================================================================

		//=========================================================================
		// override関数
		//=========================================================================

		//---------------------------------------------------------
		// 初期化
		//---------------------------------------------------------
		public override void Initialize( string gimmickId )
		{
			base.Initialize( gimmickId );

			// レイヤーを変更.(壁コライダーと接触する場合)
			gameObject.layer = LayerMask.NameToLayer( "Player" );

			// パラメータ設定.
			navMeshCtrl.InitializeAgent( 0.0f, 0.0f, Common.GetNavMeshAreaMask( "Sea" ), 50, ObstacleAvoidanceType.MedQualityObstacleAvoidance );
			// The agent is set up on the Sea area mask but left disabled, while the obstacle is
			// enabled.
			navMeshCtrl.SetAgentEnable( false );
			navMeshCtrl.InitializeObstacle( Common.VECTOR3_ZERO, 0.0f, 0.0f, true );
			navMeshCtrl.SetObstacleEnable( true );

			// 担当ギミックを取得.
			GimmickParameter gimmickParameter = GetParameter();

			// 当たり判定を設定.
			capsuleCollider.radius = ( gimmickParameter.masterData.m_collisionScaleX + gimmickParameter.masterData.m_collisionScaleZ ) * 0.5f;
			capsuleCollider.height = gimmickParameter.masterData.m_collisionScaleY;
			// Direction 2 aligns the capsule's height with the local Z axis, so it lies along the
			// ship's forward direction; the radius is the mean of the X and Z collision scales.
			capsuleCollider.direction = 2;
			capsuleCollider.isTrigger = true;

			// リジッドボディを設定.
			rigidBody.freezeRotation = false;
			rigidBody.isKinematic = true;
			rigidBody.useGravity = false;

			// 接触タイプを記録.
			contactType = ContactType.None;
		}

		//---------------------------------------------------------
		// 座標を設定する
		//---------------------------------------------------------
		public void SetPosition( Vector3 newPosition )
		{
			// 座標をセット.
			SetPosition( newPosition.x, newPosition.y, newPosition.z );
		}

		//---------------------------------------------------------
		// 座標を設定する
		//---------------------------------------------------------
		public void SetPosition( float x, float y, float z )
		{
			// All three position holders are kept in step: the transform is placed, transform
			// moves are cancelled, and the navmesh controller is set to the same point with its
			// auto movement stopped.
			transform.SetPosition( x, y, z );
			transMoveCtrl.MoveCancel();
			navMeshCtrl.SetPosition( x, y, z );
			navMeshCtrl.StopAutoMove();
		}

		//---------------------------------------------------------
		// 通知
		//---------------------------------------------------------
		public override void Notify( Notification notification )
		{

		}

		//---------------------------------------------------------
		// アクセスアイコン状態取得
		//---------------------------------------------------------
		public override UiAccessIconWindow.Type GetAccessIconType()
		{
			return UiAccessIconWindow.Type.Invalid;
		}
	}
}
