/*
 * Stages scripted camera and party moves for events, shows party chat, and runs the field
 * gimmicks: item boxes, shining points, artifact releases, destructions and save points. Each
 * public Run overload sets isRunning before its first yield and clears it on every later exit; the
 * item box and destruction overloads also set and clear EventManager.isRunningGimmick. Key-item
 * gates go through the private Run(string, ...) helper, which reports the chosen index through a
 * callback, with -1 meaning the release is refused. Most steps wait on a UiManager window's
 * showing flag, so a sequence moves on only after the player closes each window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Garveto
{
	public partial class EventController : PauseMonoBehaviour
	{
		/// <summary>
		/// Unless EventManager disables it, resets the camera parameters. An unlocked camera is
		/// tweened over 0.5 s to the pose that SimulateSetTarget predicts for the trace target,
		/// then locked. The trailing waits run in both cases, so a pending move or spin finishes
		/// before the move speed is reset and m_eventStartCameraTarget is cleared.
		/// </summary>
		private IEnumerator ResetCameraCoroutine()
		{
			if(!SingletonMonoBehaviour<EventManager>.instance.disableEventEndResetCamera) {
				SingletonMonoBehaviour<MainCameraManager>.instance.ResetParameter();
				SingletonMonoBehaviour<MainCameraManager>.instance.ResetFloorParameter();

				float time = 0.5f;

				if(!SingletonMonoBehaviour<MainCameraManager>.instance.cameraLock) {
					ResetCameraTarget(time);

					// The angle is read before the simulation, so the spin below targets the angle
					// held at this point.
					Vector3 angle = SingletonMonoBehaviour<MainCameraManager>.instance.cameraAngle;

					// The lock is held only around the simulation and dropped before the tweens
					// start; it is set again once both tweens have finished.
					SingletonMonoBehaviour<MainCameraManager>.instance.cameraLock = true;

					Vector3 cameraPos = SingletonMonoBehaviour<MainCameraManager>.instance.SimulateSetTarget(SingletonMonoBehaviour<MainCameraManager>.instance.transTraceTarget);

					SingletonMonoBehaviour<MainCameraManager>.instance.cameraLock = false;

					SingletonMonoBehaviour<MainCameraManager>.instance.SpinCameraAngleFromTime(angle.x, angle.y, angle.z, time);
					SingletonMonoBehaviour<MainCameraManager>.instance.MoveCameraPositionFromTime(cameraPos, time);

					// Position and rotation tweens are awaited one after the other; both must be
					// idle before the camera is relocked.
					yield return new WaitWhile(() => SingletonMonoBehaviour<MainCameraManager>.instance.moving == true);

					yield return new WaitWhile(() => SingletonMonoBehaviour<MainCameraManager>.instance.spinning == true);

					SingletonMonoBehaviour<MainCameraManager>.instance.cameraLock = true;
				}

				// Runs for locked and unlocked cameras alike; for a locked camera this is the only
				// target reset.
				ResetCameraTarget(time);
			}
			yield return new WaitWhile(() => SingletonMonoBehaviour<MainCameraManager>.instance.moving == true);
			yield return new WaitWhile(() => SingletonMonoBehaviour<MainCameraManager>.instance.spinning == true);

			SingletonMonoBehaviour<MainCameraManager>.instance.ResetCameraMoveSpeed();

			m_eventStartCameraTarget = null;
		}

		/// <summary>
		/// Places each party member on a circle of radius PARTY_CHAT_RADIUS around centerPos at
		/// slot i*2, where slot k lies at angle*k degrees (sin gives x, cos gives z, so slot 0 is
		/// on +z). Example: angle 45 and member 1 give slot 2, at 90 degrees, so x = center.x + R
		/// and z = center.z. Each used slot is removed from posNumber, so AppearanceParty only
		/// takes the slots left over.
		/// </summary>
		private IEnumerator MoveParty(Vector3 centerPos, float angle, int partyCount, List<int> posNumber)
		{
			int count = SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount;

			float radAngle = angle * Mathf.Deg2Rad;

			for(int i = 0; i < count; i++) {
				int number = i * 2;
				float x = centerPos.x + Mathf.Sin(radAngle * number) * PARTY_CHAT_RADIUS;
				float z = centerPos.z + Mathf.Cos(radAngle * number) * PARTY_CHAT_RADIUS;

				var party = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i].GetParameter<PlayerParameter>();
				if(party != null) {
					// A character without a PlayerParameter is not moved, but its slot is still
					// removed below.
					MoveCharacterToXZ(party.characterId, 6f, x, z, null, null, 1, 0, 0);
				}
				posNumber.Remove(number);
			}

			bool[] isSpin = new bool[count];

			// Each member gets one spin toward centerPos once it stops moving. The wait ends only
			// when every member is idle and has been given its spin; isSpin keeps a member from
			// being spun twice.
			yield return new WaitWhile(() =>
			{
				bool ret = false;
				for(int i = 0; i < count; i++) {
					FieldCharacter character = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
					if(character.transMoveCtrl.moving || character.transMoveCtrl.spinning) {
						ret = true;
						continue;
					}
					if(isSpin[i] == false) {
						isSpin[i] = true;
						SpinCharacterToXYZ(null, 540f, centerPos.x, centerPos.y, centerPos.z, 0, 0, null, null, character);
						ret = true;
						continue;
					}
				}
				return ret;
			});
		}

		/// <summary>
		/// Spawns the listed characters in list order, each at the current front entry of posNumber
		/// on the same circle, at the control character's height. posNumber must hold at least as
		/// many entries as the list, or posNumber[0] throws.
		/// </summary>
		private IEnumerator AppearanceParty(Vector3 centerPos, float angle, int partyCount, List<string> appearanceCharacterList, List<int> posNumber)
		{
			float radAngle = angle * Mathf.Deg2Rad;

			float posY = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter.transform.position.y;

			for(int i = 0; i < appearanceCharacterList.Count; i++) {
				int number = posNumber[0];
				float x = centerPos.x + Mathf.Sin(radAngle * number) * PARTY_CHAT_RADIUS;
				float z = centerPos.z + Mathf.Cos(radAngle * number) * PARTY_CHAT_RADIUS;

				// Yaw 180 + angle*slot faces the circle's center. Example: angle 45 and slot 1 put
				// the character in the 45-degree direction with yaw 225, which points back toward
				// centerPos.
				float angleY = 180f + angle * number;

				AppearanceCharacter(appearanceCharacterList[i], x, posY, z, angleY, "f_idleLoop");

				posNumber.Remove(posNumber[0]);

				// Staggers the spawns by 0.1 s.
				yield return new WaitForSeconds(0.1f);
			}
			// Waits while the party manager is still creating characters or any event character is
			// still in a color animation.
			yield return new WaitWhile(() =>
			{
				if(SingletonMonoBehaviour<FieldPartyManager>.instance.creatingCount > 0) {
					return true;
				}
				for(int i = 0; i < m_characterList.Count; i++) {
					if(m_characterList[i].colorController.isAnimation) {
						return true;
					}
				}
				return false;
			});
		}

		/// <summary>
		/// Fades each listed character from 1 to 0 over 0.3 s, waits for every color animation to
		/// end, then calls DisappearCharacter.
		/// </summary>
		private IEnumerator DisappearParty(List<string> appearanceCharacterList)
		{
			for(int i = 0; i < appearanceCharacterList.Count; i++) {
				FadeObject(appearanceCharacterList[i], 1f, 0f, 0.3f);
			}

			yield return new WaitWhile(() =>
			{
				for(int i = 0; i < m_characterList.Count; i++) {
					if(m_characterList[i].colorController.isAnimation) {
						return true;
					}
				}
				return false;
			});

			DisappearCharacter();
		}

		/// <summary>
		/// Text is looked up by the first entry's id only; entry i pairs the speaker param[i] with
		/// the lines in text[i]. With no text, the chat ends at once: the event characters are
		/// dropped, the Event resources are unloaded and isRunning is cleared, and no window opens.
		/// </summary>
		private IEnumerator ShowPartyChatText(List<MstPartyChatData.Param> param)
		{
			List<List<string>> text = SingletonMonoBehaviour<MasterDataManager>.instance.GetPartyChatText(param[0].m_id);
			if(text == null) {
				m_characterList.Clear();
				SingletonMonoBehaviour<ResourcesManager>.instance.UnloadCategory(ResourcesLoadCategory.Event);
				isRunning = false;
				yield break;
			}

			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.Event);

			bool isBreak = false;
			for(int i = 0; i < param.Count; i++) {
				if(isBreak) {
					break;
				}
				SetTalkWindowCharacterName(param[i].m_characterId);
				ShowTalkWindow(null, null, text[i].ToArray());
				// Each speaker's window must close before the next speaker's name and lines are
				// set.
				yield return new WaitWhile(() =>
				{
					if(SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.showing) {
						return true;
					}
					return false;
				});
			}
			// The help window opened above stays up for the whole chat.
			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
		}

		/// <summary>
		/// Asks whether to spend the key items. If the release is not enabled, a message is shown
		/// and the callback receives -1. Otherwise the window gets one entry: the key's name, an
		/// empty description and the key item list. The callback receives the window's selectIndex
		/// before the window is deleted.
		/// </summary>
		IEnumerator Run(string key, List<MstPresentData.Param> keyPresentList, Action<int> callback)
		{
			if(!SingletonMonoBehaviour<GameManager>.instance.IsEnableLostRelease()) {
				ShowSystemWindow(new string[] { SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD2011") });
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);
				callback.Call<int>(-1);
				yield break;
			}

			List<string> nameList = new List<string>();
			nameList.Add(SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(key));

			List<string> descriptionList = new List<string>();
			descriptionList.Add(string.Empty);

			List<List<MstPresentData.Param>> presentList = new List<List<MstPresentData.Param>>();
			presentList.Add(keyPresentList);

			yield return SingletonMonoBehaviour<UiManager>.instance.CreateGenerateSystemWindow(nameList, descriptionList, presentList, UiGenerateSystemWindow.Type.Gimmick);

			yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemWindow.showing == true);

			callback.Call<int>(SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemWindow.selectIndex);

			SingletonMonoBehaviour<UiManager>.instance.DeleteGenerateSystemWindow();
		}

		/// <summary>
		/// 宝箱取得
		/// </summary>
		public IEnumerator Run(FieldGimmickItemBox itemBox)
		{
			// A null box returns before any flag is set.
			if(itemBox == null) {
				yield break;
			}

			isRunning = true;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = true;

			// Key path: a negative index cancels. Otherwise the key items are consumed, the
			// release is saved and the generate animation plays, and the coroutine ends without
			// running the opening steps below.
			List<MstPresentData.Param> keyPresentList = itemBox.GetKeyPresentList();
			if(!keyPresentList.IsNullOrEmpty()) {
				int selectIndex = 0;
				yield return StartCoroutine(Run(itemBox.GetLostTextId(), keyPresentList, (ret) =>
				{
					selectIndex = ret;
				}));

				if(selectIndex < 0) {
					isRunning = false;
					SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
					yield break;
				}

				SingletonMonoBehaviour<ItemManager>.instance.SubItem(keyPresentList);
				SingletonMonoBehaviour<SaveDataManager>.instance.SetItemBoxReleaseKey(itemBox.placementId, true);
				itemBox.SetLostRelease();

				yield return StartCoroutine(GenerateAnimationCoroutine(itemBox, null));

				isRunning = false;
				SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
				yield break;
			}

			if(!itemBox.keyFlag.IsNullOrEmpty()) {
				string[] key = Common.DelimiterToArray(itemBox.keyFlag);
				// Finds the first flag whose event value is 0 or less. Example: with flags A=1 and
				// B=0, index is 1, so the box stays shut. Only when every flag is set does the
				// second message appear and the opening go ahead.
				int index = Array.FindIndex(key,(string flag) => SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(flag) <= 0);
				if(index >= 0) {
					SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD0006"));

					yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);

					isRunning = false;
					SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
					yield break;
				}

				SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD0007"));

				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);
			}

			// The opening animation must finish before the contents are looked up and shown.
			itemBox.SetOn(true);

			yield return new WaitWhile(() => itemBox.playingAnimation == true);

			List<MstPresentData.Param> presentDataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(itemBox.presentId);

			// Items are added only after the window closes. If they can't be obtained, the box is
			// switched back off, its animation is awaited, and OnFinish is not called.
			if(ItemCommon.IsEnableObtain(presentDataList)) {
				ShowSystemWindowFromPresentList(presentDataList);

				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);

				SingletonMonoBehaviour<ItemManager>.instance.AddItem(presentDataList);

				itemBox.OnFinish();

			}
			else {
				ShowSystemWindowFromPresentList(presentDataList, false);

				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);

				itemBox.SetOff(true);

				yield return new WaitWhile(() => itemBox.playingAnimation == true);

			}

			isRunning = false;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
		}

		public IEnumerator Run(FieldGimmickShiningPoint shiningPoint)
		{
			if(shiningPoint == null) {
				yield break;
			}

			isRunning = true;

			List<MstPresentData.Param> presentDataList = new List<MstPresentData.Param>();
			// ピカっと取得
			{
				// Copies into a new Param, so the increase below leaves shiningPoint.presentData
				// untouched.
				MstPresentData.Param p = new MstPresentData.Param();
				p.m_itemId = shiningPoint.presentData.m_itemId;
				p.m_itemNum = shiningPoint.presentData.m_itemNum;
				presentDataList.Add(p);
			}

			// ピカっと増量
			if(SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.FIELD_SHINING_POINT_ITEM_UP)) {
				// Adds 1 to every entry except MONEY, capped at 99 (5 becomes 6, 99 stays 99). The
				// memory item is appended after this loop, so it never gets the extra 1.
				for(int i = 0; i < presentDataList.Count; i++) {
					MstPresentData.Param p = presentDataList[i];
					if(p.m_itemId == "MONEY") {
						continue;
					}
					p.m_itemNum = Mathf.Min(p.m_itemNum + 1, 99);
				}
			}

			// ピカっと思い出
			if(shiningPoint.memoryPresentData != null) {
				presentDataList.Add(shiningPoint.memoryPresentData);
			}

			// Here the point is finished and the items added before the window opens. The recovery
			// ratios, the shining point count, the completion EXP and GimmickAccessEventCheck
			// apply only when the items can be obtained.
			if(ItemCommon.IsEnableObtain(presentDataList)) {
				shiningPoint.OnFinish();

				SingletonMonoBehaviour<ItemManager>.instance.AddItem(presentDataList);

				if(SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.FIELD_SHINING_POINT_RECOVERY)) {
					MstGlobalArtifactData.Param p = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalArtifactData();
					SingletonMonoBehaviour<FieldPartyManager>.instance.RecoveryRatio(p.m_shiningPointRecoveryHpRatio,p.m_shiningPointRecoveryMpRatio,p.m_shiningPointRecoveryEnergyRatio);
				}
				
				SingletonMonoBehaviour<GameManager>.instance.AddShiningPointCount();

				ShowSystemWindowFromPresentList(presentDataList);
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);

				// コンプで経験値獲得
				if(shiningPoint.isComplete) {
					// With no area data, the bonus EXP and its message are skipped.
					MstAreaData.Param areaData = SingletonMonoBehaviour<MasterDataManager>.instance.GetAreaData(shiningPoint.placementData.m_areaId);
					if(areaData != null) {
						SingletonMonoBehaviour<EventManager>.instance.GetExp(areaData.m_shiningPointCompleteBonus);

						string message = string.Format(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD1901"),areaData.m_shiningPointCompleteBonus);
						SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(message);
						yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);
					}
				}

				GimmickAccessEventCheck(shiningPoint.placementId);
			}
			else {
				ShowSystemWindowFromPresentList(presentDataList, false);
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);
			}

			isRunning = false;
		}

		public IEnumerator Run(FieldGimmickArtifactRelease artifactRelease)
		{
			if(artifactRelease == null) {
				yield break;
			}

			isRunning = true;

			// 解放メッセージ
			if(SceneChangeManager.isWorldMap) {
				SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD2101"));
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);
			}

			// 解放SE
			SingletonMonoBehaviour<SoundManager>.instance.PlaySe(854);

			MstArtifactData.Param artifactData = SingletonMonoBehaviour<MasterDataManager>.instance.GetArtifactDataFromNeedFlag(artifactRelease.placementData.m_startupFlag);
			// With no artifact matching the startup flag, the name message is skipped, but
			// OnFinish still runs.
			if(artifactData != null) {
				string message = string.Format(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD2102"),SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(artifactData.m_id));
				SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(message);
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);
			}

			artifactRelease.OnFinish();

			isRunning = false;
		}

		public IEnumerator Run(FieldGimmickDestruction destruction)
		{
			if(destruction == null) {
				yield break;
			}

			FieldCharacter controlCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
			// With no control character, the coroutine returns before any flag is set.
			if(controlCharacter == null) {
				yield break;
			}

			isRunning = true;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = true;

			// 貴重アイテム取得条件
			List<MstPresentData.Param> keyPresentList = destruction.GetKeyPresentList();
			if(!keyPresentList.IsNullOrEmpty()) {
				int selectIndex = 0;
				// Unlike the item box, the generate animation plays before the key items are
				// consumed and the release is saved. ReverseEventCheck then runs on the lost flag.
				yield return StartCoroutine(Run(destruction.GetLostTextId(), keyPresentList, (ret) =>
				{
					selectIndex = ret;
				}));

				if(selectIndex < 0) {
					isRunning = false;
					SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
					yield break;
				}

				yield return StartCoroutine(GenerateAnimationCoroutine(destruction, null));

				SingletonMonoBehaviour<ItemManager>.instance.SubItem(keyPresentList);
				SingletonMonoBehaviour<SaveDataManager>.instance.SetDestructionReleaseKey(destruction.placementId, true);
				destruction.SetLostRelease();

				ReverseEventCheck(destruction.GetLostFlag());

				isRunning = false;
				SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
				yield break;
			}

			// Only a machinery control character can destroy the gimmick; any other gets a message
			// and the gimmick is left untouched.
			if(!controlCharacter.isMachinery) {
				SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD1101"));

				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);

				isRunning = false;
				SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
				yield break;
			}

			LoadResourceEffect("eff_gm_011_00", 1, ResourcesLoadCategory.Field);
			LoadResourceEffect(destruction.explosionEffectId, 1, ResourcesLoadCategory.Field);

			// Both effects must finish loading before they can play.
			yield return new WaitWhile(() => m_loadingAssetCount > 0);

			Transform nodeRight = controlCharacter.transform.FindInChildren("EF_RIGHT_EYE");
			Transform nodeLeft = controlCharacter.transform.FindInChildren("EF_LEFT_EYE");

			SingletonMonoBehaviour<SoundManager>.instance.PlaySe(538);
			// If an eye node is missing, its effect plays at the character's position instead, so
			// two effects always play.
			if(nodeRight != null) {
				PlayEffect("eff_gm_011_00", nodeRight.position.x, nodeRight.position.y, nodeRight.position.z);
			}
			else {
				PlayEffect("eff_gm_011_00", controlCharacter.transform.position.x, controlCharacter.transform.position.y, controlCharacter.transform.position.z);
			}
			if(nodeLeft != null) {
				PlayEffect("eff_gm_011_00", nodeLeft.position.x, nodeLeft.position.y, nodeLeft.position.z);
			}
			else {
				PlayEffect("eff_gm_011_00", controlCharacter.transform.position.x, controlCharacter.transform.position.y, controlCharacter.transform.position.z);
			}

			if(!destruction.explosionEffectId.IsNullOrEmpty()) {
				PlayEffect(destruction.explosionEffectId, destruction.transform.position.x, destruction.transform.position.y, destruction.transform.position.z);

				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(539);
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(540);
			}

			List<MstPresentData.Param> fixPresentData = null;
			if(!destruction.presentId.IsNullOrEmpty()) {
				fixPresentData = ItemCommon.GetDropItemList(destruction.presentId);

				// Walks backward so RemoveAt does not skip the entry that slides into the removed
				// index.
				for(int i = fixPresentData.Count - 1; i >= 0; i--) {
					if(fixPresentData[i].m_itemId == "EMPTY") {
						fixPresentData.RemoveAt(i);
					}
				}
			}

			// No presentId, or a drop list made only of EMPTY entries, finishes the gimmick with
			// no window.
			if(fixPresentData.IsNullOrEmpty()) {
				isRunning = false;
				SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
				destruction.OnFinish();
				yield break;
			}

			if(ItemCommon.IsEnableObtain(fixPresentData)) {
				ShowSystemWindowFromPresentList(fixPresentData);
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);

				SingletonMonoBehaviour<ItemManager>.instance.AddItem(fixPresentData);
				destruction.OnFinish();
			}
			else {
				ShowSystemWindowFromPresentList(fixPresentData, false);
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);
			}

			isRunning = false;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
		}


		public IEnumerator Run(FieldGimmickSavePoint savePoint)
		{
			if(savePoint == null) {
				yield break;
			}

			isRunning = true;

			// Same key-item flow as the destruction: animation first, then the items are consumed
			// and the release is saved through SetItemBoxReleaseKey. isRunningGimmick is never
			// touched here.
			List<MstPresentData.Param> keyPresentList = savePoint.GetKeyPresentList();
			if(!keyPresentList.IsNullOrEmpty()) {
				int selectIndex = 0;
				yield return StartCoroutine(Run(savePoint.GetLostTextId(), keyPresentList, (ret) =>
				{
					selectIndex = ret;
				}));

				if(selectIndex < 0) {
					isRunning = false;
					yield break;
				}

				yield return StartCoroutine(GenerateAnimationCoroutine(savePoint, null));

				SingletonMonoBehaviour<ItemManager>.instance.SubItem(keyPresentList);
				SingletonMonoBehaviour<SaveDataManager>.instance.SetItemBoxReleaseKey(savePoint.placementId, true);
				savePoint.SetLostRelease();

				isRunning = false;
				yield break;
			}

			// Without key items, the save window opens and the coroutine waits for it to close.
			SingletonMonoBehaviour<UiManager>.instance.uiSaveLoadWindow.Open(UiSaveLoadWindow.Type.Save, true, false);

			yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSaveLoadWindow.showing == true);

			isRunning = false;
		}
	}
}
