/*
 * Moves a patrol gimmick along a route of points read from master data. It is a state machine
 * advanced one step per Run call while the game is in the field state. Each cycle walks to the
 * current point, optionally turns to the point's angle and waits, then picks the next index by the
 * placement's wandering type. Pause, called when an event or battle starts, cancels movement and
 * saves the state. Resume, called when they end, restores it, reissuing moves and restarting
 * waits. Reset goes back to the first point.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
  public class FieldGimmickPatrolBehaviour : FieldGimmickBehaviour
  {
		//=========================================================================
		// 定数
		//=========================================================================

		// 状態
		private enum State
		{
			/// <summary>
			/// m_resumeState uses None to mean "not paused"; Initialize and Reset start m_state at
			/// Idle.
			/// </summary>
			None,			// 無し

			Idle,			// 待機

			MoveStart,		// 移動開始
			Moving,			// 移動中
			MoveEnd,		// 移動終了

			WaitStart,		// 待機開始
			Waiting,		// 待機中
			WaitEnd,		// 待機終了

			NextPoint,		// 次のポイントへ
		}

    /// <summary>
    /// Pairs a route point record with the placement record that holds its world position; both are
    /// resolved once in Initialize.
    /// </summary>
    private class Point
    {
      public MstPatrolPointData.Param m_pointData;            // ポイント情報
      public MstPlacementCollisionData.Param m_collisionData; // 配置情報
    }


    //=========================================================================
    // 変数(const readonly)
    //=========================================================================

    //=========================================================================
    // 変数(static)
    //=========================================================================

    //=========================================================================
    // 変数
    //=========================================================================
    private MstPatrolPlacementData.Param m_placementData;   // 配置データ

    /// <summary>
    /// Holds only points whose point record and position record both resolved. Stays null when the
    /// placement has no route string.
    /// </summary>
    private List<Point> m_pointList;    // ポイント一覧
    /// <summary>
    /// Index into m_pointList of the point currently being approached or waited at.
    /// </summary>
    private int m_pointIndex;           // ポイント番号
    /// <summary>
    /// Direction flag for the round-trip type: false walks toward the last point, true walks back
    /// toward the first.
    /// </summary>
    private bool m_pingPong;            // 往復のループ用
    /// <summary>
    /// Seconds spent waiting at the current point; counting starts only after any turn has
    /// finished.
    /// </summary>
    private float m_time;               // 待機用

    private State m_state;              // 状態
    /// <summary>
    /// State saved by Pause; None means the behaviour is running.
    /// </summary>
    private State m_resumeState;        // 中断した状態

		//=========================================================================
		// プロパティ(public)
		//=========================================================================

		//---------------------------------------------------------
		// 初期化
		//---------------------------------------------------------
		public void Initialize( FieldGimmick ownerGimmick, MstPatrolPlacementData.Param placementData )
    {
      // Null arguments leave the behaviour without an owner, and Run returns immediately whenever
      // the owner is null.
      if ( ownerGimmick == null ||
        placementData == null )
      {
        return;
      }

      // ギミックのインスタンスを記録.
      Initialize( ownerGimmick );

      // ポイント一覧を記録.
      if ( !placementData.m_wanderingParam.IsNullOrEmpty() )
      {
        // Route IDs come from a single delimited string. An ID whose point record or position
        // record is missing is skipped, so indices refer to the filtered list. Example: IDs A, B,
        // C with B unknown give a two-point route A, C.
        string[] pointArray = Common.DelimiterToArray( placementData.m_wanderingParam );
        if ( !pointArray.IsNullOrEmpty() )
        {
          m_pointList = new List<Point>( 4 );
          for ( int i = 0; i < pointArray.Length; i++ )
          {
            MstPatrolPointData.Param pointData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPatrolPointData( pointArray[i] );
            if ( pointData == null )
            {
              continue;
            }
            MstPlacementCollisionData.Param collisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData( pointData.m_posId );
            if ( collisionData == null )
            {
              continue;
            }

            Point point = new Point();
            point.m_pointData = pointData;
            point.m_collisionData = collisionData;
            m_pointList.Add( point );
          }
        }
      }

      // 配置データを記録.
      m_placementData = placementData;

      // 初期状態.
      m_state = State.Idle;
    }

    //---------------------------------------------------------
    // 更新
    //---------------------------------------------------------
    public override void Run()
    {
      // Does nothing while paused or without an owner. Only the field game state advances the
      // patrol; in other game states m_state is left as it is.
      if ( m_ownerGimmick == null ||
        m_resumeState != State.None )
      {
        return;
      }

			// ゲームの状態を見て処理を変更.
			int gameState = SingletonMonoBehaviour<GameStateManager>.instance.GetActiveState();
			switch ( gameState )
			{
				case MainSceneState.STATE_FIELD:		{ RunField();	break; }
			}
    }

    //---------------------------------------------------------
    // 更新(フィールド)
    //---------------------------------------------------------
    protected void RunField()
    {
      // Each call makes at most one state transition, so one visit to a point spans several
      // frames.
      switch ( m_state )
      {
        // 待機.
        case State.Idle:
          {
            // A null or empty route keeps the gimmick in Idle.
            if ( !m_pointList.IsNullOrEmpty() )
            {
              m_state = State.MoveStart;
            }
            break;
          }
        // 移動開始.
        case State.MoveStart:
          {
            Point targetPoint = m_pointList[ m_pointIndex ];
            // Distances are taken on the XZ plane with Y set to zero, so the height snapping done
            // by FieldGimmickPatrol.Update does not affect arrival.
            Vector3 currentPosition = new Vector3( m_ownerGimmick.transform.position.x, 0.0f, m_ownerGimmick.transform.position.z );
            Vector3 targetPosition = new Vector3( targetPoint.m_collisionData.m_posX, 0.0f, targetPoint.m_collisionData.m_posZ );

            // If the gimmick already stands on the point, the walk is skipped. Otherwise the move
            // is issued once here, and the walk loop plays only if the controller reports that
            // movement actually started.
            if ( OtherExtension.Distance( currentPosition, targetPosition ) <= Mathf.Epsilon )
            {
              m_state = State.MoveEnd;
            }
            else
            {
              m_ownerGimmick.transMoveCtrl.MoveToPos( m_placementData.m_moveSpeed, targetPosition.x, targetPosition.z );
              if ( m_ownerGimmick.transMoveCtrl.moving )
              {
                m_ownerGimmick.PlayGimmickAnimation( "f_walkLoop", true );
              }
              m_state = State.Moving;
            }
            break;
          }
        // 移動中.
        case State.Moving:
          {
            Point targetPoint = m_pointList[ m_pointIndex ];

            Vector3 currentPosition = new Vector3( m_ownerGimmick.transform.position.x, 0.0f, m_ownerGimmick.transform.position.z );
            Vector3 targetPosition = new Vector3( targetPoint.m_collisionData.m_posX, 0.0f, targetPoint.m_collisionData.m_posZ );

            // Arrival is accepted when the remaining XZ distance is within one frame's travel.
            // Example: speed 2 and deltaTime 0.016 give a tolerance of 0.032 units.
            if ( OtherExtension.Distance( currentPosition, targetPosition ) <= m_placementData.m_moveSpeed * SingletonMonoBehaviour<GameManager>.instance.deltaTime )
            {
              m_state = State.MoveEnd;
            }

            break;
          }
        // 移動終了.
        case State.MoveEnd:
          {
            Point targetPoint = m_pointList[ m_pointIndex ];
            // A wait time of zero or less skips both the turn and the wait and goes straight to
            // choosing the next point.
            m_state = ( targetPoint.m_pointData.m_waitTime <= 0.0f ) ? State.NextPoint : State.WaitStart;
            break;
          }
        // 待機開始.
        case State.WaitStart:
          {
            Point targetPoint = m_pointList[ m_pointIndex ];

            // The turn is requested only when the point's angle differs from the current yaw by
            // exact float comparison. The same callback, which switches to the idle loop, is
            // passed for both callback parameters. The walk loop plays while the spin runs.
            if ( targetPoint.m_pointData.m_rotateAngle != m_ownerGimmick.transform.eulerAngles.y )
            {
              System.Action callbackFinish = delegate ()
              {
                m_ownerGimmick.PlayGimmickAnimation( "f_idleLoop", true );
              };
              m_ownerGimmick.transMoveCtrl.SpinToAngle( m_placementData.m_rotateSpeed, targetPoint.m_pointData.m_rotateAngle, callbackFinish, callbackFinish );
              if ( m_ownerGimmick.transMoveCtrl.spinning )
              {
                m_ownerGimmick.PlayGimmickAnimation( "f_walkLoop", true );
              }
            }
            // Clearing the timer here makes Waiting count from zero on every visit.
            m_time = 0.0f;
            m_state = State.Waiting;

            break;
          }
        // 待機中.
        case State.Waiting:
          {
            // The wait starts counting only after the turn ends. Example: a 3-second wait after a
            // 1-second turn takes about 4 seconds in all.
            if ( m_ownerGimmick.transMoveCtrl.spinning )
            {
              break;
            }

            Point targetPoint = m_pointList[ m_pointIndex ];

            m_time += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
            if ( m_time < targetPoint.m_pointData.m_waitTime )
            {
              break;
            }

            m_state = State.WaitEnd;

            break;
          }
        // 待機終了.
        case State.WaitEnd:
          {
            // WaitEnd passes straight to NextPoint on the following call.
            m_state = State.NextPoint;
            break;
          }
        // 次のポイント.
        case State.NextPoint:
          {
            // Wandering type values other than these two leave the index unchanged, so the gimmick
            // goes back through MoveStart to the same point.
            switch ( (ExcelDefine.CharacterWanderingType)m_placementData.m_wanderingType )
            {
              // 0：見回り(一定のルートを巡回して、出発点に戻る)
              case ExcelDefine.CharacterWanderingType.FixedPoint:
                {
                  // Loops the route: with three points the order is 0, 1, 2, 0, 1 and so on.
                  m_pointIndex++;
                  if ( m_pointIndex >= m_pointList.Count )
                  {
                    m_pointIndex = 0;
                  }
                  break;
                }
              // 1：出発地点に復路あり(一定ルートを往復巡回する) 
              case ExcelDefine.CharacterWanderingType.FixedPointR:
                {
                  // Walks back and forth, turning at both ends. With three points the order is 0,
                  // 1, 2, 1, 0, 1, 2. With one point the index stays 0 while the flag flips on
                  // every step.
                  if ( m_pingPong )
                  {
                    m_pointIndex--;
                    if ( m_pointIndex <= 0 )
                    {
                      m_pointIndex = 0;
                      m_pingPong = !m_pingPong;
                    }
                  }
                  else
                  {
                    m_pointIndex++;
                    if ( m_pointIndex >= m_pointList.Count - 1 )
                    {
                      m_pointIndex = m_pointList.Count - 1;
                      m_pingPong = !m_pingPong;
                    }
                  }
                  break;
                }
            }

            m_state = State.MoveStart;

            break;
          }
      }
    }

    //---------------------------------------------------------
    // 中断
    //---------------------------------------------------------
    public void Pause()
    {
      // A second Pause while already paused is ignored, so the first saved state survives
      // overlapping events and battles.
      if ( m_ownerGimmick == null ||
        m_resumeState != State.None )
      {
        return;
      }

      // Cancels both the move and the spin and plays the idle loop, so the gimmick stands still
      // while paused.
      m_ownerGimmick.transMoveCtrl.MoveCancel();
      m_ownerGimmick.transMoveCtrl.SpinCancel();
      m_ownerGimmick.PlayGimmickAnimation( "f_idleLoop", true );

      m_resumeState = m_state;
    }

    //---------------------------------------------------------
    // 再開
    //---------------------------------------------------------
    public void Resume()
    {
      if ( m_ownerGimmick == null ||
        m_resumeState == State.None )
      {
        return;
      }

      // A cancelled move or wait cannot simply continue. Moving restarts from MoveStart to reissue
      // the move. Waiting restarts from WaitStart, which redoes the turn and resets the wait timer
      // to zero. Other states resume as saved.
      switch ( m_resumeState )
      {
        case State.Moving:
          {
            m_state = State.MoveStart;
            break;
          }
        case State.Waiting:
          {
            m_state = State.WaitStart;
            break;
          }
        default:
          {
            m_state = m_resumeState;
            break;
          }
      }

      m_resumeState = State.None;
    }

    //---------------------------------------------------------
    // リセット
    //---------------------------------------------------------
    public override void Reset()
    {
      // StopMove is inherited. Afterwards the route restarts from the first point walking forward,
      // and any saved pause is discarded.
      StopMove();

      m_pointIndex = 0;
      m_pingPong = false;
      m_time = 0.0f;
      m_state = State.Idle;
      m_resumeState = State.None;
    }

    //---------------------------------------------------------
    // イベント開始通知
    //---------------------------------------------------------
    public override void OnEventStart()
    {
      // Events and battles both pause the patrol. Their end notices call Resume, which does
      // nothing unless a Pause actually took effect.
      Pause();
    }

    //---------------------------------------------------------
    // イベント終了通知
    //---------------------------------------------------------
    public override void OnEventEnd()
    {
      Resume();
    }

    //---------------------------------------------------------
    // 戦闘開始通知
    //---------------------------------------------------------
    public override void OnBattleStart()
    {
      Pause();
    }

    //---------------------------------------------------------
    // 戦闘終了通知
    //---------------------------------------------------------
    public override void OnBattleEnd()
    {
      Resume();
    }

    //=========================================================================
    // override関数
    //=========================================================================

    //=========================================================================
    // private関数
    //=========================================================================
  }
}
