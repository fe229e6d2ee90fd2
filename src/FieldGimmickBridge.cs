/*
 * Bridge gimmick whose open or closed state is restored from save data when it wakes and then kept
 * in step with an animation and a nav mesh obstacle. Awake reads the placement data for
 * m_placementId, copies the lost text and lost flags, and snaps to the saved state without sound.
 * It then either applies the gene shader while a key is still needed or hides the object. Finally
 * it registers with the field gimmick manager. SetOn and SetOff play the chosen animation, switch
 * the obstacle, and play the SeType sound only when animated.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// ブリッジギミックの制御
	/// </summary>
	public class FieldGimmickBridge : FieldGimmick
	{
		/// <summary>
		/// SEのタイプ
		/// </summary>
		public enum SeType : int
		{
			None,
			Bridge_01,
			Bridge_02,
			Bridge_03
		}

		/// <summary>
		/// アニメーション状態
		/// </summary>
		protected enum AnimationState : int
		{
			Idle,
			On,
			Off,
		}

		// 配置データ情報
		protected MstBridgePlacementData.Param m_placementData = null;											//!< 配置データ情報

		// 固有
		[SerializeField]
		private SeType m_seType = SeType.None;																	//!< SE種別
		
		/// <summary>
		/// 鍵のプレゼントID取得
		/// </summary>
		public List<MstPresentData.Param> GetKeyPresentList()
		{
			// Returns null when there is no placement data or no key ID, and also once save data
			// marks this bridge open, so a non-null list means a key is still required.
			if( m_placementData == null || m_placementData.m_keyPresentId.IsNullOrEmpty() ) return null;

			if( SaveDataManager.instance.IsBridgeOpen( m_placementId ) ) return null;

			return MasterDataManager.instance.GetPresentData( m_placementData.m_keyPresentId );
		}

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			SetModel( gameObject );

			// ナビメッシュ
			navMeshCtrl.InitializeObstacle();

			// Without a placement ID, data lookup and state restore are skipped, and the bridge is
			// only registered below.
			if( m_placementId.IsNullOrEmpty() == false )
			{
				// 配置データ
				m_placementData = MasterDataManager.instance.GetBridgePlacementData( m_placementId );

				if( m_placementData != null )
				{
					m_lostTextId = m_placementData.m_lostTextId;
					m_lostFlag = Common.DelimiterToArray( m_placementData.m_lostFlag );
				}

				// Restores the saved state with animation false, which starts the clip at 1.0
				// instead of 0.0 and plays no sound.
				if( SaveDataManager.instance.IsBridgeOpen( placementId ) )
				{
					SetOn( false );
				}
				else
				{
					SetOff( false );
				}
			
				// A keyed bridge whose list comes back null, for example because it is already
				// open, is deactivated instead of shaded.
				if( GetKeyPresentList() != null )
				{
					EnableGeneShader( 1.0f );
				}
				else if( m_placementData != null && m_placementData.m_keyPresentId.IsNullOrEmpty() == false )
				{
					// 無効データ
					gameObject.SetActive( false );
				}
			}

			// Set after every branch, including for objects that were just deactivated.
			isInvalid = true;

			// フィールドギミック管理に追加
			FieldGimmickManager.instance.AddEmbed( this );

			gameObject.layer = LayerMask.NameToLayer( "Gimmick" );
		}

		/// <summary>
		/// On
		/// </summary>
		public override void SetOn( bool animation = true )
		{
			PlayGimmickAnimation( "gm_brge_common_off", animation, ( animation == true ) ? 0.0f : 1.0f );

			// ナビメッシュ: オブジェクトを無効化
			navMeshCtrl.SetObstacleEnable( false );

			// サウンド再生
			if( animation == true )
			{
				// Only animated changes play sound; SeType.None has no case and stays silent.
				switch( m_seType )
				{
					case SeType.Bridge_01:
						SoundManager.instance.PlaySe( 523 );
						break;
					case SeType.Bridge_02:
						SoundManager.instance.PlaySe( 532 );
						break;
					case SeType.Bridge_03:
						SoundManager.instance.PlaySe( 682 );
						break;
				}
			}
		}

		/// <summary>
		/// Off
		/// </summary>
		public override void SetOff( bool animation = true )
		{
			PlayGimmickAnimation( "gm_brge_common_on", animation, ( animation == true ) ? 0.0f : 1.0f );

			// ナビメッシュ: オブジェクトを有効化
			navMeshCtrl.SetObstacleEnable( true );

			// サウンド再生
			if( animation == true )
			{
				switch( m_seType )
				{
					case SeType.Bridge_01:
						SoundManager.instance.PlaySe( 523 );
						break;
					case SeType.Bridge_02:
						SoundManager.instance.PlaySe( 532 );
						break;
					case SeType.Bridge_03:
						SoundManager.instance.PlaySe( 682 );
						break;
				}
			}
		}

		/// <summary>
		/// 紛失解除
		/// </summary>
		public override void SetLostRelease()
		{
			base.SetLostRelease();

			gameObject.SetActive( false );
		}
	}
}
