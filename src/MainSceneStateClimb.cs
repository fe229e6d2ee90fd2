/*
 * Drives the controlled character onto, along and off a ladder gimmick as a step machine; Run is
 * called each frame and returns true once the sequence is finished. Two switches run in Run on
 * every frame. m_moveState scripts the short back, down, up and forward moves that go with
 * grabbing the ladder from the top and releasing it there. m_state walks through the approach,
 * grab, climb input, release and regrouping of the party. The climbing itself happens in
 * InputMove, which moves m_climbCount one step per animation and chains further steps from
 * animation callbacks while the stick stays held. For machinery characters m_state branches
 * instead to a confirmation window and a fall to the bottom, or to a plain message.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MainSceneStateClimb : MainSceneState
	{
		/// <summary>
		/// Height covered by the scripted moves at the top of the ladder. It is taken off the
		/// climbable length in the constructor and is used by both the down and the up m_moveState
		/// moves, over CLIMB_FRAME_Y frames counted at 60 per second.
		/// </summary>
		private const float CLIMB_MOVE_Y = 2f;
		private const float CLIMB_FRAME_Y = 51f;
		/// <summary>
		/// Horizontal step off or onto the top edge, covered in CLIMB_FRAME_Z frames: 0.84 / (27 /
		/// 60) gives a speed of about 1.87 units per second.
		/// </summary>
		private const float CLIMB_MOVE_Z = 0.84f;
		private const float CLIMB_FRAME_Z = 27f;
		/// <summary>
		/// Offsets from the entry point for the approach in case 2: 0.6 behind it when starting at
		/// the bottom, 0.24 in front of it when starting at the top.
		/// </summary>
		private const float CLIMB_UP_MOVE_Z = 0.6f;
		private const float CLIMB_DOWN_MOVE_Z = 0.24f;
		/// <summary>
		/// Minimum stick length, measured after the horizontal axis is zeroed, that counts as climb
		/// input.
		/// </summary>
		private const float INPUT_THRESHOLD = 0.7f;
		private const float FADE_TIME = 0.5f;
		/// <summary>
		/// Distance walked away from the ladder after releasing it.
		/// </summary>
		private const float FORWARD_LENGTH = 1.5f;

		// ラダーの上り下りを行うステート
		private int m_state;

		// ラダーのギミック
		private FieldGimmickClimb m_gimmickClimb;

		// ラダーの移動速度
		private float m_climbSpeed;

		// ラダーの移動量
		private int m_climbCount;

		// ラダーの上限
		private int m_climbCountMax;

		// アニメーションが終了したかどうか
		private bool m_animationEnd;

		// 移動用のステート
		private enum MoveState
		{
			/// <summary>
			/// Default value, in which the move switch does nothing; each move sequence returns
			/// here after its last move ends.
			/// </summary>
			Invalid,

			// 降りる準備
			DownStart,

			// 降りる途中
			DownMiddle,

			// 降りた直後
			DownEnd,

			// 登る準備
			UpStart,

			// 登る途中
			UpMiddle,

			// 登った直後
			UpEnd,
		}
		/// <summary>
		/// Set to DownStart or UpStart by m_state cases 5 and 8, then stepped by the first switch
		/// in Run; each start case waits for its animation to be playing before it issues the first
		/// move.
		/// </summary>
		private MoveState m_moveState;

		private float m_moveTime;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MainSceneStateClimb(FieldGimmickClimb climb)
		{
			// With no gimmick every field keeps its default, and Run ends the state on its first
			// call.
			if (climb == null)
			{
				return;
			}

			m_gimmickClimb = climb;
			m_climbSpeed = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_climbSpeed;

			// 移動量の計算
			Vector3 top = m_gimmickClimb.topObject.transform.position;
			Vector3 bottom = m_gimmickClimb.bottomObject.transform.position;

			float length = top.y - bottom.y - CLIMB_MOVE_Y;
			// The number of steps is the ladder height minus the scripted top section, divided by
			// the per-step height and truncated. With top 10, bottom 0 and speed 2 this gives (10
			// - 0 - 2) / 2 = 4 steps; a ladder shorter than CLIMB_MOVE_Y gives 0.
			m_climbCountMax = Mathf.Max(0, (int)(length / m_climbSpeed));

			// 下りてきた場合は上側にいるので、移動量を調整する
			if (m_gimmickClimb.enterObject.name == "top")
			{
				// m_climbCount counts steps above the bottom, so entering at the top starts it at
				// the maximum; otherwise it stays 0. Later code treats m_climbCount >=
				// m_climbCountMax as being at the top, and with a maximum of 0 that holds from
				// either end.
				m_climbCount = m_climbCountMax;
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			var ui = SingletonMonoBehaviour<UiManager>.instance;

			ui.uiAnalogStick.SetActive(true);
			ui.uiVirtualPad.Open(UiVirtualPad.Type.Field);
		}

		/// <summary>
		/// 実行
		/// </summary>
		public override bool Run()
		{
			// ラダーが無ければ終了
			if (m_gimmickClimb == null)
			{
				// Run returns true when the state is finished and false to be called again next
				// frame.
				return true;
			}

			FieldCharacter control = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;

			// 移動するキャラがいなければ終了
			if (control == null)
			{
				return true;
			}

			// ポーズ中は更新しない
			if (SingletonMonoBehaviour<PauseManager>.instance.isAnyPause)
			{
				// Returning before either switch means no move, counter or step advances while
				// paused.
				return false;
			}

			// ゲームオーバーの場合はステートを抜ける
			if (SingletonMonoBehaviour<GameManager>.instance.IsGameOver())
			{
				// The game-over state is queued and false is returned, so this state does not
				// report itself finished here.
				SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateGameOver(true));
				return false;
			}

			// 移動
			switch (m_moveState)
			{
			// The back-off from the top edge starts only once the grab-from-top animation is
			// playing. It moves against the entry object's forward by CLIMB_MOVE_Z.
			case MoveState.DownStart:
				if(control.IsPlayingAnimation("f_climbDownStart"))
				{
					// 移動先を計算
					Vector3 toPos = control.transform.position;
					toPos.Set(toPos.x, toPos.y, toPos.z);
					toPos -= (m_gimmickClimb.enterObject.transform.forward * CLIMB_MOVE_Z);

					// 移動速度を計算する
					float moveSpeed = CLIMB_MOVE_Z / (CLIMB_FRAME_Z / 60.0f);
					control.transMoveCtrl.MoveToPos(moveSpeed, toPos);

					m_moveState++;
				}
				break;
			case MoveState.DownMiddle:
				if(!control.transMoveCtrl.moving)
				{
					// 移動先を計算
					Vector3 toPos = control.transform.position;
					toPos.Set(toPos.x, toPos.y - CLIMB_MOVE_Y, toPos.z);

					// Lowers by CLIMB_MOVE_Y at 2 / (51 / 60), which is about 2.35 units per
					// second.
					float moveSpeed = CLIMB_MOVE_Y / (CLIMB_FRAME_Y / 60.0f);
					control.transMoveCtrl.MoveToPos(moveSpeed, toPos);

					m_moveState++;
				}
				break;
			case MoveState.DownEnd:
				if(!control.transMoveCtrl.moving)
				{
					m_moveState = MoveState.Invalid;
				}
				break;
			// Mirror of the descent: this waits for the release-at-top animation and rises by
			// CLIMB_MOVE_Y, then UpMiddle steps along the entry object's forward by CLIMB_MOVE_Z.
			case MoveState.UpStart:
				if(control.IsPlayingAnimation("f_climbUpEnd"))
				{
					// 移動先を計算
					Vector3 toPos = control.transform.position;
					toPos.Set(toPos.x, toPos.y + CLIMB_MOVE_Y, toPos.z);

					float moveSpeed = CLIMB_MOVE_Y / (CLIMB_FRAME_Y / 60.0f);
					control.transMoveCtrl.MoveToPos(moveSpeed, toPos);

					m_moveState++;
				}
				break;
			case MoveState.UpMiddle:
				if(!control.transMoveCtrl.moving)
				{
					// 移動先を計算
					Vector3 toPos = control.transform.position;
					toPos.Set(toPos.x, toPos.y, toPos.z);
					toPos += (m_gimmickClimb.enterObject.transform.forward * CLIMB_MOVE_Z);

					float moveSpeed = CLIMB_MOVE_Z / (CLIMB_FRAME_Z / 60.0f);
					control.transMoveCtrl.MoveToPos(moveSpeed, toPos);

					m_moveState++;
				}
				break;
			case MoveState.UpEnd:
				if(!control.transMoveCtrl.moving)
				{
					m_moveState = MoveState.Invalid;
				}
				break;
			}

			// ラダーを上り下りする
			switch (m_state)
			{
			// Machinery characters do not climb. At the top they get the fall confirmation at
			// state 100; anywhere else they get only the message at state 200.
			case 0:
				if (control.isMachinery)
				{
					if( m_climbCount >= m_climbCountMax )
					{
						m_state = 100; // 機械から落ちる処理(下層へ)のステートへ移行
					}
					else
					{
						m_state = 200;
					}
				}
				else
				{
					m_state++;
				}
				break;

			case 1:
				// Floor snapping and the party's NavMesh agents stay off for the whole climb and
				// are turned back on in case 10.
				control.isFloorSnap = false;

				SingletonMonoBehaviour<FieldPartyManager>.instance.SetNavMeshAgentEnable(false);

				m_state++;
				break;

			case 2:
				// キャラの移動先を取得
				Vector3 position = m_gimmickClimb.enterObject.transform.position;

				// 上からか下からかで前方への補正量を調整する
				if (m_climbCount >= m_climbCountMax)
				{
					position += (m_gimmickClimb.enterObject.transform.forward * CLIMB_DOWN_MOVE_Z);
				}
				else
				{
					position -= (m_gimmickClimb.enterObject.transform.forward * CLIMB_UP_MOVE_Z);
				}

				// The whole party walks to the XZ of that point while alpha and shadow are faded
				// between 1 and 0 over FADE_TIME; case 10 runs the reverse.
				SingletonMonoBehaviour<FieldPartyManager>.instance.MoveToXZ(SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_fieldWalkSpeed, position.x, position.z);

				SingletonMonoBehaviour<FieldPartyManager>.instance.SetFadeAlpha(1.0f, 0.0f, FADE_TIME);
				SingletonMonoBehaviour<FieldPartyManager>.instance.SetShadowRate(1f, 0f, FADE_TIME);

				m_state++;
				break;

			// ラダーのエントリーポイントへ歩いて移動する
			case 3:
				if (control.transMoveCtrl.moving)
				{
					break;
				}

				// Once the walk ends, the character turns to the entry object's yaw at rate 540,
				// and both callbacks return it to the idle loop.
				control.transMoveCtrl.SpinToAngle(540f, m_gimmickClimb.enterObject.transform.eulerAngles.y, delegate
				{
					control.PlayAnimation("f_idleLoop", true);
				}, delegate
				{
					control.PlayAnimation("f_idleLoop", true);
				});

				// まだ回転中であれば歩行アニメを再生する
				if (control.transMoveCtrl.spinning)
				{
					control.PlayAnimation("f_walkLoop", true);
				}

				m_state++;
				break;

			// 回転が終わるまで待つ
			case 4:
				if (control.transMoveCtrl.spinning)
				{
					break;
				}
				m_state++;
				break;

			// ラダーを掴む
			case 5:
				System.Action continueAct = delegate
				{
					m_animationEnd = true;
				};

				// m_animationEnd is cleared before the grab animation starts, so case 6 cannot
				// pass on a value left from an earlier step.
				m_animationEnd = false;
				// At the top the grab plays the descending start and arms the DownStart move; at
				// the bottom only the up-start animation plays.
				if (m_climbCount >= m_climbCountMax)
				{
					control.PlayAnimation("f_climbDownStart", true, 0.1f, 1f, 0f, null, continueAct, continueAct);

					// IKの処理の関係でここで設定するが、移動処理自体はアニメーションが始まった時点で行う
					m_moveState = MoveState.DownStart;
				}
				else
				{
					control.PlayAnimation("f_climbUpStart", true, 0.1f, 1f, 0f, null, continueAct, continueAct);
				}

				m_state++;
				break;

			// ラダーを掴む準備中
			case 6:
				if (control.transMoveCtrl.moving)
				{
					break;
				}
				// Waits for both the scripted move and the grab animation, in either order.
				// m_animationEnd is left true, which lets InputMove accept the first step.
				if (!m_animationEnd)
				{
					break;
				}

				control.PlayAnimation("f_climbStopLoop", true, 0.1f, 1f, 0f, null, null);

				m_state++;
				break;

			// ラダーを上る入力を行う
			case 7:
				// Polled every frame. InputMove ignores input while a step animation runs, and it
				// advances m_state to 8 when the stick pushes past either end.
				var value = GetInputValue();
				InputMove(value);
				break;

			// ラダーを離す準備
			case 8:
				System.Action endAct = delegate
				{
					control.PlayAnimation("f_idleLoop", true);

					m_animationEnd = true;
				};

				m_animationEnd = false;
				// At the top the release plays the climb-up-end animation and arms UpStart; at the
				// bottom it plays the climb-down-end animation. endAct both idles the character
				// and marks the animation finished for case 9.
				if (m_climbCount >= m_climbCountMax)
				{
					control.PlayAnimation("f_climbUpEnd", false, 0f, 1f, 0f, null, endAct, endAct);

					// IKの処理の関係でここで設定するが、移動処理自体はアニメーションが始まった時点で行う
					m_moveState = MoveState.UpStart;
				}
				else
				{
					control.PlayAnimation("f_climbDownEnd", false, 0f, 1f, 0f, null, endAct, endAct);
				}

				m_state++;
				break;

			// ラダーを離す準備中
			case 9:
				if (control.transMoveCtrl.moving)
				{
					break;
				}
				if (!m_animationEnd)
				{
					break;
				}

				// ラダーから離れた後に歩く座標を取得(ラダー前への移動のために符号が逆)
				Vector3 distance = m_climbCount < m_climbCountMax ? m_gimmickClimb.transform.forward * -FORWARD_LENGTH : m_gimmickClimb.transform.forward * FORWARD_LENGTH;
				Vector3 walkPosition = (control.transform.position + distance);

				control.transMoveCtrl.MoveToPos(SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_fieldWalkSpeed, walkPosition.x, walkPosition.z, true, false, delegate
				{
					control.PlayAnimation("f_idleLoop", true);
				}, delegate
				{
					control.PlayAnimation("f_idleLoop", true);
				});

				// まだ移動中であれば歩行アニメを再生する
				if (control.transMoveCtrl.moving)
				{
					control.PlayAnimation("f_walkLoop", true);
				}

				m_state++;
				break;

			// ラダーを離し終える
			case 10:
				if (control.transMoveCtrl.moving)
				{
					break;
				}

				// Ends the climb: snapping and NavMesh come back, and every other party member is
				// placed around the controller by its characterIndex and given the same rotation.
				// Then alpha and shadow fade back in.
				control.isFloorSnap = true;

				// メインキャラ以外もメインキャラの位置に集める
				SingletonMonoBehaviour<FieldPartyManager>.instance.SetNavMeshAgentEnable(true);
				List<FieldCharacter> characters = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList;
				for (int i = 0; i < characters.Count; i++)
				{
					FieldCharacter character = characters[i];
					if (character == control)
					{
						continue;
					}

					character.SetPosition(PlacementManager.GetPlayerPlacementPosition(control.transform, character.characterIndex));

					character.transform.rotation = control.transform.rotation;
				}

				SingletonMonoBehaviour<FieldPartyManager>.instance.SetShadowRate(0f, 1f, FADE_TIME);
				SingletonMonoBehaviour<FieldPartyManager>.instance.SetFadeAlpha(0.0f, 1.0f, FADE_TIME);

				m_state++;
				break;

			// フェードが完了するまで待つ
			case 11:
				// While IsFadeAlpha reports a fade still running the state waits; after that Run
				// returns true.
				if (!SingletonMonoBehaviour<FieldPartyManager>.instance.IsFadeAlpha())
				{
					return true;
				}
				break;

			// 機械から落下する処理(下層へ)
			// 確認ウィンドウを表示し、はいを選んだ場合は機械から落下させ、いいえを選んだ場合はそのまま上層に残ります。
			// 機械から落下させる場合、まずキャラを機械から離し、「f_fallLoop」の落下アニメーションを再生します。
			// 次に落下アニメーションで下層まで下がっていき、一定以下まで下がったら落下終了アニメーションを再生します。
			case 100:
				// Asks for confirmation with text FLD1003. Case 101 waits for the window to close
				// and ends the state on No, leaving the character where it is.
				UiCommon.ShowYesNoSelectWindow(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD1003"), 0, true);
				m_state++;
				break;

			case 101:
				if (UiCommon.IsYesNoSelectWindowShowing())
				{
					break;
				}

				if (UiCommon.IsSelectNo())
				{
					return true;
				}

				m_state++;
				break;

			case 102:
				control.isFloorSnap = false;

				SingletonMonoBehaviour<FieldPartyManager>.instance.SetNavMeshAgentEnable(false);

				m_state++;
				break;

			case 103:
				// キャラの移動先を取得
				Vector3 position_ = m_gimmickClimb.bottomObject.transform.position;

				// キャラクターの横が当たったときに衝突するため、キャラクターの横の幅を少し引く
				position_ -= (control.capsuleCollider.radius * m_gimmickClimb.bottomObject.transform.forward);

				// The party walks there at the machinery walk speed and its alpha fades out.
				// Unlike case 2 the shadow rate is left alone, and case 108 fades only alpha back.
				SingletonMonoBehaviour<FieldPartyManager>.instance.MoveToXZ(SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_fieldMachineryWalkSpeed, position_.x, position_.z);

				SingletonMonoBehaviour<FieldPartyManager>.instance.SetFadeAlpha(1.0f, 0.0f, FADE_TIME);

				m_state++;
				break;

			case 104:
				if (control.transMoveCtrl.moving)
				{
					break;
				}

				// The fall loop starts only after the walk to the drop point has finished.
				control.animCtrl.Play("f_fallLoop", true);

				m_state++;
				break;

			case 105:
				// Each frame lowers y by fall speed times deltaTime, clamped at the bottom
				// object's height. For example, y 5, speed 10 and deltaTime 0.1 give 4, and a
				// frame that would pass below the bottom lands exactly on it, which satisfies the
				// >= test below.
				Vector3 currentPosition = control.transform.position;
				Vector3 bottomPosition = m_gimmickClimb.bottomObject.transform.position;

				// キャラの移動先を取得
				currentPosition.y = Mathf.Max(bottomPosition.y, currentPosition.y - SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_fallMachinerySpeed * SingletonMonoBehaviour<GameManager>.instance.deltaTime);

				control.SetPosition(currentPosition);

				// キャラが機械の下になるまで上の動作を繰り返す
				Vector3 bPosition = m_gimmickClimb.bottomObject.transform.position;
				if (bPosition.y >= control.transform.position.y)
				{
					// The completion callback of f_fallEnd returns to the idle loop; case 106
					// waits until f_fallEnd is no longer playing.
					control.animCtrl.Play("f_fallEnd", true, 0.1f, 1f, 0f, null, delegate ()
					{
					}, delegate ()
					{
						control.animCtrl.Play("f_idleLoop", true);
					});

					m_state++;
				}
				break;

			case 106:
				if (control.IsPlayingAnimation("f_fallEnd"))
				{
					break;
				}
				m_state++;
				break;

			case 107:
				// ラダーの下から離れた後に歩く座標を取得(ラダー前への移動のために符号が逆)
				Vector3 distance_ = m_gimmickClimb.transform.forward * -FORWARD_LENGTH;
				Vector3 walkPosition_ = (control.transform.position + distance_);

				control.transMoveCtrl.MoveToPos(SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_fieldMachineryWalkSpeed, walkPosition_.x, walkPosition_.z, true, false, delegate
				{
					control.PlayAnimation("f_idleLoop", true);
				}, delegate
				{
					control.PlayAnimation("f_idleLoop", true);
				});

				// まだ移動中であれば歩行アニメを再生する
				if (control.transMoveCtrl.moving)
				{
					control.PlayAnimation("f_walkLoop", true);
				}

				m_state++;
				break;

			case 108:
				if (control.transMoveCtrl.moving)
				{
					break;
				}

				// Same regrouping as case 10 but without the shadow fade; case 109 ends the state
				// on the next call.
				control.isFloorSnap = true;

				// メインキャラ以外もメインキャラの位置に集める
				SingletonMonoBehaviour<FieldPartyManager>.instance.SetNavMeshAgentEnable(true);
				List<FieldCharacter> characters_ = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList;
				for (int i = 0; i < characters_.Count; i++)
				{
					FieldCharacter character = characters_[i];
					if (character == control)
					{
						continue;
					}

					character.SetPosition(PlacementManager.GetPlayerPlacementPosition(control.transform, character.characterIndex));

					character.transform.rotation = control.transform.rotation;
				}

				SingletonMonoBehaviour<FieldPartyManager>.instance.SetFadeAlpha(0.0f, 1.0f, FADE_TIME);

				m_state++;
				break;

			case 109:
				return true;

			case 200:
				// ウィンドウを表示
				SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD1001"));
				m_state++;
				break;

			case 201:
				// ウィンドウが表示されているかどうかをチェック
				if (SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing)
				{
					break;
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// 移動入力時の移動処理
		/// </summary>
		private void InputMove(float inputValue)
		{
			FieldCharacter control = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;

			// 入力値で移動方向を判定
			if (inputValue > 0.0f)
			{
				// 入力値がある場合
				if (m_animationEnd)
				{
					// A step is taken only when the previous one has finished and a step remains.
					// Pushing up at the top instead advances m_state to 8, which releases the
					// ladder.
					if (m_climbCount < m_climbCountMax)
					{
						float climbUpTime = control.animCtrl.GetAnimationClipLength("f_climbUp");

						// The count changes in this animation callback, not when the step is
						// started.
						System.Action ladderAct = delegate
						{
							// 上に移動した数を加算
							m_climbCount++;
						};
						// When the step finishes the stick is read again. Input that is still up
						// chains the next step at once through InputMove; anything else settles
						// into the stop loop.
						System.Action continueAct = delegate
						{
							m_animationEnd = true;

							float value = GetInputValue();

							if (value > 0.0f)
							{
								InputMove(value);
							}
							else
							{
								control.PlayAnimation("f_climbStopLoop", true);
							}
						};

						m_animationEnd = false;
						control.PlayAnimation("f_climbUp", false, 0f, 1f, 0f, ladderAct, continueAct, continueAct);

						// ラダーSEの再生
						m_gimmickClimb.PlaySE();

						// 移動速度を計算する
						float climbSpeed = m_climbSpeed / climbUpTime;
						control.transMoveCtrl.MoveToPos(climbSpeed, new Vector3(control.transform.position.x, control.transform.position.y + m_climbSpeed, control.transform.position.z), null, null, true);
					}
					else
					{
						m_state++;
					}
				}
			}
			else if (inputValue < 0.0f)
			{
				// 入力値がある場合
				if (m_animationEnd)
				{
					// Descending mirrors climbing: it needs the count above 0, and pushing down at
					// the bottom advances m_state to 8.
					if (m_climbCount > 0)
					{
						float climbDownTime = control.animCtrl.GetAnimationClipLength("f_climbDown");

						System.Action ladderAct = delegate
						{
							// 上に移動した数を減算
							m_climbCount--;
						};
						System.Action continueAct = delegate
						{
							m_animationEnd = true;

							float value = GetInputValue();

							if (value < 0.0f)
							{
								InputMove(value);
							}
							else
							{
								control.PlayAnimation("f_climbStopLoop", true);
							}
						};

						m_animationEnd = false;
						control.PlayAnimation("f_climbDown", false, 0f, 1f, 0f, ladderAct, continueAct, continueAct);

						// ラダーSEの再生
						m_gimmickClimb.PlaySE();

						// 移動速度を計算する
						float climbSpeed = m_climbSpeed / climbDownTime;
						control.transMoveCtrl.MoveToPos(climbSpeed, new Vector3(control.transform.position.x, control.transform.position.y - m_climbSpeed, control.transform.position.z), null, null, true);
					}
					else
					{
						m_state++;
					}
				}
			}
		}

		/// <summary>
		/// 移動入力のチェック
		/// </summary>
		private float GetInputValue()
		{
			// Only the vertical part counts because x is zeroed before the length test. A stick of
			// (0.3, 0.8) passes with length 0.8 and gives 1, while (0.9, 0.5) has length 0.5 and
			// gives 0.
			Vector3 stick = SingletonMonoBehaviour<UiManager>.instance.GetStickInputDeviceOrVirtual(true, true);

			// 左右の移動は必要ない為0にしておく
			stick.x = 0.0f;

			// 0.7に満たない場合は入力を受け付けない
			if (stick.magnitude < INPUT_THRESHOLD)
			{
				return 0.0f;
			}

			// 入力値で方向を判断する
			return stick.y > 0.0f ? 1 : -1;
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override BaseState Uninitialize()
		{
			return null;
		}

		/// <summary>
		/// 自身のステートを返します
		/// </summary>
		public override int GetState()
		{
			return 9;
		}
	}
}
