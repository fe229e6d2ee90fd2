/*
 * Coroutines on EventController that play out the player's interaction with field gimmicks:
 * ex-dungeon warp points, fall holes, patrols, obstacles and bronze statues. Each one returns at
 * once, touching no state, when its gimmick, the control character or the placement data it needs
 * is null. Once past those checks it sets isRunning, and all but the patrol also set
 * EventManager.isRunningGimmick. Every exit path after that point clears the flags it set. The
 * steps are chained with WaitWhile polls on window, fade, move or animation flags, so each step
 * starts only after the previous UI or motion has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public partial class EventController : PauseMonoBehaviour
	{
		/// <summary>
		/// Runs a warp point inside an ex dungeon. LeaveOnly asks a yes/no question and leaves the
		/// dungeon. Normal opens the warp window, where the player picks the next floor, exit or
		/// cancel. A chosen destination is applied through GameManager.ChangeScene.
		/// </summary>
		public IEnumerator Run(FieldGimmickExDungeonWarpMapJump warp)
		{
			if (warp == null)
			{
				yield break;
			}
			FieldCharacter controlCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
			if (null == controlCharacter)
			{
				yield break;
			}
			MstExDungeonWarpMapJumpPlacementData.Param placementData = warp.placementData;
			if (placementData == null)
			{
				yield break;
			}
			isRunning = true;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = true;
			string jumpDestinationScene = string.Empty;
			string jumpDestinationId = string.Empty;
			// Id and floor are read before any choice is made, so later steps work from the
			// current floor. For example, on floor 3 the Normal "next" branch picks a scene for
			// floor 4 and stores 4.
			int exDungeonId = ExDungeonDataManager.GetId();
			int floor = ExDungeonDataManager.GetFloor();
			bool isCancel = false;
			switch ((ExcelDefine.ExDungeonWarpType)placementData.m_exDungeonWarpType)
			{
			case ExcelDefine.ExDungeonWarpType.LeaveOnly:
				UiCommon.ShowYesNoSelectWindow(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD2204"));
				// The window result is read only after the window has closed, because WaitWhile
				// polls it each frame until then.
				yield return new WaitWhile(() => UiCommon.IsYesNoSelectWindowShowing() == true);
				if (UiCommon.IsSelectNo())
				{
					isCancel = true;
					break;
				}
				jumpDestinationScene = "ma_0403_01";
				jumpDestinationId = "MJP_TO_110";
				// End() runs before the floor check, but the check uses the floor already held in
				// the local. Leaving from floor 6 or higher marks the dungeon cleared, while
				// leaving from floor 5 does not.
				ExDungeonDataManager.End();
				if (floor >= 6)
				{
					ExDungeonDataManager.SetClear(exDungeonId);
				}
				break;
			case ExcelDefine.ExDungeonWarpType.Normal:
				yield return StartCoroutine(SingletonMonoBehaviour<UiManager>.instance.CreateWarpWindow());
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiWarpWindow.showing == true);
				if (SingletonMonoBehaviour<UiManager>.instance.uiWarpWindow.isSelectNext)
				{
					jumpDestinationScene = ExDungeonDataManager.ChooseScene(exDungeonId, floor + 1);
					jumpDestinationId = "MJP_TO_100";
					// The stored floor is advanced before the scene change, so the new scene sees
					// floor + 1.
					ExDungeonDataManager.SetFloor(floor + 1);
				}
				else if (SingletonMonoBehaviour<UiManager>.instance.uiWarpWindow.isSelectExit)
				{
					jumpDestinationScene = "ma_0403_01";
					jumpDestinationId = "MJP_TO_110";
					ExDungeonDataManager.End();
				}
				else
				{
					isCancel = true;
				}
				// The warp window is deleted on all three outcomes, cancel included.
				SingletonMonoBehaviour<UiManager>.instance.DeleteWarpWindow();
				break;
			}
			// A cancel clears both running flags and leaves the player in place, with no scene
			// change.
			if (isCancel)
			{
				isRunning = false;
				SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
				yield break;
			}
			// The flags are cleared only after ChangeScene has been called.
			SingletonMonoBehaviour<GameManager>.instance.ChangeScene(jumpDestinationScene, jumpDestinationId);
			isRunning = false;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
			yield break;
		}

		/// <summary>
		/// Drops the party down a fall gimmick. A non-machinery control character only gets a
		/// message and nothing moves. Otherwise the player confirms, the party walks over the hole
		/// and fades out, then descends to the bottom object, lands, regroups and fades back in.
		/// </summary>
		public IEnumerator Run(FieldGimmickFall fall)
		{
			if (fall == null)
			{
				yield break;
			}
			FieldCharacter controlCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
			if (null == controlCharacter)
			{
				yield break;
			}
			isRunning = true;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = true;
			// Only a character flagged isMachinery can use the fall; any other gets the FLD1002
			// message and the coroutine ends.
			if (!controlCharacter.isMachinery)
			{
				ShowSystemWindow(new string[1]
				{
					SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD1002")
				});
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);
				isRunning = false;
				SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
				yield break;
			}
			UiCommon.ShowYesNoSelectWindow(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD1003"));
			yield return new WaitWhile(() => UiCommon.IsYesNoSelectWindowShowing() == true);
			if (UiCommon.IsSelectNo())
			{
				isRunning = false;
				SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
				yield break;
			}
			// The NavMesh agents and floor snapping are switched off for the manual vertical move.
			// The old snap value is saved so it can be put back after landing, instead of being
			// forced on.
			SingletonMonoBehaviour<FieldPartyManager>.instance.SetNavMeshAgentEnable(false);
			bool prevFloorSnap = controlCharacter.isFloorSnap;
			controlCharacter.isFloorSnap = false;
			// Waits one frame before the camera is retargeted onto the control character.
			yield return null;
			yield return StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.SetCameraTarget(controlCharacter.transform));
			Vector3 dst = fall.transform.position;
			// Walks the party to the hole's XZ position while fading its alpha and shadow out over
			// 0.5 seconds.
			SingletonMonoBehaviour<FieldPartyManager>.instance.MoveToXZ(controlCharacter.walkSpeed, dst.x, dst.z, ignoreControlCharacter: false);
			SingletonMonoBehaviour<FieldPartyManager>.instance.SetFadeAlpha(1f, 0f, 0.5f);
			SingletonMonoBehaviour<FieldPartyManager>.instance.SetShadowRate(1f, 0f, 0.5f, ignoreControlCharacter: false);
			yield return new WaitWhile(() => controlCharacter.transMoveCtrl.moving == true);
			controlCharacter.PlayAnimation("f_fallLoop", crossFade: true, 0.1f);
			// The gimmick's own speed wins when it is above zero; otherwise the character's
			// fallSpeed is used. The camera's move speed is set to the same value so it tracks the
			// descent.
			float speed = ((!(fall.speed > 0f)) ? controlCharacter.fallSpeed : fall.speed);
			SingletonMonoBehaviour<MainCameraManager>.instance.SetCameraMoveSpeed(speed);
			yield return new WaitWhile(delegate
			{
				Vector3 position = controlCharacter.transform.position;
				Vector3 bottomPosition = fall.bottomObject.transform.position;
				// Each frame lowers y by speed * deltaTime, clamped so it never goes below the
				// bottom object. For example, with y 10, bottom 2, speed 5 and deltaTime 0.1, y
				// becomes 9.5. From y 2.2 it becomes max(2, 1.7) = 2.
				position.y = Mathf.Max(bottomPosition.y, position.y - speed * SingletonMonoBehaviour<GameManager>.instance.deltaTime);
				controlCharacter.SetPosition(position);
				Vector3 newPosition = controlCharacter.transform.position;
				// The position is read back after SetPosition. The wait ends once y is no longer
				// above the bottom, which is exact here because of the clamp.
				return (newPosition.y > fall.bottomObject.transform.position.y) ? true : false;
			});
			SingletonMonoBehaviour<MainCameraManager>.instance.ResetCameraMoveSpeed();
			// The landing animation's last callback returns the character to its idle state. The
			// next wait holds until that animation stops playing.
			controlCharacter.PlayAnimation("f_fallEnd", crossFade: true, 0.1f, 1f, 0f, null, delegate
			{
			}, delegate
			{
				controlCharacter.PlayAnimation(controlCharacter.idleStateName, crossFade: true);
			});
			yield return new WaitWhile(() => controlCharacter.animCtrl.playing == true);
			List<FieldCharacter> characterList = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList;
			// The other party members are placed in formation around the landed control character,
			// by their characterIndex, and take its rotation.
			for (int i = 0; i < characterList.Count; i++)
			{
				FieldCharacter fieldCharacter = characterList[i];
				if (!(fieldCharacter == controlCharacter))
				{
					fieldCharacter.SetPosition(PlacementManager.GetPlayerPlacementPosition(controlCharacter.transform, fieldCharacter.characterIndex));
					fieldCharacter.transform.rotation = controlCharacter.transform.rotation;
				}
			}
			// The party fades back in, the camera is locked, the NavMesh agents come back on and
			// the saved floor snap setting is restored.
			SingletonMonoBehaviour<FieldPartyManager>.instance.SetFadeAlpha(0f, 1f, 0.5f);
			SingletonMonoBehaviour<FieldPartyManager>.instance.SetShadowRate(0f, 1f, 0.5f, ignoreControlCharacter: false);
			SingletonMonoBehaviour<MainCameraManager>.instance.cameraLock = true;
			SingletonMonoBehaviour<FieldPartyManager>.instance.SetNavMeshAgentEnable(true);
			controlCharacter.isFloorSnap = prevFloorSnap;
			isRunning = false;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
			yield break;
		}

		/// <summary>
		/// With restart true, the player has been caught by the patrol. It turns to them, talks,
		/// and the party is sent back to the restart point. With restart false, the player knocks
		/// the patrol out and that is saved.
		/// </summary>
		public IEnumerator Run(FieldGimmickPatrol patrol, bool restart = false)
		{
			if (patrol == null)
			{
				yield break;
			}
			// Only isRunning is set here; EventManager.isRunningGimmick is left unchanged on both
			// paths.
			isRunning = true;
			FieldCharacter controlCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
			if (restart)
			{
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.GIMMICK_50);
				Transform nodeTrans = patrol.transform.FindInChildren("PG_STATUS_01");
				if (null != nodeTrans)
				{
					PlayEffect("eff_eve_100_00", nodeTrans.position.x, nodeTrans.position.y + 0.8f, nodeTrans.position.z);
				}
				System.Action onFinish = delegate
				{
					patrol.PlayGimmickAnimation("f_idleLoop", crossFade: true);
				};
				// The same callback handles both a finished and a cancelled spin, so the patrol
				// goes back to its idle loop either way. The walk loop plays only if the spin
				// actually started.
				patrol.transMoveCtrl.SpinToPos(540f, controlCharacter.transform.position.x, controlCharacter.transform.position.z, onFinish: onFinish, onCancel: onFinish);
				if (patrol.transMoveCtrl.spinning)
				{
					patrol.PlayGimmickAnimation("f_walkLoop", crossFade: true);
				}
				yield return new WaitWhile(() => patrol.transMoveCtrl.spinning == true);
				ShowTalkWindow(null, null, new string[1]
				{
					SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD1501")
				});
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.showing == true);
				// Counts a sneaking failure against this patrol's placement, so events keyed to
				// SneakingFailure can react to it.
				SingletonMonoBehaviour<EventManager>.instance.AddCounter(patrol.placementId, ExcelDefine.EventTrigger.SneakingFailure);
				// The party is repositioned while the screen is faded to black, and the screen
				// fades back in afterward.
				SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskBack.StartFade(0f, 1f, 0.5f);
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskBack.fading == true);
				// If no collision data exists for m_restartPosId, the party stays where it is, but
				// the camera and patrols are still reset.
				MstPlacementCollisionData.Param collisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(patrol.placementData.m_restartPosId);
				if (collisionData != null)
				{
					Vector3 restartPosition = new Vector3(collisionData.m_posX, collisionData.m_posY, collisionData.m_posZ);
					controlCharacter.SetPosition(restartPosition);
					controlCharacter.transform.SetEulerAnglesY(collisionData.m_rotY);
					// Party members are placed by loop index, not characterIndex, and all take the
					// restart yaw.
					for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
					{
						FieldCharacter fieldCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
						Vector3 playerPlacementPosition = PlacementManager.GetPlayerPlacementPosition(controlCharacter.transform, i);
						fieldCharacter.SetPosition(playerPlacementPosition);
						fieldCharacter.transform.SetEulerAnglesY(collisionData.m_rotY);
					}
				}
				SingletonMonoBehaviour<MainCameraManager>.instance.SetTarget(controlCharacter.transform, positionReset: true);
				// Every patrol in the field is reset, not only the one that caught the player.
				List<FieldGimmick> patrolList = SingletonMonoBehaviour<FieldGimmickManager>.instance.GetGimmickList<FieldGimmickPatrol>();
				if (!patrolList.IsNullOrEmpty())
				{
					for (int i = 0; i < patrolList.Count; i++)
					{
						FieldGimmickPatrol fieldGimmickPatrol = patrolList[i] as FieldGimmickPatrol;
						fieldGimmickPatrol.Reset();
					}
				}
				SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskBack.StartFade(1f, 0f, 0.5f);
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskBack.fading == true);
				// If a sneaking event fires for this placement, the coroutine ends here. The other
				// path reaches the same flag reset.
				if (SneakingEventCheck(patrol.placementId))
				{
					isRunning = false;
					yield break;
				}
			}
			else
			{
				string characterId = controlCharacter.GetUniqueId();
				// The attack animation is loaded on demand, and the coroutine waits for
				// m_loadingAssetCount to reach zero before playing it.
				LoadResourceAnimation(characterId, 0, new string[1]
				{
					"s_attack_03"
				});
				yield return new WaitWhile(() => m_loadingAssetCount > 0);
				PlayAnimation(characterId, "s_attack_03");
				// After 0.66 seconds, using the pausable wait, the hit sound plays and the patrol
				// is switched off. The faint is saved only once both the patrol's and the player's
				// animations have finished.
				yield return new WaitForSecondsWithPause(0.66f);
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.PATROL_ATTACK);
				patrol.SetOff(true);
				yield return new WaitWhile(() => patrol.playingAnimation == true);
				yield return new WaitWhile(() => controlCharacter.animCtrl.playing == true);
				SingletonMonoBehaviour<SaveDataManager>.instance.SetPatrolFaint(patrol.placementId, value: true);
			}
			isRunning = false;
			yield break;
		}

		/// <summary>
		/// Handles an obstacle in one of two ways. If it needs key items, the player is asked to
		/// use them and, on acceptance, the keys are consumed and the release is saved. Otherwise
		/// it is destroyed, and that destruction is saved.
		/// </summary>
		public IEnumerator Run(FieldGimmickObstacle obstacle)
		{
			if (obstacle == null)
			{
				yield break;
			}
			FieldCharacter controlCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
			if (null == controlCharacter)
			{
				yield break;
			}
			isRunning = true;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = true;
			List<MstPresentData.Param> keyPresentList = obstacle.GetKeyPresentList();
			if (!keyPresentList.IsNullOrEmpty())
			{
				int selectIndex = 0;
				// A sub-coroutine shows the lost-text prompt with the key list and reports a
				// selection index through the callback. A negative index means the player
				// declined, and then nothing is consumed or saved.
				yield return StartCoroutine(Run(obstacle.GetLostTextId(), keyPresentList, delegate(int ret)
				{
					selectIndex = ret;
				}));
				if (selectIndex < 0)
				{
					isRunning = false;
					SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
				}
				else
				{
					// The keys are removed only after the release animation finishes. Then the
					// release is recorded in the save data and on the obstacle itself.
					yield return StartCoroutine(GenerateAnimationCoroutine(obstacle));
					SingletonMonoBehaviour<ItemManager>.instance.SubItem(keyPresentList);
					SingletonMonoBehaviour<SaveDataManager>.instance.SetObstacleReleaseKey(obstacle.placementId, value: true);
					obstacle.SetLostRelease();
					isRunning = false;
					SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
				}
				yield break;
			}
			// If an access event is registered for this placement, that event takes over and SetOn
			// is skipped. The destruction is saved in both cases.
			if (!GimmickAccessEventCheck(obstacle.placementId))
			{
				obstacle.SetOn(true);
			}
			SingletonMonoBehaviour<SaveDataManager>.instance.SetObstacleDestruction(obstacle.placementId, value: true);
			isRunning = false;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
			yield break;
		}

		/// <summary>
		/// Handles a bronze statue in one of two ways. A Statue gives its item after the player
		/// confirms. A Pedestal lets the player place one of several valuable items on it, which
		/// spawns a matching statue. The right item opens linked doors; a wrong one destroys the
		/// spawned statue.
		/// </summary>
		public IEnumerator Run(FieldGimmickBronzeStatue bronzeStatue)
		{
			if (bronzeStatue == null)
			{
				yield break;
			}
			MstBronzeStatuePlacementData.Param placementData = bronzeStatue.placementData;
			if (placementData == null)
			{
				yield break;
			}
			isRunning = true;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = true;
			switch ((ExcelDefine.BronzeStatueType)placementData.m_bronzeStatueType)
			{
			case ExcelDefine.BronzeStatueType.Statue:
			{
				string question = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD1301");
				// The static question text contains the <PRESENT_NAME> placeholder, which is
				// replaced with the item's display name.
				question = question.Replace("<PRESENT_NAME>", SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(placementData.m_itemId));
				UiCommon.ShowYesNoSelectWindow(question);
				yield return new WaitWhile(() => UiCommon.IsYesNoSelectWindowShowing() == true);
				if (UiCommon.IsSelectNo())
				{
					isRunning = false;
					SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
					yield break;
				}
				// On yes, the statue gimmick is deleted and exactly one of m_itemId is granted.
				// The item is added to the inventory only after the reward window closes, and the
				// statue is then marked ended in the save data.
				SingletonMonoBehaviour<FieldGimmickManager>.instance.Delete(bronzeStatue);
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.GIMMICK_34);
				List<MstPresentData.Param> presentDataList = new List<MstPresentData.Param>(1);
				MstPresentData.Param presentData = new MstPresentData.Param();
				presentData.m_itemId = placementData.m_itemId;
				presentData.m_itemNum = 1;
				presentDataList.Add(presentData);
				ShowSystemWindowFromPresentList(presentDataList);
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);
				SingletonMonoBehaviour<ItemManager>.instance.AddItem(presentDataList);
				SingletonMonoBehaviour<SaveDataManager>.instance.SetBronzeStatueEnd(placementData.m_id, value: true);
				break;
			}
			case ExcelDefine.BronzeStatueType.Pedestal:
			{
				SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(placementData.m_textId));
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);
				// A pedestal with no m_itemId only shows its text. The flags are then cleared at
				// the common exit.
				if (placementData.m_itemId.IsNullOrEmpty())
				{
					break;
				}
				// m_itemParam holds alternating item and gimmick ids. For example, four entries
				// a,b,c,d give items a,c and gimmicks b,d. A list that is empty, shorter than 2 or
				// of odd length ends the event without a selection.
				string[] split = Common.DelimiterToArray(placementData.m_itemParam);
				if (split.IsNullOrEmpty() || split.Length < 2 || split.Length % 2 != 0)
				{
					isRunning = false;
					SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
					yield break;
				}
				List<string> itemIdList = new List<string>();
				List<string> gimmickIdList = new List<string>();
				for (int i = 0; i < split.Length; i += 2)
				{
					itemIdList.Add(split[i]);
					gimmickIdList.Add(split[i + 1]);
				}
				List<Item> itemList = new List<Item>();
				List<Item> valuableItemList = SingletonMonoBehaviour<ItemManager>.instance.GetItemList(ItemCategory.Valuable);
				// Only pair items the player holds in the Valuable category are offered, in pair
				// order. If none are held, the event ends quietly.
				for (int i = 0; i < itemIdList.Count; i++)
				{
					Item item = valuableItemList.Find((Item valuableItem) => valuableItem.itemId == itemIdList[i]);
					if (item != null)
					{
						itemList.Add(item);
					}
				}
				if (itemList.IsNullOrEmpty())
				{
					break;
				}
				SingletonMonoBehaviour<UiManager>.instance.uiItemSelectWindow.Open(itemList, resetSelectUi: true, UiItemSelectWindow.DecideText.Put);
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiItemSelectWindow.showing == true);
				if (SingletonMonoBehaviour<UiManager>.instance.uiItemSelectWindow.selectedItem == null)
				{
					isRunning = false;
					SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
					yield break;
				}
				Item selectedItem = SingletonMonoBehaviour<UiManager>.instance.uiItemSelectWindow.selectedItem;
				// The selected item came from that offered list, so its id is present in
				// itemIdList, and the index picks the matching gimmick id.
				int index = itemIdList.FindIndex((string itemId) => itemId == selectedItem.itemId);
				// The new placement data keeps the pedestal's id and position but takes the
				// gimmick from the chosen pair. The created statue is parented to the pedestal.
				MstBronzeStatuePlacementData.Param newBronzeStatuePlacementData = new MstBronzeStatuePlacementData.Param();
				newBronzeStatuePlacementData.m_id = placementData.m_id;
				newBronzeStatuePlacementData.m_placementPosId = placementData.m_placementPosId;
				newBronzeStatuePlacementData.m_gimmickId = gimmickIdList[index];
				FieldGimmickBronzeStatue newBronzeStatue = null;
				yield return StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.Create(newBronzeStatuePlacementData, delegate(FieldGimmickBronzeStatue ret)
				{
					if (null != ret)
					{
						newBronzeStatue = ret;
						newBronzeStatue.transform.parent = bronzeStatue.transform;
					}
				}));
				LoadResourceEffect("eff_gm_005_00", 1);
				yield return new WaitWhile(() => m_loadingAssetCount > 0);
				PlayEffect("eff_gm_005_00", newBronzeStatue.transform.position.x, newBronzeStatue.transform.position.y, newBronzeStatue.transform.position.z);
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.GIMMICK_35);
				// The item named by the placement is the correct one. Each BronzeStatue-type door
				// sharing this placement id is opened in turn: the camera moves to it, waits for
				// its animation, then pauses 1 second. The camera then returns to the target it
				// had before.
				if (selectedItem.itemId == placementData.m_itemId)
				{
					List<FieldGimmick> gimmickList = SingletonMonoBehaviour<FieldGimmickManager>.instance.GetGimmickList(placementData.m_id);
					if (!gimmickList.IsNullOrEmpty())
					{
						Transform transTraceTarget = SingletonMonoBehaviour<MainCameraManager>.instance.transTraceTarget;
						for (int i = 0; i < gimmickList.Count; i++)
						{
							FieldGimmick fieldGimmick = gimmickList[i];
							FieldGimmickDoor fieldGimmickDoor = fieldGimmick as FieldGimmickDoor;
							if (!(null == fieldGimmickDoor) && fieldGimmickDoor.doorType == FieldGimmickDoor.DoorType.BronzeStatue)
							{
								yield return StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.SetCameraTarget(fieldGimmick.transform));
								fieldGimmick.SetOn(true);
								yield return new WaitWhile(() => fieldGimmick.playingAnimation == true);
								yield return new WaitForSecondsWithPause(1f);
							}
						}
						yield return StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.ResetCameraTarget(transTraceTarget));
					}
					// Both statues are made invalid and the pedestal is saved as ended, so it
					// cannot be used again. The placed item is consumed.
					newBronzeStatue.isInvalid = true;
					bronzeStatue.isInvalid = true;
					SingletonMonoBehaviour<SaveDataManager>.instance.SetBronzeStatueEnd(placementData.m_id, value: true);
					SingletonMonoBehaviour<ItemManager>.instance.SubItem(selectedItem);
					break;
				}
				// A wrong item loads the failure effects first. GimmickFailureEventCheck receives
				// a callback that deletes the spawned statue. When it returns false, the sound and
				// effects play here and the statue is deleted directly.
				LoadResourceEffect("eff_gm_008_00", 1);
				LoadResourceEffect("eff_gm_009_00", 1);
				yield return new WaitWhile(() => m_loadingAssetCount > 0);
				System.Action eventEndCallback = delegate
				{
					SingletonMonoBehaviour<FieldGimmickManager>.instance.Delete(newBronzeStatue);
				};
				if (!GimmickFailureEventCheck(placementData.m_id, eventEndCallback))
				{
					SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.GIMMICK_36);
					PlayEffect("eff_gm_008_00", newBronzeStatue.transform.position.x, newBronzeStatue.transform.position.y, newBronzeStatue.transform.position.z);
					PlayEffect("eff_gm_009_00", newBronzeStatue.transform.position.x, newBronzeStatue.transform.position.y, newBronzeStatue.transform.position.z);
					SingletonMonoBehaviour<FieldGimmickManager>.instance.Delete(newBronzeStatue);
				}
				// The wrong item is consumed as well, whichever failure path ran.
				SingletonMonoBehaviour<ItemManager>.instance.SubItem(selectedItem);
				break;
			}
			}
			isRunning = false;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
			yield break;
		}
	}
}
