/*
 * Moves a field character around on its own through its navMeshCtrl, in one of two modes chosen by
 * which Initialize overload ran: free wandering to random spots inside a sphere or box area, or
 * patrolling a list of points either in a loop or back and forth. Run must be called every frame.
 * It feeds the state machine for the active mode, which steps Idle → MoveStart → Moving, and in
 * free mode also goes through Interval and MoveEnd. Pause, Resume and the enabled flag gate Run,
 * and the optional callbacks report moving frames, pauses and finished free moves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>ワンダリング制御クラス.</summary>
	public class FieldWanderingController
	{
		/// <summary>ワンダリングの移動状態.</summary>
		protected enum State
		{
			Idle = 0,	// アイドル
			Pause,		// ポーズ
			Interval,	// 移動間隔
			MoveStart,	// 移動開始
			Moving,		// 移動中
			MoveEnd,	// 移動終了
		}

		/// <summary>自由移動パラム.</summary>
		protected class FreeMoveParam
		{
			public float m_moveFrequency;				// 移動頻度.
			/// <summary>
			/// Counted down by GameManager deltaTime while in the Interval state; SetMoveFrequency
			/// can reset it at any time.
			/// </summary>
			public float m_intervalTime;                // 移動間隔の残り時間.
			public Common.RangeCollision m_rangeCollision;	// タイプ別の衝突判定の設定値.
		}

		/// <summary>ポイント移動パラム.</summary>
		protected class PointMoveParam
		{
			public List<Vector3> m_pointList;        // 座標リスト.
			/// <summary>
			/// Index of the current target in m_pointList; starts at 0 and is advanced in
			/// FixedPointMove only after an arrival.
			/// </summary>
			public int m_pointIndex;                 // 現在座標.
			/// <summary>
			/// False while the index climbs and true while it falls; only FixedPointR reads it.
			/// </summary>
			public bool m_pingPong;                  // 移動傾向.
		}

		/// <summary>
		/// Used three ways: as the nav stopping distance, as the arrival radius in point mode, and
		/// as a factor in the free-move time allowance.
		/// </summary>
		private const float STOPPOING_DISTANCE = 0.5f;	// 停止する範囲値.

		protected FieldCharacter m_ownerCharacter;                  // 自身が適応されているキャラ.
		protected float m_moveSpeed;                                // 移動速度.
		/// <summary>
		/// Seconds left before a free move is cut off; it counts down in the Moving state.
		/// </summary>
		protected float m_moveTimeLimit;                            // 移動できる時間の制限.
		protected State m_state;                                    // 移動状態.
		protected ExcelDefine.CharacterWanderingType m_wanderingType;   // 移動挙動.
		protected FreeMoveParam m_freeMoveParam;                    // 自由移動パラム.
		protected PointMoveParam m_pointMoveParam;                  // ポイント移動パラム.
		protected bool m_controlCharacterCheck;                     // 操作キャラ足りとの距離を判定するか.
		protected bool m_isPause;                                   // ポーズフラグ.

		protected System.Action m_onFinish;                         // 完了コールバック.
		protected System.Action m_onPause;                          // ポーズコールバック.
		protected System.Action m_onMoving;							// 移動中コールバック.

		/// <summary>移動中の場合はtrueを返す.</summary>
		public bool moving { get { return (int)this.m_state >= (int)State.MoveStart; } }

		/// <summary>自由移動パラムの矩形が取得出来れば取得する.</summary>
		public Common.RangeCollision rangeCollision
		{
			get
			{
				// Non-free modes never create m_freeMoveParam, so a default-constructed value is
				// returned instead of reading it.
				if (this.m_wanderingType != ExcelDefine.CharacterWanderingType.Free)
				{
					return new Common.RangeCollision();
				}
				return this.m_freeMoveParam.m_rangeCollision;
			}
		}

		/// <summary>ワンダリング挙動の使用可能状態を更新.</summary>
		protected bool m_enabled = true;

		/// <summary>ワンダリング挙動の使用可能状態.</summary>
		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		/// <summary>初期化.</summary>
		/// <param name="ownerCharacter">所有キャラクター</param>
		/// <param name="moveSpeed">移動速度</param>
		/// <param name="moveFrequency">移動頻度</param>
		/// <param name="rangeCollision">衝突判定設定</param>
		/// <param name="controlCharacterCheck">操作キャラ足りとの距離を判定するかどうか.</param>
		/// <param name="onMoving">移動コールバック</param>
		/// <param name="onPause">ポーズコールバック</param>
		/// <param name="onFinish">完了コールバック</param>
		public void Initialize(FieldCharacter ownerCharacter, float moveSpeed, float moveFrequency, ref Common.RangeCollision rangeCollision, bool controlCharacterCheck = false, Action onMoving = null, Action onPause = null, Action onFinish = null)
		{
			// A null owner leaves every field untouched, so Run keeps returning early.
			if (ownerCharacter == null)
			{
				return;
			}

			this.m_ownerCharacter = ownerCharacter;
			// Zero or negative speeds fall back to 1.
			this.m_moveSpeed = (moveSpeed > 0.0f)?moveSpeed:1.0f;

			// 自由移動パラムを設定
			this.m_freeMoveParam = new FreeMoveParam();
			this.m_freeMoveParam.m_moveFrequency = moveFrequency;
			this.m_freeMoveParam.m_rangeCollision = rangeCollision;

			this.m_onMoving = onMoving;
			this.m_onPause = onPause;
			this.m_onFinish = onFinish;

			// Starting at Idle makes the first Run draw a wait interval before the first move.
			this.m_state = State.Idle;
			this.m_controlCharacterCheck = controlCharacterCheck;

			this.m_wanderingType = ExcelDefine.CharacterWanderingType.Free;
		}

		/// <summary>初期化、ポイント移動専用.</summary>
		///  <param name="ownerCharacter">所有キャラクター.</param>
		///  <param name="moveSpeed">移動速度.</param>
		///  <param name="pointList">座標リスト.</param>
		///  <param name="wanderingType">移動挙動.</param>
		///  <param name="onMoving">移動コールバック.</param>
		///  <param name="onPause">ポーズコールバック</param>
		///  <param name="onFinish">完了コールバック</param>
		public void Initialize(FieldCharacter ownerCharacter, float moveSpeed, List<Vector3> pointList, ExcelDefine.CharacterWanderingType wanderingType, Action onMoving = null, Action onPause = null, Action onFinish = null)
		{
			// Rejected calls change nothing, whether the list is empty or the type is not one of
			// the two fixed-point types.
			if (ownerCharacter == null || pointList.IsNullOrEmpty())
			{
				return;
			}
			if (wanderingType != ExcelDefine.CharacterWanderingType.FixedPoint && wanderingType != ExcelDefine.CharacterWanderingType.FixedPointR)
			{
				return;
			}

			this.m_ownerCharacter = ownerCharacter;
			this.m_moveSpeed = (moveSpeed > 0.0f)?moveSpeed:1.0f;

			this.m_pointMoveParam = new PointMoveParam();
			// The list is kept by reference, so later changes by the caller affect the patrol.
			this.m_pointMoveParam.m_pointList = pointList;

			this.m_onMoving = onMoving;
			this.m_onPause = onPause;
			this.m_onFinish = onFinish;

			this.m_state = State.Idle;

			this.m_wanderingType = wanderingType;
		}

		/// <summary>フレーム処理.</summary>
		public void Run()
		{
			// While paused or disabled, the state machine stays where it is; wandering types other
			// than the three handled below do nothing.
			if (this.m_ownerCharacter == null || this.m_isPause || !m_enabled)
			{
				return;
			}

			switch (this.m_wanderingType)
			{
				case ExcelDefine.CharacterWanderingType.Free:
					this.FreeMove();
					break;
				case ExcelDefine.CharacterWanderingType.FixedPoint:
				case ExcelDefine.CharacterWanderingType.FixedPointR:
					this.FixedPointMove();
					break;
			}
		}

		/// <summary>移動処理.</summary>
		protected virtual void FreeMove()
		{
			switch (this.m_state)
			{
				case State.Idle:
					// A fresh random wait is drawn each time a free move cycle restarts.
					this.m_freeMoveParam.m_intervalTime = GetInterval(this.m_freeMoveParam.m_moveFrequency);
					this.m_state = State.Interval;
					break;

				case State.Interval:
					this.m_freeMoveParam.m_intervalTime -= GameManager.instance.deltaTime;
					if (this.m_freeMoveParam.m_intervalTime <= 0.0f)
					{
						// The agent is enabled here, and MoveStart waits until IsAgentEnable
						// reports true, which may take further frames.
						this.m_ownerCharacter.navMeshCtrl.SetAgentEnable(true);
						this.m_state = State.MoveStart;
					}
					break;

				case State.MoveStart:
					if (!this.m_ownerCharacter.navMeshCtrl.IsAgentEnable())
					{
						break;
					}
					// マスタデータの値取得
					float dMin = MasterDataManager.instance.GetGlobalFieldData().m_loiteringDistanceMin;	// 移動距離.
					float dMax = MasterDataManager.instance.GetGlobalFieldData().m_loiteringDistanceMax;	// 移動距離.
					var collisionType = this.m_freeMoveParam.m_rangeCollision.type;
					switch (collisionType)
					{
						case ExcelDefine.CollisionType.Sphere:
							// 球
							// Xサイズ、Yサイズ、Zサイズ の平均の長さを半径に取る
							float radius = (this.m_freeMoveParam.m_rangeCollision.size.x +
											this.m_freeMoveParam.m_rangeCollision.size.y +
											this.m_freeMoveParam.m_rangeCollision.size.z) / 3.0f;

							// 移動できる一番大きい距離がmoveMaxを超えていたら移動制限をmoveMaxに合わせる
							radius = Mathf.Min(radius, dMax);

							// 半径からminを引いたところからランダム値を設定.
							radius -= dMin;
							// Sphere example: sizes 6, 6, 6 give a radius of 6, dMax 4 caps it to
							// 4 and dMin 1 leaves 3. A draw of x = -2 becomes -3 and z = 2.5
							// becomes 3.5, so each axis offset has a magnitude between dMin and
							// radius + dMin.
							var x = Common.RandomRange(-radius, radius);
							x = (x >= 0.0f) ? x + dMin : x - dMin;
							var z = Common.RandomRange(-radius, radius);
							z = (z >= 0.0f) ? z + dMin : z - dMin;

							// 移動地点の選出
							var val = new Vector3(x, 0f, z);
							var movePos = val + this.m_freeMoveParam.m_rangeCollision.position;
							//実際に移動する距離.
							if (OtherExtension.DistanceXZ(movePos, this.m_freeMoveParam.m_rangeCollision.position) > radius + dMin)
							{
								// 計算値が移動限度を超えていたため補正をおこなう.
								Vector3 pos = (movePos - this.m_freeMoveParam.m_rangeCollision.position).normalized;
								// Offsets whose XZ length exceeds the limit are pulled back onto
								// that circle around the area centre; in the example, (-3, 3.5)
								// has a length of about 4.61, and with the limit at 3 + 1 = 4 it
								// is scaled down to length 4.
								movePos = this.m_freeMoveParam.m_rangeCollision.position + pos * (radius + dMin);
							}
							this.m_ownerCharacter.navMeshCtrl.StartAutoMove(ref movePos, m_moveSpeed, true);
							this.m_ownerCharacter.navMeshCtrl.SetStoppingDistance(STOPPOING_DISTANCE);
							// The allowance is the XZ distance divided by half the speed, which is
							// twice the plain travel time: 4 units at speed 2 give 4 seconds.
							this.m_moveTimeLimit = OtherExtension.DistanceXZ(movePos, this.m_ownerCharacter.transform.position) / (this.m_moveSpeed * STOPPOING_DISTANCE);
							break;
						case ExcelDefine.CollisionType.Box:
							// 矩形
							// x
							float xRange = this.m_freeMoveParam.m_rangeCollision.size.x * 0.5f;
							// 移動できる一番大きい距離がmoveMaxを超えていたら移動制限をmoveMaxに合わせる.
							xRange = Mathf.Min(xRange, dMax);
							// 範囲から最小値を引いて本格的な移動範囲に調整する
							xRange -= dMin;
							// As in the sphere case, each axis uses half the box size capped at
							// dMax, minus dMin, and the draw is then pushed away from zero by
							// dMin.
							float rx = Common.RandomRange(-xRange, xRange);
							rx = (rx >= 0.0f) ? rx + dMin : rx - dMin;
							// z
							float zRange = this.m_freeMoveParam.m_rangeCollision.size.z * 0.5f;
							zRange = Mathf.Min(zRange, dMax);
							// 範囲から最小値を引いて本格的な移動範囲に調整する
							zRange -= dMin;
							float rz = Common.RandomRange(-zRange, zRange);
							rz = (rz >= 0.0f) ? rz + dMin : rz - dMin;
							// 移動地点の選出.
							Vector3 v = new Vector3(rx, 0f, rz);
							// The local offset is turned by the area's Y rotation before it is
							// placed at the area centre.
							v = Quaternion.Euler(0f, this.m_freeMoveParam.m_rangeCollision.rotY, 0f) * v;
							v += this.m_freeMoveParam.m_rangeCollision.position;
							// 計算前に最大値を確認して計算値が移動限度を超えていたため補正をおこなう.
							v.x = Mathf.Clamp(v.x, this.m_freeMoveParam.m_rangeCollision.position.x + -1f * (xRange + dMin), this.m_freeMoveParam.m_rangeCollision.position.x + 1f * (xRange + dMin));
							v.z = Mathf.Clamp(v.z, this.m_freeMoveParam.m_rangeCollision.position.z + -1f * (zRange + dMin), this.m_freeMoveParam.m_rangeCollision.position.z + 1f * (zRange + dMin));
							this.m_ownerCharacter.navMeshCtrl.StartAutoMove(ref v, this.m_moveSpeed, true);
							this.m_ownerCharacter.navMeshCtrl.SetStoppingDistance(STOPPOING_DISTANCE);
							this.m_moveTimeLimit = OtherExtension.DistanceXZ(v, this.m_ownerCharacter.transform.position) / (this.m_moveSpeed * STOPPOING_DISTANCE);
							break;
					}
					// The state moves to Moving even for a collision type that is neither Sphere
					// nor Box, in which case no auto move is started here.
					this.m_state = State.Moving;
					break;

				case State.Moving:
					this.m_moveTimeLimit -= GameManager.instance.deltaTime;
					if (this.m_controlCharacterCheck)
					{
						var controlCharacter = FieldPartyManager.instance.controlCharacter;	// 操作キャラ
						if (controlCharacter != null)
						{
							var dis  = m_ownerCharacter.transform.DistanceXZ(controlCharacter.transform);
							// Touching the controlled character, meaning an XZ distance within the
							// sum of both capsule radii, ends the move on this frame.
							if (dis <= (m_ownerCharacter.capsuleCollider.radius + controlCharacter.capsuleCollider.radius))
							{
								this.m_moveTimeLimit = 0.0f;
							}
						}
					}
					// The move ends when the agent stops or the allowance runs out; onMoving fires
					// only on frames where both conditions still hold.
					if (this.m_ownerCharacter.navMeshCtrl.moving && this.m_moveTimeLimit > 0.0f)
					{
						if (this.m_onMoving != null)
						{
							this.m_onMoving.Call();
						}
					}
					else
					{
						this.m_state = State.MoveEnd;
					}
					break;

				case State.MoveEnd:
					// Obstacle mode is turned back on before onFinish runs; Idle then starts the
					// next cycle with a new interval.
					this.m_ownerCharacter.navMeshCtrl.SetObstacleEnable(true);
					if (this.m_onFinish != null)
					{
						this.m_onFinish.Call();
					}
					this.m_state = State.Idle;
					break;
			}
		}

		/// <summary>ポイント移動処理.</summary>
		protected virtual void FixedPointMove()
		{
			switch (this.m_state)
			{
				// Point mode has no wait interval and never reaches MoveEnd, so onFinish is not
				// called along this path.
				case State.Idle:
					this.m_ownerCharacter.navMeshCtrl.SetAgentEnable(true);
					this.m_state = State.MoveStart;
					break;

				case State.MoveStart:
					if (!this.m_ownerCharacter.navMeshCtrl.IsAgentEnable())
					{
						break;
					}
					Vector3 targetPos = this.m_pointMoveParam.m_pointList[this.m_pointMoveParam.m_pointIndex];
					this.m_ownerCharacter.navMeshCtrl.StartAutoMove(ref targetPos, this.m_moveSpeed, true);
					this.m_state = State.Moving;
					break;

				case State.Moving:
					Vector3 arrivedPos = this.m_pointMoveParam.m_pointList[this.m_pointMoveParam.m_pointIndex];
					// Arrival counts either within STOPPOING_DISTANCE in full 3D distance or
					// whenever the agent has stopped, so the patrol also moves on from a target it
					// cannot reach.
					if (OtherExtension.Distance(this.m_ownerCharacter.transform.position, arrivedPos) <= STOPPOING_DISTANCE || !this.m_ownerCharacter.navMeshCtrl.moving)
					{
						switch (this.m_wanderingType)
						{
							case ExcelDefine.CharacterWanderingType.FixedPoint:
								// Looping order with three points: 0, 1, 2, 0, 1, ...
								++this.m_pointMoveParam.m_pointIndex;
								if (this.m_pointMoveParam.m_pointIndex >= this.m_pointMoveParam.m_pointList.Count)
								{
									this.m_pointMoveParam.m_pointIndex = 0;
								}
								break;
							case ExcelDefine.CharacterWanderingType.FixedPointR:
								// Back-and-forth order with three points: 0, 1, 2, 1, 0, 1, ...
								// The direction flips at either end, and a one-point list stays at
								// index 0 while flipping on each arrival.
								if (this.m_pointMoveParam.m_pingPong)
								{
									this.m_pointMoveParam.m_pointIndex = Mathf.Max(this.m_pointMoveParam.m_pointIndex - 1, 0);
									if (this.m_pointMoveParam.m_pointIndex <= 0)
									{
										this.m_pointMoveParam.m_pingPong = !this.m_pointMoveParam.m_pingPong;
									}
								}
								else
								{
									this.m_pointMoveParam.m_pointIndex = Mathf.Min(this.m_pointMoveParam.m_pointIndex + 1, this.m_pointMoveParam.m_pointList.Count - 1);
									if (this.m_pointMoveParam.m_pointIndex >= this.m_pointMoveParam.m_pointList.Count - 1)
									{
										this.m_pointMoveParam.m_pingPong = !this.m_pointMoveParam.m_pingPong;
									}
								}
								break;
						}
						// MoveStart starts the trip to the new index on the next Run.
						this.m_state = State.MoveStart;
					}

					// This check also runs after the arrival branch, so onMoving can fire on the
					// same frame a new target is chosen.
					if (this.m_ownerCharacter.navMeshCtrl.moving)
					{
						if (this.m_onMoving != null)
						{
							this.m_onMoving.Call();
						}
					}
					break;
			}
		}

		/// <summary>自由移動タイプでの移動頻度を取得する.</summary>
		/// <param name="moveFrequency">移動頻度</param>
		/// <returns>移動頻度の計算値.</returns>
		private float GetInterval(float moveFrequency)
		{
			// Frequencies below 1 count as 1, which also keeps the divisor below from reaching
			// zero.
			moveFrequency = Mathf.Max(moveFrequency, 1.0f);
			var globalFieldData = MasterDataManager.instance.GetGlobalFieldData();
			float val = Common.RandomRange(globalFieldData.m_loiteringFrequencyMin, globalFieldData.m_loiteringFrequencyMax);
			// The frequency works as a percentage: a draw of 3 seconds becomes 3 / 0.5 = 6 with
			// frequency 50, stays 3 with 100, and becomes 1.5 with 200.
			return val / (moveFrequency * 0.01f);
		}

		/// <summary>移動頻度を動的に更新.自由移動タイプでのみ.</summary>
		/// <param name="moveFrequency">移動頻度</param>
		public void SetMoveFrequency(float moveFrequency)
		{
			if (this.m_wanderingType != ExcelDefine.CharacterWanderingType.Free)
			{
				return;
			}
			// The remaining wait is redrawn at once rather than at the next cycle; the raw
			// frequency is stored, and GetInterval clamps it on each use.
			this.m_freeMoveParam.m_intervalTime = GetInterval(moveFrequency);
			this.m_freeMoveParam.m_moveFrequency = moveFrequency;
		}

		/// <summary>ポーズ.</summary>
		public void Pause()
		{
			if (this.m_ownerCharacter == null || m_isPause || !m_enabled)
			{
				return;
			}

			// A move in progress is stopped and the state reset to Idle. After Resume, a free move
			// waits a new interval, and a patrol heads to the same point index again.
			if (this.moving)
			{
				this.m_ownerCharacter.navMeshCtrl.StopAutoMove();
				this.m_ownerCharacter.navMeshCtrl.SetObstacleEnable(true);
				m_state = State.Idle;
			}
			// onPause fires even when nothing was moving.
			if (this.m_onPause != null)
			{
				this.m_onPause.Call();
			}

			this.m_isPause = true;
		}


		/// <summary>再開.</summary>
		public void Resume()
		{
			// Resume does nothing while enabled is false, so the pause flag stays set until
			// enabled is true again.
			if (this.m_ownerCharacter == null || !m_isPause || !m_enabled)
			{
				return;
			}

			this.m_isPause = false;
		}
	}
}
