/*
 * Creates, tracks and destroys field artifacts, and decides whether artifact startup flags take
 * effect in an area. Create coroutines look up master data, load the prefab, and build an inactive
 * artifact. They then pass it through Add, which notifies registered add delegates, parents it
 * under this object and lists it, and finally position and show it. Delete notifies delete
 * delegates, removes the entry and destroys the object. Flag state lives in save data as one value
 * per flag: 0 for off, 255 for every area, or otherwise an area id. The IsEnableArtifactFlag
 * overloads combine that value with per-area counts of saved lost points whose artifact carries
 * the flag, and then defer to the IsEnableFloorPassive overloads for area rules.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// 生成物システム管理クラス
	/// </summary>
	[DisallowMultipleComponent]
	public sealed class GenerateSystemManager : SingletonMonoBehaviour<GenerateSystemManager>
	{
		/// <summary>発生物起動フラグの名前</summary>
		public const string ARTIFACT_FLAG_NAME = "ARTIFACT_";
		/// <summary>発生物希少敵ID(審判成分を獲得した影響で出現率UPする敵1)</summary>
		public const string ARTIFACT_RARE_ENEMY_ID_1 = "EZ_BOMB_04";
		/// <summary>発生物希少敵ID(審判成分を獲得した影響で出現率UPする敵2)</summary>
		public const string ARTIFACT_RARE_ENEMY_ID_2 = "EZ_BOMB_05";
		/// <summary>審判成分を獲得した影響で出現率UPする1</summary>
		public const float ARTIFACT_RARE_ENEMY_ADD_APPEAR_RATE_1 = 5;
		/// <summary>審判成分を獲得した影響で出現率UPする2</summary>
		public const float ARTIFACT_RARE_ENEMY_ADD_APPEAR_RATE_2 = 5;
		/// <summary>審判成分を獲得した影響で速度UPする量</summary>
		public const float ARTIFACT_MOVE_SPEED_UP_RATE = 1.5f;

		/// <summary>
		/// The two constants pair up in GetTutorialArtifactId: a placement id equal to the first
		/// yields the second, but only once the tutorial event value is positive.
		/// </summary>
		public const string TUTORIAL_LOSTPOINT_ID_1 = "LST_18";
		public const string TUTORIAL_ARTIFACT_ID_1 = "ART_MNT_0025";

		/// <summary>発生物効果　なし判定用定数</summary>
		public const int ARTIFACT_FLAG_INVALID = 0;
		/// <summary>発生物効果　全エリア有効判定用定数</summary>
		public const int ARTIFACT_FLAG_AREA_ALL = 255;

		/// <summary>生成物リスト</summary>
		private List<FieldArtifact> m_artifactList = new List<FieldArtifact>(8);
		/// <summary>発生物起動フラグ有効なエリアのカウントを格納する辞書</summary>
		private Dictionary<int, int> m_enableAreaDic = new Dictionary<int, int>(10);

		/// <summary>生成物の追加で呼ばれるデリゲートのリスト</summary>
		private List<System.Action<GameObject>> m_onAddList = new List<System.Action<GameObject>>(4);
		/// <summary>生成物の削除で呼ばれるデリゲートのリスト</summary>
		private List<System.Action<GameObject>> m_onDeleteList = new List<System.Action<GameObject>>(4);

		/// <summary>生成物リスト</summary>
		public List<FieldArtifact> artifactList { get { return m_artifactList; } }
		/// <summary>生成物リストカウント</summary>
		public int artifactCount { get { return m_artifactList.Count; } }
		/// <summary>現在生成中の生成物の数</summary>
		public int creatingCount { get; private set; }

		/// <summary>
		/// 生成物を追加
		/// </summary>
		/// <param name="artifact">生成物</param>
		public void Add(FieldArtifact artifact)
		{
			if (artifact == null)
			{
				return;
			}

			// Add delegates run before the artifact is reparented and listed.
			for (int i = 0; i < m_onAddList.Count; ++i)
			{
				m_onAddList[i].Call(artifact.gameObject);
			}

			// Every listed artifact sits under this manager; Remove moves one back under the game
			// root.
			artifact.transform.SetParent(transform);

			m_artifactList.SafeAdd(artifact);
		}

		/// <summary>
		/// 生成物の生成. 終了で第3引数がCallされる
		/// </summary>
		/// <param name="artifactId">生成物ID</param>
		/// <param name="param">ロストポイント設置データ</param>
		/// <param name="callback">生成物が読み込まれた時に呼ばれるデリゲート</param>
		/// <returns>IEnumerator</returns>
		public IEnumerator Create(string artifactId, MstLostPointPlacementData.Param param, System.Action<FieldArtifact> callback = null)
		{
			if (param == null)
			{
				yield break;
			}

			// Collision data supplies the position and Y rotation. When param or the collision
			// entry is missing, the coroutine ends without invoking callback.
			MstPlacementCollisionData.Param collision = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_placementPosId, true);

			if (collision == null)
			{
				yield break;
			}

			yield return StartCoroutine(Create(artifactId, param, collision, callback));
		}

		/// <summary>
		/// 生成物の生成. 終了で第4引数がCallされる
		/// </summary>
		/// <param name="artifactId">生成物ID</param>
		/// <param name="param">ロストポイント設置データ</param>
		/// <param name="collision">配置位置情報</param>
		/// <param name="callback">生成物が読み込まれた時に呼ばれるデリゲート</param>
		/// <returns>IEnumerator</returns>
		public IEnumerator Create(string artifactId, MstLostPointPlacementData.Param param, MstPlacementCollisionData.Param collision, System.Action<FieldArtifact> callback = null)
		{
			if (param == null || collision == null)
			{
				yield break;
			}

			MstArtifactData.Param artifactData = SingletonMonoBehaviour<MasterDataManager>.instance.GetArtifactData(artifactId);

			if (artifactData == null)
			{
				yield break;
			}

			// creatingCount counts loads in flight. It is decremented once the load coroutine
			// returns, whether or not a prefab arrived.
			++creatingCount;

			FieldArtifact artifact = null;

			// The load callback builds the artifact but leaves it inactive, so it stays hidden
			// until positioned below.
			yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadArtifact(artifactData.m_graphicId, (filePath, prefab) =>
			{
				if (prefab != null)
				{
					GameObject obj = Common.CreateGameObject(prefab, null);
					artifact = obj.AddComponent<FieldArtifact>();
					artifact.Initialize(artifactId, param);
					artifact.SetModel(obj);
					artifact.gameObject.SetActive(false);
				}
			}, ResourcesLoadCategory.Field));

			--creatingCount;

			// A null prefab leaves artifact null, so nothing is added and callback is not invoked.
			if (artifact == null)
			{
				yield break;
			}

			// Order is Add (notify, parent, list), then placement from collision data, then
			// activation, and only then the callback.
			Add(artifact);
			artifact.transform.SetPosition(collision.m_posX, collision.m_posY, collision.m_posZ);
			artifact.transform.SetLocalEulerAngles(0, collision.m_rotY, 0);
			artifact.gameObject.SetActive(true);
			callback.Call(artifact);
		}

		/// <summary>
		/// 生成を削除.デストロイ不要な場合に使用
		/// </summary>
		/// <param name="artifact">生成物</param>
		public void Remove(FieldArtifact artifact)
		{
			// Detaches without destroying. Only the first matching entry is removed, and no delete
			// delegates fire.
			for (int i = 0; i < m_artifactList.Count; ++i)
			{
				if (artifact == m_artifactList[i])
				{
					artifact.transform.SetParent(SingletonMonoBehaviour<GameManager>.instance.gameRoot.transform);
					m_artifactList.RemoveAt(i);
					break;
				}
			}
		}

		/// <summary>
		/// 生成物を削除
		/// </summary>
		/// <param name="artifact">生成物</param>
		public void Delete(FieldArtifact artifact)
		{
			if (artifact == null)
			{
				return;
			}

			// Delete delegates see the object while it is still listed. OnDelete runs before the
			// entry is removed, and Unity's Destroy takes effect at the end of the frame.
			for (int i = 0; i < m_onDeleteList.Count; ++i)
			{
				m_onDeleteList[i].Call(artifact.gameObject);
			}

			artifact.OnDelete();
			Remove(artifact);
			GameObject.Destroy(artifact.gameObject);
		}

		/// <summary>
		/// 全ての生成物を削除
		/// </summary>
		public void DeleteAll()
		{
			// Iterates backwards because each Delete call removes its entry from m_artifactList
			// through Remove.
			for (int i = m_artifactList.Count - 1; i >= 0; --i)
			{
				Delete(m_artifactList[i]);
			}

			m_artifactList.Clear();
		}

		/// <summary>
		/// 概要：生成物のオブジェクトをアクティブ・非アクティブにする
		/// </summary>
		/// <param name="active">active 状態<see cref="UnityEngine.GameObject.SetActive(bool)"/></param>
		public void SetActive<T>(bool active) where T : FieldArtifact
		{
			for (int i = 0; i < m_artifactList.Count; ++i)
			{
				var artifact = m_artifactList[i];
				// The type test also matches subclasses of T, so SetActive<FieldArtifact> toggles
				// every listed artifact.
				if (!(artifact is T))
				{
					continue;
				}

				artifact.gameObject.SetActive(active);
			}
		}

		/// <summary>
		/// 発生物のキーとなるプレゼントデータのアイテムを減らす
		/// </summary>
		/// <param name="artifactData">発生物のマスターデータ </param>
		public void SubItem(MstArtifactData.Param artifactData)
		{
			//引数は一応NULL保護
			if (artifactData == null)
			{
				return;
			}


			//キーとなるプレゼントデータを取得
			List<MstPresentData.Param> m_keyItemList = SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(artifactData.m_keyPresentId);
			// Subtraction happens only if the key present id resolves to a list; the whole list is
			// passed to ItemManager in one call.
			if (m_keyItemList == null)
			{
				return;
			}
			SingletonMonoBehaviour<ItemManager>.instance.SubItem(m_keyItemList);
		}

		/// <summary>
		/// 生成に必要なデータを取得する
		/// </summary>
		/// <param name="id">IDを指定</param>
		/// <returns>存在しない場合はnull</returns>
		public MstPlacementCollisionData.Param GetPlacementCollisionData(string id)
		{
			// This is a direct lookup of the lost point placement collision by id; missing ids
			// return null per the documented contract.
			return SingletonMonoBehaviour<MasterDataManager>.instance.GetLostPointPlacementCollisionData(id);
		}

		/// <summary>
		/// 発生物効果のフラグIDを判定する
		/// </summary>
		/// <param name="flag">フラグID</param>
		/// <returns>true:発生物効果 false:発生物効果ではない</returns>
		public static bool IsArtifactFlag(string flag)
		{
			if (flag.IsNullOrEmpty())
			{
				return false;
			}

			// The marker may appear anywhere in the name, not only at its start.
			return flag.Contains(ARTIFACT_FLAG_NAME);
		}

		/// <summary>
		/// 発生物のフラグをクリアする
		/// </summary>
		/// <param name="artifactData">発生物のマスターデータ </param>
		public void ClearArtifactFlag(MstArtifactData.Param artifactData)
		{
			if (artifactData == null || artifactData.m_startupFlag.IsNullOrEmpty())
			{
				return;
			}

			// 設置した発生物の効果補正値の算出
			bool oldWeaponSpecialEnable = SingletonMonoBehaviour<GameManager>.instance.weaponSpecialEffectEnable;
			// Both special-effect enable states are captured before the save value changes. After
			// UpdateArtifactEnable, only a state that actually flipped triggers a recalculation of
			// the party's correction parameters.
			bool oldGuardSpecialEnable = SingletonMonoBehaviour<GameManager>.instance.guardSpecialEffectEnable;

			// Writing ARTIFACT_FLAG_INVALID (0) turns the flag off; IsEnableArtifactFlag treats
			// any value of 0 or below as off.
			SingletonMonoBehaviour<SaveDataManager>.instance.SetArtifactValue(artifactData.m_startupFlag, ARTIFACT_FLAG_INVALID);
			SingletonMonoBehaviour<GameManager>.instance.UpdateArtifactEnable();

			if (oldWeaponSpecialEnable != SingletonMonoBehaviour<GameManager>.instance.weaponSpecialEffectEnable)
			{
				SingletonMonoBehaviour<FieldPartyManager>.instance.UpdateWeaponCalcCorrectParameter();
			}
			if (oldGuardSpecialEnable != SingletonMonoBehaviour<GameManager>.instance.guardSpecialEffectEnable)
			{
				SingletonMonoBehaviour<FieldPartyManager>.instance.UpdateGuardCalcCorrectParameter();
			}
		}

		/// <summary>
		/// 発生物のフラグを立てる
		/// </summary>
		/// <param name="artifactData">発生物のマスターデータ </param>
		/// <param name="placementData">ロストポイント設置データ </param>
		public void SetArtifactFlag(MstArtifactData.Param artifactData, MstLostPointPlacementData.Param placementData)
		{
			if (artifactData == null || artifactData.m_startupFlag.IsNullOrEmpty() || placementData == null)
			{
				return;
			}

			// 設置した発生物の効果補正値の算出
			bool oldWeaponSpecialEnable = SingletonMonoBehaviour<GameManager>.instance.weaponSpecialEffectEnable;
			bool oldGuardSpecialEnable = SingletonMonoBehaviour<GameManager>.instance.guardSpecialEffectEnable;

			// Area mode stores the placement's area id, limiting the effect to that area. All and
			// any unlisted mode store ARTIFACT_FLAG_AREA_ALL (255).
			var area = (ExcelDefine.FloorPassiveArea)artifactData.m_floorPassiveArea;
			switch (area)
			{
				case ExcelDefine.FloorPassiveArea.Area:
					{ // 設置したエリアでのみ発生物の効果が出る
						SingletonMonoBehaviour<SaveDataManager>.instance.SetArtifactValue(artifactData.m_startupFlag, placementData.m_areaId);
					}
					break;
				case ExcelDefine.FloorPassiveArea.All:
				default:
					{ // 全てのエリアで発生物の効果が出る
						SingletonMonoBehaviour<SaveDataManager>.instance.SetArtifactValue(artifactData.m_startupFlag, ARTIFACT_FLAG_AREA_ALL);
					}
					break;
			}

			// The same before/after comparison as in ClearArtifactFlag decides which party
			// parameters are recomputed.
			SingletonMonoBehaviour<GameManager>.instance.UpdateArtifactEnable();

			if (oldWeaponSpecialEnable != SingletonMonoBehaviour<GameManager>.instance.weaponSpecialEffectEnable)
			{
				SingletonMonoBehaviour<FieldPartyManager>.instance.UpdateWeaponCalcCorrectParameter();
			}
			if (oldGuardSpecialEnable != SingletonMonoBehaviour<GameManager>.instance.guardSpecialEffectEnable)
			{
				SingletonMonoBehaviour<FieldPartyManager>.instance.UpdateGuardCalcCorrectParameter();
			}
		}

		/// <summary>
		/// 指定された発生物起動フラグ有効かを判定する
		/// </summary>
		/// <param name="id">発生物起動フラグID</param>
		/// <returns>指定された発生物起動フラグはアクティブかで通知 true：アクティブ　false：アクティブ以外</returns>
		public bool IsEnableArtifactFlag(string id)
		{
			// Checks against the area GameManager currently reports.
			return IsEnableArtifactFlag(id, SingletonMonoBehaviour<GameManager>.instance.GetAreaId());
		}

		/// <summary>
		/// 指定された発生物起動フラグ有効かを判定する
		/// </summary>
		/// <param name="id">発生物起動フラグID</param>
		/// <param name="checkAreaId">エリアID</param>
		/// <returns>指定された発生物起動フラグはアクティブかで通知 true：アクティブ　false：アクティブ以外</returns>
		public bool IsEnableArtifactFlag(string id, int checkAreaId)
		{
			// Counts, per area, the saved lost points whose artifact's startup flag equals id. For
			// example, two matching points placed in area 3 and one in area 5 give {3:2, 5:1}.
			List<SaveDataManager.LostPoint> lostPointList = SingletonMonoBehaviour<SaveDataManager>.instance.GetLostPointList(false);

			// The shared dictionary is cleared at the start of each call, so it holds only this
			// call's counts.
			m_enableAreaDic.Clear();

			for (int lostPointIndex = 0; lostPointIndex < lostPointList.Count; ++lostPointIndex)
			{
				SaveDataManager.LostPoint lostPoint = lostPointList[lostPointIndex];
				MstArtifactData.Param artifactData = SingletonMonoBehaviour<MasterDataManager>.instance.GetArtifactData(lostPoint.m_artifactId);

				if (artifactData == null)
				{
					continue;
				}
				if (artifactData.m_startupFlag.IsNullOrEmpty() || artifactData.m_startupFlag != id)
				{
					continue;
				}

				//生成物の設置されているエリアを取得
				MstLostPointPlacementData.Param placementData = SingletonMonoBehaviour<MasterDataManager>.instance.GetLostPointPlacementDataFromId(lostPoint.m_placementId);
				if (!m_enableAreaDic.ContainsKey(placementData.m_areaId))
				{
					m_enableAreaDic.Add(placementData.m_areaId, 0);
				}
				++m_enableAreaDic[placementData.m_areaId];
			}

			// The stored flag value (0, 255 or an area id) and the counts together decide the
			// result.
			int flagValue = SingletonMonoBehaviour<SaveDataManager>.instance.GetArtifactValue(id);

			return IsEnableArtifactFlag(flagValue, m_enableAreaDic, checkAreaId);
		}

		/// <summary>
		/// 指定された発生物起動フラグ有効かを判定する
		/// </summary>
		/// <param name="eventValue">発生物起動フラグID</param>
		/// <returns>指定された発生物起動フラグはアクティブかで通知 true：アクティブ　false：アクティブ以外</returns>
		public bool IsEnableArtifactFlag(EventValue eventValue)
		{
			return IsEnableArtifactFlag(eventValue, SingletonMonoBehaviour<GameManager>.instance.GetAreaId());
		}

		/// <summary>
		/// 指定された発生物起動フラグ有効かを判定する
		/// </summary>
		/// <param name="eventValue">発生物起動フラグID</param>
		/// <param name="checkAreaId">エリアID</param>
		/// <returns>指定された発生物起動フラグはアクティブかで通知 true：アクティブ　false：アクティブ以外</returns>
		public bool IsEnableArtifactFlag(EventValue eventValue, int checkAreaId)
		{
			// Lost points match here when their startup flag's save-data event value equals
			// eventValue, rather than by flag name. With no lost points the result is false.
			List<SaveDataManager.LostPoint> lostPointList = SingletonMonoBehaviour<SaveDataManager>.instance.GetLostPointList(false);

			if (lostPointList.IsNullOrEmpty())
			{
				return false;
			}

			m_enableAreaDic.Clear();

			for (int lostPointIndex = 0; lostPointIndex < lostPointList.Count; ++lostPointIndex)
			{
				SaveDataManager.LostPoint lostPoint = lostPointList[lostPointIndex];
				MstArtifactData.Param artifactData = SingletonMonoBehaviour<MasterDataManager>.instance.GetArtifactData(lostPoint.m_artifactId);

				if (artifactData == null)
				{
					continue;
				}
				if (artifactData.m_startupFlag.IsNullOrEmpty() || SingletonMonoBehaviour<SaveDataManager>.instance.GetSaveDataEventValue(artifactData.m_startupFlag) != eventValue)
				{
					continue;
				}

				//生成物の設置されているエリアを取得
				MstLostPointPlacementData.Param placementData = SingletonMonoBehaviour<MasterDataManager>.instance.GetLostPointPlacementDataFromId(lostPoint.m_placementId);
				if (!m_enableAreaDic.ContainsKey(placementData.m_areaId))
				{
					m_enableAreaDic.Add(placementData.m_areaId, 0);
				}
				++m_enableAreaDic[placementData.m_areaId];
			}

			// The save value is looked up by the enum's integer value.
			int flagValue = SingletonMonoBehaviour<SaveDataManager>.instance.GetArtifactValue((int)eventValue);

			return IsEnableArtifactFlag(flagValue, m_enableAreaDic, checkAreaId);
		}

		/// <summary>
		/// 指定された発生物起動フラグ有効かを判定する
		/// </summary>
		/// <param name="value">発生物起動フラグ</param>
		/// <param name="enableAreaDic">発生物起動フラグ有効なエリアのカウントが格納された辞書</param>
		/// <param name="checkAreaId">エリアID</param>
		/// <returns>指定された発生物起動フラグはアクティブかで通知 true：アクティブ　false：アクティブ以外</returns>
		private bool IsEnableArtifactFlag(int value, Dictionary<int, int> enableAreaDic, int checkAreaId)
		{
			// A flag that is off, or that has no counted artifact in any area, is never enabled.
			if (value < ARTIFACT_FLAG_INVALID || value == ARTIFACT_FLAG_INVALID || enableAreaDic.Count <= 0)
			{
				return false;
			}

			// In area 9 the stored value is not examined further. The result is true if some area
			// from 1 to 8 holds a counted artifact and either lists no enable flags or has all of
			// them set. For example, with counts {2:1} and area 2 listing flags A and B, where
			// only A is positive, the loop finds B, skips the area and returns false.
			if (checkAreaId == 9) // エクストラエリア
			{
				bool check = false;
				for (int i = 1; i <= 8; i++)
				{
					if (!enableAreaDic.ContainsKey(i) || enableAreaDic[i] <= 0)
					{
						continue;
					}
					var areaData = SingletonMonoBehaviour<MasterDataManager>.instance.GetAreaData(i);

					if (areaData == null)
					{
						continue;
					}

					if (areaData.m_enableFlag.IsNullOrEmpty())
					{
						check = true;
						break;
					}
					var list = Common.DelimiterToArray(areaData.m_enableFlag);

					// FindIndex returns the first flag whose event value is 0 or below. Any hit
					// means the area's enable flags are not all set.
					int index = System.Array.FindIndex(list, flag =>
					{
						return SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(flag) <= 0;
					});

					if (index >= 0)
					{
						continue;
					}

					check = true;
					break;
				}

				if (!check)
				{
					return false;
				}
			}
			else if (value == ARTIFACT_FLAG_AREA_ALL)
			{ // 発生物効果が全エリア、全部屋動作する状態であること
				// Stay and check areas are the same here and cannot be 9, so this fails only when
				// the area is 0 (or on the second world map).
				if (!IsEnableFloorPassive(checkAreaId, checkAreaId, ExcelDefine.FloorPassiveArea.All))
				{
					return false;
				}
			}
			else
			{ // 判定値が発生物効果の生成物が設置されたエリア番号の場合
				// An area-specific flag needs at least one counted artifact in checkAreaId itself;
				// the check relies on these counts rather than on the stored area id.
				if (!enableAreaDic.ContainsKey(checkAreaId) || enableAreaDic[checkAreaId] <= 0)
				{
					return false;
				}

				// As above, passing the same area twice in Area mode fails only for area 0.
				if (!IsEnableFloorPassive(checkAreaId, checkAreaId, ExcelDefine.FloorPassiveArea.Area))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 指定された発生物起動フラグ有効かを判定する
		/// </summary>
		/// <param name="isExDungeon">エクストラエリアか</param>
		/// <param name="isColosseum">コロッセオエリアか</param>
		/// <param name="isForceMoon">月エリアか</param>
		/// <returns>指定された発生物起動フラグはアクティブかで通知 true：アクティブ　false：アクティブ以外</returns>
		public bool IsEnableFloorPassive(bool isExDungeon, bool isColosseum, bool isForceMoon)
		{
			// The stay area is the active floor's area, or 9 for extra dungeon, colosseum or moon.
			// The result is true if any master area other than 9 and 0 passes the two-argument
			// check. With no active floor it is false.
			bool rslt = false;
			var floorData = SingletonMonoBehaviour<GameManager>.instance.activeFloorData;
			if (floorData == null)
			{
				return rslt;
			}
			int areaId = floorData.m_areaId;
			if (isExDungeon || isColosseum || isForceMoon)
			{
				areaId = 9; // エクストラエリア
			}

			var areaDataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetAreaDataList();
			// 除外エリアは判定しない
			areaDataList.RemoveAll(areaData => areaData.m_id == 9);
			areaDataList.RemoveAll(areaData => areaData.m_id == 0);
			for (int i = 0; i < areaDataList.Count; i++)
			{
				// In None mode a normal stay area passes at the first remaining area. From area 9,
				// the method needs an area whose enable flags are all set.
				if (IsEnableFloorPassive(areaId, areaDataList[i].m_id))
				{
					rslt = true;
					break;
				}
			}
			return rslt;
		}

		/// <summary>
		/// 指定された発生物起動フラグ有効かを判定する
		/// </summary>
		/// <param name="checkAreaId">判定エリアID</param>
		/// <param name="isExDungeon">エクストラエリアか</param>
		/// <param name="isColosseum">コロッセオエリアか</param>
		/// <param name="isForceMoon">月エリアか</param>
		/// <returns>指定された発生物起動フラグはアクティブかで通知 true：アクティブ　false：アクティブ以外</returns>
		public bool IsEnableFloorPassive(int checkAreaId, bool isExDungeon, bool isColosseum, bool isForceMoon)
		{
			// Resolves the stay area as in the three-flag overload, then checks a single area.
			var floorData = SingletonMonoBehaviour<GameManager>.instance.activeFloorData;
			if (floorData == null)
			{
				return false;
			}
			int areaId = floorData.m_areaId;
			if (isExDungeon || isColosseum || isForceMoon)
			{
				areaId = 9; // エクストラエリア
			}
			return IsEnableFloorPassive(areaId, checkAreaId);
		}

		/// <summary>
		/// 指定された発生物起動フラグ有効かを判定する
		/// </summary>
		/// <param name="stayAreaId">居るエリアID</param>
		/// <param name="checkAreaId">判定エリアID</param>
		/// <returns>指定された発生物起動フラグはアクティブかで通知 true：アクティブ　false：アクティブ以外</returns>
		public bool IsEnableFloorPassive(int stayAreaId, int checkAreaId)
		{
			// ワールドマップは全エリア有効
			if(SceneChangeManager.isWorldMap)
			{
				// On the world map every area counts as enabled unless isWorldMap2 is set.
				return (SceneChangeManager.isWorldMap2 != true);
			}
			// None mode means the default branch below never rejects.
			return IsEnableFloorPassive(stayAreaId, checkAreaId, ExcelDefine.FloorPassiveArea.None);
		}

		/// <summary>
		/// 指定された発生物起動フラグ有効かを判定する
		/// </summary>
		/// <param name="stayAreaId">居るエリアID</param>
		/// <param name="checkAreaId">判定エリアID</param>
		/// <param name="floorPassiveArea">発生物効果を受けるフロア</param>
		/// <returns>指定された発生物起動フラグはアクティブかで通知 true：アクティブ　false：アクティブ以外</returns>
		public bool IsEnableFloorPassive(int stayAreaId, int checkAreaId, ExcelDefine.FloorPassiveArea floorPassiveArea)
		{
			// Stay area 0 always fails. Stay area 9 fails if the check area is missing or any of
			// its enable flags is unset. Otherwise only Area mode rejects, and only when the areas
			// differ: stay 3 with check 5 fails in Area mode but passes in All or None.
			switch (stayAreaId)
			{
				case 0: // 初期値
					{
						return false;
					}
				case 9: // エクストラエリア
					{
						var areaData = SingletonMonoBehaviour<MasterDataManager>.instance.GetAreaData(checkAreaId);

						if (areaData == null)
						{
							return false;
						}

						// 有効化フラグが一つでも立っていない場合は終了
						if (!areaData.m_enableFlag.IsNullOrEmpty())
						{
							var list = Common.DelimiterToArray(areaData.m_enableFlag);

							int index = System.Array.FindIndex(list, flag =>
							{
								return SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(flag) <= 0;
							});

							if (index >= 0)
							{
								return false;
							}
						}
					}
					break;
				default:
					{ // 判定用エリア番号と判定対象のエリア番号が違う場合
						 if (floorPassiveArea == ExcelDefine.FloorPassiveArea.Area && stayAreaId != checkAreaId)
						{
							return false;
						}
					}
					break;
			}

			return true;
		}

		/// <summary>
		/// 全部全回復
		/// </summary>
		public void RecoveryAll()
		{
			// Restores HP and MP to their maximums for party members only; members outside the
			// party keep their values.
			List<PlayerParameter> playerParameterList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;

			for (int i = 0; i < playerParameterList.Count; ++i)
			{
				PlayerParameter playerParameter = playerParameterList[i];

				if (!playerParameter.isPartyIn)
				{
					continue;
				}

				playerParameter.nowHitPoint = playerParameterList[i].maxHitPoint;
				playerParameter.nowMagicPoint = playerParameterList[i].maxMagicPoint;
			}

			// 機械エネルギーも回復させる.
			SingletonMonoBehaviour<GameManager>.instance.RecoveryMachineryEnergy();
		}

		/// <summary>
		/// ロストポイント設置IDから取得できるチュートリアル生成物のIDを取得する
		/// </summary>
		/// <param name="lostPointPlacementId">ロストポイント設置ID</param>
		/// <returns>チュートリアル生成物ID　空文字の場合はチュートリアル発生物ではない</returns>
		public string GetTutorialArtifactId(string lostPointPlacementId)
		{
			// Any other placement id yields an empty string, which callers treat as "not a
			// tutorial artifact".
			if (lostPointPlacementId != TUTORIAL_LOSTPOINT_ID_1)
			{
				return string.Empty;
			}

			if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue((int)EventValue.TUTORIAL_ARTIFACT_1) <= 0)
			{
				return string.Empty;
			}

			return TUTORIAL_ARTIFACT_ID_1;
		}

		/// <summary>
		/// 生成物が更新された際の通知コールバックを登録する
		/// </summary>
		/// <param name="onAdd">生成物追加</param>
		/// <param name="onDelete">生成物削除</param>
		public void SetCallback(System.Action<GameObject> onAdd, System.Action<GameObject> onDelete)
		{
			// Add and delete delegates are registered as a pair and are invoked in registration
			// order.
			m_onAddList.SafeAdd(onAdd);
			m_onDeleteList.SafeAdd(onDelete);
		}

		/// <summary>
		/// 生成物が更新された際の通知コールバックをクリアする
		/// </summary>
		/// <param name="onAdd">生成物追加</param>
		/// <param name="onDelete">生成物削除</param>
		public void DeleteCallback(System.Action<GameObject> onAdd, System.Action<GameObject> onDelete)
		{
			// Removes every entry equal to each delegate, so a delegate registered twice is fully
			// removed; delegate equality compares target and method.
			m_onAddList.RemoveAll(item => item == onAdd);
			m_onDeleteList.RemoveAll(item => item == onDelete);
		}
	}
}
