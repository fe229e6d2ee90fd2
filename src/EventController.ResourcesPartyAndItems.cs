/*
 * Lua event scripts call these methods to drive an event, which is why they take LuaTable or
 * params arrays and return 0/1 ints or Dictionary<object, object> rather than bools and structs.
 * Sequence preloading raises m_loadingAssetCount by the number of animation clips, effects and
 * effect files requested and lowers it once in each load callback. m_sePackDic is shared state:
 * GetMotionData registers SE packs as false (not yet loaded), and LoadResourceAnimationPlayer and
 * LoadResourceSe load a pack and mark it true. Other methods set one-way flags on EventManager or
 * defer work to its event-end callback. They also place the ship and airship, reorder the party,
 * add and remove items, and open the talk window while queuing its text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using NLua;

/// <summary>
/// LuaのEventコントローラ.
/// Luaスクリプト上でイベント進行機能を制御するクラスです.
/// </summary>
namespace Garveto
{
	///////////////////////////////////////////////////////////////////////////
	// EventController.
	///////////////////////////////////////////////////////////////////////////
	public partial class EventController : PauseMonoBehaviour
	{
		// シーケンス起動時のリソース先行ロード
		public void LoadResourceAnimationPlayer(string id, params LuaTable[] table)
		{
			// Returns before any state changes, so neither m_loadingAssetCount nor the SE packs
			// recorded in m_sePackDic are touched when no tables are passed.
			if (table.IsNullOrEmpty()) { return; }

			// An unknown character id also leaves everything untouched.
			FieldCharacter chara = FindCharacter(id);
			if (chara == null) { return; }

			PlayerParameter param = chara.GetParameter<PlayerParameter>();

			// Keyed by the resolved character name from GetCharacterName. When several table
			// entries resolve to the same model, their clip lists are merged under one key.
			Dictionary<string, List<string>> animationFileNameList = new Dictionary<string, List<string>>();	// モデルごとのクリップを格納
			// Maps an effect name to its pool size. GetMotionData adds one for every motion row
			// that references the effect.
			Dictionary<string, int> initEffectList = new Dictionary<string, int>();		// エフェクトの先行プール分

			for (int i = 0; i < table.Length; i++) {

				// Each table entry may hold "Animation" (a motion data id, or a clip name used
				// directly) and "Machinery" (an ExcelDefine.EventStartMachinery value).
				Dictionary<object, object> dict = m_lua.GetTableDict(table[i]);

				AnimationController animCtrl = null;

				// モデルごとのアニメーションデータ選別
				string model_name = (dict.ContainsKey("Animation") ? dict["Animation"] as string : string.Empty);
				// A missing key means 0. Convert.ToInt32 accepts whatever numeric type the Lua
				// value arrives as.
				int machinery = (dict.ContainsKey("Machinery") ? System.Convert.ToInt32(dict["Machinery"]) : 0);

				// 搭乗状態で元のモデル情報を分ける
				string prefab_name;
				// When the character has no machinery, "Machinery" is ignored and the character's
				// own prefab and animCtrl are used.
				if (!param.isHaveMachinery) {
					prefab_name = chara.prefabModel.name;
					animCtrl = chara.animCtrl;
				}
				else
				{
					// Values outside the named cases fall to default, which behaves the same as
					// None.
					switch ((ExcelDefine.EventStartMachinery)machinery)
					{
					default:
					case ExcelDefine.EventStartMachinery.None:
						prefab_name = chara.prefabModel.name;
						animCtrl = chara.animCtrl;
						break;

					// Board takes the prefab from the machinery master graphic id. It uses
					// animCtrl when chara.isMachinery is true and differAnimCtrl otherwise;
					// Descend below mirrors this with the character's own graphic id.
					case ExcelDefine.EventStartMachinery.Board:
						prefab_name = param.machineryParameter.masterData.m_graphicId;
						animCtrl = (chara.isMachinery ? chara.animCtrl : chara.differAnimCtrl);
						break;

					case ExcelDefine.EventStartMachinery.Descend:
						prefab_name = param.masterData.m_graphicId;
						animCtrl = (chara.isMachinery ? chara.differAnimCtrl : chara.animCtrl);
						break;
					}
				}

				// This converted name, not the raw id, becomes the dictionary key and the path
				// later passed to LoadAnimationClip.
				prefab_name = SingletonMonoBehaviour<ResourcesManager>.instance.GetCharacterName(prefab_name);

				List<string> animations = new List<string>();
				// GetMotionData returns false when no motion data exists for the id. In that case
				// the "Animation" value itself is queued as a clip unless it is a static clip. On
				// success it has already filled animations, initEffectList and m_sePackDic.
				bool result = GetMotionData(model_name, animCtrl, ref animations, ref initEffectList);
				if (!result && !animCtrl.IsStaticClip(model_name)) {
					animations.SafeAdd(model_name);
				}
				// Drops empty names; for example, a table with no "Animation" key yields an empty
				// model_name here.
				animations.RemoveAll(clip => clip.IsNullOrEmpty() == true);

				// Only models with at least one clip get a key, so the counting loop below counts
				// only requests that are really issued.
				if (!animations.IsNullOrEmpty()) {
					if (animationFileNameList.ContainsKey(prefab_name)) {
						animationFileNameList[prefab_name].SafeAddRange(animations);
					} else {
						animationFileNameList.Add(prefab_name, animations);
					}
				}
			}

			// 個数を取って、合計を足しこむ
			List<string> pre_file_pathes = new List<string>(animationFileNameList.Keys);
			// モデル用の事前ロードアセット
			for (int i = 0; i < pre_file_pathes.Count; i++) {
				// Example: two models with 3 and 2 clips plus one pooled effect raise the counter
				// by 6 before any request starts.
				m_loadingAssetCount += animationFileNameList[pre_file_pathes[i]].Count;
			}
			// エフェクトの事前ロードアセット
			m_loadingAssetCount += initEffectList.Count;

			// リソース取得リクエスト
			pre_file_pathes = new List<string>(animationFileNameList.Keys);
			// Every increment happens before the first request starts. A callback that fires
			// immediately therefore cannot drive the counter to zero while other requests are
			// still to be issued.
			for (int i = 0; i < pre_file_pathes.Count; i++) {
				List<string> clipList = animationFileNameList[pre_file_pathes[i]];
				for (int j = 0; j < clipList.Count; j++) {
					// One coroutine per clip, loaded under the Field category. The callback
					// decrements whatever clip comes back, so the count tracks completions, not
					// successes.
					StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadAnimationClip(
						pre_file_pathes[i],
						clipList[j],
						(string fileName, UnityEngine.AnimationClip clip) => {
							m_loadingAssetCount--;
						},
						ResourcesLoadCategory.Field
					));
				}
			}

			// Each effect is pooled once with its accumulated count; an effect referenced by three
			// motion rows is pooled three deep.
			pre_file_pathes = new List<string>(initEffectList.Keys);
			for (int i = 0; i < pre_file_pathes.Count; i++) {
				SingletonMonoBehaviour<EffectManager>.instance.LoadAndPooling(
					pre_file_pathes[i],
					initEffectList[pre_file_pathes[i]],
					(string filePath, bool result) => {
						// Decremented whether result is true or false.
						m_loadingAssetCount--;
					},
					ResourcesLoadCategory.Event
				);
			}

			// SEパックを上記の2ファイルと同じタイミングで事前ロード
			pre_file_pathes = new List<string>(m_sePackDic.Keys);
			// Only packs still marked false (registered by GetMotionData) are loaded, then marked
			// true so later calls skip them. These loads do not touch m_loadingAssetCount.
			for (int i = 0; i < pre_file_pathes.Count; i++)
			{
				if (!m_sePackDic[pre_file_pathes[i]])
				{
					// キューシートを事前ロード
					SingletonMonoBehaviour<SoundManager>.instance.AddSeCueSheet(pre_file_pathes[i]);
					m_sePackDic[pre_file_pathes[i]] = true;
				}
			}
		}

		// エフェクトの事前ロード
		public void LoadResourceEffect(string resourceName, int poolNum = 1, ResourcesLoadCategory loadCategory = ResourcesLoadCategory.Event)
		{
			// An empty name returns without changing the counter.
			if (string.IsNullOrEmpty(resourceName)) { return; }

			string effectPath = resourceName;

			// The name is first tried as an effect master id. If no row matches, it is used as the
			// effect path as given.
			MstEffectData.Param effectData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData(resourceName, false);
			if (effectData != null) { effectPath = effectData.m_effectName; }

			// This single increment is matched by the single decrement in the LoadAndPooling
			// callback.
			m_loadingAssetCount++;

			SingletonMonoBehaviour<EffectManager>.instance.LoadAndPooling(
				effectPath,
				poolNum,
				(string filePath, bool result) => {
					m_loadingAssetCount--;
				},
				loadCategory
			);
		}

		// シーケンス起動時のSE先行ロード
		public void LoadResourceSe(string sePack)
		{
			// SEパックを追加.
			if (m_sePackDic.ContainsKey(sePack)) { return; }

			// Entered as true because the cue sheet is loaded right here. A second call with the
			// same pack returns above, and the preload loop skips true entries.
			m_sePackDic.Add(sePack, true);

			// キューシートを事前ロード
			SingletonMonoBehaviour<SoundManager>.instance.AddSeCueSheet(sePack);
		}

		/// <summary>
		/// モーションデータからアセット情報を検出する
		/// </summary>
		/// <param name="motionDataId"></param>
		/// <param name="animCtrl"></param>
		/// <param name="clipName"></param>
		/// <param name="effectDic"></param>
		private bool GetMotionData(string motionDataId, AnimationController animCtrl, ref List<string> clipName, ref Dictionary<string, int> effectDic)
		{
			// Each returned row names one motion clip, an optional effect id and an SE pack.
			List<MstMotionData.Param> params_list = SingletonMonoBehaviour<MasterDataManager>.instance.GetMotionData(motionDataId, false);
			// A false result lets the caller treat motionDataId as a plain clip name instead.
			if (params_list.IsNullOrEmpty()) { return false; }

			for (int i = 0; i < params_list.Count; i++)
			{
				// 専用モーションのみダウンロードキューへ
				bool is_static_clip = animCtrl.IsStaticClip(params_list[i].m_motionName); 
				// Static clips are skipped, so only clips that need loading reach the download
				// list.
				if (!is_static_clip)
				{
					clipName.SafeAdd(params_list[i].m_motionName);
				}

				if (!params_list[i].m_effectId.IsNullOrEmpty())
				{
					MstEffectData.Param effectData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData(params_list[i].m_effectId, true);
					if (effectData != null && !effectData.m_effectName.IsNullOrEmpty())
					{
						if (effectDic.ContainsKey(effectData.m_effectName))
						{
							// Counts one per occurrence, so three rows with the same effect give a
							// pool size of 3.
							effectDic[effectData.m_effectName] += 1;
						}
						else
						{
							effectDic.Add(effectData.m_effectName, 1);
						}
					}
				}

				// New packs are recorded as not yet loaded. LoadResourceAnimationPlayer loads them
				// after its asset requests and flips them to true.
				if (!m_sePackDic.ContainsKey(params_list[i].m_sePack))
				{
					m_sePackDic.Add(params_list[i].m_sePack, false);
				}
			}
			// Returns true even if every clip was static, so the caller does not fall back to
			// treating the id as a clip.
			return true;
		}

		// イベントの終了時呼ばれるのを待つ
		public void SetWait(params int[] waitFlags)
		{
			// Null or empty input leaves m_waitFlag unchanged.
			if (waitFlags == null || waitFlags.Length <= 0) { return; }

			for (int i = 0; i < waitFlags.Length; i++)
			{
				WaitFlag flag = (WaitFlag)waitFlags[i];
				// ALL overrides everything and ends the loop. Otherwise each flag is ORed in, so
				// bits set by earlier calls stay set; nothing here clears them.
				if (flag == WaitFlag.ALL)
				{
					m_waitFlag = WaitFlag.ALL;
					break;
				}
				m_waitFlag = m_waitFlag | flag;
			}
		}

		/// <summary>
		/// 切り替え先シーンの更新
		/// </summary>
		/// <param name="id"></param>
		/// <param name="positionNumber"></param>
		public void ChangeScene(string id, int positionNumber = 1, int mapJumpExitType = 0)
		{
			// The scene change is deferred until the event ends by handing this closure to
			// EventManager. id, positionNumber and mapJumpExitType are captured now and read only
			// when the closure runs.
			System.Action endCallback = () =>
			{
				if (id.Equals("Title"))
				{
					SingletonMonoBehaviour<GameManager>.instance.ChangeScene(
						"Title" , SceneChangeManager.Scene.Title);
				}
				else
				{
					// Builds the jump point name with a two-digit number: positionNumber 3 gives
					// "MJP_TO_03" and 12 gives "MJP_TO_12".
					System.Text.StringBuilder sb = new System.Text.StringBuilder("MJP_TO_");
					sb.Append(positionNumber.ToString("D2"));

					SingletonMonoBehaviour<GameManager>.instance.ChangeScene(
						id, sb.ToString(), (ExcelDefine.MapJumpExitType)mapJumpExitType);
				}
			};
			
			SingletonMonoBehaviour<EventManager>.instance.SetEventEndCallback(endCallback, false);
		}

		/// <summary>
		/// 現在のフィールドシーン名を取得
		/// </summary>
		/// <returns></returns>
		public string GetCurrentSceneName()
		{
			return GameManager.GetPlacementSceneName(SceneChangeManager.currentSceneName);
		}

		/// <summary>
		/// 早期クリア判定を取得
		/// </summary>
		/// <returns></returns>
		public int IsEarlyTimeLimitClear()
		{
			// Converted to 1/0 for the Lua side.
			return (SingletonMonoBehaviour<EventManager>.instance.IsEarlyTimeLimitClear() ? 1 : 0);
		}

    /// <summary>
    /// 当たり判定データファイルがあるかどうか
    /// </summary>
    /// <returns></returns>
    public int IsCollisionData(string id)
    {
      
      MstPlacementCollisionData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(id, false);
      // 1 when collision data exists for the id, otherwise 0.
      return (param != null ? 1 : 0);
    }

		/// <summary>
		/// 当たり判定位置取得
		/// </summary>
		/// <param name="id"></param>
		public Dictionary<object, object> GetCollisionDataPosition(string id)
		{
			MstPlacementCollisionData.Param param =
				SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(id, true);
			// Lua receives nil when there is no collision data for the id.
			if (param == null) { return null; }

			// The stored X/Y/Z fields are packed into a Vector3 and converted by GetPositionDic
			// into the dictionary form Lua reads.
			return GetPositionDic(new Vector3(param.m_posX, param.m_posY, param.m_posZ));
		}

		/// <summary>
		/// 当たり判定Y角情報取得
		/// </summary>
		/// <returns></returns>
		public float GetCollisionDataAngleY(string id)
		{
			MstPlacementCollisionData.Param param =
				SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(id, true);
			// A missing entry returns 0, which Lua cannot tell apart from a real 0 rotation.
			if (param == null) { return 0.0f; }

			return param.m_rotY;
		}

		/// <summary>
		/// NPCの仮配置情報を取得.
		/// </summary>
		public float GetNpcCollisionDataAngleY(string id)
		{
			// NPCの仮配置情報のパラメータを取得.
			MstNpcPlacementData.Param npcPlacementDataParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetNpcPlacementDataFromId(id);

			// Unknown NPC ids give 0. Otherwise the angle comes from the collision data of the
			// NPC's move-range floor id.
			if (npcPlacementDataParam == null) { return 0F; }

			// 動作範囲床IDから情報を取得.
			return GetCollisionDataAngleY(npcPlacementDataParam.m_moveRangeFloorId);
		}


		// イベントが終わった際にパーティーメンバーのイン及びアウト処理を行わない
		public void DisablePartyInOutNotify()
		{
			// This and the Disable methods below only set a flag to true on EventManager; nothing
			// in this file sets them back to false.
			SingletonMonoBehaviour<EventManager>.instance.disablePartyInOutNotify = true;
		}

		/// <summary>
		/// アイテム獲得通知を行わない.
		/// </summary>
		public void DisableGetItemNotify()
		{
			SingletonMonoBehaviour<EventManager>.instance.disableGetItemNotify = true;
		}

		/// <summary>
		/// クエスト定義メインシーンに戻る共通処理を行わない.
		/// </summary>
		public void DisableFlowEndProcess()
		{
			SingletonMonoBehaviour<EventManager>.instance.disableFlowEndProcess = true;
		}

		/// <summary>
		/// イベントパーティーイン/アウト処理を行わないように設定する
		/// </summary>
		public void DisablePartyInOut()
		{
			SingletonMonoBehaviour<EventManager>.instance.disablePartyInOut = true;
		}

		/// <summary>
		/// クエストカウンターを加算しないように設定する
		/// </summary>
		public void DisableAddCounter()
		{
			SingletonMonoBehaviour<EventManager>.instance.disableAddCounter = true;
		}

		/// <summary>
		/// イベントスキップ無効設定
		/// </summary>
		public void DisableEventSkip()
		{
			SingletonMonoBehaviour<EventManager>.instance.disableEventSkip = true;
		}

		/// <summary>
		/// 現在連れているキャラクターのキャラクターインデックスをセーブデータから参照できるようにする
		/// </summary>
		public void SavePartyCharacterIndex()
		{
			//各パーティにいるキャラクターのインデックスを記録
			SingletonMonoBehaviour<EventManager>.instance.SavePartyCharacterIndex();
		}

		/// <summary>
		/// パーティー編成画面を開く
		/// </summary>
		public void PartyOrganizationWindow()
		{
			// キャンプメニューを開く
			SingletonMonoBehaviour<FieldPartyManager>.instance.disableSetCameraTarget = true;
			// Camera targeting is disabled on FieldPartyManager before the camp menu state is
			// pushed on the Party tab.
			SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateCamp(UiCampMenuWindow.Menu.Party, false));
		}

		/// <summary>
		/// 装備メニュー画面を開く
		/// </summary>
		public void EquipmentSpritniteWindow()
		{
			// キャンプメニューを開く
			SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateCamp(UiCampMenuWindowEquipment.Category.Spritnite, false));
		}

		/// <summary>
		/// プレパーティー編成を行う
		/// </summary>
		public void PartyOrganization(string party1 = null, string party2 = null, string party3 = null, string party4 = null)
		{
			// The fixed party members form the base order that the four slot arguments are applied
			// to.
			List<string> partyFixedList = SingletonMonoBehaviour<EventManager>.instance.partyFixedList;

			// Working copy, so partyFixedList itself is not reordered by the slot placement below.
			List<System.String> partyList = new List<string>(partyFixedList);

			// Slots are applied in order, 0 to 3, so later calls can shift earlier placements.
			// Example: [A,B] with party1=C gives [C,A,B]; then party2=A removes A and reinserts it
			// at 1, giving [C,A,B].
			PartyOrganization(ref partyList, party1, 0);
			PartyOrganization(ref partyList, party2, 1);
			PartyOrganization(ref partyList, party3, 2);
			PartyOrganization(ref partyList, party4, 3);

			//5枠以上いたら固定パーティ以外排除する
			for( int i = partyList.Count - 1; i > 0; --i)
			{
				if( partyList.Count <= 4 )
				{
					break;
				}
				if( partyFixedList.IndexOf(partyList[i]) >= 0 ) //固定パーティ以外を排除していく
				{
					continue;
				}

				partyList.Remove( partyList[i] );
			}
			
			List<PlayerParameter> savePlayerList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
			List<PlayerParameter> playerList = new List<PlayerParameter>(savePlayerList);
			// Sorting by the old characterIndex keeps non-party members in their previous relative
			// order when they are renumbered from 4 upwards.
			playerList.Sort((a, b) => a.characterIndex - b.characterIndex);

			int index = 4;

			for (int i = 0; i < playerList.Count; i++)
			{
				// Party members take their slot (0–3) as characterIndex; everyone else gets 4, 5,
				// and so on. Example: party [B,A] with players A,B,C,D gives A=1, B=0, C=4, D=5.
				int partyIndex = partyList.IndexOf(playerList[i].characterId);
				if (partyIndex >= 0) {
					//パーティリストに存在したプレイヤーなので、セーブデータのパーティキャラクターインデックス情報を更新しておく
					playerList[i].characterIndex = partyIndex;
				}
				else
				{
					playerList[i].characterIndex = index;
					index++;
				}
			}

			// Copies the new indices back into the save data list by characterId, so the save
			// order matches the party order.
			for (int i = 0; i < savePlayerList.Count; i++)
			{
				string id = savePlayerList[i].characterId;
				PlayerParameter param = playerList.Find(p => p.characterId.Equals(id) == true);
				if (param != null) { savePlayerList[i].characterIndex = param.characterIndex; }
			}

			for (int i = 0; i < partyList.Count; i++)
			{
				string id = partyList[i];
				// Party members are removed from m_appearanceCharacterList, so that list keeps
				// only characters outside the new party.
				var character = m_appearanceCharacterList.Find(chara => chara.GetUniqueId() == id);
				if (character != null)
				{
					m_appearanceCharacterList.Remove(character);
				}
			}

			if (!partyList.IsNullOrEmpty()) 
			{
				// Organization runs only when the event ends and on CoroutineManager rather than
				// this component. disableEventEndResetCamera is read when the callback fires, not
				// when it is registered.
				System.Action callback = () =>
				{
					bool isCameraReset = !SingletonMonoBehaviour<EventManager>.instance.disableEventEndResetCamera;
					SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(
						SingletonMonoBehaviour<FieldPartyManager>.instance.Organization(partyList, isCameraReset)
					);
				};

				SingletonMonoBehaviour<EventManager>.instance.SetEventEndCallback(callback, true);
			}
		}

		/// <summary>
		/// Ids that are empty or not in an existing party are ignored. A known id is moved, or
		/// added, to index insert, and appended when the list is too short. Example: a one-member
		/// list with insert 3 appends at index 1.
		/// </summary>
		private void PartyOrganization(ref List<string> partyList, string id, int insert)
		{
			if (!id.IsNullOrEmpty() && SingletonMonoBehaviour<EventManager>.instance.IsPartyExist(id)) {
				if (!partyList.Contains(id))
				{
					if (partyList.Count > insert)
					{
						partyList.Insert(insert, id);
					}
					else
					{
						partyList.SafeAdd(id);
					}
				}
				else
				{
					partyList.Remove(id);

					if (partyList.Count > insert)
					{
						partyList.Insert(insert, id);
					}
					else
					{
						partyList.SafeAdd(id);
					}
				}
			}
		}

		/// <summary>
		/// 船の現在位置を更新
		/// </summary>
		/// <param name="posX"></param>
		/// <param name="posY"></param>
		/// <param name="posZ"></param>
		public void SetShipPosition(float posX, float posY, float posZ)
		{
			// If the ship is not placed yet, only the save data position is updated so it can be
			// applied later. Otherwise the ship is moved and saved at once.
			FieldGimmick fieldGimmick = SingletonMonoBehaviour<FieldGimmickManager>.instance.ship;
			if (fieldGimmick == null)
			{
				// 船がまだ配置されていないので、情報をしまっておく
				SingletonMonoBehaviour<SaveDataManager>.instance.shipPosition = new Vector3(posX, posY, posZ);
			}
			else
			{
				fieldGimmick.transform.SetPosition(posX, posY, posZ);
				SingletonMonoBehaviour<SaveDataManager>.instance.SaveShip();
			}
		}

		/// <summary>
		/// 船の現在角度を更新
		/// </summary>
		/// <param name="angleY"></param>
		public void SetShipAngle(float angleY)
		{
			// Same two paths as SetShipPosition: store the rotation in save data, or rotate the
			// placed ship and save it.
			FieldGimmick fieldGimmick = SingletonMonoBehaviour<FieldGimmickManager>.instance.ship;
			if (fieldGimmick == null)
			{
				// 船がまだ配置されていないので、情報をしまっておく
				SingletonMonoBehaviour<SaveDataManager>.instance.shipRotY = angleY;
			}
			else
			{
				fieldGimmick.transform.SetEulerAnglesY(angleY);
				SingletonMonoBehaviour<SaveDataManager>.instance.SaveShip();
			}

		}

		/// <summary>
		/// 船を配置する
		/// </summary>
		public void SaveShip()
		{
			SingletonMonoBehaviour<SaveDataManager>.instance.SaveShip();
		}

		/// <summary>
		/// 飛空艇の現在位置を更新
		/// </summary>
		/// <param name="posX"></param>
		/// <param name="posY"></param>
		/// <param name="posZ"></param>
		public void SetAirShipPosition(float posX, float posY, float posZ)
		{
			// Mirrors the ship logic, storing or applying the airship position.
			FieldGimmick fieldGimmick = SingletonMonoBehaviour<FieldGimmickManager>.instance.airShip;

			if (fieldGimmick == null)
			{
				// 飛空艇がまだ配置されていないので、情報をしまっておく
				SingletonMonoBehaviour<SaveDataManager>.instance.airshipPosition = new Vector3(posX, posY, posZ);
			}
			else
			{
				fieldGimmick.transform.SetPosition(posX, posY, posZ);
				SingletonMonoBehaviour<SaveDataManager>.instance.SaveAirship();
			}
		}

		/// <summary>
		/// 飛空艇の現在角度を更新
		/// </summary>
		/// <param name="angleY"></param>
		public void SetAirShipAngle(float angleY)
		{
			// Mirrors SetShipAngle for the airship's Y rotation.
			FieldGimmick fieldGimmick = SingletonMonoBehaviour<FieldGimmickManager>.instance.airShip;
			if (fieldGimmick == null)
			{
				// 飛空艇がまだ配置されていないので、情報をしまっておく
				SingletonMonoBehaviour<SaveDataManager>.instance.airshipRotY = angleY;
			}
			else
			{
				fieldGimmick.transform.SetEulerAnglesY(angleY);
				SingletonMonoBehaviour<SaveDataManager>.instance.SaveAirship();
			}

		}

		/// <summary>
		/// 飛空艇を配置する
		/// </summary>
		public void SaveAirShip()
		{
			SingletonMonoBehaviour<SaveDataManager>.instance.SaveAirship();
		}


    	/// <summary>
		/// 反射表示の有効設定
		/// </summary>
		/// <param name="enable"></param>
		/// <param name="index"></param>
    	public void SetEnableReflection(string id, int enable, int index = 0, string layerName = null) {
			// An unknown character returns without changing reflection.
			FieldCharacter chara = FindCharacter(id, index);
            if (chara == null) { return; }

			// レイヤー名をとる
            if (layerName.IsNullOrEmpty() == true) 
			{
				// With no layer name given, the layer follows the character category. Any category
				// outside Player, Npc and Enemy keeps "Default".
				layerName = "Default";
				CharacterParameter parameter = chara.GetParameter<CharacterParameter>();
				switch (parameter.GetCategory())
				{
					case CharacterParameter.Category.Player:
						layerName = "Player";
						break;

					case CharacterParameter.Category.Npc:
						layerName = "Npc";
						break;

					case CharacterParameter.Category.Enemy:
						layerName = "Enemy";
						break;
				}
			}
			
            // 渡されたレイヤー名をIDに変換する
            int layer = LayerMask.NameToLayer(layerName);

			// Any positive enable turns reflection on; 0 or a negative value turns it off.
			chara.SetEnableReflection((enable > 0 ? true : false), layer);
		}

		/// <summary>
		/// 会話ステートイベントシーケンス開始時のカメラ距離加算
		/// </summary>
		public void StartEventCameraDistance()
		{
			float additionDistance = 0.0f;
			// A running game flow takes priority over a sub event. With neither running the
			// addition stays 0 and nothing changes.
			if (SingletonMonoBehaviour<EventManager>.instance.IsGameFlowEventRunning()) 
			{
				additionDistance = SingletonMonoBehaviour<EventManager>.instance.runningGameFlowParam.m_startAddCameraDistance;
			}
			else if (SingletonMonoBehaviour<EventManager>.instance.IsSubEventFlowEventRunning()) 
			{
				additionDistance = SingletonMonoBehaviour<EventManager>.instance.runningSubEventParam.m_startAddCameraDistance;
			}
			
			if (additionDistance.SafeEquals(0.0f)) {
				return;
			}


			float ncd = SingletonMonoBehaviour<MainCameraManager>.instance.traceDistance;
			// The addition is relative to the current distance, for example 4 + 1.5 gives 5.5. The
			// distance is set instantly, then the camera eases there over 0.5 s with OutSine.
			SingletonMonoBehaviour<MainCameraManager>.instance.SetTraceDistance(ncd + additionDistance, 0.0f);
			SingletonMonoBehaviour<MainCameraManager>.instance.MoveCameraPositionFromTime(0.5f, Ease.OutSine);
		}

		/// <summary>
		/// 会話を開始する
		/// </summary>
		/// <param name="id"></param>
		public void Conversation(string id)
		{
			MstConversationTextData.Param textData = SingletonMonoBehaviour<MasterDataManager>.instance.GetConversationTextData(id);
			if (textData != null)
			{
				// The coroutine is kept in m_conversationCoroutine and cleared by its completion
				// callback, so a non-null field means a conversation is still running. Unknown ids
				// start nothing.
				m_conversationCoroutine = Conversation(textData, () =>
				{
					m_conversationCoroutine = null;
				});
				StartCoroutine(m_conversationCoroutine);
			}
		}


		/// <summary>
		/// 宿屋情報を保存
		/// </summary>
		/// <param name="id"></param>
		/// <param name="afterRunScript"></param>
		/// <param name="startNpcAngleY"></param>
		public void SaveInnInfo(string id, string afterRunScript, float startNpcAngleY)
		{
			// プレイヤーの位置情報を保存
			Vector3 position = new Vector3(0.0f,0.0f,0.0f);
			// Without a control character the saved position is the origin and the angle is 0.
			float angle = 0.0f;
			FieldCharacter controlChara = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
			if (controlChara != null) 
			{
				position = controlChara.transform.position;
				angle = controlChara.transform.eulerAngles.y;
			}

			// Replaces any previously saved inn info.
			SingletonMonoBehaviour<EventManager>.instance.innInfo = new EventManager.InnInfo(id, afterRunScript, position, angle, startNpcAngleY);
		}

		public void ClearInnInfo()
		{
			SingletonMonoBehaviour<EventManager>.instance.innInfo = null;
		}

		/// <summary>
		/// Returns nil to Lua when no inn info is saved. afterRunScript is stored but not included
		/// in this dictionary.
		/// </summary>
		public Dictionary<object, object> GetInnInfo()
		{
			if (SingletonMonoBehaviour<EventManager>.instance.innInfo == null) { return null; }

			Dictionary<object, object> ret = new Dictionary<object, object>(){
				{"id", SingletonMonoBehaviour<EventManager>.instance.innInfo.m_characterId},
				{"posX", SingletonMonoBehaviour<EventManager>.instance.innInfo.m_playerPosition.x},
				{"posY", SingletonMonoBehaviour<EventManager>.instance.innInfo.m_playerPosition.y},
				{"posZ", SingletonMonoBehaviour<EventManager>.instance.innInfo.m_playerPosition.z},
				{"angleY", SingletonMonoBehaviour<EventManager>.instance.innInfo.m_playerAngleY},
				{"defaultAngleY", SingletonMonoBehaviour<EventManager>.instance.innInfo.m_npcDefaultAngleY},
			};
			return ret;
		}

		/// <summary>
		/// イベントフラグ取得
		/// </summary>
		public int GetEventValue(string flag)
		{
			return SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(flag);
		}

		/// <summary>
		/// お金を設定
		/// </summary>
		/// <param name="money"></param>
		public void SetMoney(int money)
		{
			SingletonMonoBehaviour<SaveDataManager>.instance.money = money;
		}

		/// <summary>
		/// お金取得
		/// </summary>
		/// <returns></returns>
		public int GetMoney()
		{
			return SingletonMonoBehaviour<SaveDataManager>.instance.money;
		}

		/// <summary>
		/// アイテム入手関数
		/// </summary>
		/// <param name="presentId">プレゼントID</param>
		public void AddItem(string presentId)
		{
			// プレゼントIDのアイテムを入手する
			if (presentId.IsNullOrEmpty()) { return; }

			// Copied because the lottery below removes rows from the list.
			List<MstPresentData.Param> presentList = new List<MstPresentData.Param>(SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(presentId));
			if (presentList.IsNullOrEmpty()) { return; }

			// presentListが二つ以上の場合は、重みを使って抽出する
			int selectValue = 0;
			List<MstPresentData.Param> choosenPresentList = new List<MstPresentData.Param>();
			if (presentList.Count > 1)
			{
				// The lottery bounds come from the first row only.
				int lotteryCount = presentList[0].m_lotteryMax;

				// 抽選回数の最大数が最小数より少ないまたはシステムの最大値を超えていた場合は適正な最大数に補正する
				// 最大は20回
				if (lotteryCount < presentList[0].m_lotteryMin || lotteryCount > 20)
				{
					// Example: min 1, max 25 clamps to 20; min 2, max 0 clamps to 2.
					lotteryCount = Mathf.Clamp(lotteryCount, presentList[0].m_lotteryMin, 20);
				}

				int multiLotter = Common.RandomRange(presentList[0].m_lotteryMin, lotteryCount);
				for (int i = 0; i < multiLotter && presentList.Count > 0; ++i)
				{
					// Each draw removes the row it picked, so no present is given twice, and the
					// draws stop once every row has been picked.
					selectValue = Common.RandomChoose(presentList.Select(a => (float)a.m_itemRate).ToArray());
					choosenPresentList.SafeAdd(presentList[selectValue]);
					presentList.RemoveAt(selectValue);
				}
			}
			else
			{
				// A single row is given as is, with no lottery.
				choosenPresentList.SafeAdd(presentList[selectValue]);
			}

			SingletonMonoBehaviour<ItemManager>.instance.AddItem(choosenPresentList, null, null, false);
		}

		/// <summary>
		/// アイテム減算関数
		/// </summary>
		/// <param name="itemId">アイテムid</param>
		/// <param name="subNumber">減算する数</param>
		public void SubItem(string itemId, int subNumber = 1)
		{
			// A zero count or empty id does nothing; any other count is passed through unchanged.
			if (itemId.IsNullOrEmpty() || subNumber == 0) { return; }
			SingletonMonoBehaviour<ItemManager>.instance.SubItem(itemId, subNumber);
		}

		/// <summary>
		/// 入手するプレゼントから減算.
		/// </summary>
		public void SubItemFromPresentId(string presentId)
		{
			if (presentId.IsNullOrEmpty() == true) { return; }

			List<MstPresentData.Param> presentDataParamList = SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(presentId);
			if (presentDataParamList.IsNullOrEmpty() == true) { return; }

			// Removes every row of the present in one call, with no lottery, unlike AddItem.
			SingletonMonoBehaviour<ItemManager>.instance.SubItem(presentDataParamList);
		}

		/// <summary>
		/// 持ってる個数
		/// </summary>
		/// <param name="itemId">アイテムid</param>
		public int GetItemPossessionCount(string itemId)
		{
			ItemCategory category = ItemCommon.GetCategory(itemId);
			List<Item> itemList = SingletonMonoBehaviour<ItemManager>.instance.GetItemList(category);

			int num = 0;
			if (!itemList.IsNullOrEmpty())
			{
				// このリストに同じアイテムがいくつかあったらカウントをまとめないといけないので
				itemList = itemList.FindAll(param => param.itemId.Equals(itemId) == true);

				if (!itemList.IsNullOrEmpty())
				{
					for (int i = 0; i < itemList.Count; ++i)
					{
						Item item = itemList[i];
						num += item.possessionNumber;
					}
				}
			}

			return num;
		}

		/// <summary>
		/// 武器を持ってる個数
		/// </summary>
		public int GetWeaponPossessionCount()
		{
			// Copied so that RemoveAll does not alter the ItemManager list. The result counts
			// entries, not possessionNumber.
			List<Item> itemList = new List<Item>(SingletonMonoBehaviour<ItemManager>.instance.GetItemList(ItemCategory.Weapon));
			if (itemList.IsNullOrEmpty()) { return 0; }

			itemList.RemoveAll(item => (item.category == ItemCategory.Invalid));

			return itemList.Count;
		}

		/// <summary>
		/// スフィアを持ってる個数
		/// </summary>
		public int GetSpritnitePossessionCount()
		{
			// Same as the weapon count: entries whose category is Invalid are left out.
			List<Item> itemList = new List<Item>(SingletonMonoBehaviour<ItemManager>.instance.GetItemList(ItemCategory.Spritnite));
			if (itemList.IsNullOrEmpty()) { return 0; }

			itemList.RemoveAll(item => (item.category == ItemCategory.Invalid));

			return itemList.Count;
		}

		/// <summary>
		/// 武器の所持上限
		/// </summary>
		public int WeaponPossessionMax()
		{
			MstGlobalItemData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalItemData();
			// Returns 0 when the global item data is missing.
			if (param == null) { return 0; }

			return param.m_weaponPossessionMax;
		}

		/// <summary>
		/// スキルスフィアの所持上限
		/// </summary>
		public int SpritnitePossessionMax()
		{
			MstGlobalItemData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalItemData();
			if (param == null) { return 0; }

			return param.m_spritnitePossessionMax;
		}

		/// <summary>
		/// プレゼントアイテム再取得
		/// </summary>
		public void GameFlowPrecedingSetItem()
		{
			// 該当クエストのプレゼントアイテムセット
			MstGameFlowData.Param flow = SingletonMonoBehaviour<EventManager>.instance.runningGameFlowParam;
			// Falls back to the sub event parameters when no game flow is running.
			flow = flow != null ? flow : SingletonMonoBehaviour<EventManager>.instance.runningSubEventParam;
			if (flow != null) {
				SingletonMonoBehaviour<EventManager>.instance.SetItem(flow.m_addPresentId, flow.m_subPresentId);
			}

			// 以降のアイテムセットを無効にする
			SingletonMonoBehaviour<EventManager>.instance.disableSetItem = true;
		}

		/// <summary>
		/// 会話ウィンドウを開く
		/// </summary>
		/// <param name="voiceId">ボイスId</param>
		/// <param name="messageId">メッセージid</param>
		public void ShowTalkWindow(string voicePack = null, string voiceId = null, params string[] messageId)
		{
			//引数で指定するのが余りになるのでこちら側で一時的に対応.
			voicePack = null;
			// Both voice arguments are overwritten with null, so the window and the queued text
			// data always carry null voice info, whatever the caller passed.
			voiceId = null;

			if (messageId == null || messageId.Length <= 0) { return; }

			List<string> textMessageList = GetEventTextMessage(messageId);
			// Nothing opens if none of the message ids yields text.
			if (textMessageList.Count <= 0) { return; }

			// ウィンドウ開く前の情報確認
			string talkerName = SingletonMonoBehaviour<EventManager>.instance.talkerName;
			FieldCharacter talkerTrans = SingletonMonoBehaviour<EventManager>.instance.talkerTransform;
			voicePack = voicePack.IsNullOrEmpty() ? voiceId : voicePack;

			Vector3? pos = null; //カメラターゲットは腰くらいにいるので会話ウィンドウのキャラ名の表示位置とあっていない気がするので調整.

			float offset = 0.0f; //モデル用の高さ調整.
			if (talkerTrans != null)
			{
				// Without a named node, the anchor is the talker's root and the window is raised
				// by the capsule height.
				offset = (talkerTrans.capsuleCollider != null) ? talkerTrans.capsuleCollider.height : offset;
				// 会話ウィンドウのアンカー調整
				if (SingletonMonoBehaviour<EventManager>.instance.talkCharacterNode.IsNullOrEmpty())
				{
					// 会話ウィンドウのアンカー位置をルート位置にする
					pos = talkerTrans.transform.position;
				}
				else
				{
					// 会話ウィンドウのアンカー位置をちゃんと探す
					Transform trans = talkerTrans.transform.FindInChildren(SingletonMonoBehaviour<EventManager>.instance.talkCharacterNode);
					// When the named node is found, its position is used as the anchor and no
					// height is added.
					if (trans != null) { 
						pos = trans.position;
						offset = 0.0f;
					} else {
						// 会話ウィンドウのアンカー位置をルート位置にする
						pos = talkerTrans.transform.position;
					}
				}
			}

			// With an explicit anchor, the anchor overload is used with a height of 0 instead of
			// offset.
			Vector2? talkAnchor = SingletonMonoBehaviour<EventManager>.instance.talkAnchor;
			if (talkAnchor.HasValue)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.Open(textMessageList, (!talkerName.IsNullOrEmpty() ? talkerName : string.Empty), talkAnchor.Value, pos, 0.0f, voicePack, voiceId);
			}
			else
			{
				SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.Open(textMessageList, (!talkerName.IsNullOrEmpty() ? talkerName : string.Empty), pos, offset,voicePack,voiceId);
			}

			// Talker transform, anchor and node are one-shot settings, cleared so the next window
			// does not inherit them; talkerName is not cleared here.
			SingletonMonoBehaviour<EventManager>.instance.talkerTransform = null;
			SingletonMonoBehaviour<EventManager>.instance.talkAnchor = null;
			SingletonMonoBehaviour<EventManager>.instance.talkCharacterNode = null;

			// One TalkTextData is queued per message line, each carrying the same talker, anchor
			// and voice data.
			for (int i = 0; i < textMessageList.Count; ++i)
			{
				// 会話ウィンドウのイベント情報を更新していきます
				EventManager.TalkTextData data = new EventManager.TalkTextData();
				data.m_type = EventManager.EventWindowType.TalkWindow;
				data.m_talkerName = (!talkerName.IsNullOrEmpty() ? talkerName : string.Empty);
				data.m_text = textMessageList[i];
				if (SingletonMonoBehaviour<EventManager>.instance.talkMatrixId.IsDefined)
				{
					data.m_talkMatrixId.AddNewValue(SingletonMonoBehaviour<EventManager>.instance.talkMatrixId.Current);
				}
				// ※事前に一度でも、trueが設定されて居ればtrueを上書きする。以降falseを設定しても意味はない
				if (SingletonMonoBehaviour<EventManager>.instance.useTalkMatrix)
				{
					// useTalkMatrix can only switch this to true here; a false value leaves the
					// default.
					data.m_useTalkMatrix = true;
				}
				if (pos.HasValue)
				{
					data.m_talkerPos = pos;
					data.m_talkerHeight = offset;
				}

				// Always false for entries queued from this method, even when an explicit talk
				// anchor was used to open the window.
				data.m_isUseAchor = false;
				data.m_voicePack = voicePack;
				data.m_voiceId = voiceId;
				SingletonMonoBehaviour<EventManager>.instance.TalkTextList.Add(data);
			}
		}

		public void SetTalkWindowTimeDelete(params float[] time)
		{
			// At least one value is needed; missing later values default to 1.0.
			if (time.Length < 1) { return; }

			float begin = time[0];
			float end = (time.Length > 1) ? time[1] : 1.0f;
			float from = (time.Length > 2) ? time[2] : 1.0f;
			float by  = (time.Length > 3) ? time[3] : 1.0f;

			// Values map by position: time[0] to deleteTimeEnglish, [1] French, [2] German and [3]
			// Italian. A call with 2.5 alone gives 2.5, 1, 1, 1.
			SingletonMonoBehaviour<EventManager>.instance.deleteTimeEnglish = begin;
			SingletonMonoBehaviour<EventManager>.instance.deleteTimeFrench = end;
			SingletonMonoBehaviour<EventManager>.instance.deleteTimeGerman = from;
			SingletonMonoBehaviour<EventManager>.instance.deleteTimeItalian = by;
		}
	}
}
