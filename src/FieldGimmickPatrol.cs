/*
 * Drives a field enemy that patrols and detects the controlled character. Initialize stores the
 * placement record and creates a FieldGimmickPatrolBehaviour, which walks the route. Update keeps
 * the body at navmesh height every frame. IsAutoStartup detects the character either by its
 * running sound or by sight, and sight is blocked by objects carrying FieldGimmickPatrolCollision.
 * AutoStartup then marks the next Run as a restart, and Run hands the gimmick and that flag to the
 * EventManager. SetOff plays the defeat animation and drops the behaviour, and after that Reset
 * does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;

namespace Garveto
{
	/// <summary>
	/// Inherited state used here includes m_gimmickBehaviour, m_placementId, m_contactType,
	/// m_hitResults, navMeshCtrl and isInvalid.
	/// </summary>
	public class FieldGimmickPatrol : FieldGimmick
	{
    //=========================================================================
    // 定数
    //=========================================================================

    private const int HEARING_RAY_NUM = 32;			// 音の当たり判定精度
		private const int SIGHT_RAY_NUM = 16;			// 視界の当たり判定精度
    private const int LINE_VERTEX_NUM = 2;			// 線描写の頂点数
    private const float LINE_WIDTH = 0.03f;			// 線描写の太さ
    public const string MOTION_NAME_ATTACK = "s_attack_03";
    //=========================================================================
    // 変数(const readonly)
    //=========================================================================

    //=========================================================================
    // 変数(static)
    //=========================================================================

    //=========================================================================
    // 変数
    //=========================================================================
    private MstPatrolPlacementData.Param m_placementData;	// 配置データ


		//=========================================================================
		// プロパティ(public)
		//=========================================================================

		// 配置データ
		public MstPatrolPlacementData.Param placementData
    {
      get
      {
        return m_placementData;
      }
    }

		// 起動する状態か
		public bool isRestart { get; private set; }

		//=========================================================================
		// プロパティ(override)
		//=========================================================================

		//=========================================================================
		// public関数
		//=========================================================================

		//---------------------------------------------------------
		// 更新
		//---------------------------------------------------------
		protected override void Update()
		{
			base.Update();

			// 地面に設置させる
			NavMeshHit nearHit;
			// Samples the nearest navmesh point within 5 units across all areas and copies only
			// its height, so X and Z stay under the movement controller. When no point lies within
			// that radius, the height is left unchanged.
			if ( NavMesh.SamplePosition( transform.position, out nearHit, 5.0f, NavMesh.AllAreas ) )
			{
				transform.SetPositionY( nearHit.position.y );
			}
		}

		//---------------------------------------------------------
		// 初期化
		//---------------------------------------------------------
		public void Initialize( MstPatrolPlacementData.Param placementData )
    {
      // A null record leaves the gimmick uninitialised: base.Initialize is skipped and no
      // behaviour is created. Later calls to IsRange and IsAutoStartup then return false, and
      // Reset does nothing.
      if ( placementData == null )
      {
        return;
      }

      base.Initialize( placementData.m_gimmickId );

      // 配置IDを記録.
      m_placementId = placementData.m_id;

      // ギミック振る舞いを初期化.
      FieldGimmickPatrolBehaviour gimmickBehaviour = new FieldGimmickPatrolBehaviour();
      // The behaviour keeps this gimmick as its owner and builds its list of route points from the
      // same placement record.
      gimmickBehaviour.Initialize( this, placementData );
      m_gimmickBehaviour = gimmickBehaviour;

			// 配置データを記録.
			m_placementData = placementData;

			// 接触タイプを記録.
			m_contactType = ContactType.Range;
		}

		//---------------------------------------------------------
		// 指定範囲に含まれているか
		//---------------------------------------------------------
		public override bool IsRange( Transform src, float radius )
		{
			// Reach is decided only by distance and facing: src must be within m_attackRange of
			// this gimmick and must face it within 90 degrees. Example: with attack range 2 and
			// src 1.5 units away, the gimmick 60 degrees off src's forward gives true, and 100
			// degrees off gives false.
			if ( m_placementData == null )
			{
				return false;
			}

			Vector3 position = this.transform.position;
			float distance = ( position - src.position ).magnitude;

			if ( distance > m_placementData.m_attackRange )
			{
				return false;
			}

			// The angle is measured between src's forward and the direction from src toward this
			// gimmick. It therefore tests whether src looks at the gimmick, not whether the
			// gimmick looks at src.
			float angle = Vector3.Angle( this.transform.position - src.position, src.transform.forward );

			if ( angle > 90.0f )
			{
				return false;
			}

			return true;
		}

		//---------------------------------------------------------
		// 自動起動するか
		//---------------------------------------------------------
		public override bool IsAutoStartup()
    {
      // Returns false when there is no controlled character, or before Initialize has stored
      // placement data.
      FieldCharacter controlCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
      if ( controlCharacter == null )
      {
        return false;
      }
      if ( m_placementData == null )
      {
        return false;
      }

      bool isEnableAutoStartup = false;



      // 高さが違う場合は無効.
      float searchHeightThreshold = m_placementData.m_searchHeightThreshold;
      // A threshold of zero or less turns the height test off. Otherwise a vertical gap larger
      // than the threshold ends detection at once. Example: threshold 2, gimmick at y 0 and
      // character at y 3 gives false.
      if ( searchHeightThreshold > 0.0f )
      {
        Vector3 position = controlCharacter.transform.position;
        if ( Mathf.Abs( position.y - this.transform.position.y ) > searchHeightThreshold )
        {
          return false;
        }
      }

      // 走る音で発見(PlayerCharacterのisRunning==falseの場合は処理しない).
      if ( controlCharacter.isRunning &&
           OtherExtension.DistanceXZ( controlCharacter.transform.position, this.transform.position ) <= m_placementData.m_soundRange )
        isEnableAutoStartup = true;

      // 視界で発見.
      if ( !isEnableAutoStartup &&
        OtherExtension.DistanceXZ( controlCharacter.transform.position, this.transform.position ) <= m_placementData.m_viewRange &&
        Vector3.Angle( controlCharacter.transform.position - this.transform.position, this.transform.forward ) <= m_placementData.m_viewAngle * 0.5f )
      {
        // Sight needs the character within m_viewRange on the XZ plane and inside a cone of half
        // m_viewAngle on each side of this gimmick's forward. Example: m_viewAngle 90 allows 45
        // degrees either side. When the running-sound test has already set the flag, this block is
        // skipped, including the occlusion raycast.
        isEnableAutoStartup = true;

        // レイの当たり判定をしてギミックに当たるか.
        Vector3 rayStart = this.transform.position;
        Vector3 rayDir = controlCharacter.transform.position - this.transform.position;
        // Casts toward the character against the Gimmick layer only, using the XZ distance as the
        // ray length and filling the inherited m_hitResults buffer. The returned count bounds the
        // loop, so buffer entries past it are ignored.
        int enableHitCount = Physics.RaycastNonAlloc( rayStart, rayDir, m_hitResults, OtherExtension.DistanceXZ( this.transform.position, controlCharacter.transform.position ), LayerMask.GetMask( "Gimmick" ) );

        for ( int i = 0; i < enableHitCount; i++ )
        {
          Collider collider = m_hitResults[i].collider;

          // A hit carrying FieldGimmickPatrolCollision, which places itself on the Gimmick layer,
          // blocks the view and cancels detection. Other colliders on that layer do not block it.
          FieldGimmickPatrolCollision patrolCollision = collider.gameObject.GetComponent<FieldGimmickPatrolCollision>();
          if ( patrolCollision != null )
          {
            isEnableAutoStartup = false;
            break;
          }
        }
      }

      return isEnableAutoStartup;
    }

    //---------------------------------------------------------
    // 自動起動する
    //---------------------------------------------------------
    public override void AutoStartup()
		{
			// Only raises the restart flag; the event itself starts when Run is called.
			isRestart = true;
		}
    
		//---------------------------------------------------------
		// 実行.
		//---------------------------------------------------------
		public override void Run()
    {
      // This call consumes the flag, so only the first Run after AutoStartup counts as a restart.
      SingletonMonoBehaviour<EventManager>.instance.Run( this, isRestart );
			isRestart = false;
    }

    //---------------------------------------------------------
    // オフの状態へ
    //---------------------------------------------------------
    public override void SetOff( bool animation = true )
    {
      if ( animation )
      {
        // With animation, the death start clip chains into the looping clip when it completes, and
        // a sound effect follows after a one-second wait. Without animation, the loop clip is
        // played directly, with 1.0f as its third argument.
        PlayGimmickAnimation( "f_deathStart", true, 0.0f, () =>
        {
          PlayGimmickAnimation( "f_deathLoop", true, 0.0f, null );
        } );
        StartCoroutine( PlaySe() );
      }
      else
      {
        PlayGimmickAnimation( "f_deathLoop", false, 1.0f, null );
      }
      // Disables the navmesh obstacle through navMeshCtrl. Clearing the behaviour and setting
      // isInvalid leave the gimmick defeated, and with the behaviour gone, Reset returns early
      // from then on.
      navMeshCtrl.SetObstacleEnable( false );

      m_gimmickBehaviour = null;
      isInvalid = true;
    }

    //---------------------------------------------------------
    // リセット
    //---------------------------------------------------------
    public void Reset()
    {
      // Does nothing for a gimmick that was never initialised or has been defeated by SetOff.
      if ( placementData == null ||
        m_gimmickBehaviour == null )
      {
        return;
      }

      // The home position comes from the collision placement record named by m_placementPosId. If
      // that record is missing, both the transform and the behaviour are left untouched.
      MstPlacementCollisionData.Param mstPlacementCollisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData( placementData.m_placementPosId );
      if ( mstPlacementCollisionData == null )
      {
        return;
      }

      transform.position = new Vector3( mstPlacementCollisionData.m_posX, mstPlacementCollisionData.m_posY, mstPlacementCollisionData.m_posZ );
      // Only yaw is restored, with the other two angles forced to zero. The behaviour then
      // restarts its route from the first point in the Idle state.
      transform.SetEulerAngles( 0, mstPlacementCollisionData.m_rotY, 0.0f );

      m_gimmickBehaviour.Reset();
    }

    //=========================================================================
    // private関数
    //=========================================================================

    //---------------------------------------------------------
    // サウンド処理
    //---------------------------------------------------------
    private IEnumerator PlaySe()
    {
      // Waits one second, so the sound lags behind the start of the defeat animation.
      yield return new WaitForSecondsWithPause( 1.0f );

      SingletonMonoBehaviour<SoundManager>.instance.PlaySe( 222 );
    }

    //---------------------------------------------------------
    // ボタン状態取得
    //---------------------------------------------------------
    public override UiButtonHelpWindow.Type GetButtonHelpType()
    {
      return UiButtonHelpWindow.Type.Check;
    }

    //---------------------------------------------------------
    // アクセスアイコン状態取得
    //---------------------------------------------------------
    public override UiAccessIconWindow.Type GetAccessIconType()
    {
      return UiAccessIconWindow.Type.Check;
    }
  }
}
