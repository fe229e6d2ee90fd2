/*
 * Drives one party member on the field each frame: Run re-enables its NavMesh agent, dispatches by
 * game state to field or boost handling, and then turns the requested animation state into an
 * actual animation change. The controlled character moves from stick input, checks fall areas and
 * applies ground damage or buffs. Every other character chases a target, either with NavMesh
 * auto-movement or with direct transform movement that detours around obstacles. Movement code
 * only records a desired state through SetAnimationState, and UpdateAnimationState plays it once
 * when it differs from the previous one. A fall runs as a small state machine that takes priority
 * over all movement, and shared flags in FieldPartyManager coordinate chasing, update turns and
 * special idle animations.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

namespace Garveto
{
	/// <summary>
	/// プレイヤーフィールドキャラクターの行動制御.
	/// </summary>
	public class FieldPlayerBehaviour : FieldCharacterBehaviour
	{
		/// <summary>
		/// 走行入力検知.
		/// </summary>
		private const float CONTROL_PLAYER_RUN_THRESHOLD = 0.75f;

		/// <summary>
		/// 迂回角度加算定数.
		/// </summary>
		private const float DETOUR_ADD_ANGLE = 10f;

		/// <summary>
		/// 迂回ヒットチェック距離.
		/// </summary>
		private const float DETOUR_HIT_CHECK_DISTANCE = 1.5f;

		/// <summary>
		/// オーバーラップチェック距離.
		/// </summary>
		private const float OVERLAP_CHECK_RANGE = 0.75f;

		/// <summary>
		/// 落下チェック距離定数.
		/// </summary>
		private const float FALL_CHECK_RAY_LENGTH = 0.5f;

		/// <summary>
		/// 落下チェック半径.
		/// </summary>
		private const float FALL_CHECK_RADIUS_RATE = 0f;

		/// <summary>
		/// 地上チェック上オフセット定数.
		/// </summary>
		private const float FALL_CHECK_RAY_UNDER_Y = 4f;

		/// <summary>
		/// 地上チェック下オフセット定数.
		/// </summary>
		private const float FALL_CHECK_RAY_UNDER_LENGTH = 8f;

		/// <summary>
		/// アニメーションステート.
		/// </summary>
		protected enum AnimationState
		{
			/// <summary>
			/// 指定なし.
			/// </summary>
			None = 0,
			/// <summary>
			/// 待機.
			/// </summary>
			Idle,
			/// <summary>
			/// 歩行.
			/// </summary>
			Walk,
			/// <summary>
			/// 走行.
			/// </summary>
			Run,
			/// <summary>
			/// 特殊待機.
			/// </summary>
			Wait,
			/// <summary>
			/// 落下中.
			/// </summary>
			FallLoop,
			/// <summary>
			/// 落下終了.
			/// </summary>
			FallEnd,
		}

		/// <summary>
		/// チェイス中か.
		/// </summary>
		/// <value><c>true</c> if chasing; otherwise, <c>false</c>.</value>
		public bool chasing { get; private set; }

		/// <summary>
		/// 走行しているか.
		/// </summary>
		private bool m_run = false;

		/// <summary>
		/// チェイス迂回中か.
		/// </summary>
		private bool m_chaseDetour = false;

		/// <summary>
		/// チェイス迂回左回りか.
		/// </summary>
		private bool m_chaseDetourLeftTurn = false;

		/// <summary>
		/// 特殊待機アニメーション発生待ち時間.
		/// </summary>
		private float m_waitingAnimationWait = 0f;

		/// <summary>
		/// 特殊待機アニメーションステート.
		/// </summary>
		private string m_waitingAnimationState = null;

		/// <summary>
		/// 前回のアニメーション状態.
		/// </summary>
		private AnimationState m_animationStateOld = AnimationState.None;

		/// <summary>
		/// アニメーション状態.
		/// </summary>
		private AnimationState m_animationState = AnimationState.None;

		/// <summary>
		/// 落下状態.
		/// </summary>
		protected enum FallState
		{
			/// <summary>
			/// 落下してない.
			/// </summary>
			None = 0,
			/// <summary>
			/// 落下開始.
			/// </summary>
			FallStart,
			/// <summary>
			/// 落下中.
			/// </summary>
			Fall,
			/// <summary>
			/// 落下終了.
			/// </summary>
			FallEnd,
		}

		/// <summary>
		/// 落下状態.
		/// </summary>
		private FallState m_fallState = FallState.None;

		/// <summary>
		/// 落下開始位置.
		/// </summary>
		private Vector3 m_fallSrcPosition = Common.VECTOR3_ZERO;

		/// <summary>
		/// 落下終了位置.
		/// </summary>
		private Vector3 m_fallDstPosition = Common.VECTOR3_ZERO;

		/// <summary>
		/// 地面効果設定データ.
		/// </summary>
		private MstGroundData.Param m_groundData;

		/// <summary>
		/// IDLE状態かを返します.
		/// </summary>
		/// <returns><c>true</c>, if is idle was ised, <c>false</c> otherwise.</returns>
		public override bool IsIdle()
		{
			// Idle and the special waiting animation both count as idle; every other state,
			// including None and the fall states, returns false.
			if ((m_animationState != AnimationState.Idle) && (m_animationState != AnimationState.Wait))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// 走行状態かを返します.
		/// </summary>
		/// <returns><c>true</c>, if is running was ised, <c>false</c> otherwise.</returns>
		public override bool IsRunning()
		{
			if (m_ownerCharacter == null)
			{
				return false;
			}

			// A character in machinery state reports running regardless of the stick or chase
			// decision stored in m_run.
			if (m_ownerCharacter.isMachinery == true)
			{
				return true;
			}

			return m_run;
		}

		/// <summary>
		/// 落下中を返します.
		/// </summary>
		/// <returns><c>true</c>, if is falling was ised, <c>false</c> otherwise.</returns>
		public override bool IsFalling()
		{
			if (m_ownerCharacter == null)
			{
				return false;
			}

			return m_fallState != FallState.None ? true : false;
		}

		/// <summary>
		/// シグナルSE不要状態か.
		/// </summary>
		/// <returns><c>true</c>, if is disable signal se was ised, <c>false</c> otherwise.</returns>
		public override bool IsDisableSignalSe()
		{
			if (m_ownerCharacter == null)
			{
				return false;
			}

			// Starts from the base flag, so the game state check below can only add suppression,
			// never remove it.
			bool disableSignalSe = m_isDisableSignalSe;

			int state = SingletonMonoBehaviour<GameStateManager>.instance.GetActiveState();

			// Outside the field and event states, signal sound effects are suppressed for every
			// character except the controlled one.
			if ((state != MainSceneState.STATE_FIELD) && (state != MainSceneState.STATE_EVENT))
			{
				if (m_ownerCharacter.isControlCharacter == false)
				{
					disableSignalSe = true;
				}
			}

			return disableSignalSe;
		}

		/// <summary>
		/// Run this instance.
		/// </summary>
		public override void Run()
		{
			if (m_ownerCharacter == null)
			{
				return;
			}

			// Forces the agent on and NavMesh use back to true every frame before dispatch; later
			// steps may switch the agent off again within the same frame.
			m_ownerCharacter.navMeshCtrl.SetAgentEnableForce(true);
			m_ownerCharacter.useNavMesh = true;

			switch (SingletonMonoBehaviour<GameStateManager>.instance.GetActiveState())
			{
				case MainSceneState.STATE_FIELD:
				{
					RunField();
				}
				break;
				case MainSceneState.STATE_BOOST:
				{
					RunBoost();
				}
				break;

				// In any other game state no movement runs, but the animation update below still
				// applies.
				default:
				{
					/* NOP */
				}
				break;
			}

			// Runs after movement so that the state requested this frame is played in the same
			// frame.
			UpdateAnimationState();
		}

		/// <summary>
		/// Updates the state of the animation.
		/// </summary>
		private void UpdateAnimationState()
		{
			// Walk and run play at 1.5 times speed on the world map when the move speed-up is
			// enabled; every other state is reset to normal speed here each frame.
			float animationSpeed = 1f;

			if (SceneChangeManager.isWorldMap == true && SingletonMonoBehaviour<GameManager>.instance.moveSpeedUpEnable == true)
			{
				animationSpeed = 1.5f;
			}

			switch (m_animationState)
			{
				case AnimationState.Walk:
				{
					m_ownerCharacter.SetAnimationSpeed(animationSpeed);
				}
				break;
				case AnimationState.Run:
				{
					m_ownerCharacter.SetAnimationSpeed(animationSpeed);
				}
				break;

				default:
				{
					m_ownerCharacter.SetAnimationSpeed(1f);
				}
				break;
			}

			// Animations start only on a state change; a forced SetAnimationState or
			// ReplayAnimation clears the old state to None so the same state plays again.
			if (m_animationStateOld != m_animationState)
			{
				// Any state change cancels the countdown to the special wait animation; only
				// entering Idle below starts a new one.
				m_waitingAnimationWait = 0f;

				switch (m_animationState)
				{
					case AnimationState.Idle:
					{
						m_ownerCharacter.PlayAnimation(m_ownerCharacter.idleStateName);
						m_waitingAnimationWait = CalcWaitingAnimationWait();
					}
					break;
					case AnimationState.Walk:
					{
						m_ownerCharacter.PlayAnimation(m_ownerCharacter.walkStateName, true, 0.1f, animationSpeed);
					}
					break;
					case AnimationState.Run:
					{
						m_ownerCharacter.PlayAnimation(m_ownerCharacter.runStateName, true, 0.1f, animationSpeed);
					}
					break;
					case AnimationState.Wait:
					{
						// Plays the state name chosen in RunField; the end callback forces Idle,
						// which gets past the rule in SetAnimationState that keeps Wait from being
						// replaced by a plain Idle request.
						m_ownerCharacter.PlayAnimation(m_waitingAnimationState, true, 0.1f, 1.0f, 0.0f, delegate ()
						{
						}, delegate ()
						{
							SetAnimationState(AnimationState.Idle, true);
						});
					}
					break;
					case AnimationState.FallLoop:
					{
						m_ownerCharacter.PlayAnimation("f_fallLoop");
					}
					break;
					case AnimationState.FallEnd:
					{
						// As with Wait, the end callback forces a return to Idle once the landing
						// animation finishes.
						m_ownerCharacter.PlayAnimation("f_fallEnd", true, 0.1f, 1.0f, 0.0f, delegate ()
						{
						}, delegate ()
						{
							SetAnimationState(AnimationState.Idle, true);
						});
					}
					break;
				}

				m_animationStateOld = m_animationState;
			}
		}

		/// <summary>
		/// 落下初期処理.
		/// </summary>
		protected void RunFall()
		{
			// Advances one fall step per call; RunField and RunBoost call it instead of any
			// movement while m_fallState is not None. The start and destination positions must
			// already be set by CheckControlFall or CheckChaseFall.
			switch (m_fallState)
			{
				//落下開始.
				case FallState.FallStart:
				{
					// The NavMesh control is disabled so only the transform update in the next
					// step moves the character during the fall.
					m_ownerCharacter.navMeshCtrl.SetDisable();

					SetAnimationState(AnimationState.FallLoop);
					m_fallState = FallState.Fall;
				}
				break;

				//落下中.
				case FallState.Fall:
				{
					//下に落下.
					float positionY = m_ownerCharacter.transform.position.y;
					// Y drops by fallSpeed times the frame delta and is clamped so it never goes
					// below the destination height.
					positionY -= m_ownerCharacter.fallSpeed * SingletonMonoBehaviour<GameManager>.instance.deltaTime;
					positionY = Mathf.Max(positionY, m_fallDstPosition.y);

					// Progress is the height dropped so far over the total drop, and that ratio
					// also moves X and Z from start to end. Example: start y 10, end y 4 and a
					// drop of 3 give 3 / 6 = 0.5, so the character sits halfway in all three axes.
					// A zero value is replaced by 1 to avoid dividing by zero, so a zero-height
					// fall lands at rate 1.
					float posY = Mathf.Abs(positionY - m_fallSrcPosition.y);
					float fallY = Mathf.Abs(m_fallSrcPosition.y - m_fallDstPosition.y);

					posY = (posY != 0f) ? posY : 1f;
					fallY = (fallY != 0f) ? fallY : 1f;

					float rate = posY / fallY;
					rate = Mathf.Clamp01(rate);

					Vector3 pos = Vector3.Lerp(m_fallSrcPosition, m_fallDstPosition, rate);
					m_ownerCharacter.SetPosition(pos);

					//地面に触れたら終了.
					if (positionY <= m_fallDstPosition.y)
					{
						// Reaching the destination height restores normal ground height handling,
						// which CheckChaseFall switched off, and re-enables the agent before the
						// landing animation.
						m_ownerCharacter.isIgnoreGroundHeight = false;

						//NavMesh有効.
						m_ownerCharacter.navMeshCtrl.SetAgentEnable(true);

						SetAnimationState(AnimationState.FallEnd);
						m_fallState = FallState.FallEnd;
					}
				}
				break;

				//落下終了.
				case FallState.FallEnd:
				{
					// The fall ends only once the animation named f_idleLoop is playing; until
					// then this step repeats every frame and movement stays blocked.
					if (m_ownerCharacter.IsPlayingAnimation("f_idleLoop") == false)
					{
						break;
					}

					m_fallState = FallState.None;
				}
				break;
			}
		}

		/// <summary>
		/// Run this instance.
		/// </summary>
		protected void RunField()
		{
			// A fall in progress replaces both movement and the wait animation countdown for this
			// frame.
			if (IsFalling() == true)
			{
				RunFall();
				return;
			}

			// Only the controlled character reads the stick; every other party member follows its
			// chase target.
			if (m_ownerCharacter.isControlCharacter == true)
			{
				UpdateInputMove();
			}
			else
			{
				UpdateChaseMove();
			}

			// The special wait timer counts down only while positive, only for non-machinery
			// characters, and only while no party member is already in its special wait, since
			// that flag is shared through FieldPartyManager.
			if (m_waitingAnimationWait > 0f)
			{
				if (m_ownerCharacter.isMachinery == false)
				{
					if (SingletonMonoBehaviour<FieldPartyManager>.instance.isWaitingAnimation == false)
					{
						m_waitingAnimationWait -= SingletonMonoBehaviour<GameManager>.instance.deltaTime;

						if (m_waitingAnimationWait <= 0f)
						{
							MstGlobalFieldData.Param data = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData();
							// Index 0 corresponds to the first weight, the configured probability,
							// and index 1 to the rest of 100; a probability of 30 gives weights 30
							// and 70. Whichever is chosen, a new wait time is drawn so the chance
							// comes round again.
							int index = Common.RandomChoose(new float[]{ data.m_waitingPlayProbability, 100f - data.m_waitingPlayProbability });

							if (index == 0)
							{
								m_waitingAnimationState = m_ownerCharacter.uniqueIdleStateName;
								SetAnimationState(AnimationState.Wait);

								// While this shared flag stays true, every party member's wait
								// countdown is paused.
								SingletonMonoBehaviour<FieldPartyManager>.instance.isWaitingAnimation = true;
							}
							m_waitingAnimationWait = CalcWaitingAnimationWait();
						}
					}
				}
			}
		}

		/// <summary>
		/// Run this instance.
		/// </summary>
		protected void RunBoost()
		{
			// Boost handling runs only while the character is in machinery boost, and unlike
			// RunField it has no special wait animation.
			if (m_ownerCharacter.isMachineryBoost == false)
			{
				return;
			}

			if (IsFalling() == true)
			{
				RunFall();
				return;
			}

			if (m_ownerCharacter.isControlCharacter == true)
			{
				UpdateInputMove();
			}
			else
			{
				UpdateChaseMove();
			}
		}

		/// <summary>
		/// Stops the move.
		/// </summary>
		public override void StopMove()
		{
			// Forcing Idle and updating the animation at once makes the stop visible in the same
			// frame, even when it interrupts the special wait.
			base.StopMove();

			SetAnimationState(AnimationState.Idle, true);
			UpdateAnimationState();
		}

		/// <summary>
		/// Updates the input move.
		/// </summary>
		private void UpdateInputMove()
		{
			//入力による移動範囲判定.
			if (SingletonMonoBehaviour<FieldPartyManager>.instance.IsEnableInputMove() == false)
			{
				return;
			}

			//無操作なら処理しない.
			if (SingletonMonoBehaviour<GameManager>.instance.deltaTime <= 0f)
			{
				return;
			}

			//操作キャラの落下チェック.
			if (CheckControlFall() == true)
			{
				// Starting a fall skips all movement this frame; from the next frame RunField
				// sends control to RunFall.
				m_fallState = FallState.FallStart;
				return;
			}

			//Collider設定.
			CapsuleCollider collider = m_ownerCharacter.capsuleCollider;
			// Height and radius are read once from the collider and reused for the agent and
			// obstacle sizes below.
			float captureHeight = collider.height;
			float captureRadius = collider.radius;

			//スティックの入力方向を取得.
			Vector2 stickInput = SingletonMonoBehaviour<UiManager>.instance.GetStickInputDeviceOrVirtual();

			//入力されていないかチェック.
			if (stickInput.magnitude <= 0f)
			{
				// Without stick input the character idles and its agent radius grows toward the
				// collider radius. Example: agent 0.2 with collider 0.5 becomes 0.3; a radius
				// below 0.1 jumps to 0.1; a radius not below the collider's is set to it.
				SetAnimationState(AnimationState.Idle);

				//プレイヤキャラの自動迂回.
				float ra = m_ownerCharacter.navMeshCtrl.GetAgentRadius();

				if (ra < captureRadius)
				{
					if (ra < 0.1f)
					{
						ra = 0.1f;
					}
					else
					{
						ra *= 1.5f;
					}
				}
				else
				{
					ra = captureRadius;
				}

				m_ownerCharacter.navMeshCtrl.SetAgentSize(ra, captureHeight);
				m_ownerCharacter.navMeshCtrl.SetObstacleSize(ra, captureHeight);

				return;
			}

			//Agent通常化.
			m_ownerCharacter.navMeshCtrl.SetAgentSize(captureRadius, captureHeight);
			m_ownerCharacter.navMeshCtrl.SetObstacleSize(captureRadius, captureHeight);

			//移動方向更新.
			m_run = (stickInput.magnitude >= CONTROL_PLAYER_RUN_THRESHOLD);

			// A stick magnitude of at least 0.75 runs and anything above zero but below it walks;
			// the magnitude is measured before normalising.
			if (m_run == true)
			{
				SetAnimationState(AnimationState.Run);
			}
			else
			{
				SetAnimationState(AnimationState.Walk);
			}

			//移動設定.
			stickInput.Normalize();
			// The stick is normalised after the walk or run choice, so here its strength only
			// decides that choice.
			Vector3 pos = m_ownerCharacter.transform.position;

			//カメラに銑Aセットを合わせる.
			Vector3 stickInput3d = SingletonMonoBehaviour<MainCameraManager>.instance.BlendStickInput(stickInput);

			// The character faces a point one blended input step ahead of its current position.
			Vector3 posDirection = pos + stickInput3d;
			m_ownerCharacter.transform.LookAt(posDirection);

			//エージェントの優先度を設定.
			SetAgentPriority();

			//移動速度算出.
			float speed = (m_run == false) ? m_ownerCharacter.walkSpeed : m_ownerCharacter.runSpeed;
			// The offset is the blended direction times walk or run speed times the frame delta;
			// with NavMesh it is applied through the agent after cancelling any auto move,
			// otherwise straight to the transform.
			Vector3 offset = stickInput3d * speed * SingletonMonoBehaviour<GameManager>.instance.deltaTime;
			if (m_ownerCharacter.useNavMesh == false)
			{
				//位置更新.
				m_ownerCharacter.transform.position += offset;
			}
			else
			{
				m_ownerCharacter.navMeshCtrl.SetAgentEnable(true);
				m_ownerCharacter.navMeshCtrl.StopAutoMove();
				m_ownerCharacter.navMeshCtrl.AddPosition(ref offset);
			}

			//地面との接触チェック.
			CheckControlGround(offset);

			//操作中判定.
			SingletonMonoBehaviour<FieldPartyManager>.instance.chaseControlCharacter = true;

			//場所移動距離.
			SingletonMonoBehaviour<GameManager>.instance.AddFieldMoveDistance(offset.magnitude);

			//他人とのめり込みを防止処理.
			List<FieldCharacter> characterList = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList;

			// Checks every other party member that has a capsule collider; the first whose XZ
			// distance is within the sum of both radii shrinks this agent and obstacle to Epsilon
			// and ends the loop. Example: radii 0.4 and 0.3 overlap at any XZ distance up to 0.7.
			// Each later frame that reaches the sizing above sets the size again.
			for (int i = 0; i < characterList.Count; i++)
			{
				FieldCharacter character = characterList[i];

				//自身はスルー.
				if (character == m_ownerCharacter)
				{
					continue;
				}

				CapsuleCollider characterCollider = character.capsuleCollider;

				//無い時はスルー.
				if (characterCollider == null)
				{
					continue;
				}

				//距離確認(y軸無視).
				float distance = m_ownerCharacter.transform.position.DistanceXZ(character.transform.position);

				//X-Z平面距離.
				if (distance > collider.radius + characterCollider.radius)
				{
					continue;
				}

				//めり込んだ！.
				captureRadius = Mathf.Epsilon;

				//Agent最小化.
				m_ownerCharacter.navMeshCtrl.SetAgentSize(captureRadius, captureHeight);
				m_ownerCharacter.navMeshCtrl.SetObstacleSize(captureRadius, captureHeight);
				break;
			}
		}

		/// <summary>
		/// Updates the chase move.
		/// </summary>
		private void UpdateChaseMove()
		{
			// Chasing needs a target and runs only while FieldPartyManager reports that the
			// controlled character is moving under input; UpdateInputMove sets that flag.
			if (chaseTargetCharacter == null)
			{
				return;
			}

			//操作中チェック.
			if (SingletonMonoBehaviour<FieldPartyManager>.instance.chaseControlCharacter == false)
			{
				return;
			}

			//チェイス更新番をチェック.
			if (SingletonMonoBehaviour<FieldPartyManager>.instance.chaseUpdateIndex != m_ownerCharacter.characterIndex)
			{
				//移動中.
				Vector3 velocity = m_ownerCharacter.navMeshCtrl.velocity;
				// Outside its update turn a character keeps its current movement while it is
				// moving, unless CheckChaseFall finds it on an active off-mesh link; a character
				// at rest recalculates every frame. A true result from CheckChaseFall also records
				// fall positions and ignores ground height.
				float speed = velocity.magnitude;

				if (speed > 0f && CheckChaseFall() == false)
				{
					return;
				}
			}

			MstGlobalFieldData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData();

			//目標地点から移動状態を判断.
			Vector3 chaseTargetPos = chaseTargetCharacter.transform.position;
			float distance = Vector3.Distance(chaseTargetPos, m_ownerCharacter.transform.position);

			//設定された状態で速度に差を付ける.
			float speedCorrection = 1f;

			// Each machinery character, this one or the target, multiplies both distance
			// thresholds by 1.225; with both the factor is about 1.5006.
			if (m_ownerCharacter.isMachinery == true)
			{
				speedCorrection *= 1.225f;
			}

			if (chaseTargetCharacter.isMachinery == true)
			{
				speedCorrection *= 1.225f;
			}

			// The two thresholds form a hysteresis: a runner keeps running until the distance
			// drops below the walk distance, a walker starts running only at the run distance.
			// With walk 2, run 4 and no machinery, at distance 3 a walker keeps walking and a
			// runner keeps running.
			if (m_run == true)
			{
				float chaseRunDistance = param.m_chaseWalkDistance * speedCorrection;
				m_run = (distance >= chaseRunDistance);
			}
			else
			{
				float chaseRunDistance = param.m_chaseRunDistance * speedCorrection;
				m_run = (distance >= chaseRunDistance);
			}

			//Collider設定.
			CapsuleCollider collider = m_ownerCharacter.capsuleCollider;
			float captureHeight = collider.height;
			float captureRadius = collider.radius;

			// Local copy of useNavMesh that the checks below may switch to false for this frame
			// only, choosing direct movement without changing the character's setting.
			bool navMesh = m_ownerCharacter.useNavMesh;

			if (navMesh == true)
			{
				//NavMesh検知.
				if (m_ownerCharacter.navMeshCtrl.IsAgentEnable() == true)
				{
					//ある場合、移動中か.
					m_ownerCharacter.navMeshCtrl.SetAgentSize(captureRadius * 0.5f, captureHeight);

					// The agent radius is halved while chasing. A complete path only updates
					// priority; a partial or invalid path is accepted while either character is
					// falling or on an off-mesh link, or when a complete path to the point behind
					// the target can be set; any other status marks the agent to be switched off.
					NavMeshPathStatus status = m_ownerCharacter.navMeshCtrl.GetPathStatus();
					bool isMoveOff = false;

					switch (status)
					{
						//パスあり.
						case NavMeshPathStatus.PathComplete:
						{
							SetAgentPriority();
						}
						break;
						//パスなし.
						case NavMeshPathStatus.PathPartial:
						case NavMeshPathStatus.PathInvalid:
						{
							//落下中かチェック.
							if (IsTargetOrThisFall() == true)
							{
								break;
							}

							//対象キャラの近くにパスが作れるかチェック.
							Vector3 position = chaseTargetPos + CalcTargetOffset();

							if (CheckNavMeshPath(ref position) == true)
							{
								break;
							}
							isMoveOff = true;
						}
						break;
						//なし.
						default:
						{
							isMoveOff = true;
						}
						break;
					}

					//ステートがパス上にあるかチェック.
					OffMeshLinkData offMeshLinkData = m_ownerCharacter.navMeshCtrl.GetOffMeshLinkData();

					// The agent is disabled only when no usable path exists, no valid off-mesh
					// link data is present, the control is not on a link and the target is beyond
					// the stopping distance.
					if ((isMoveOff == true) && (offMeshLinkData.valid == false) && distance > param.m_chaseStoppingDistance)
					{
						if (m_ownerCharacter.navMeshCtrl.isOffMeshLink == false)
						{
							m_ownerCharacter.navMeshCtrl.StopAutoMove();
							m_ownerCharacter.navMeshCtrl.SetAgentEnable(false);

							navMesh = false;
						}
					}
				}
				else
				{
					//停止範囲内なら何もしない.
					if (distance < param.m_chaseStoppingDistance)
					{
						// Within the stopping distance the agent is just re-enabled; otherwise it
						// is enabled for a path check to the target itself and switched off again
						// if no complete path exists.
						m_ownerCharacter.navMeshCtrl.SetAgentEnable(true);
					}
					else
					{
						//ない場合、対象キャラの近くにパスが作れるかチェック.
						m_ownerCharacter.navMeshCtrl.SetAgentEnable(true);

						Vector3 position = chaseTargetPos;
						if (CheckNavMeshPath(ref position) == false)
						{
							m_ownerCharacter.navMeshCtrl.SetAgentEnable(false);

							navMesh = false;
						}
					}
				}
			}

			//状態に合わせて追跡.
			if (navMesh == true)
			{
				//NavMesh使用.
				NavMeshMove(ref chaseTargetPos, distance);
			}
			else
			{
				// AutoMove reads the radius from this same collider, so shrinking it makes the
				// straight and detour hit checks nearly point-sized; the radius is restored right
				// after.
				collider.radius = 0.00000001f;

				//NavMesh不使用.
				NormalMove(ref chaseTargetPos, distance);

				collider.radius = captureRadius;
			}
		}

		/// <summary>
		/// 距離補正値を求めます.
		/// </summary>
		/// <returns>The speed correction on distance.</returns>
		/// <param name="distance">Distance.</param>
		private float GetSpeedCorrectionOnDistance(float distance)
		{
			// Adds 10% speed per unit of remaining path once it exceeds 1. Example: 5 gives 1.5,
			// while 1, anything below and infinity give 1.
			if ((distance > 1f) && (float.IsInfinity(distance) == false))
			{
				return 1f + (distance * 0.1f);
			}

			return 1f;
		}

		/// <summary>
		/// Ments the move.
		/// </summary>
		/// <param name="chaseTargetPos">Chase target position.</param>
		/// <param name="distance">Distance.</param>
		private void NavMeshMove(ref Vector3 chaseTargetPos, float distance)
		{
			MstGlobalFieldData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData();

			// chasing mirrors whether the NavMesh control reports movement at the start of every
			// NavMesh step.
			chasing = m_ownerCharacter.navMeshCtrl.moving;

			//移動判定.
			Vector3 velocity = m_ownerCharacter.navMeshCtrl.velocity;
			float speed = velocity.magnitude;

			// A moving agent that CheckChaseFall places on an active off-mesh link starts a fall
			// and skips the rest; otherwise the animation follows the chase and run flags.
			if (speed > 0f)
			{
				//落下チェック.
				if (CheckChaseFall() == true)
				{
					m_fallState = FallState.FallStart;
					return;
				}

				if (chasing == true)
				{
					if (m_run == true)
					{
						SetAnimationState(AnimationState.Run);
					}
					else
					{
						SetAnimationState(AnimationState.Walk);
					}
				}
				else
				{
					SetAnimationState(AnimationState.Idle);
				}
			}
			else
			{
				SetAnimationState(AnimationState.Idle);
			}

			//範囲内判定.
			if (chasing == true)
			{
				// While chasing, the move stops within the stopping distance or when the current
				// path is not usable. A complete single-corner path stops only if that corner lies
				// within the stopping distance of the target; a partial or invalid path, or a
				// complete one with no corners, stops at once.
				bool stopPos = false;

				//現在の進捗から已達判定.
				NavMeshPath path = m_ownerCharacter.navMeshCtrl.GetPath();

				if (distance <= param.m_chaseStoppingDistance)
				{
					//あと少し.
					stopPos = true;
				}
				else if ((path.status != NavMeshPathStatus.PathComplete) || (path.corners.Length < 2))
				{
					//パスなしなら.
					if ((path.status == NavMeshPathStatus.PathComplete) && (path.corners.Length == 1))
					{
						//かつ1つなら目標（進攻出来ない場合はここに引っかかる）.
						float d = Vector3.Distance(path.corners[0], chaseTargetPos);

						stopPos = d < param.m_chaseStoppingDistance;
					}
					else
					{
						//あと少し.
						stopPos = true;
					}
				}

				//到達したなら.
				if (stopPos == true)
				{
					// Stopping clears the stored target offset as well.
					StopMove();

					m_chaseTargetOffset = Common.VECTOR3_ZERO;

					return;
				}
			}
			else
			{
				//開始地点に届いていない.
				if (distance < param.m_chaseStartDistance)
				{
					// A chase that is not under way starts only once the target is at least the
					// start distance away.
					return;
				}
			}

			//ターゲット座標にオフセット値を上乗せ.
			m_chaseTargetOffset = CalcTargetOffset();
			// The destination is moved behind the target by the offset from CalcTargetOffset.
			chaseTargetPos += m_chaseTargetOffset;

			//移動速度.
			float moveSpeed = (m_run == false) ? m_ownerCharacter.walkSpeed : m_ownerCharacter.runSpeed;

			//距離によって速度を求める.
			if (chasing == true)
			{
				// Once the chase is under way, the remaining path distance scales the speed
				// through GetSpeedCorrectionOnDistance.
				float correction = GetSpeedCorrectionOnDistance(m_ownerCharacter.navMeshCtrl.GetPassDistance());
				moveSpeed *= correction;
			}

			//コストによって目標位置を微調整.
			float cost = GetNavMeshCost(ref chaseTargetPos);

			// If the destination lies on a NavMesh area with cost above 1, or FieldPartyManager
			// reports the position as occupied, the destination becomes the character's own
			// position, so it holds still.
			if ((cost > 1f) || (SingletonMonoBehaviour<FieldPartyManager>.instance.IsExistsPosition(chaseTargetPos) == true))
			{
				chaseTargetPos = m_ownerCharacter.transform.position;
			}

			//移動を開始.
			m_ownerCharacter.navMeshCtrl.SetAgentEnable(true);
			// Auto-movement restarts on every call with the new destination and speed, and
			// off-mesh links are crossed automatically.
			m_ownerCharacter.navMeshCtrl.StartAutoMove(ref chaseTargetPos, moveSpeed);
			m_ownerCharacter.navMeshCtrl.autoTraverseOffMeshLink = true;
		}

		/// <summary>
		/// 普通に移動.
		/// </summary>
		/// <param name="chaseTargetPos">Chase target position.</param>
		/// <param name="distance">Distance.</param>
		private void NormalMove(ref Vector3 chaseTargetPos, float distance)
		{
			MstGlobalFieldData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData();

			//範囲内判定.
			if (chasing == true)
			{
				// Both stopping within range and not starting below the start distance try
				// PlayerCharaOverlapMove first, so a character standing inside another walks out
				// instead of idling.
				if (distance <= param.m_chaseStoppingDistance)
				{
					chasing = false;

					if (PlayerCharaOverlapMove() == true)
					{
						SetAnimationState(AnimationState.Walk);
					}
					else
					{
						SetAnimationState(AnimationState.Idle);
					}
					return;
				}
			}
			else
			{
				if (distance < param.m_chaseStartDistance)
				{
					if (PlayerCharaOverlapMove() == true)
					{
						SetAnimationState(AnimationState.Walk);
					}
					else
					{
						SetAnimationState(AnimationState.Idle);
					}
					return;
				}
			}

			//ターゲット座標にオフセット値を上乗せ.
			if (chasing == false)
			{
				// The offset is computed only when a chase starts and only stored here; the
				// movement direction below still points at the target itself.
				chasing = true;
				m_chaseTargetOffset = CalcTargetOffset();
			}

			if (m_run == true)
			{
				SetAnimationState(AnimationState.Run);
			}
			else
			{
				SetAnimationState(AnimationState.Walk);
			}

			//移動量.
			float speed = (m_run == false) ? m_ownerCharacter.walkSpeed : m_ownerCharacter.runSpeed;

			//範囲外なら移動.
			Vector3 moveDirection = (chaseTargetPos - m_ownerCharacter.transform.position).normalized;

			// The target's own object is excluded from the hit checks; if neither the straight
			// path nor any detour is clear, the chase stops and the character idles.
			if (AutoMove(ref moveDirection, distance, speed, chaseTargetCharacter.gameObject) == true)
			{
				return;
			}

			chasing = false;

			//移動出来そうもない.
			SetAnimationState(AnimationState.Idle);
		}

		/// <summary>
		/// NavMeshが移動可能かをチェック.
		/// </summary>
		/// <returns><c>true</c>, if nav mesh path was checked, <c>false</c> otherwise.</returns>
		/// <param name="chaseTargetPos">Chase target position.</param>
		/// <param name="isSetPathToAgent">If set to <c>true</c> is set path to agent.</param>
		private bool CheckNavMeshPath(ref Vector3 chaseTargetPos, bool isSetPathToAgent = true)
		{
			// Only a path that is found and complete counts; with isSetPathToAgent left true such
			// a path is also handed to the agent, so the check changes where the agent is heading.
			NavMeshPath path = new NavMeshPath();

			bool exist = m_ownerCharacter.navMeshCtrl.CalculatePath(chaseTargetPos, path);
			bool complete = (path.status == NavMeshPathStatus.PathComplete) ? true : false;

			bool result = exist && (complete == true);

			if (result == true)
			{
				//パス情報適応.
				if (isSetPathToAgent == true)
				{
					m_ownerCharacter.navMeshCtrl.SetPath(path);
				}
			}

			return result;
		}

		/// <summary>
		/// ターゲットキャラのオフセット値を求めます.
		/// </summary>
		/// <returns>The target offset.</returns>
		private Vector3 CalcTargetOffset()
		{
			// Returns a point behind the target relative to its facing, as an offset from its
			// position. Example: radii 0.3 and 0.4 give (0.3 + 0.4) * 1.5 = 1.05 units opposite
			// the target's forward. No target gives a zero offset.
			Vector3 offset = Common.VECTOR3_ZERO;

			if (chaseTargetCharacter == null)
			{
				return offset;
			}

			Transform chaseTargetTransform = chaseTargetCharacter.transform;
			float chaseTargetCapsuleRadius = chaseTargetCharacter.capsuleCollider.radius;
			float captureRadius = m_ownerCharacter.capsuleCollider.radius;

			float stopDistance = (chaseTargetCapsuleRadius + captureRadius) * DETOUR_HIT_CHECK_DISTANCE;

			offset = chaseTargetTransform.position - (chaseTargetTransform.forward * stopDistance);
			offset -= chaseTargetCharacter.transform.position;
			return offset;
		}

		/// <summary>
		/// NavMeshのコストを求めます.
		/// </summary>
		/// <returns>The nav mesh cost.</returns>
		/// <param name="chaseTargetPos">Chase target position.</param>
		private float GetNavMeshCost(ref Vector3 chaseTargetPos)
		{
			NavMeshHit hit;
			// The raycast hit mask is turned into an area name, then an area id, and that area's
			// configured cost is returned.
			m_ownerCharacter.navMeshCtrl.RayCast(chaseTargetPos, out hit);

			string name = Common.GetNavMeshAreaName(hit.mask);

			int areaID = UnityEngine.AI.NavMesh.GetAreaFromName(name);

			return UnityEngine.AI.NavMesh.GetAreaCost(areaID);
		}

		/// <summary>
		/// ターゲットかこのキャラが落下中か.
		/// </summary>
		/// <returns><c>true</c>, if this falling was ised, <c>false</c> otherwise.</returns>
		private bool IsTargetOrThisFall()
		{
			// Any of three conditions counts: the target is falling, the target is on an off-mesh
			// link, or this character is on one. The target must not be null here.
			bool isFalling = false;

			//ターゲットが落下中なら.
			isFalling |= chaseTargetCharacter.isFalling;
			isFalling |= chaseTargetCharacter.navMeshCtrl.isOffMeshLink;

			//このキャラが落下中なら.
			isFalling |= m_ownerCharacter.navMeshCtrl.isOffMeshLink;

			return isFalling;
		}

		/// <summary>
		/// NavMeshAgentの優先度を設定.
		/// </summary>
		private void SetAgentPriority()
		{
			// Base priority is 20 minus the character index, for example 18 for index 2.
			MstGlobalFieldData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData();

			//最低優先度.
			m_ownerCharacter.navMeshCtrl.priority = 20 - m_ownerCharacter.characterIndex;

			//すぐ後ろの最優先のキャラを探す.
			List<FieldCharacter> characterList = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList;

			// If any other non-controlled party member is within the stopping distance, the
			// priority becomes 20 - (4 - index), that is 16 + index: index 1 goes from 19 to 17,
			// index 2 stays at 18, index 3 goes from 17 to 19. This character is skipped by
			// comparing its characterIndex with the list position.
			for (int i = 0; i < characterList.Count; i++)
			{
				//プレイヤー操作キャラはスルー.
				if (characterList[i].isControlCharacter == true)
				{
					continue;
				}

				//自分はスルー.
				if (m_ownerCharacter.characterIndex == i)
				{
					continue;
				}

				//距離が近い.
				float distance = Vector3.Distance(characterList[i].transform.position, m_ownerCharacter.transform.position);

				if (distance < param.m_chaseStoppingDistance)
				{
					m_ownerCharacter.navMeshCtrl.priority = 20 - (4 - m_ownerCharacter.characterIndex);
					break;
				}
			}
		}

		/// <summary>
		/// 特殊待機アニメーション発生待ち時間.
		/// </summary>
		/// <returns>The waiting animation wait.</returns>
		private float CalcWaitingAnimationWait()
		{
			MstGlobalFieldData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData();

			// The delay is drawn between the configured frequency and twice that value, for
			// example between 10 and 20 for a frequency of 10.
			return Random.Range(param.m_waitingPlayFrequency, param.m_waitingPlayFrequency * 2);
		}

		/// <summary>
		/// Automatics the move.
		/// </summary>
		/// <returns><c>true</c>, if move was automatic, <c>false</c> otherwise.</returns>
		/// <param name="moveDirection">Move direction.</param>
		/// <param name="distance">Distance.</param>
		/// <param name="moveSpeed">Move speed.</param>
		/// <param name="ignoreHitCheckGameObj">Ignore hit check game object.</param>
		private bool AutoMove(ref Vector3 moveDirection, float distance, float moveSpeed, GameObject ignoreHitCheckGameObj = null)
		{
			//そのまま移動できるかどうかチェック.
			CapsuleCollider collider = m_ownerCharacter.capsuleCollider;

			Vector3 center = collider.center;

			// The straight check looks the full given distance ahead with the collider's current
			// radius; when it is clear the character turns toward the direction and moves one
			// frame's worth of speed.
			bool MoveStraight = false == m_ownerCharacter.transform.HitCheckCapsule(m_ownerCharacter.hitResults, m_ownerCharacter.overlapResults,
			                                                                       center.y, collider.height, m_ownerCharacter.capsuleCollider.radius, 0.1f,
			                                                                       ref moveDirection, distance,
			                                                                       m_ownerCharacter.layerMaskAll,
			                                                                       ignoreHitCheckGameObj);

			if (MoveStraight == true)
			{
				//直進.
				m_ownerCharacter.transMoveCtrl.SpinToPos(540f, (m_ownerCharacter.transform.position + moveDirection).x,
				                                         (m_ownerCharacter.transform.position + moveDirection).z);

				m_ownerCharacter.transform.position += (moveDirection * moveSpeed * SingletonMonoBehaviour<GameManager>.instance.deltaTime);

				// A successful straight move ends any detour, so the next blocked move picks a new
				// turn direction.
				m_chaseDetour = false;
				return true;
			}

			//避けて進めそうかどうかチェック.
			if (m_chaseDetour == false)
			{
				// The turn direction is drawn once per detour: the integer Random.Range(-1, 1)
				// yields -1 or 0, so both sides are equally likely, and the choice holds on later
				// frames until a straight move succeeds.
				m_chaseDetour = true;
				m_chaseDetourLeftTurn = (Random.Range(-1, 1) >= 0);
			}

			// Each try turns the direction a further 10 degrees and checks 1.5 units ahead; after
			// 36 tries it has turned a full circle. The turned direction is written back through
			// the ref parameter, so the caller sees the direction that was used.
			for (float check = 0f; check < 360f; check += DETOUR_ADD_ANGLE)
			{
				//回転して再チェック.
				moveDirection = Quaternion.Euler(0f, (m_chaseDetourLeftTurn == false) ? -DETOUR_ADD_ANGLE : DETOUR_ADD_ANGLE, 0f) * moveDirection;

				if (m_ownerCharacter.transform.HitCheckCapsule(m_ownerCharacter.hitResults, m_ownerCharacter.overlapResults,
				                                               center.y, collider.height, collider.radius, 0.1f,
				                                               ref moveDirection, DETOUR_HIT_CHECK_DISTANCE,
				                                               m_ownerCharacter.layerMaskAll,
				                                               ignoreHitCheckGameObj)
				    == false)
				{
					//迂回移動.
					m_ownerCharacter.transMoveCtrl.SpinToPos(540f, (m_ownerCharacter.transform.position + moveDirection).x,
					                                         (m_ownerCharacter.transform.position + moveDirection).z);

					m_ownerCharacter.transform.position += (moveDirection * moveSpeed * SingletonMonoBehaviour<GameManager>.instance.deltaTime);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// 機械状態を設定します.
		/// </summary>
		/// <param name="isOn">機械状態か.</param>
		/// <param name="isResetAnimation">アニメーションのリセットを行うか.</param>
		public override void SetMachinery(bool isOn, bool isResetAnimation)
		{
			// Without an animation reset nothing changes; switching machinery on during the
			// special wait forces Idle, and every other reset replays the current animation on the
			// next update.
			if (isResetAnimation == false)
			{
				return;
			}

			if (isOn == true && m_animationState == AnimationState.Wait)
			{
				SetAnimationState(AnimationState.Idle, true);
			}
			else
			{
				ReplayAnimation();
			}
		}

		/// <summary>
		/// 操作対象すぅが落下対象上に乗っているかをチェック.
		/// </summary>
		/// <returns>The control fall.</returns>
		protected bool CheckControlFall()
		{
			//FallAreaに乗っているか？.
			string name = Common.NAVMESH_SAMPLE_AREA_FALL_NAME;
			// The fall check applies only when the agent's area mask includes the fall area.
			int mask = Common.GetNavMeshAreaMask(ref name);

			if ((m_ownerCharacter.navMeshCtrl.areaMask & mask) == 0)
			{
				return false;
			}

			//現在の位置から周辺にレイを飛ばす.
			Vector3 rayPosition = m_ownerCharacter.transform.position;
			// With FALL_CHECK_RADIUS_RATE at 0 the forward offset is zero, so the ray runs through
			// the character's position from 0.5 above to 0.5 below.
			Vector3 forwardOffset = m_ownerCharacter.transform.forward * m_ownerCharacter.capsuleCollider.radius * FALL_CHECK_RADIUS_RATE;

			rayPosition -= forwardOffset;
			Vector3 rayPositionEnd = rayPosition;

			rayPosition.Set(rayPosition.x, (rayPosition.y + FALL_CHECK_RAY_LENGTH), rayPosition.z);
			rayPositionEnd.Set(rayPositionEnd.x, (rayPositionEnd.y - FALL_CHECK_RAY_LENGTH), rayPositionEnd.z);

			NavMeshHit hit;

			// A raycast that reports true ends the check with no fall; otherwise the area under
			// the ray must be the fall area.
			if (NavMesh.Raycast(rayPosition, rayPositionEnd, out hit, Common.NAVMESH_AGENT_ALL_AREAS))
			{
				//中心に履いていない.
				return false;
			}

			//FallAreaに乗っているか？.
			if ((hit.mask & mask) == 0)
			{
				return false;
			}


			//ホール有.

			//落下開始.
			Vector3 sampleSrc = m_ownerCharacter.transform.position;
			// The landing height is searched by a second raycast from 4 to 8 units below the
			// character.
			Vector3 sampleDst = sampleSrc;

			sampleSrc.Set(sampleSrc.x, (sampleSrc.y - FALL_CHECK_RAY_UNDER_Y), sampleSrc.z);
			sampleDst.Set(sampleDst.x, (sampleDst.y - FALL_CHECK_RAY_UNDER_LENGTH), sampleDst.z);

			NavMeshHit sampleHit;
			NavMesh.Raycast(sampleSrc, sampleDst, out sampleHit, Common.NAVMESH_AGENT_ALL_AREAS);

			// A missed NavMesh raycast leaves the hit position at infinity. SamplePosition then
			// searches around the lower sample point, and no fall starts when it reports
			// failure.
			if (sampleHit.position.y == float.PositiveInfinity)
			{
				if (NavMesh.SamplePosition(sampleDst, out sampleHit, FALL_CHECK_RAY_UNDER_LENGTH, Common.NAVMESH_AGENT_ALL_AREAS) == false)
				{
					return false;
				}
			}

			//改めて下に何か無いか確認.
			//下向きで下降先を調べる.
			m_fallSrcPosition = m_ownerCharacter.transform.position;
			// The fall goes straight down to the found height, keeping X and Z.
			m_fallDstPosition = new Vector3(m_fallSrcPosition.x, sampleHit.position.y, m_fallSrcPosition.z);

			return true;
		}

		/// <summary>
		/// 追跡時に落ちるかをチェック.
		/// </summary>
		/// <returns>The chase fall.</returns>
		protected bool CheckChaseFall()
		{
			//OffMeshLinkで移動中か.
			if (m_ownerCharacter.navMeshCtrl.isOffMeshLink == false)
			{
				return false;
			}

			//ディセーブルでないか.
			OffMeshLinkData data = m_ownerCharacter.navMeshCtrl.currentOffmeshLinkData;

			if (data.activated == false)
			{
				return false;
			}

			//有効でないか.
			if (data.valid == false)
			{
				return false;
			}

			// Only an active and valid off-mesh link gets here; the fall runs from the current
			// position to the link's end point, and ground height is ignored until RunFall lands.
			m_fallSrcPosition = m_ownerCharacter.transform.position;
			m_fallDstPosition = data.endPos;

			m_ownerCharacter.isIgnoreGroundHeight = true;

			return true;
		}

		/// <summary>
		/// 地面チェック.
		/// </summary>
		/// <param name="moveOffset">Move offset.</param>
		protected void CheckControlGround(Vector3 moveOffset)
		{
			NavMeshHit hit;
			// Area masks below 256 count as no ground and clear the remembered ground data.
			m_ownerCharacter.navMeshCtrl.RayCast(m_ownerCharacter.transform.position, out hit);

			//何かに触れたか.
			if (hit.mask < 256)
			{
				m_groundData = null;
				return;
			}

			string groundName = Common.GetNavMeshAreaName(hit.mask);

			//吹っ飛び中は無視.
			if (SingletonMonoBehaviour<GameManager>.instance.IsMachineryBoost() == true)
			{
				// During a machinery boost or on an ignored area name, the remembered ground data
				// stays unchanged and no effect applies.
				return;
			}

			//無視する地面タイプかチェック.
			if (SingletonMonoBehaviour<FieldGimmickManager>.instance.ignoreAreaMaskList.FindIndex((element) =>
				{
					return element.m_areaName == groundName;
				}) >= 0)
			{
				return;
			}

			// The previous ground is kept to detect a change: new ground deals damage at once and
			// resets the countdown to its slip distance. A buff or debuff id, if set, is applied
			// on every call while standing on that ground.
			MstGroundData.Param groundData = m_groundData;
			m_groundData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGroundData(groundName);

			//未定義.
			if (m_groundData == null)
			{
				return;
			}

			//ダメージ距離がある地面かどうか.
			if (m_groundData.m_slipDistance > 0f)
			{
				// The remaining distance lives in save data. Example: slip distance 3 and 0.5
				// moved per call deal damage on entry, then count 2.5, 2, 1.5, 1, 0.5, and at 0
				// deal damage again and reset to 3.
				float distance = SingletonMonoBehaviour<SaveDataManager>.instance.groundDamageDistance;
				bool damage = false;

				//地面が変わったか.
				if (groundData == null || (m_groundData.m_id != groundData.m_id))
				{
					distance = m_groundData.m_slipDistance;
					damage = true;
				}
				else
				{
					//経過距離を与える.
					distance -= moveOffset.magnitude;

					if (distance <= 0f)
					{
						//尺に触る経過
						distance = m_groundData.m_slipDistance;
						damage = true;
					}
				}

				//続けてるぜ.
				SingletonMonoBehaviour<SaveDataManager>.instance.groundDamageDistance = distance;

				//ダメージの時を保存.
				if (damage == true)
				{
					//ダメージ発生！
					SingletonMonoBehaviour<FieldPartyManager>.instance.Damage(m_groundData);
				}
			}

			//バフデバフがあるかどうか.
			if (m_groundData.m_buffDebuffId.IsNullOrEmpty() == false)
			{
				//バフデバフ適応.
				SingletonMonoBehaviour<FieldPartyManager>.instance.AddDebuff(m_groundData.m_buffDebuffId);
			}
		}

		/// <summary>
		/// アニメーションステートをセットします.
		/// </summary>
		/// <param name="animationState">アニメーション状態.</param>
		/// <param name="force">強制的にセットするか.</param>
		private void SetAnimationState(AnimationState animationState, bool force = false)
		{
			// A non-forced Idle request cannot replace the special wait, so it plays to its end;
			// forcing clears the previous state so UpdateAnimationState replays the animation even
			// when the state is unchanged.
			if (force == false)
			{
				if (m_animationState == AnimationState.Wait && animationState == AnimationState.Idle)
				{
					return;
				}
			}
			else
			{
				m_animationStateOld = AnimationState.None;
			}

			m_animationState = animationState;
		}

		/// <summary>
		/// アニメーションをリプレイします.
		/// </summary>
		public override void ReplayAnimation()
		{
			// Clearing the previous state makes the next UpdateAnimationState play the current
			// state's animation again.
			m_animationStateOld = AnimationState.None;
		}

		/// <summary>
		/// Players the chara overlap move.
		/// </summary>
		/// <returns><c>true</c>, if chara overlap move was players, <c>false</c> otherwise.</returns>
		private bool PlayerCharaOverlapMove()
		{
			// The sphere of radius 0.75 starts 5 units below the collider centre and is cast
			// upward 10 units, the value of DETOUR_ADD_ANGLE, against the character layer, filling
			// the shared hitResults buffer.
			Vector3 spherePosition = new Vector3(m_ownerCharacter.transform.position.x, m_ownerCharacter.transform.position.y + m_ownerCharacter.capsuleCollider.center.y - 5f, m_ownerCharacter.transform.position.z);
			int hitNum = Physics.SphereCastNonAlloc(spherePosition, OVERLAP_CHECK_RANGE, Vector3.up, m_ownerCharacter.hitResults, DETOUR_ADD_ANGLE, m_ownerCharacter.layerMaskChara);

			CapsuleCollider collider = m_ownerCharacter.capsuleCollider;
			float captureHeight = collider.height;
			float captureRadius = collider.radius;

			// For each capsule on another object, the character tries to move directly away from
			// it at walking speed, checking 1.5 units ahead; the first success returns true. A hit
			// on the Player layer first shrinks this agent to Epsilon.
			for (int i = 0; i < hitNum; i++)
			{
				Collider hitCollider = m_ownerCharacter.hitResults[i].collider;

				if (hitCollider.gameObject != m_ownerCharacter.gameObject && hitCollider.GetType() == typeof(CapsuleCollider))
				{
					if (hitCollider.gameObject.layer == LayerMask.NameToLayer("Player"))
					{
						captureRadius = Mathf.Epsilon;
						m_ownerCharacter.navMeshCtrl.SetAgentSize(captureRadius, captureHeight);
					}

					Vector3 moveDirection = (m_ownerCharacter.transform.position - hitCollider.transform.position).normalized;

					if (AutoMove(ref moveDirection, DETOUR_HIT_CHECK_DISTANCE, m_ownerCharacter.walkSpeed) == true)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// キャラクターのフェードイン演出開始時処理です.
		/// </summary>
		public override void OnFadeIn()
		{
			/* NOP */
		}

		/// <summary>
		/// フィールド開始時処理です.
		/// フィールドシーン開始時にフェードインが終了したタイミングで呼ばれます.
		/// </summary>
		public override void OnFieldStart()
		{
			/* コリジョンが無意味に地面へめり込んだ際、アドレスの変更が上手く行えていない可能性もあるため、コリダーを切り替えてみる */
			m_ownerCharacter.SetColliderEnable(false);
			m_ownerCharacter.SetColliderEnable(true);
		}

		/// <summary>
		/// イベント開始時処理です.
		/// </summary>
		public override void OnEventStart()
		{
			//強制落下中止.
			m_fallState = FallState.None;

			//既に移動中なら強制的に止める.
			StopMove();

			//イベント中はNavMeshAgentでの移動は行わない.
			m_ownerCharacter.navMeshCtrl.SetDisable();

			//スナップは不要.
			m_ownerCharacter.isFloorSnap = true;
		}

		/// <summary>
		/// イベント終了時処理です.
		/// </summary>
		public override void OnEventEnd()
		{
			//NavMeshAgentを有効化しておく.
			m_ownerCharacter.navMeshCtrl.SetAgentEnable(true);

			//スナップ有効.
			m_ownerCharacter.isFloorSnap = false;
		}

		/// <summary>
		/// 機械メニュー開始時処理です.
		/// </summary>
		public override void OnMachineryMenuStart()
		{
			// 既に移動中なら強制的に止める.
			StopMove();
		}

		/// <summary>
		/// 機械メニュー終了時処理です.
		/// </summary>
		public override void OnMachineryMenuEnd()
		{
			/* NOP */
		}

		/// <summary>
		/// バトル開始時処理です.
		/// </summary>
		public override void OnBattleStart()
		{
			/* NOP */
		}

		/// <summary>
		/// バトル終了時処理です.
		/// </summary>
		public override void OnBattleEnd()
		{
			// 既に移動中なら強制的に止める.
			StopMove();
		}

		/// <summary>
		/// 同エリア跳躍開始時処理です.
		/// </summary>
		public override void OnMapJump()
		{
			// Cancels any fall without running its landing steps and resets the scale to one.
			m_fallState = FallState.None;
			m_ownerCharacter.transform.localScale = Common.VECTOR3_ONE;
		}
	}
}
