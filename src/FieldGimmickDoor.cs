/*
 * Door gimmick whose behaviour depends on DoorType. Awake restores the open state from save data
 * (bronze statue end, panel on, door open, or scenario progress) without animation. Trigger enter
 * and exit auto-open and auto-close only normal doors without placement data. A distinct-collider
 * list makes only the first entrant and the last leaver count. Animated SetOn and SetOff on normal
 * doors are queued in m_animationState and played by Update once the opposite clip stops. Sounds
 * stay off until the first FadeIn notification.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Garveto
{
	/// <summary>
	/// ドアギミックの制御
	/// </summary>
	public class FieldGimmickDoor : FieldGimmick
	{
		/// <summary>
		/// 種別
		/// </summary>
		public enum DoorType : int
		{
			/// <summary>
			/// Normal opens on enter and closes on exit; Normal_DisableAutoClose opens once and
			/// never auto-closes; BronzeStatue and Panel ignore triggers and follow SetOn and
			/// SetOff calls.
			/// </summary>
			Normal,
			Normal_DisableAutoClose,
			BronzeStatue,
			Panel
		}

		/// <summary>
		/// SEのタイプ
		/// </summary>
		public enum SeType : int
		{
			None,
			Door_01,
			Door_02,
			Door_03,
			Door_04,
			/// <summary>
			/// OpenOnly types have open sounds only; PlayClose handles only Door_01 to Door_03, so
			/// Door_04 is also silent on close.
			/// </summary>
			Door_05_OpenOnly,
			Door_06_OpenOnly,
			Door_07_OpenOnly,
			Door_08_OpenOnly,
			Door_09_OpenOnly,
			Door_10_OpenOnly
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
		
		public const string EFFECT_OPEN_FENCE_ID = "eff_gm_006_00";		// エフェクトID: 開く(柵)

		// 配置データ
		protected MstDoorPlacementData.Param m_placementData = null;				//!< 配置データ情報
		/// <summary>
		/// Collected from all children in Awake and toggled together by SetNavMeshObstacleEnable.
		/// </summary>
		protected NavMeshObstacle[] m_navMeshObstacle;				//!< ナビメッシュ: オブジェクト群

		// 固有
		[SerializeField]
		protected DoorType m_doorType = DoorType.Normal;			//!< 種別
		[SerializeField]
		protected SeType m_seType = SeType.None;					//!< SE種別
		[SerializeField]
		protected bool m_enableChaseCharacter = false;				//!< プレイヤーキャラだけでなくCHASEキャラにも反応させるかどうか

		// アニメーション
		protected AnimationState m_animationState = AnimationState.Idle;

		/// <summary>
		/// Stays false until a FadeIn notification, so state changes made while loading make no
		/// sound.
		/// </summary>
		protected bool m_isSeEnable = false;	// SE有効フラグ: ロード時再生を防ぐため

		/// <summary>
		/// Distinct colliders currently inside the trigger; an exit removes one, and only an empty
		/// list counts as everyone gone.
		/// </summary>
		protected List<Collider> m_enterCollider = new List<Collider>( 4 );

		/// <summary>
		/// 種別取得
		/// </summary>
		public DoorType doorType
		{
			get { return m_doorType; }
		}

		/// <summary>
		/// キャラクターフィルタリング
		/// </summary>
		protected override bool IsCharacterEnable( Collider other )
		{
			// Base filter first; only when it rejects and chase reaction is on is the collider
			// also accepted if its FieldCharacter is in the party character list.
			bool isEnable = base.IsCharacterEnable( other );

			// プレイヤーキャラだけでなくCHASEキャラにも反応させる
			if( m_enableChaseCharacter == true && isEnable == false )
			{
				FieldCharacter character = other.gameObject.GetComponent<FieldCharacter>();

				// CHASEキャラか
				var characterList = FieldPartyManager.instance.characterList;
				for( int i = 0; i < characterList.Count; i++ )
				{
					if( characterList[ i ] != character ) continue;

					// CHASEキャラと一致
					isEnable = true;
					break;
				}
			}

			return isEnable;
		}

		/// <summary>
		/// 鍵のプレゼントID取得
		/// </summary>
		public List<MstPresentData.Param> GetKeyPresentList()
		{
			if( m_placementData == null || m_placementData.m_keyPresentId.IsNullOrEmpty() ) return null;

			if( SaveDataManager.instance.IsDoorOpen( m_placementId ) ) return null;

			return MasterDataManager.instance.GetPresentData( m_placementData.m_keyPresentId );
		}

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			SetModel( gameObject );

			// ナビメッシュオブジェクト群
			m_navMeshObstacle = gameObject.GetComponentsInChildren<NavMeshObstacle>();

			// With an empty placement ID the door keeps its prefab state and only the registration
			// below runs.
			if( placementId.IsNullOrEmpty() == false )
			{
				switch( m_doorType )
				{
				case DoorType.BronzeStatue:
					if( SaveDataManager.instance.IsBronzeStatueEnd( placementId ) )
					{
						SetOn( false );
					}
					else
					{
						SetOff( false );
					}
					break;
				case DoorType.Panel:
					if( SaveDataManager.instance.IsPanelOn( placementId ) )
					{
						SetOn( false );
					}
					else
					{
						SetOff( false );
					}
					break;
				default:
					// Stays false unless placement data exists and save data marks the door open.
					var isOpen = false;

					// 配置データ
					m_placementData = MasterDataManager.instance.GetDoorPlacementData( m_placementId );

					if( m_placementData != null )
					{
						m_lostTextId = m_placementData.m_lostTextId;
						m_lostFlag = Common.DelimiterToArray( m_placementData.m_lostFlag );

						isOpen = SaveDataManager.instance.IsDoorOpen( placementId );
					}
					
					if( isOpen == true )
					{
						SetOn( false );
					}
					else
					{
						SetOff( false );
					}

					// 一斉オープン済|一斉解放した: 開く
					if( m_placementData != null && m_placementData.m_minProgress > 0 )
					{
						int scenarioProgress = SaveDataManager.instance.scenarioProgress;
						if( scenarioProgress >= m_placementData.m_minProgress )
						{
							SetOn( false );
						}
					}
				
					// The gene shader marks a door that still needs its key; GetKeyPresentList
					// returns null once the door is open.
					if( GetKeyPresentList() != null )
					{
						EnableGeneShader( 1.0f );
					}
					break;
				}
			}

			// Starting invalid is what lets a Normal_DisableAutoClose door run its one-time open
			// in OnEnter.
			isInvalid = true;

			// フィールドギミック管理に追加
			FieldGimmickManager.instance.AddEmbed( this );

			gameObject.layer = LayerMask.NameToLayer( "Gimmick" );
		}

		/// <summary>
		/// 更新
		/// </summary>
		protected override void Update()
		{
			base.Update();

			switch( m_animationState )
			{
			case AnimationState.On:
				// A queued open waits while the close clip is still playing, and a queued close
				// waits for the open clip, so reversing mid-motion plays the full swing first.
				if( IsPlayingAnimation( "gm_door_common_close" ) == true && animCtrl.playing == true ) break;

				PlayOpen( true );
				m_animationState = AnimationState.Idle;
				break;
			case AnimationState.Off:
				if( IsPlayingAnimation( "gm_door_common_open" ) == true && animCtrl.playing == true ) break;
				
				PlayClose( true );
				m_animationState = AnimationState.Idle;
				break;
			}
		}

		/// <summary>
		/// 進入トリガー
		/// </summary>
		protected override void OnEnter( Collider other )
		{
			// 追加済か
			if( m_enterCollider.FindIndex
			(
				collider => collider == other
			) >= 0 ) return;
			
			// 追加
			m_enterCollider.Add( other );

			// 最初か
			if( m_enterCollider.Count > 1 ) return;

			// Runs only for the first collider to enter, since later entrants return above.
			switch( m_doorType )
			{
			case DoorType.Normal_DisableAutoClose:
				// オフ状態で一度だけ動作
				if( isInvalid == false ) break;

				// Clearing isInvalid afterwards makes later entries skip this case, so the door
				// opens only once.
				SetOn( true );
				isInvalid = false;
				break;
			case DoorType.BronzeStatue:
			case DoorType.Panel:
				break;
			default:
				// Doors with placement data are not auto-opened here; their opening goes through
				// other calls.
				if( m_placementData != null ) return;

				SetOn( true );
				break;
			}
		}

		/// <summary>
		/// 退出トリガー
		/// </summary>
		protected override void OnExit( Collider other )
		{
			// 削除
			m_enterCollider.Remove( other );
			
			// 残っているか
			if( 0 < m_enterCollider.Count ) return;

			switch( m_doorType )
			{
			case DoorType.Normal_DisableAutoClose:
			case DoorType.BronzeStatue:
			case DoorType.Panel:
				break;
			default:
				// Mirrors OnEnter: only doors without placement data auto-close, and only after
				// the last collider leaves.
				if( m_placementData != null ) return;

				SetOff( true );
				break;
			}
		}
		
		/// <summary>
		/// On
		/// </summary>
		public override void SetOn( bool animation = true )
		{
			switch( m_doorType )
			{
			case DoorType.BronzeStatue:
			case DoorType.Panel:
				// Bronze statue and panel doors play immediately, while other types defer animated
				// changes to Update.
				PlayOpen( animation );
				break;
			default:
				if( animation == true )
				{
					m_animationState = AnimationState.On;
				}
				else
				{
					PlayOpen( false );
				}
				break;
			}
		}

		/// <summary>
		/// Off
		/// </summary>
		public override void SetOff( bool animation = true )
		{
			switch( m_doorType )
			{
			case DoorType.BronzeStatue:
			case DoorType.Panel:
				PlayClose( animation );
				break;
			default:
				if( animation == true )
				{
					m_animationState = AnimationState.Off;
				}
				else
				{
					PlayClose( false );
				}
				break;
			}
		}

		/// <summary>
		/// ナビメッシュオブジェクトの有効設定
		/// </summary>
		protected void SetNavMeshObstacleEnable( bool enable )
		{
			// Guards doors with no NavMeshObstacle children.
			if( m_navMeshObstacle.IsNullOrEmpty() == true ) return;

			for( int i = 0; i < m_navMeshObstacle.Length; i++ )
			{
				m_navMeshObstacle[ i ].enabled = enable;
			}
		}

		/// <summary>
		/// 演出待ち
		/// </summary>
		public override bool IsWait()
		{
			return base.IsWait();
		}

		/// <summary>
		/// アニメーション「再生: 開く」
		/// </summary>
		private void PlayOpen( bool animation )
		{
			// The obstacle is turned off only in the callback passed to the animation, whereas
			// PlayClose turns it back on right away.
			PlayGimmickAnimation( "gm_door_common_open", animation, ( animation == true ) ? 0.0f : 1.0f, () =>
			{
				// ナビメッシュ: オブジェクトを無効化
				SetNavMeshObstacleEnable( false );
			} );

			// SE再生
			if( m_isSeEnable == false ) return;

			// No sound for instant changes or while IsPlayingAnimation reports the open clip.
			if( animation == false || IsPlayingAnimation( "gm_door_common_open" ) == true ) return;
			switch( m_seType )
			{
			case SeType.Door_01:
				SoundManager.instance.PlaySe( 500 );
				break;
			case SeType.Door_02:
				SoundManager.instance.PlaySe( 501 );
				break;
			case SeType.Door_03:
				SoundManager.instance.PlaySe( 502 );
				break;
			case SeType.Door_04:
				SoundManager.instance.PlaySe( 518 );
				break;
			case SeType.Door_05_OpenOnly:
				SoundManager.instance.PlaySe( 503 );
				break;
			case SeType.Door_06_OpenOnly:
				// This type plays its sound through PlayEffect, together with the fence effect.
				StartCoroutine( PlayEffect( EFFECT_OPEN_FENCE_ID, 502 ) );
				break;
			case SeType.Door_07_OpenOnly:
				SoundManager.instance.PlaySe( 535 );
				break;
			case SeType.Door_08_OpenOnly:
				SoundManager.instance.PlaySe( 520 );
				break;
			case SeType.Door_09_OpenOnly:
				SoundManager.instance.PlaySe( 681 );
				break;
			case SeType.Door_10_OpenOnly:
				SoundManager.instance.PlaySe( 680 );
				break;
			}
		}

		/// <summary>
		/// アニメーション「再生: 閉じる」
		/// </summary>
		private void PlayClose( bool animation )
		{
			PlayGimmickAnimation( "gm_door_common_close", animation, ( animation == true ) ? 0.0f : 1.0f );

			// ナビメッシュ: オブジェクトを有効化
			SetNavMeshObstacleEnable( true );

			// SE再生
			if( m_isSeEnable == false ) return;

			if( animation == false || IsPlayingAnimation( "gm_door_common_close" ) == true ) return;
			switch( m_seType )
			{
			case SeType.Door_01:
				SoundManager.instance.PlaySe( 504 );
				break;
			case SeType.Door_02:
				SoundManager.instance.PlaySe( 505 );
				break;
			case SeType.Door_03:
				SoundManager.instance.PlaySe( 506 );
				break;
			}
		}

		/// <summary>
		/// エフェクト再生
		/// </summary>
		private IEnumerator PlayEffect( string effectId, int seId )
		{
			// Counter starts at 1 and the load callback lowers it whatever the result, so the wait
			// ends after that single callback.
			int isLoaded = 1;
			EffectManager.instance.LoadAndPooling( effectId, 1, ( string path, bool result ) =>
			{
				isLoaded--;
			} );
			yield return new WaitWhile( () => { return ( 0 < isLoaded ); } );

			SoundManager.instance.PlaySe( seId );
			// Spawned at the door's position with its local Euler angles, then awaited until it
			// stops so the pool is unloaded only after playback.
			var effect = EffectManager.instance.Play( effectId, null, transform.position, transform.localEulerAngles );
			yield return new WaitWhile( () => { return ( effect.isPlaying == true ); } );

			// キャッシュを削除
			EffectManager.instance.UnloadAndClearPool( effectId );

			yield break;
		}

		/// <summary>
		/// 通知受け取り
		/// </summary>
		public override void Notify( Notification notification )
		{
			base.Notify( notification );

			switch( notification )
			{
			// Only FadeIn is handled; other notifications pass to the base alone.
			case Notification.FadeIn:
				// ロード終了後から有効
				m_isSeEnable = true;
				break;
			}
		}
	}
}
