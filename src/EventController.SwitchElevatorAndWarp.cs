/*
 * Runs the field gimmick events for switches, elevators and warps as Unity coroutines on the
 * shared EventController. Each Run overload first checks that its gimmick and the data it needs
 * exist. It then sets isRunning and EventManager.isRunningGimmick, and every exit after that point
 * clears both again. A gimmick that has keys first goes through the key selection dialog, the
 * unlock animation and item use. Only a later use then runs the real action: turning linked
 * gimmicks on and erasing enemies, moving the party and the elevator, or a warp with stretch
 * effects to another scene or to a point on the same map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public partial class EventController : PauseMonoBehaviour
	{
		#region 鍵スイッチ
		/// <summary>
		/// Takes the other gimmicks that share the switch's placementId, walks through an optional
		/// key unlock, then turns the switch on and drives those gimmicks by the switch's category.
		/// </summary>
		public IEnumerator Run(FieldGimmickSwitch gimmickSwitch)
		{
			if (gimmickSwitch == null)
			{
				yield break;
			}

			var gimmickList = SingletonMonoBehaviour<FieldGimmickManager>.instance.GetGimmickList(gimmickSwitch.placementId);
			// The switch itself is in the placement group, so it is removed here to leave only the
			// gimmicks it controls; with none left the coroutine ends before any running flag is
			// set.
			gimmickList.Remove(gimmickSwitch);
			if (gimmickList.IsNullOrEmpty())
			{
				yield break;
			}

			isRunning = true;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = true;

			// Keeps the camera's current trace target so each category branch can hand the camera
			// back to it when it finishes.
			var cameraTarget = SingletonMonoBehaviour<MainCameraManager>.instance.transTraceTarget;

			// 鍵
			var keyPresentList = gimmickSwitch.GetKeyPresentList();
			if (!keyPresentList.IsNullOrEmpty())
			{
				int selectIndex = 0;
				// The key dialog reports the chosen entry through the callback; a negative value
				// means the player picked nothing.
				yield return StartCoroutine(Run(gimmickList[0].GetLostTextId(), keyPresentList, ret => selectIndex = ret));

				// 未選択時
				if (selectIndex < 0)
				{
					// Runs the failure check, then the cancel check, against each controlled
					// gimmick's lost flag; the loop stops at the first gimmick for which either
					// check returns true.
					for (int i = 0; i < gimmickList.Count; i++)
					{
						// 失敗判定
						if (ReverseFailureEventCheck(gimmickList[i].GetLostFlag()))
						{
							break;
						}

						// キャンセル判定
						if (ReverseCancelEventCheck(gimmickList[i].GetLostFlag()))
						{
							break;
						}
					}

					isRunning = false;
					SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
					yield break;
				}

				// カメラをギミックに集中させる
				yield return StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.SetCameraTarget(gimmickList[0].transform));
				// The unlock animation plays on the first controlled gimmick only; release and
				// shader changes below are then applied to the switch and every controlled
				// gimmick.
				yield return StartCoroutine(GenerateAnimationCoroutine(gimmickList[0]));

				gimmickSwitch.SetLostRelease();
				for (int i = 0; i < gimmickList.Count; i++)
				{
					gimmickList[i].DisableGeneShader();
					gimmickList[i].SetLostRelease();
				}

				// 鍵アイテム消費
				SingletonMonoBehaviour<ItemManager>.instance.SubItem(keyPresentList);
			}

			// スイッチをON
			gimmickSwitch.SetOn(true);
			// Waits for the switch's own ON animation to end before any linked gimmick reacts.
			yield return new WaitWhile(() => gimmickSwitch.playingAnimation == true);

			switch (gimmickSwitch.category)
			{
				// Each null or empty master-data lookup below breaks out of the switch, so the
				// camera reset at the end of this case is skipped, while OnFinish and the reverse
				// check still run.
				case FieldGimmickSwitch.Category.EnemyEraser:   // 敵消し
					{
						var enemyEraserPlacementData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyEraserPlacementData(gimmickSwitch.placementId);
						if (enemyEraserPlacementData == null)
						{
							break;
						}

						if (enemyEraserPlacementData.m_enemyPlacementId.IsNullOrEmpty())
						{
							break;
						}

						// 敵の配置データ取得
						var enemyPlacementData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyPlacementDataFromId(enemyEraserPlacementData.m_enemyPlacementId);
						if (enemyPlacementData == null)
						{
							break;
						}

						//カメラを敵に向ける
						var placementCollisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(enemyPlacementData.m_moveRangeFloorId);
						if (placementCollisionData == null)
						{
							break;
						}

						// The camera aims at the enemy move-range floor position plus the eraser's
						// offset. For example, a floor at (10, 0, 5) with offset (0, 3, -4) gives
						// a look-at point of (10, 3, 1).
						Vector3 lookAtPosition = new Vector3(placementCollisionData.m_posX + enemyEraserPlacementData.m_cameraOffsetX, placementCollisionData.m_posY + enemyEraserPlacementData.m_cameraOffsetY, placementCollisionData.m_posZ + enemyEraserPlacementData.m_cameraOffsetZ);
						yield return StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.SetCameraTarget(lookAtPosition));
						LoadResourceEffect("eff_gm_021_00");
						LoadResourceEffect("eff_gm_022_00");

						// Both effects must finish loading before the linked gimmicks start, so
						// that PlayEffect below has assets to use.
						yield return new WaitWhile(() => m_loadingAssetCount > 0);

						for (int i = 0; i < gimmickList.Count; i++)
						{
							var gimmick = gimmickList[i];
							gimmick.SetOn(true);
						}

						SingletonMonoBehaviour<SoundManager>.instance.PlaySe(522);

						// The wait happens per gimmick in order, so the loop only goes on once
						// every gimmick has left its waiting state.
						for (var i = 0; i < gimmickList.Count; i++)
						{
							var gimmick = gimmickList[i];

							yield return new WaitWhile(() => gimmick.IsWait() == true);
						}

						PlayEffect("eff_gm_022_00", placementCollisionData.m_posX, placementCollisionData.m_posY, placementCollisionData.m_posZ, "eff_gm_022_00");

						var enemyList = SingletonMonoBehaviour<FieldEnemyManager>.instance.GetGroup(enemyEraserPlacementData.m_enemyPlacementId, false);
						if (!enemyList.IsNullOrEmpty())
						{
							var isWait = true;
							// Every enemy gets the same finish action, and it clears the one
							// shared flag, so the wait below ends as soon as any enemy reports its
							// death acting done.
							System.Action finish = () => { isWait = false; };

							for (int i = 0; i < enemyList.Count; i++)
							{
								var enemy = enemyList[i];
								enemy.EnemyCommonDeadActing(finish);		//気持ち良く倒す
							}

							yield return new WaitWhile(() => isWait == true);
						}

						StopEffect("eff_gm_022_00");
						yield return StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.ResetCameraTarget(cameraTarget));
					}
					break;

				default:
					// Handles the gimmicks one after another: camera focus unless the switch turns
					// it off, the work sound, then ON. After each gimmick has settled it holds for
					// one paused-aware second. The camera is reset only once, after the last
					// gimmick.
					for (int i = 0; i < gimmickList.Count; i++)
					{
						var gimmick = gimmickList[i];

						// カメラをギミックに集中させる
						if (gimmickSwitch.isDisableFocus == false)
						{
							yield return StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.SetCameraTarget(gimmick.transform));
						}

						// 作動SE
						yield return StartCoroutine(gimmickSwitch.PlayWorkSe());

						gimmick.SetOn(true);
						yield return new WaitWhile(() => gimmick.IsWait() == true);
						yield return new WaitForSecondsWithPause(1.0f);
					}
					yield return StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.ResetCameraTarget(cameraTarget));
					break;
			}

			// 終了
			gimmickSwitch.OnFinish();

			// 逆転判定
			for (int i = 0; i < gimmickList.Count; i++)
			{
				// Runs the reverse event check against each gimmick's lost flag in order and stops
				// at the first one that starts an event.
				if (ReverseEventCheck(gimmickList[i].GetLostFlag()))
				{
					break;
				}
			}

			isRunning = false;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
		}
		#endregion

		#region エレベーター
		/// <summary>
		/// Either unlocks a keyed elevator or, when no keys are pending, gathers the party on the
		/// platform and moves party and elevator together to the elevator's other stop, toggling
		/// the saved state.
		/// </summary>
		public IEnumerator Run(FieldGimmickElevator elevator)
		{
			if (elevator == null)
			{
				yield break;
			}

			var placementData = SingletonMonoBehaviour<MasterDataManager>.instance.GetElevatorPlacementData(elevator.placementId);
			if (placementData == null)
			{
				yield break;
			}

			isRunning = true;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = true;

			// 鍵
			var keyPresentList = elevator.GetKeyPresentList();
			if (!keyPresentList.IsNullOrEmpty())
			{
				int selectIndex = 0;
				// On the key path the elevator does not move: after the key is used and the
				// release is saved, the coroutine ends, so moving it needs a second activation.
				yield return StartCoroutine(Run(elevator.GetLostTextId(), keyPresentList, ret => selectIndex = ret));

				// 未選択時
				if (selectIndex < 0)
				{
					isRunning = false;
					SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
					yield break;
				}

				yield return StartCoroutine(GenerateAnimationCoroutine(elevator));

				// 鍵アイテム消費
				SingletonMonoBehaviour<ItemManager>.instance.SubItem(keyPresentList);
				SingletonMonoBehaviour<SaveDataManager>.instance.SetElevatorReleaseKey(elevator.placementId, true);
				elevator.SetLostRelease();
				isRunning = false;
				SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
				yield break;
			}

			SingletonMonoBehaviour<FieldPartyManager>.instance.SetNavMeshAgentEnable(true);

			// Waits one frame after turning the NavMesh agents on, before the goal positions and
			// movement below are worked out.
			yield return null;

			//NavMeshオブジェクトのエージェント位置取得
			Vector3[] goalPos = new Vector3[SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount];
			var _speed = 0f;
			string motion = string.Empty;

			for (var i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
			{
				FieldCharacter character = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
				var compatiblePlayerIndex = character.characterIndex;
				// Maps the character index to a placement slot by swapping 0 and 3 and keeping 1
				// and 2; any other index is passed through as is. For example, character 0 stands
				// at slot 3.
				switch (compatiblePlayerIndex)
				{
					case 0:
						compatiblePlayerIndex = 3;
						break;
					case 1:
						compatiblePlayerIndex = 1;
						break;
					case 2:
						compatiblePlayerIndex = 2;
						break;
					case 3:
						compatiblePlayerIndex = 0;
						break;
				}

				var pos = PlacementManager.GetPlayerPlacementPosition(elevator.transform, compatiblePlayerIndex);
				goalPos[i] = pos;

				var dist = Vector3.Distance(character.transform.position, pos);
				// Characters closer than the run threshold walk with no motion name; farther ones
				// run with their run animation. _speed and motion are overwritten per character,
				// so after the loop they hold the last character's values.
				if (dist < SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_autoMoveRunDistance)
				{
					_speed = character.walkSpeed;
					motion = null;
				}
				else
				{
					_speed = character.runSpeed;
					motion = character.runStateName;
				}

				character.PlayAnimation(motion, true);
			}

			var checkForceResetPosTimer = 0f;
			var spinning = new bool[SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount];
			// Runs once per frame until every character has been marked as spinning. A character
			// still on its agent either walks straight to the goal on XZ once within walk
			// distance, or restarts auto-move with the shared _speed and motion if the agent
			// stopped short. A character with no active mover starts a spin and is marked. A 5
			// second timer warps everyone to their goal and turns off their agents, so on the next
			// frame they all fall into the spin branch.
			yield return new WaitWhile(() =>
			{
				for (var i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
				{
					var character = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
					if (!spinning[i] && !character.transMoveCtrl.moving && character.navMeshCtrl.IsAgentEnable())
					{
						var dist = Vector3.Distance(character.transform.position, goalPos[i]);

						if (dist <= SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_autoMoveWalkDistance)
						{
							// 引数の場所で止める
							character.navMeshCtrl.SetAgentEnable(false);
							character.MoveToXZ(character.walkSpeed, goalPos[i].x, goalPos[i].z);
						}
						else if (!character.navMeshCtrl.moving)
						{
							character.PlayAnimation(motion, true);
							character.navMeshCtrl.StartAutoMove(ref goalPos[i], _speed, true);
							character.navMeshCtrl.SetStoppingDistance(0f);
						}
					}
					else if (!spinning[i] && !character.transMoveCtrl.moving && !character.navMeshCtrl.moving)
					{
						// Turns the character 540 degrees; the second wait below lets every spin
						// finish before the platform moves.
						character.SpinToAngle(360 * 1.5f, 180f);
						spinning[i] = true;
					}
				}

				//５秒経ってもここから進まなかったらキャラがいる位置に強制移動させる　※特定のケースでのみ発生と思われる
				checkForceResetPosTimer += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
				if (checkForceResetPosTimer >= 5.0f)
				{
					for (var i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
					{
						FieldCharacter character = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];

						character.SetPosition(goalPos[i]); //エージェントの位置にいる
						character.navMeshCtrl.SetAgentEnable(false);
						checkForceResetPosTimer = 0f;
					}
				}

				var continueFlag = false;
				for (var i = 0; i < spinning.Length; i++)
				{
					if (!spinning[i])
					{
						continueFlag = true;
					}
				}
				return continueFlag;
			});

			yield return new WaitWhile(() =>
			{
				var continueFlag = false;
				for (var i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
				{
					var character = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
					if (character.transMoveCtrl.spinning)
					{
						continueFlag = true;
						break;
					}
				}
				return continueFlag;
			});
			// エレベーターを動かす処理
			var isOn = SingletonMonoBehaviour<SaveDataManager>.instance.IsElevatorOn(elevator.placementId);
			// The party and the platform move at the same speed, so the characters keep their slot
			// offsets while riding.
			var speed = elevator.moveSpeed;
			elevator.PlaySe();

			for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
			{
				var character = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
				var compatiblePlayerIndex = character.characterIndex;
				switch (compatiblePlayerIndex)
				{
					case 0:
						compatiblePlayerIndex = 3;
						break;
					case 1:
						compatiblePlayerIndex = 1;
						break;
					case 2:
						compatiblePlayerIndex = 2;
						break;
					case 3:
						compatiblePlayerIndex = 0;
						break;
				}

				var playerPosition = PlacementManager.GetPlayerPlacementPosition(elevator.transform, compatiblePlayerIndex);
				// Turns the slot's world position into an offset from the elevator. For example, a
				// slot at (12, 5, 3) on an elevator at (10, 5, 3) gives (2, 0, 0). If onPosition
				// is (10, 15, 3), the goal becomes (12, 15, 3).
				playerPosition -= elevator.transform.position;

				var goalPosition = new Vector3()
				{
					x = playerPosition.x + (isOn ? elevator.defaultPosition.x : elevator.onPosition.x),
					y = playerPosition.y + (isOn ? elevator.defaultPosition.y : elevator.onPosition.y),
					z = playerPosition.z + (isOn ? elevator.defaultPosition.z : elevator.onPosition.z)
				};
				// Floor snapping is switched off here so it does not hold characters to the ground
				// while they ride the moving platform.
				character.isFloorSnap = false;
				character.transMoveCtrl.MoveToPos(speed, goalPosition);
			}

			// エレベーターの移動処理
			{
				// A saved ON state sends the platform back to defaultPosition; otherwise it goes
				// to onPosition. The stop it goes to is the toggled state saved below.
				Vector3 goalPosition = new Vector3()
				{
					x = isOn ? elevator.defaultPosition.x : elevator.onPosition.x,
					y = isOn ? elevator.defaultPosition.y : elevator.onPosition.y,
					z = isOn ? elevator.defaultPosition.z : elevator.onPosition.z
				};
				elevator.transMoveCtrl.MoveToPos(speed, goalPosition);
				yield return new WaitWhile(() => elevator.transMoveCtrl.moving == true);
			}
			// The traffic obstacle is put at the stop the platform just left: onPosition when it
			// was on, defaultPosition otherwise.
			elevator.trafficObstacleObject.transform.position = isOn ? elevator.onPosition : elevator.defaultPosition;
			var isElevatorOn = !isOn;
			SingletonMonoBehaviour<SaveDataManager>.instance.SetElevatorOn(elevator.placementId, isElevatorOn);

			// OnOff情報を読み取れるギミックのOnOffを切り替え
			var gimmickList = SingletonMonoBehaviour<FieldGimmickManager>.instance.GetGimmickList<FieldGimmickSwitch>();
			if (!gimmickList.IsNullOrEmpty())
			{
				for (var i = 0; i < gimmickList.Count; i++)
				{
					var gimmick = gimmickList[i];
					// Only switches that share the elevator's placementId are set, to match the
					// newly saved state.
					if (gimmick.placementId != elevator.placementId)
					{
						continue;
					}
					if (isElevatorOn)
					{
						gimmick.SetOn(true);
					}
					else
					{
						gimmick.SetOff(true);
					}
				}
			}

			SingletonMonoBehaviour<FieldPartyManager>.instance.SetNavMeshAgentEnable(true);

			isRunning = false;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;

			yield break;
		}
		#endregion

		#region ワープ
		//ワープイベントが起ころうとしている時、キャラ達をでかくしたりちっさくしたりする処理
		private IEnumerator WaitForWarpEvent(bool outEvent)
		{
			float time = 0.0f; //タイマー初期化
			while (true)
			{
				time += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
				for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
				{
					var startX = outEvent ? 1 : 0;
					var endX = outEvent ? 0 : 1;
					var startY = outEvent ? 1 : 2;
					var endY = outEvent ? 2 : 1;
					var scaleX = Easing.Get(Ease.InCubic, time, 0.7f, startX, endX);
					var scaleY = Easing.Get(Ease.InCubic, time, 0.7f, startY, endY);
					FieldCharacter fieldCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
					fieldCharacter.transform.localScale = new Vector3(scaleX, scaleY, scaleX);
				}
				if (time >= 0.7f)
					break;

				yield return null; //フレーム待ち
			}
		}


		/// <summary>
		/// Warps the party to another scene: key unlock first if needed, then the machinery check,
		/// effects, the party stretching out and a scene change to the placement's destination.
		/// </summary>
		public IEnumerator Run(FieldGimmickWarpMapJump warp)
		{
			if (warp == null)
			{
				yield break;
			}

			var controlCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
			if (controlCharacter == null)
			{
				yield break;
			}

			var placementData = SingletonMonoBehaviour<MasterDataManager>.instance.GetWarpMapJumpPlacementData(warp.placementId);
			if (placementData == null)
			{
				yield break;
			}

			isRunning = true;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = true;

			// 鍵
			var keyPresentList = warp.GetKeyPresentList();
			if (!keyPresentList.IsNullOrEmpty())
			{
				int selectIndex = 0;
				yield return StartCoroutine(Run(warp.GetLostTextId(), keyPresentList, ret => selectIndex = ret));

				// 未選択時
				if (selectIndex < 0)
				{
					isRunning = false;
					SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
					yield break;
				}

				yield return StartCoroutine(GenerateAnimationCoroutine(warp));

				// 鍵アイテム消費
				SingletonMonoBehaviour<ItemManager>.instance.SubItem(keyPresentList);
				// Saves the key release for this warp's placement and ends, so the warp itself
				// takes another activation.
				SingletonMonoBehaviour<SaveDataManager>.instance.SetWarpMapJumpReleaseKey(warp.placementId, true);
				warp.SetLostRelease();
				isRunning = false;
				SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
				yield break;
			}

			// 操作環境確認
			switch ((ExcelDefine.MachineryCondition)placementData.m_machineryCondition)
			{
				case ExcelDefine.MachineryCondition.CharacterOnly:
					if (controlCharacter.isMachinery == true)
					{
						SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD1201"));
						yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);
						isRunning = false;
						SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
						yield break;
					}
					break;
				case ExcelDefine.MachineryCondition.MachineryOnly:
					if (controlCharacter.isMachinery == false)
					{
						SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD1201"));
						yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);
						isRunning = false;
						SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
						yield break;
					}
					break;
			}

			// ワープイベントの読み込み
			LoadResourceEffect(EFFECT_WARP_START_ID);
			LoadResourceEffect(EFFECT_WARP_ID);
			LoadResourceEffect(EFFECT_WARP_END_ID);

			// All three warp effects must be loaded before they are played below.
			yield return new WaitWhile(() => m_loadingAssetCount > 0);

			// ワープ前済ませの処理
			yield return MovePartyToGimmick(warp);

			// ワープイベント
			{
				var characterList = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList;
				PlayEffect(EFFECT_WARP_START_ID, warp.transform.position.x, warp.transform.position.y, warp.transform.position.z);
				for (var i = 0; i < characterList.Count; i++)
				{
					PlayEffect(EFFECT_WARP_ID, characterList[i].transform.position.x, characterList[i].transform.position.y, characterList[i].transform.position.z);
				}
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(517);
				yield return WaitForWarpEvent(true);
			}

			// ローディングに入るまでの待機
			yield return new WaitForSecondsWithPause(0.5f);

			// ジャンプ先のシーンに遷移
			SingletonMonoBehaviour<GameManager>.instance.ChangeScene(placementData.m_jumpDestinationScene, placementData.m_jumpDestinationId, ExcelDefine.MapJumpExitType.None);

			isRunning = false;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
		}

		//カメラをワープした先に移動させる処理
		private IEnumerator WaitForCameraMoveToWarpPoint(MstPlacementCollisionData.Param warpPoint, float cameraSpeed)
		{
			// With no destination collision data the camera falls back to the saved player
			// position.
			Vector3 basePosition = null != warpPoint ? new Vector3(warpPoint.m_posX, warpPoint.m_posY, warpPoint.m_posZ) : SingletonMonoBehaviour<SaveDataManager>.instance.playerPosition;

			FieldCharacter controlCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;

			SingletonMonoBehaviour<MainCameraManager>.instance.MoveToSetLookAtPosition(basePosition, cameraSpeed);

			yield return new WaitWhile(() => SingletonMonoBehaviour<MainCameraManager>.instance.moving);
		}

		/// <summary>
		/// Warps the party to a collision point on the same map. It shows either the stretch effect
		/// with a camera pan, or a plain fade to black when the placement turns off the jump event,
		/// then places the player and reverses the effect.
		/// </summary>
		public IEnumerator Run(FieldGimmickWarp warp)
		{
			if (warp == null)
				yield break;

			FieldCharacter controlCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
			if (controlCharacter == null)
				yield break;

			if (warp.placementData == null)
			{
				yield break;
			}

			isRunning = true;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = true;

			// 操作環境確認
			switch ((ExcelDefine.MachineryCondition)warp.placementData.m_machineryCondition)
			{
				case ExcelDefine.MachineryCondition.CharacterOnly:
					if (controlCharacter.isMachinery == true)
					{
						SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD1201"));
						yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);
						isRunning = false;
						SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
						yield break;
					}
					break;
				case ExcelDefine.MachineryCondition.MachineryOnly:
					if (controlCharacter.isMachinery == false)
					{
						SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD1201"));
						yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);
						isRunning = false;
						SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
						yield break;
					}
					break;
			}
			// This destination data is used for both the camera pan and PlacementPlayer; the null
			// fallback above covers a missing entry.
			var collisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(warp.placementData.m_jumpDestinationId);

			if (!warp.placementData.m_disableJumpEvent)
			{
				// ワープイベントの読み込み
				LoadResourceEffect(EFFECT_WARP_START_ID);
				LoadResourceEffect(EFFECT_WARP_ID);
				LoadResourceEffect(EFFECT_WARP_END_ID);

				yield return new WaitWhile(() => m_loadingAssetCount > 0);

				yield return MovePartyToGimmick(warp);

				var characterList = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList;
				PlayEffect(EFFECT_WARP_START_ID, warp.transform.position.x, warp.transform.position.y, warp.transform.position.z);
				for (int i = 0; i < characterList.Count; i++)
				{
					PlayEffect(EFFECT_WARP_ID, characterList[i].transform.position.x, characterList[i].transform.position.y, characterList[i].transform.position.z);
				}
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(517);

				// waiting
				yield return WaitForWarpEvent(true);

				// The camera pans to the destination at speed 20 while the party is still shrunk,
				// before the player is placed.
				yield return WaitForCameraMoveToWarpPoint(collisionData, 20.0f);
			}
			else
			{
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(537);
				FadeOut(0.4f, (int)FadeColorType.Black);
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskBack.fading);
			}

			// The player is placed while the party is either invisible after the shrink or hidden
			// behind the fade, and the short pause then lets the new position settle before
			// anything is shown again.
			yield return StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.PlacementPlayer(collisionData));

			yield return new WaitForSecondsWithPause(0.3f);

			// The reveal uses the same mode as the exit: the party stretches back to normal scale,
			// or the black fade is lifted.
			if (!warp.placementData.m_disableJumpEvent)
			{
				yield return WaitForWarpEvent(false);
			}
			else
			{
				FadeIn(PARTY_CHAT_RADIUS, (int)FadeColorType.Black);
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskBack.fading);
			}

			isRunning = false;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
		}
		#endregion
	}
}
