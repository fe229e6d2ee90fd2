using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// A singleton MonoBehaviour. Every child coroutine is started with this component's
	/// StartCoroutine, so deactivating its GameObject or destroying it stops all placement work in
	/// progress, including groups that were started without being awaited.
	/// </summary>
	public class PlacementManager : SingletonMonoBehaviour<PlacementManager>
	{
		/// <summary>
		/// One placed map-jump collider: its world position after placement and the destination
		/// scene key exactly as written in the master row, which GetNearestSceneName resolves
		/// through GameManager.GetSceneName.
		/// </summary>
		private class MapJump
		{
			public Vector3 m_position;

			public string m_sceneName;
		}

		/// <summary>
		/// A sound started by the SE placement, kept so UnInitialize can stop it with the matching
		/// 2D or 3D call and remove its cue sheet.
		/// </summary>
		private class Se
		{
			public string m_cueSheetName;

			public string m_seName;

			public bool m_is3D;
		}

		/// <summary>
		/// Per-group work item that the enemy list placements build before any enemy is created.
		/// The list is sorted by distance, and each item is then handed to a group Placement
		/// overload.
		/// </summary>
		public struct EnemyPlacementData
		{
			/// <summary>
			/// The master row, passed on unchanged into each member's
			/// FieldEnemyManager.CreateParam.
			/// </summary>
			public MstEnemyPlacementData.Param placementData;

			/// <summary>
			/// The one set chosen for this group; its m_enemyId and m_enemyLevel arrays drive
			/// member creation.
			/// </summary>
			public MstEnemySetData.Param enemySetData;

			/// <summary>
			/// Anchor taken from the placement collision row named by m_moveRangeFloorId. Members
			/// without their own position row are laid out around it.
			/// </summary>
			public Vector3 groupPosition;

			/// <summary>
			/// Only the Y angle is filled; X and Z stay zero.
			/// </summary>
			public Vector3 groupRotation;

			/// <summary>
			/// Index of the chosen set within the unfiltered list from GetEnemySetData. The ex
			/// dungeon and colosseum paths leave it at 0.
			/// </summary>
			public int enemySetDataIndex;

			/// <summary>
			/// Straight-line distance from the control character to groupPosition, or from the zero
			/// vector when there is no control character. It feeds both the sort and the wait test.
			/// </summary>
			public float distance;
		}

		/// <summary>
		/// Work item for one lost point, returned to the caller, which passes it to
		/// Placement(LostPointPlacementData).
		/// </summary>
		public struct LostPointPlacementData
		{
			/// <summary>
			/// The saved artifact id for this lost point when SaveDataManager has one, otherwise
			/// the master row's m_artifactId.
			/// </summary>
			public string artifactId;

			public MstLostPointPlacementData.Param placementData;

			/// <summary>
			/// Collision row looked up from m_placementPosId; rows without one never become items.
			/// </summary>
			public MstPlacementCollisionData.Param placementCollisionData;

			public float distance;

			/// <summary>
			/// True when isForceWait was set or distance is at most waitDistance. This class only
			/// sets it, so awaiting or not is left to the caller.
			/// </summary>
			public bool isWait;
		}

		/// <summary>
		/// Work item for one NPC, built from either a master table or saved units and placed by
		/// Placement(NpcPlacementData, ...).
		/// </summary>
		public struct NpcPlacementData
		{
			public MstNpcPlacementData.Param placementData;

			/// <summary>
			/// For table rows this is the master collision row. For saved units it is a new row
			/// that holds only position and Y rotation.
			/// </summary>
			public MstPlacementCollisionData.Param placementCollisionData;

			/// <summary>
			/// The saved animation clip name. When empty, Placement falls back to the master row's
			/// m_placementMotion.
			/// </summary>
			public string placementMotion;

			/// <summary>
			/// Distance from the control character position passed to the list builder, used to
			/// sort and to set isWait.
			/// </summary>
			public float distance;

			/// <summary>
			/// Null leaves the default-state handling alone. A value, which only the saved-unit
			/// builder sets, is applied after that handling and sets the GameObject active or
			/// inactive.
			/// </summary>
			public bool? isActive;

			/// <summary>
			/// Set the same way as for lost points: forced, or within waitDistance.
			/// </summary>
			public bool isWait;
		}

		/// <summary>
		/// Work item for restoring an enemy group from save data: the saved record, its master
		/// placement, its anchor collision row and the full set list, so the saved set index can be
		/// range-checked when the group is built.
		/// </summary>
		public struct SaveEnemyPlacementData
		{
			public SaveDataManager.EnemyPlacement enemyPlacement;

			public MstEnemyPlacementData.Param placementData;

			public MstPlacementCollisionData.Param collision;

			public List<MstEnemySetData.Param> enemySetDataList;

			/// <summary>
			/// Distance from the control character to the anchor, used only for the nearest-first
			/// sort and the wait test.
			/// </summary>
			public float distance;
		}

		/// <summary>
		/// Ten world units. It is static and not readonly, so any code can change the value at
		/// runtime.
		/// </summary>
		public static float WAIT_DISTANCE_DEFAULT = 10f;

		/// <summary>
		/// Cleared and refilled by the map-jump Placement and read by GetNearestSceneName. The
		/// capacity of 8 only sets the initial size.
		/// </summary>
		private List<MapJump> m_mapJumpList = new List<MapJump>(8);

		/// <summary>
		/// Grows by one entry for each placed sound and is emptied only by UnInitialize.
		/// </summary>
		private List<Se> m_seList = new List<Se>(8);

		/// <summary>
		/// Raised while a weapon or machinery model load runs in SetWeaponModel or
		/// SetMachineryModel, and lowered when the load coroutine returns.
		/// </summary>
		public int creatingCount
		{
			get;
			private set;
		}

		/// <summary>
		/// Raised for the whole of each NPC Placement coroutine, including clip loads and the
		/// two-frame pose step. It is lowered on both exits, including a failed create.
		/// </summary>
		public int npcCreatingCount
		{
			get;
			private set;
		}

		/// <summary>
		/// Counts enemy groups still being built. The list placements wait for it to reach zero
		/// when isForceWait is set. The counter is shared, so that wait also covers groups started
		/// by other calls.
		/// </summary>
		public int enemyGroupCreatingCount
		{
			get;
			private set;
		}

		/// <summary>
		/// Counts single enemies in the private enemy Placement. Group coroutines wait for it to
		/// reach zero, which means each group waits for every enemy in flight from any group, not
		/// only its own.
		/// </summary>
		public int enemyCreatingCount
		{
			get;
			private set;
		}

		/// <summary>
		/// Raised on entry and lowered on exit by the list placements once they pass their early
		/// checks. For enemy lists without isForceWait it drops back while far groups, started
		/// without waiting, may still be building.
		/// </summary>
		public int placementCount
		{
			get;
			private set;
		}

		/// <summary>
		/// Stops every recorded sound, then removes the cue sheets, then forgets the records. Every
		/// stop runs before any cue sheet is removed, so no stop call targets a sheet an earlier
		/// entry already removed. A cue sheet shared by several entries gets one RemoveCueSheet
		/// call per entry.
		/// </summary>
		public void UnInitialize()
		{
			for (int i = 0; i < m_seList.Count; i++)
			{
				Se se = m_seList[i];
				// The 2D or 3D stop call has to match how Placement started the sound, which it
				// recorded in m_is3D.
				if (!se.m_is3D)
				{
					SingletonMonoBehaviour<SoundManager>.instance.StopSe(se.m_cueSheetName, se.m_seName);
				}
				else
				{
					SingletonMonoBehaviour<SoundManager>.instance.StopSe3D(se.m_cueSheetName, se.m_seName);
				}
			}
			for (int j = 0; j < m_seList.Count; j++)
			{
				Se se = m_seList[j];
				SingletonMonoBehaviour<SoundManager>.instance.RemoveCueSheet(se.m_cueSheetName);
			}
			m_seList.Clear();
		}

		/// <summary>
		/// Every enable flag must hold and no disable flag may hold; only then does the progress
		/// and time-zone test run against the saved scenario progress and the game's current time
		/// zone. Each flag string is split by Common.DelimiterToArray, and each entry is classified
		/// in this order: an artifact id, a sub-event flag, or otherwise a plain event value.
		/// </summary>
		public bool IsEnable(ExcelDefine.TimeZone timeZone, int minProgress, int maxProgress, string enableFlag, string disableFlag)
		{
			if (!enableFlag.IsNullOrEmpty())
			{
				string[] enableFlags = Common.DelimiterToArray(enableFlag);
				for (int i = 0; i < enableFlags.Length; i++)
				{
					// An artifact entry counts as set when GenerateSystemManager reports its
					// artifact flag enabled, not merely when the save data knows it as an
					// artifact.
					if (SingletonMonoBehaviour<SaveDataManager>.instance.IsArtifact(enableFlags[i]))
					{
						if (!SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(enableFlags[i]))
						{
							return false;
						}
					}
					else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventFlag(enableFlags[i]))
					{
						// A sub-event counts as set while it is running or after it is cleared;
						// either state satisfies an enable flag.
						if (!SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventRunning(enableFlags[i]) && !SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventClear(enableFlags[i]))
						{
							return false;
						}
					}
					else if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(enableFlags[i]) <= 0)
					{
						// Any other entry is read as an event value, which must be greater than
						// zero. A value of zero or below rejects the row.
						return false;
					}
				}
			}
			// Disable flags mirror the enable checks, and a single entry that holds is enough to
			// reject. Example: a disableFlag naming a sub-event that is cleared returns false even
			// when every enable flag passed.
			if (!disableFlag.IsNullOrEmpty())
			{
				string[] disableFlags = Common.DelimiterToArray(disableFlag);
				for (int j = 0; j < disableFlags.Length; j++)
				{
					if (SingletonMonoBehaviour<SaveDataManager>.instance.IsArtifact(disableFlags[j]))
					{
						if (SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(disableFlags[j]))
						{
							return false;
						}
					}
					else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventFlag(disableFlags[j]))
					{
						if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventRunning(disableFlags[j]) || SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventClear(disableFlags[j]))
						{
							return false;
						}
					}
					else if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(disableFlags[j]) > 0)
					{
						return false;
					}
				}
			}
			// Reached only when every flag test passed. A null or empty flag string skips its
			// whole block, so a row with no flags depends on progress and time zone alone.
			return IsEnable(timeZone, minProgress, maxProgress, SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress, SingletonMonoBehaviour<GameManager>.instance.GetFTimeZone());
		}

		/// <summary>
		/// Progress limits apply only when they are positive: min above 0 sets an inclusive lower
		/// bound and max above 0 an inclusive upper bound. Example: min 10 and max 20 accept
		/// progress 10 to 20 and reject 25; min 0 and max 20 reject 21; min 0 and max 0 accept any
		/// progress.
		/// </summary>
		public static bool IsEnable(ExcelDefine.TimeZone timeZone, int minProgress, int maxProgress, int nowProgress, FTimeZone nowTimeZone)
		{
			if (minProgress > 0)
			{
				if (maxProgress > 0)
				{
					if (nowProgress < minProgress || nowProgress > maxProgress)
					{
						return false;
					}
				}
				else if (nowProgress < minProgress)
				{
					return false;
				}
			}
			// Handles an upper bound on its own, when no lower bound was given; the case with both
			// bounds was settled above.
			if (maxProgress > 0 && minProgress <= 0 && nowProgress > maxProgress)
			{
				return false;
			}
			// Day requires FTimeZone.Noon and Night requires FTimeZone.Night. Any other time-zone
			// value, such as None, lets the row through at every time of day.
			switch (timeZone)
			{
			case ExcelDefine.TimeZone.Day:
				if (nowTimeZone != FTimeZone.Noon)
				{
					return false;
				}
				break;
			case ExcelDefine.TimeZone.Night:
				if (nowTimeZone != FTimeZone.Night)
				{
					return false;
				}
				break;
			}
			return true;
		}

		/// <summary>
		/// With a collision row the party goes to that row's position and Y angle. With null it
		/// goes back to the saved player position and rotation.
		/// </summary>
		public IEnumerator PlacementPlayer(MstPlacementCollisionData.Param collisionData)
		{
			Vector3 controlCharacterPosition = (collisionData == null) ? SingletonMonoBehaviour<SaveDataManager>.instance.playerPosition : new Vector3(collisionData.m_posX, collisionData.m_posY, collisionData.m_posZ);
			float controlCharacterRotY = (collisionData != null) ? collisionData.m_rotY : SingletonMonoBehaviour<SaveDataManager>.instance.playerRotY;
			yield return StartCoroutine(PlacementPlayer(controlCharacterPosition, controlCharacterRotY));
		}

		/// <summary>
		/// Builds the party if none exists, moves the control character, and lines the others up
		/// behind it. Nav mesh agents are switched off while positions are written and back on
		/// afterwards, and placementCount covers the whole run.
		/// </summary>
		public IEnumerator PlacementPlayer(Vector3 controlCharacterPosition, float controlCharacterRotY)
		{
			placementCount++;
			// Runs only when no party character exists. Each party member flagged isPartyIn with
			// characterIndex below 4 is created in list order, one after another.
			if (SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount <= 0)
			{
				List<PlayerParameter> playerParameterList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
				for (int i = 0; i < playerParameterList.Count; i++)
				{
					PlayerParameter parameter = playerParameterList[i];
					if (parameter.isPartyIn && parameter.characterIndex < 4)
					{
						yield return StartCoroutine(SingletonMonoBehaviour<FieldPartyManager>.instance.Create(parameter.characterId, parameter.characterIndex));
					}
				}
				// This loop only points the camera at the first created character; the
				// control-character loop below sets the camera target again.
				List<FieldCharacter> partyList = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList;
				for (int j = 0; j < partyList.Count; j++)
				{
					FieldCharacter character = partyList[j];
					if (j == 0)
					{
						SingletonMonoBehaviour<MainCameraManager>.instance.SetTarget(character.transform);
					}
				}
			}
			else
			{
				// With a party already present no characters are created; only their machinery
				// state is refreshed.
				SingletonMonoBehaviour<FieldPartyManager>.instance.UpdateMachineryState();
			}
			// Agents are disabled before anyone is moved and re-enabled only after every follower
			// has its position and angle.
			SingletonMonoBehaviour<FieldPartyManager>.instance.SetNavMeshAgentEnable(false);
			List<FieldCharacter> characterList = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList;
			Vector3 position = controlCharacterPosition;
			float rotY = controlCharacterRotY;
			FieldCharacter controlCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
			controlCharacter.SetPosition(position.x, position.y, position.z);
			controlCharacter.transform.SetLocalEulerAngles(0f, rotY, 0f);
			for (int k = 0; k < characterList.Count; k++)
			{
				FieldCharacter fieldCharacter = characterList[k];
				if (fieldCharacter == controlCharacter)
				{
					SingletonMonoBehaviour<MainCameraManager>.instance.SetTarget(fieldCharacter.transform);
					continue;
				}
				// A follower without a chase target is given the character just before it in the
				// list. The k > 0 test keeps index 0 from reading characterList[-1].
				if (fieldCharacter.chaseTargetCharacter == null && k > 0)
				{
					fieldCharacter.chaseTargetCharacter = characterList[k - 1];
				}
				// SetPlayerPosition(1f) runs after the chase target is set, and each follower
				// takes the control character's Y angle.
				fieldCharacter.SetPlayerPosition(1f);
				fieldCharacter.transform.SetLocalEulerAngles(0f, rotY, 0f);
			}
			SingletonMonoBehaviour<FieldPartyManager>.instance.SetNavMeshAgentEnable(true);
			// After the agents are re-enabled, the party is stopped, its fade alpha is set through
			// SetFadeAlpha(0f, 1f, 0f), and chaseControlCharacter is cleared.
			SingletonMonoBehaviour<FieldPartyManager>.instance.StopMove();
			SingletonMonoBehaviour<FieldPartyManager>.instance.SetFadeAlpha(0f, 1f, 0f);
			SingletonMonoBehaviour<FieldPartyManager>.instance.chaseControlCharacter = false;
			placementCount--;
		}

		/// <summary>
		/// Places nothing in the colosseum or for a null or empty list. m_mapJumpList is cleared
		/// first, so after the call it holds only the jumps placed by this call.
		/// </summary>
		public IEnumerator Placement(List<MstMapJumpPlacementData.Param> list, bool isExDungeon, bool isColosseum)
		{
			if (!list.IsNullOrEmpty() && !isColosseum)
			{
				placementCount++;
				m_mapJumpList.Clear();
				for (int i = 0; i < list.Count; i++)
				{
					MstMapJumpPlacementData.Param param = list[i];
					if (!IsEnable((ExcelDefine.TimeZone)param.m_timeZone, param.m_minProgress, param.m_maxProgress, param.m_enableFlag, param.m_disableFlag))
					{
						continue;
					}
					// A row whose placement position id has no collision row is skipped without a
					// collider or a record.
					MstPlacementCollisionData.Param placementCollisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_placementPosId);
					if (placementCollisionData != null)
					{
						// The record is added only in the access-type cases handled below. An
						// access type not listed gets no collider and no record.
						MapJump mapJump = new MapJump();
						switch ((ExcelDefine.AccessType)param.m_accessType)
						{
						case ExcelDefine.AccessType.Enter:
						{
							// Enter and EnterStop pass isExDungeon as the isObstacle argument,
							// while the button variants below pass false.
							EventColliderMapJump eventColliderMapJump = SingletonMonoBehaviour<EventManager>.instance.AddEventCollider<EventColliderMapJump>(param.m_id, new Vector3(placementCollisionData.m_scaleX, placementCollisionData.m_scaleY, placementCollisionData.m_scaleZ), (ExcelDefine.CollisionType)placementCollisionData.m_type, isExDungeon);
							eventColliderMapJump.gameObject.transform.position = new Vector3(placementCollisionData.m_posX, placementCollisionData.m_posY, placementCollisionData.m_posZ);
							eventColliderMapJump.gameObject.transform.SetLocalEulerAngles(0f, placementCollisionData.m_rotY, 0f);
							// Of the map-jump colliders, only the Enter variant receives
							// m_enterDistance.
							eventColliderMapJump.Initialize(param.m_id, param.m_jumpDestinationScene, param.m_jumpDestinationId, param.m_enterDistance, (ExcelDefine.MapJumpExitType)param.m_mapJumpExitType);
							// The position is read back from the transform just set, so it equals
							// the collision row's position.
							mapJump.m_position = eventColliderMapJump.gameObject.transform.position;
							mapJump.m_sceneName = param.m_jumpDestinationScene;
							m_mapJumpList.Add(mapJump);
							break;
						}
						case ExcelDefine.AccessType.EnterStop:
						{
							EventColliderMapJumpStop eventColliderMapJumpStop = SingletonMonoBehaviour<EventManager>.instance.AddEventCollider<EventColliderMapJumpStop>(param.m_id, new Vector3(placementCollisionData.m_scaleX, placementCollisionData.m_scaleY, placementCollisionData.m_scaleZ), (ExcelDefine.CollisionType)placementCollisionData.m_type, isExDungeon);
							eventColliderMapJumpStop.gameObject.transform.position = new Vector3(placementCollisionData.m_posX, placementCollisionData.m_posY, placementCollisionData.m_posZ);
							eventColliderMapJumpStop.gameObject.transform.SetLocalEulerAngles(0f, placementCollisionData.m_rotY, 0f);
							eventColliderMapJumpStop.Initialize(param.m_id, param.m_jumpDestinationScene, param.m_jumpDestinationId, (ExcelDefine.MapJumpExitType)param.m_mapJumpExitType);
							mapJump.m_position = eventColliderMapJumpStop.gameObject.transform.position;
							mapJump.m_sceneName = param.m_jumpDestinationScene;
							m_mapJumpList.Add(mapJump);
							break;
						}
						case ExcelDefine.AccessType.Button:
						case ExcelDefine.AccessType.ButtonNoLocationName:
						{
							EventColliderAccessMapJump eventColliderAccessMapJump = SingletonMonoBehaviour<EventManager>.instance.AddEventCollider<EventColliderAccessMapJump>(param.m_id, new Vector3(placementCollisionData.m_scaleX, placementCollisionData.m_scaleY, placementCollisionData.m_scaleZ), (ExcelDefine.CollisionType)placementCollisionData.m_type, isObstacle: false);
							eventColliderAccessMapJump.gameObject.transform.position = new Vector3(placementCollisionData.m_posX, placementCollisionData.m_posY, placementCollisionData.m_posZ);
							eventColliderAccessMapJump.gameObject.transform.SetLocalEulerAngles(0f, placementCollisionData.m_rotY, 0f);
							// The last flag is true only for ButtonNoLocationName; Button passes
							// false.
							eventColliderAccessMapJump.Initialize(param.m_id, param.m_jumpDestinationScene, param.m_jumpDestinationId, param.m_jumpDestinationTextId, (ExcelDefine.MapJumpExitType)param.m_mapJumpExitType, ((ExcelDefine.AccessType)param.m_accessType == ExcelDefine.AccessType.ButtonNoLocationName) ? true : false);
							mapJump.m_position = eventColliderAccessMapJump.gameObject.transform.position;
							mapJump.m_sceneName = param.m_jumpDestinationScene;
							m_mapJumpList.Add(mapJump);
							break;
						}
						case ExcelDefine.AccessType.ButtonSelect1:
						case ExcelDefine.AccessType.ButtonSelect2:
						{
							EventColliderAccessMapJumpSelect eventColliderAccessMapJumpSelect = SingletonMonoBehaviour<EventManager>.instance.AddEventCollider<EventColliderAccessMapJumpSelect>(param.m_id, new Vector3(placementCollisionData.m_scaleX, placementCollisionData.m_scaleY, placementCollisionData.m_scaleZ), (ExcelDefine.CollisionType)placementCollisionData.m_type, isObstacle: false);
							eventColliderAccessMapJumpSelect.gameObject.transform.position = new Vector3(placementCollisionData.m_posX, placementCollisionData.m_posY, placementCollisionData.m_posZ);
							eventColliderAccessMapJumpSelect.gameObject.transform.SetLocalEulerAngles(0f, placementCollisionData.m_rotY, 0f);
							// The outer case already limits the access type to these two values,
							// and this inner switch maps it to the collider's Select1 or Select2
							// type.
							switch ((ExcelDefine.AccessType)param.m_accessType)
							{
							case ExcelDefine.AccessType.ButtonSelect1:
								eventColliderAccessMapJumpSelect.Initialize(param.m_id, param.m_jumpDestinationScene, param.m_jumpDestinationId, (ExcelDefine.MapJumpExitType)param.m_mapJumpExitType, EventColliderAccessMapJumpSelect.Type.Select1);
								break;
							case ExcelDefine.AccessType.ButtonSelect2:
								eventColliderAccessMapJumpSelect.Initialize(param.m_id, param.m_jumpDestinationScene, param.m_jumpDestinationId, (ExcelDefine.MapJumpExitType)param.m_mapJumpExitType, EventColliderAccessMapJumpSelect.Type.Select2);
								break;
							}
							mapJump.m_position = eventColliderAccessMapJumpSelect.gameObject.transform.position;
							mapJump.m_sceneName = param.m_jumpDestinationScene;
							m_mapJumpList.Add(mapJump);
							break;
						}
						}
					}
				}
				placementCount--;
			}
			yield break;
		}

		/// <summary>
		/// Scans the jumps placed by the last map-jump Placement and keeps the one with the
		/// smallest DistanceXZ to position. Only a strictly smaller distance replaces the current
		/// pick, so on a tie the earlier entry wins. Example: two jumps both 4 away keep the first.
		/// Returns string.Empty when nothing is recorded.
		/// </summary>
		public string GetNearestSceneName(Vector3 position)
		{
			if (m_mapJumpList.IsNullOrEmpty())
			{
				return string.Empty;
			}
			MapJump mapJump = m_mapJumpList[0];
			for (int i = 1; i < m_mapJumpList.Count; i++)
			{
				if (mapJump.m_position.DistanceXZ(position) > m_mapJumpList[i].m_position.DistanceXZ(position))
				{
					mapJump = m_mapJumpList[i];
				}
			}
			return SingletonMonoBehaviour<GameManager>.instance.GetSceneName(mapJump.m_sceneName);
		}

		/// <summary>
		/// Places event colliders for enabled rows that have a collision row. Script and ScriptOnce
		/// rows get a script collider given m_param1 and a once flag that is true only for
		/// ScriptOnce. Obstacle rows get an obstacle collider, and other event types place nothing.
		/// </summary>
		public IEnumerator Placement(List<MstEventCollisionPlacementData.Param> list)
		{
			if (!list.IsNullOrEmpty())
			{
				placementCount++;
				for (int i = 0; i < list.Count; i++)
				{
					MstEventCollisionPlacementData.Param param = list[i];
					if (!IsEnable((ExcelDefine.TimeZone)param.m_timeZone, param.m_minProgress, param.m_maxProgress, param.m_enableFlag, param.m_disableFlag))
					{
						continue;
					}
					MstPlacementCollisionData.Param placementCollisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_placementPosId);
					if (placementCollisionData == null)
					{
						continue;
					}
					// Both enums are cast from raw ints in the row. An unlisted access type takes
					// the default branch, and an unlisted event type falls through the outer
					// switch with nothing placed.
					ExcelDefine.GimmickEventType eventType = (ExcelDefine.GimmickEventType)param.m_eventType;
					ExcelDefine.AccessType accessType = (ExcelDefine.AccessType)param.m_accessType;
					switch (eventType)
					{
					case ExcelDefine.GimmickEventType.Script:
					case ExcelDefine.GimmickEventType.ScriptOnce:
						switch (accessType)
						{
						// Button and ButtonNoLocationName give EventColliderAccessScript; every
						// other access type, including Enter, gives EventColliderScript.
						case ExcelDefine.AccessType.Button:
						case ExcelDefine.AccessType.ButtonNoLocationName:
						{
							EventColliderAccessScript eventColliderAccessScript = SingletonMonoBehaviour<EventManager>.instance.AddEventCollider<EventColliderAccessScript>(param.m_id, new Vector3(placementCollisionData.m_scaleX, placementCollisionData.m_scaleY, placementCollisionData.m_scaleZ), (ExcelDefine.CollisionType)placementCollisionData.m_type);
							eventColliderAccessScript.gameObject.transform.position = new Vector3(placementCollisionData.m_posX, placementCollisionData.m_posY, placementCollisionData.m_posZ);
							eventColliderAccessScript.gameObject.transform.SetLocalEulerAngles(0f, placementCollisionData.m_rotY, 0f);
							eventColliderAccessScript.Initialize(param.m_id, param.m_param1, (eventType == ExcelDefine.GimmickEventType.ScriptOnce) ? true : false);
							break;
						}
						default:
						{
							EventColliderScript eventColliderScript = SingletonMonoBehaviour<EventManager>.instance.AddEventCollider<EventColliderScript>(param.m_id, new Vector3(placementCollisionData.m_scaleX, placementCollisionData.m_scaleY, placementCollisionData.m_scaleZ), (ExcelDefine.CollisionType)placementCollisionData.m_type);
							eventColliderScript.gameObject.transform.position = new Vector3(placementCollisionData.m_posX, placementCollisionData.m_posY, placementCollisionData.m_posZ);
							eventColliderScript.gameObject.transform.SetLocalEulerAngles(0f, placementCollisionData.m_rotY, 0f);
							eventColliderScript.Initialize(param.m_id, param.m_param1, (eventType == ExcelDefine.GimmickEventType.ScriptOnce) ? true : false);
							break;
						}
						}
						break;
					case ExcelDefine.GimmickEventType.Obstacle:
					{
						EventColliderObstacle eventColliderObstacle = SingletonMonoBehaviour<EventManager>.instance.AddEventCollider<EventColliderObstacle>(param.m_id, new Vector3(placementCollisionData.m_scaleX, placementCollisionData.m_scaleY, placementCollisionData.m_scaleZ), (ExcelDefine.CollisionType)placementCollisionData.m_type);
						eventColliderObstacle.gameObject.transform.position = new Vector3(placementCollisionData.m_posX, placementCollisionData.m_posY, placementCollisionData.m_posZ);
						eventColliderObstacle.gameObject.transform.SetLocalEulerAngles(0f, placementCollisionData.m_rotY, 0f);
						eventColliderObstacle.Initialize();
						break;
					}
					}
				}
				placementCount--;
			}
			yield break;
		}

		/// <summary>
		/// m_placementPosId can name several collision rows. Each found row gets its own collider,
		/// keyed by the collision row's id but initialized with the area's id, so one area can be
		/// made of several boxes. No IsEnable filter applies to areas.
		/// </summary>
		public IEnumerator Placement(List<MstAreaData.Param> list)
		{
			if (!list.IsNullOrEmpty())
			{
				placementCount++;
				for (int i = 0; i < list.Count; i++)
				{
					MstAreaData.Param param = list[i];
					string[] placementPosIds = Common.DelimiterToArray(param.m_placementPosId);
					// A row whose id string yields no entries is skipped; ids that resolve to no
					// collision row are skipped one by one.
					if (placementPosIds.IsNullOrEmpty())
					{
						continue;
					}
					for (int j = 0; j < placementPosIds.Length; j++)
					{
						MstPlacementCollisionData.Param placementCollisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(placementPosIds[j]);
						if (placementCollisionData != null)
						{
							EventColliderArea eventColliderArea = SingletonMonoBehaviour<EventManager>.instance.AddEventCollider<EventColliderArea>(placementCollisionData.m_id, new Vector3(placementCollisionData.m_scaleX, placementCollisionData.m_scaleY, placementCollisionData.m_scaleZ), (ExcelDefine.CollisionType)placementCollisionData.m_type);
							eventColliderArea.gameObject.transform.position = new Vector3(placementCollisionData.m_posX, placementCollisionData.m_posY, placementCollisionData.m_posZ);
							eventColliderArea.gameObject.transform.SetLocalEulerAngles(0f, placementCollisionData.m_rotY, 0f);
							eventColliderArea.Initialize(param.m_id);
						}
					}
				}
				placementCount--;
			}
			yield break;
		}

		/// <summary>
		/// Every row with a collision row gets a collider keyed by its placement position id. There
		/// is no IsEnable filter and no Initialize call for fall points.
		/// </summary>
		public IEnumerator Placement(List<MstFallPointPlacementData.Param> list)
		{
			if (!list.IsNullOrEmpty())
			{
				placementCount++;
				for (int i = 0; i < list.Count; i++)
				{
					MstFallPointPlacementData.Param param = list[i];
					MstPlacementCollisionData.Param placementCollisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_placementPosId);
					if (placementCollisionData != null)
					{
						EventColliderNoticeFallPoint eventColliderNoticeFallPoint = SingletonMonoBehaviour<EventManager>.instance.AddEventCollider<EventColliderNoticeFallPoint>(param.m_placementPosId, new Vector3(placementCollisionData.m_scaleX, placementCollisionData.m_scaleY, placementCollisionData.m_scaleZ), (ExcelDefine.CollisionType)placementCollisionData.m_type);
						eventColliderNoticeFallPoint.gameObject.transform.position = new Vector3(placementCollisionData.m_posX, placementCollisionData.m_posY, placementCollisionData.m_posZ);
						eventColliderNoticeFallPoint.gameObject.transform.SetLocalEulerAngles(0f, placementCollisionData.m_rotY, 0f);
					}
				}
				placementCount--;
			}
			yield break;
		}

		/// <summary>
		/// Chooses one enemy set for each enabled row, then builds the groups nearest first. Groups
		/// within waitDistance are awaited one by one, and farther ones are started without waiting
		/// unless isForceWait is set. In that case every group is awaited and the method also waits
		/// until no group anywhere is still building. Example with waitDistance 10 and group
		/// distances 4, 8 and 15: the first two are awaited in turn and the third is started and
		/// left running.
		/// </summary>
		public IEnumerator Placement(List<MstEnemyPlacementData.Param> list, float waitDistance, bool isForceWait)
		{
			if (!list.IsNullOrEmpty())
			{
				placementCount++;
				// Without a control character, distances are measured from Common.VECTOR3_ZERO.
				Vector3 position = (!(SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter != null)) ? Common.VECTOR3_ZERO : SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter.transform.position;
				List<EnemyPlacementData> enemyPlacementDataList = new List<EnemyPlacementData>();
				// Both artifact flags are read once for the whole list, not per row.
				bool isRareEnemyAppearUp1 = SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.FIELD_RARE_ENEMY_APPEAR_UP_1);
				bool isRareEnemyAppearUp2 = SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.FIELD_RARE_ENEMY_APPEAR_UP_2);
				for (int i = 0; i < list.Count; i++)
				{
					MstEnemyPlacementData.Param param = list[i];
					if (!IsEnable((ExcelDefine.TimeZone)param.m_timeZone, param.m_minProgress, param.m_maxProgress, param.m_enableFlag, param.m_disableFlag))
					{
						continue;
					}
					// m_moveRangeFloorId supplies the group anchor. Rows without that collision
					// row, or without any set data, are skipped.
					MstPlacementCollisionData.Param placementCollisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_moveRangeFloorId);
					if (placementCollisionData == null)
					{
						continue;
					}
					List<MstEnemySetData.Param> enemySetData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemySetData(param.m_enemySetId);
					if (enemySetData.IsNullOrEmpty())
					{
						continue;
					}
					// The sets are filtered in a copy, so the list returned by GetEnemySetData is
					// not changed here. enemySetIndexList starts as 0 to n-1 to remember the
					// original positions.
					List<MstEnemySetData.Param> enemySetList = new List<MstEnemySetData.Param>(4);
					enemySetList.AddRange(enemySetData);
					List<int> enemySetIndexList = new List<int>(4);
					int j;
					for (j = 0; j < enemySetList.Count; j++)
					{
						enemySetIndexList.Add(j);
					}
					if (enemySetList.IsNullOrEmpty())
					{
						continue;
					}
					// The loop walks backwards so RemoveAt does not shift entries still to be
					// checked. enemySetIndexList is trimmed in step with enemySetList, so it keeps
					// each surviving set's index in the unfiltered master list, and that index is
					// stored as enemySetDataIndex.
					for (int setIndex = enemySetList.Count - 1; setIndex >= 0; setIndex--)
					{
						// Sets are filtered by progress and enable flag only. The time zone is
						// passed as None and the disable flag as empty, so neither can reject a
						// set.
						if (!IsEnable(ExcelDefine.TimeZone.None, enemySetList[setIndex].m_minProgress, enemySetList[setIndex].m_maxProgress, enemySetList[setIndex].m_enableFlag, string.Empty))
						{
							enemySetList.RemoveAt(setIndex);
							enemySetIndexList.RemoveAt(setIndex);
						}
					}
					if (enemySetList.Count == 0)
					{
						continue;
					}
					MstEnemySetData.Param enemySet = null;
					int enemySetDataIndex = 0;
					// A single surviving set is used directly, with no random draw.
					if (enemySetList.Count == 1)
					{
						enemySet = enemySetList.First();
						enemySetDataIndex = enemySetIndexList.First();
					}
					else
					{
						List<float> weightList = new List<float>(enemySetList.Count);
						float totalWeight = 0f;
						for (int k = 0; k < enemySetList.Count; k++)
						{
							MstEnemySetData.Param candidateSet = enemySetList[k];
							// Each weight is m_appearRate + 1, so a set with rate 0 still has
							// weight 1.
							weightList.Add(candidateSet.m_appearRate + 1f);
							totalWeight += weightList[k];
						}
						// The boost is sized from the total before any boost is added. Example:
						// rates 9 and 89 give weights 10 and 90, a total of 100 and one percent of
						// 1; if only the second set contains EZ_BOMB_04 and
						// FIELD_RARE_ENEMY_APPEAR_UP_1 is on, its weight becomes 95. A set holding
						// both ids with both flags on gains 10.
						float onePercentWeight = totalWeight / 100f;
						for (int l = 0; l < enemySetList.Count; l++)
						{
							MstEnemySetData.Param candidateSet = enemySetList[l];
							float boostWeight = 0f;
							if (isRareEnemyAppearUp1)
							{
								string[] enemyId = candidateSet.m_enemyId;
								if (Array.FindIndex(enemyId, (string id) => id == "EZ_BOMB_04") >= 0)
								{
									boostWeight += onePercentWeight * 5f;
								}
							}
							if (isRareEnemyAppearUp2)
							{
								string[] enemyId = candidateSet.m_enemyId;
								if (Array.FindIndex(enemyId, (string id) => id == "EZ_BOMB_05") >= 0)
								{
									boostWeight += onePercentWeight * 5f;
								}
							}
							weightList[l] += boostWeight;
						}
						// The index returned by Common.RandomChoose picks both the set and its
						// original index. The two lists stay aligned because they were trimmed
						// together.
						int chosenIndex = Common.RandomChoose(weightList.ToArray());
						enemySet = enemySetList[chosenIndex];
						enemySetDataIndex = enemySetIndexList[chosenIndex];
					}
					Vector3 groupPosition = new Vector3(placementCollisionData.m_posX, placementCollisionData.m_posY, placementCollisionData.m_posZ);
					Vector3 groupRotation = new Vector3(0f, placementCollisionData.m_rotY, 0f);
					EnemyPlacementData item = default(EnemyPlacementData);
					item.placementData = param;
					item.enemySetData = enemySet;
					item.groupPosition = groupPosition;
					item.groupRotation = groupRotation;
					item.enemySetDataIndex = enemySetDataIndex;
					// Straight-line distance from the control character to the anchor, which feeds
					// the sort and the wait test.
					item.distance = OtherExtension.Distance(groupPosition, position);
					enemyPlacementDataList.Add(item);
				}
				// Sorted ascending by distance, so nearer groups start first.
				enemyPlacementDataList.Sort((EnemyPlacementData a, EnemyPlacementData b) => (a.distance >= b.distance) ? 1 : (-1));
				// With FIELD_ENEMY_LEVEL_MAX on, the group overload makes every member level 99.
				bool isLevelMax = SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.FIELD_ENEMY_LEVEL_MAX);
				for (int m = 0; m < enemyPlacementDataList.Count; m++)
				{
					// Passing an int set index followed by a bool selects the first group
					// overload, the one that applies set levels and default states.
					if (!isForceWait && enemyPlacementDataList[m].distance > waitDistance)
					{
						StartCoroutine(Placement(enemyPlacementDataList[m].placementData, enemyPlacementDataList[m].enemySetData, enemyPlacementDataList[m].groupPosition, enemyPlacementDataList[m].groupRotation, enemyPlacementDataList[m].enemySetDataIndex, isLevelMax));
						continue;
					}
					yield return StartCoroutine(Placement(enemyPlacementDataList[m].placementData, enemyPlacementDataList[m].enemySetData, enemyPlacementDataList[m].groupPosition, enemyPlacementDataList[m].groupRotation, enemyPlacementDataList[m].enemySetDataIndex, isLevelMax));
				}
				if (isForceWait)
				{
					// enemyGroupCreatingCount is shared, so this also waits for groups from other
					// calls that are still building.
					yield return new WaitWhile(() => enemyGroupCreatingCount > 0);
				}
				placementCount--;
			}
		}

		/// <summary>
		/// Starts one creation coroutine per enemy id without waiting between them. It then waits
		/// until no single enemy is being created, separates overlaps, applies the row's default
		/// state, and passes the created characters to callback. Ids are read in order up to the
		/// first empty one, and later ids are ignored. Ids with no enemy data are skipped but still
		/// use up their slot index i.
		/// </summary>
		public IEnumerator Placement(MstEnemyPlacementData.Param placementData, MstEnemySetData.Param enemySet, Vector3 groupPosition, Vector3 groupRotation, int enemySetDataIndex = 0, bool isLevelMax = false, Action<List<FieldCharacter>> callback = null)
		{
			if (enemySet != null)
			{
				enemyGroupCreatingCount++;
				List<FieldCharacter> addList = new List<FieldCharacter>(8);
				// The party's average level is read once per group and used for every negative set
				// level in it.
				int level = SingletonMonoBehaviour<FieldPartyManager>.instance.GetAverageLevel();
				// m_enemyPos lists per-member collision ids, matched to members by their position
				// in the set.
				string[] collisionIdList = Common.DelimiterToArray(placementData.m_enemyPos);
				for (int i = 0; i < enemySet.m_enemyId.Length; i++)
				{
					if (enemySet.m_enemyId[i].IsNullOrEmpty())
					{
						break;
					}
					MstEnemyData.Param enemyData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyData(enemySet.m_enemyId[i]);
					if (enemyData != null)
					{
						// Level rules: with isLevelMax every enemy is level 99. A negative set
						// level means the party's average level, and a positive one is used as
						// given. A set level of 0 gives 0.
						int enemyLevel = 0;
						if (isLevelMax)
						{
							enemyLevel = 99;
						}
						else if (enemySet.m_enemyLevel[i] < 0)
						{
							enemyLevel = level;
						}
						else if (enemySet.m_enemyLevel[i] > 0)
						{
							enemyLevel = enemySet.m_enemyLevel[i];
						}
						FieldEnemyManager.CreateParam createParam = default(FieldEnemyManager.CreateParam);
						createParam.placementData = placementData;
						createParam.enemySetData = enemySet;
						createParam.enemySetDataIndex = enemySetDataIndex;
						createParam.enemyIndex = i;
						createParam.groupPosition = groupPosition;
						MstPlacementCollisionData.Param param = null;
						// Member i uses the i-th position id only when the list is long enough and
						// that id resolves. Otherwise the member is spread around the anchor.
						if (!collisionIdList.IsNullOrEmpty() && collisionIdList.Length > i)
						{
							param = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(collisionIdList[i]);
						}
						if (param != null)
						{
							createParam.position = new Vector3(param.m_posX, param.m_posY, param.m_posZ);
							createParam.rotation = new Vector3(0f, param.m_rotY, 0f);
						}
						else
						{
							createParam.position = groupPosition;
							// The fallback spreads members on a circle of radius 0.1 around the
							// anchor, at an angle of 360/n*i degrees, where n is the full
							// m_enemyId length including empty slots. Example with n = 4: i = 0
							// goes 0.1 along +Z, i = 1 goes 0.1 along +X, and i = 2 goes 0.1 along
							// -Z.
							createParam.position.x += Mathf.Sin(360f / enemySet.m_enemyId.Length * i * Mathf.Deg2Rad) * 0.1f;
							createParam.position.z += Mathf.Cos(360f / enemySet.m_enemyId.Length * i * Mathf.Deg2Rad) * 0.1f;
							createParam.rotation = groupRotation;
						}
						createParam.level = enemyLevel;
						// Only characters that were actually created reach addList, because the
						// single-enemy Placement skips callback when creation fails.
						StartCoroutine(Placement(enemyData, createParam, i, isRandomPlacement: true, delegate(FieldCharacter character)
						{
							addList.Add(character);
						}));
					}
				}
				// This waits on the shared enemyCreatingCount, so the group also waits for members
				// of other groups still in flight.
				yield return new WaitWhile(() => enemyCreatingCount > 0);
				// Overlap handling runs only when at least two members were created.
				if (addList.Count > 1)
				{
					yield return StartCoroutine(OverlapResolution(addList));
				}
				switch ((ExcelDefine.PlacementDefaultState)placementData.m_placementDefaultState)
				{
				case ExcelDefine.PlacementDefaultState.Inactive:
				{
					// Inactive deactivates the group object that FieldEnemyManager holds for this
					// placement id. Invalid instead flags each created member.
					GameObject groupObject = SingletonMonoBehaviour<FieldEnemyManager>.instance.GetGroupObject(placementData.m_id);
					if (groupObject != null)
					{
						groupObject.SetActive(false);
					}
					break;
				}
				case ExcelDefine.PlacementDefaultState.Invalid:
				{
					for (int k = 0; k < addList.Count; k++)
					{
						addList[k].isInvalid = true;
					}
					break;
				}
				}
				// The group count drops before callback runs, so code inside the callback already
				// sees this group as finished.
				enemyGroupCreatingCount--;
				callback.Call(addList);
			}
		}

		/// <summary>
		/// Same nearest-first flow as the master-data enemy list. Each row already carries its
		/// enemy set, so no set is drawn and enemySetDataIndex stays 0.
		/// </summary>
		public IEnumerator Placement(List<ExDungeonDataManager.EnemyPlacement> list, float waitDistance, bool isForceWait)
		{
			if (!list.IsNullOrEmpty())
			{
				placementCount++;
				Vector3 position = (!(SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter != null)) ? Common.VECTOR3_ZERO : SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter.transform.position;
				List<EnemyPlacementData> enemyPlacementDataList = new List<EnemyPlacementData>();
				for (int i = 0; i < list.Count; i++)
				{
					ExDungeonDataManager.EnemyPlacement enemyPlacement = list[i];
					if (!IsEnable((ExcelDefine.TimeZone)enemyPlacement.m_enemyPlacementData.m_timeZone, enemyPlacement.m_enemyPlacementData.m_minProgress, enemyPlacement.m_enemyPlacementData.m_maxProgress, enemyPlacement.m_enemyPlacementData.m_enableFlag, enemyPlacement.m_enemyPlacementData.m_disableFlag))
					{
						continue;
					}
					MstPlacementCollisionData.Param placementCollisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(enemyPlacement.m_enemyPlacementData.m_moveRangeFloorId);
					if (placementCollisionData != null)
					{
						MstEnemySetData.Param enemySetData = enemyPlacement.m_enemySetData;
						int enemySetDataIndex = 0;
						Vector3 groupPosition = new Vector3(placementCollisionData.m_posX, placementCollisionData.m_posY, placementCollisionData.m_posZ);
						Vector3 groupRotation = new Vector3(0f, placementCollisionData.m_rotY, 0f);
						EnemyPlacementData item = default(EnemyPlacementData);
						item.placementData = enemyPlacement.m_enemyPlacementData;
						item.enemySetData = enemySetData;
						item.groupPosition = groupPosition;
						item.groupRotation = groupRotation;
						item.enemySetDataIndex = enemySetDataIndex;
						item.distance = OtherExtension.Distance(groupPosition, position);
						enemyPlacementDataList.Add(item);
					}
				}
				enemyPlacementDataList.Sort((EnemyPlacementData a, EnemyPlacementData b) => (a.distance >= b.distance) ? 1 : (-1));
				bool isLevelMax = SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.FIELD_ENEMY_LEVEL_MAX);
				for (int j = 0; j < enemyPlacementDataList.Count; j++)
				{
					if (!isForceWait && enemyPlacementDataList[j].distance > waitDistance)
					{
						// A bool as the fifth argument selects the overload whose fifth parameter
						// is isLevelMax.
						StartCoroutine(Placement(enemyPlacementDataList[j].placementData, enemyPlacementDataList[j].enemySetData, enemyPlacementDataList[j].groupPosition, enemyPlacementDataList[j].groupRotation, isLevelMax));
						continue;
					}
					yield return StartCoroutine(Placement(enemyPlacementDataList[j].placementData, enemyPlacementDataList[j].enemySetData, enemyPlacementDataList[j].groupPosition, enemyPlacementDataList[j].groupRotation, isLevelMax));
				}
				if (isForceWait)
				{
					yield return new WaitWhile(() => enemyGroupCreatingCount > 0);
				}
				placementCount--;
			}
		}

		/// <summary>
		/// Variant for preset sets. Levels come straight from m_enemyLevel with no average-level
		/// rule, or 99 with isLevelMax. enemySetDataIndex is 0, and no default state is applied
		/// after creation.
		/// </summary>
		public IEnumerator Placement(MstEnemyPlacementData.Param placementData, MstEnemySetData.Param enemySet, Vector3 groupPosition, Vector3 groupRotation, bool isLevelMax = false, Action<List<FieldCharacter>> callback = null)
		{
			if (enemySet != null)
			{
				enemyGroupCreatingCount++;
				List<FieldCharacter> addList = new List<FieldCharacter>(8);
				string[] collisionIdList = Common.DelimiterToArray(placementData.m_enemyPos);
				for (int i = 0; i < enemySet.m_enemyId.Length; i++)
				{
					if (enemySet.m_enemyId[i].IsNullOrEmpty())
					{
						break;
					}
					MstEnemyData.Param enemyData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyData(enemySet.m_enemyId[i]);
					if (enemyData != null)
					{
						// Unlike the master-data group overload, a set level of zero or below is
						// passed on as it is.
						int enemyLevel = enemySet.m_enemyLevel[i];
						if (isLevelMax)
						{
							enemyLevel = 99;
						}
						FieldEnemyManager.CreateParam createParam = default(FieldEnemyManager.CreateParam);
						createParam.placementData = placementData;
						createParam.enemySetData = enemySet;
						createParam.enemySetDataIndex = 0;
						createParam.enemyIndex = i;
						createParam.groupPosition = groupPosition;
						MstPlacementCollisionData.Param param = null;
						if (!collisionIdList.IsNullOrEmpty() && collisionIdList.Length > i)
						{
							param = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(collisionIdList[i]);
						}
						if (param != null)
						{
							createParam.position = new Vector3(param.m_posX, param.m_posY, param.m_posZ);
							createParam.rotation = new Vector3(0f, param.m_rotY, 0f);
						}
						else
						{
							createParam.position = groupPosition;
							createParam.position.x += Mathf.Sin(360f / enemySet.m_enemyId.Length * i * Mathf.Deg2Rad) * 0.1f;
							createParam.position.z += Mathf.Cos(360f / enemySet.m_enemyId.Length * i * Mathf.Deg2Rad) * 0.1f;
							createParam.rotation = groupRotation;
						}
						createParam.level = enemyLevel;
						StartCoroutine(Placement(enemyData, createParam, i, isRandomPlacement: true, delegate(FieldCharacter character)
						{
							addList.Add(character);
						}));
					}
				}
				yield return new WaitWhile(() => enemyCreatingCount > 0);
				if (addList.Count > 1)
				{
					yield return StartCoroutine(OverlapResolution(addList));
				}
				enemyGroupCreatingCount--;
				callback.Call(addList);
			}
		}

		/// <summary>
		/// Colosseum rows skip IsEnable and take the first set from GetEnemySetData. One level is
		/// worked out for all groups before any is placed: the party's average, or 99 with
		/// FIELD_ENEMY_LEVEL_MAX.
		/// </summary>
		public IEnumerator Placement(List<ColosseumDataManager.EnemyPlacement> list, float waitDistance, bool isForceWait)
		{
			if (!list.IsNullOrEmpty())
			{
				placementCount++;
				Vector3 position = (!(SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter != null)) ? Common.VECTOR3_ZERO : SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter.transform.position;
				List<EnemyPlacementData> enemyPlacementDataList = new List<EnemyPlacementData>();
				for (int i = 0; i < list.Count; i++)
				{
					ColosseumDataManager.EnemyPlacement enemyPlacement = list[i];
					MstPlacementCollisionData.Param placementCollisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(enemyPlacement.m_enemyPlacementData.m_moveRangeFloorId);
					if (placementCollisionData != null)
					{
						List<MstEnemySetData.Param> enemySetData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemySetData(enemyPlacement.m_enemyPlacementData.m_enemySetId);
						if (!enemySetData.IsNullOrEmpty())
						{
							MstEnemySetData.Param firstEnemySet = enemySetData[0];
							int enemySetDataIndex = 0;
							Vector3 groupPosition = new Vector3(placementCollisionData.m_posX, placementCollisionData.m_posY, placementCollisionData.m_posZ);
							Vector3 groupRotation = new Vector3(0f, placementCollisionData.m_rotY, 0f);
							EnemyPlacementData item = default(EnemyPlacementData);
							item.placementData = enemyPlacement.m_enemyPlacementData;
							item.enemySetData = firstEnemySet;
							item.groupPosition = groupPosition;
							item.groupRotation = groupRotation;
							item.enemySetDataIndex = enemySetDataIndex;
							item.distance = OtherExtension.Distance(groupPosition, position);
							enemyPlacementDataList.Add(item);
						}
					}
				}
				enemyPlacementDataList.Sort((EnemyPlacementData a, EnemyPlacementData b) => (a.distance >= b.distance) ? 1 : (-1));
				int level = SingletonMonoBehaviour<FieldPartyManager>.instance.GetAverageLevel();
				bool isLevelMax = SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.FIELD_ENEMY_LEVEL_MAX);
				if (isLevelMax)
				{
					level = 99;
				}
				for (int j = 0; j < enemyPlacementDataList.Count; j++)
				{
					if (!isForceWait && enemyPlacementDataList[j].distance > waitDistance)
					{
						// An int level followed by null selects the fixed-level overload, because
						// null cannot bind to the bool isLevelMax of the other int overload.
						StartCoroutine(Placement(enemyPlacementDataList[j].placementData, enemyPlacementDataList[j].enemySetData, enemyPlacementDataList[j].groupPosition, enemyPlacementDataList[j].groupRotation, level, null));
						continue;
					}
					yield return StartCoroutine(Placement(enemyPlacementDataList[j].placementData, enemyPlacementDataList[j].enemySetData, enemyPlacementDataList[j].groupPosition, enemyPlacementDataList[j].groupRotation, level, null));
				}
				if (isForceWait)
				{
					yield return new WaitWhile(() => enemyGroupCreatingCount > 0);
				}
				placementCount--;
			}
		}

		/// <summary>
		/// Gives every member the same level, leaves enemySetDataIndex at 0 and applies no default
		/// state. After each member is created, it calls SetAlbedo2ndRate on that member when its
		/// enemy data has m_recordAlbedo set.
		/// </summary>
		public IEnumerator Placement(MstEnemyPlacementData.Param placementData, MstEnemySetData.Param enemySet, Vector3 groupPosition, Vector3 groupRotation, int level, Action<List<FieldCharacter>> callback = null)
		{
			if (enemySet != null)
			{
				enemyGroupCreatingCount++;
				List<FieldCharacter> addList = new List<FieldCharacter>(8);
				string[] collisionIdList = Common.DelimiterToArray(placementData.m_enemyPos);
				for (int i = 0; i < enemySet.m_enemyId.Length; i++)
				{
					if (enemySet.m_enemyId[i].IsNullOrEmpty())
					{
						break;
					}
					MstEnemyData.Param enemyData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyData(enemySet.m_enemyId[i]);
					if (enemyData != null)
					{
						FieldEnemyManager.CreateParam createParam = default(FieldEnemyManager.CreateParam);
						createParam.placementData = placementData;
						createParam.enemySetData = enemySet;
						createParam.enemySetDataIndex = 0;
						createParam.enemyIndex = i;
						createParam.groupPosition = groupPosition;
						MstPlacementCollisionData.Param param = null;
						if (!collisionIdList.IsNullOrEmpty() && collisionIdList.Length > i)
						{
							param = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(collisionIdList[i]);
						}
						if (param != null)
						{
							createParam.position = new Vector3(param.m_posX, param.m_posY, param.m_posZ);
							createParam.rotation = new Vector3(0f, param.m_rotY, 0f);
						}
						else
						{
							createParam.position = groupPosition;
							createParam.position.x += Mathf.Sin(360f / enemySet.m_enemyId.Length * i * Mathf.Deg2Rad) * 0.1f;
							createParam.position.z += Mathf.Cos(360f / enemySet.m_enemyId.Length * i * Mathf.Deg2Rad) * 0.1f;
							createParam.rotation = groupRotation;
						}
						createParam.level = level;
						StartCoroutine(Placement(enemyData, createParam, i, isRandomPlacement: true, delegate(FieldCharacter character)
						{
							addList.Add(character);
							// enemyData is declared inside the loop, so each callback reads the
							// data of its own member.
							if (enemyData.m_recordAlbedo)
							{
								character.SetAlbedo2ndRate();
							}
						}));
					}
				}
				yield return new WaitWhile(() => enemyCreatingCount > 0);
				if (addList.Count > 1)
				{
					yield return StartCoroutine(OverlapResolution(addList));
				}
				enemyGroupCreatingCount--;
				callback.Call(addList);
			}
		}

		/// <summary>
		/// Counts itself in enemyCreatingCount for its whole run. It creates the character, then
		/// applies the placement motion, the key-present pose and the facial index before handing
		/// the character on. A null result lowers the count and returns without calling callback.
		/// </summary>
		private IEnumerator Placement(MstEnemyData.Param enemyData, FieldEnemyManager.CreateParam createParam, int characterIndex, bool isRandomPlacement, Action<FieldCharacter> callback)
		{
			if (enemyData == null)
			{
				yield break;
			}
			enemyCreatingCount++;
			FieldCharacter enemyCharacter = null;
			yield return StartCoroutine(SingletonMonoBehaviour<FieldEnemyManager>.instance.Create(enemyData, createParam, isRandomPlacement, delegate(FieldCharacter character)
			{
				enemyCharacter = character;
			}));
			if (enemyCharacter == null)
			{
				enemyCreatingCount--;
				yield break;
			}
			// characterIndex is the member's slot in its set, or the saved enemy index for
			// restored groups.
			enemyCharacter.characterIndex = characterIndex;
			string placementMotion = createParam.placementData.m_placementMotion;
			if (!placementMotion.IsNullOrEmpty())
			{
				// A clip the animator already holds plays at once. Otherwise the clip is first
				// loaded into the Field category and then played as an override.
				if (enemyCharacter.animCtrl.IsStaticClip(placementMotion))
				{
					enemyCharacter.PlayAnimation(placementMotion);
				}
				else
				{
					yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadAnimationClip(enemyCharacter.animCtrl.overrideCtrl.name, placementMotion, null, ResourcesLoadCategory.Field));
					enemyCharacter.PlayOverrideAnimation(placementMotion);
				}
			}
			// For characters with a key-present list, encounters are disabled and the animator is
			// forced to AlwaysAnimate across two end-of-frame waits, so it updates even when off
			// screen. Then the animation is paused, the earlier culling mode is restored and
			// wandering is turned off.
			if (enemyCharacter.GetKeyPresentList() != null)
			{
				enemyCharacter.EnableGeneShader(1f);
				enemyCharacter.SetEnableEncount(false);
				AnimatorCullingMode animatorCullingMode = enemyCharacter.GetAnimatorCullingMode();
				enemyCharacter.SetAnimatorCullingMode(AnimatorCullingMode.AlwaysAnimate);
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
				enemyCharacter.AnimationPause();
				enemyCharacter.SetAnimatorCullingMode(animatorCullingMode);
				enemyCharacter.DisableWandering();
			}
			RenderCharacterFacial facial = enemyCharacter.GetComponentInChildren<RenderCharacterFacial>();
			if (facial != null)
			{
				// Only characters with a RenderCharacterFacial child get a facial index.
				int facialIndex = GetFacialIndex(createParam.placementData.m_facial);
				facial.animationDataIndex = facialIndex;
			}
			// callback runs before the count drops, so a group waiting on enemyCreatingCount has
			// its list filled before it resumes.
			callback.Call(enemyCharacter);
			enemyCreatingCount--;
		}

		/// <summary>
		/// Restores saved enemy groups. Each saved record is matched to its master placement by id
		/// and needs a collision anchor and a non-empty set list. The records are placed nearest
		/// first under the same wait rule as the other lists. No IsEnable filter applies, and
		/// isRandomPlacement is passed as false here, where the table paths pass true.
		/// </summary>
		public IEnumerator Placement(List<SaveDataManager.EnemyPlacement> list, float waitDistance, bool isForceWait)
		{
			if (!list.IsNullOrEmpty())
			{
				placementCount++;
				Vector3 position = (!(SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter != null)) ? Common.VECTOR3_ZERO : SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter.transform.position;
				List<SaveEnemyPlacementData> saveEnemyPlacementDataList = new List<SaveEnemyPlacementData>();
				for (int i = 0; i < list.Count; i++)
				{
					SaveDataManager.EnemyPlacement enemyPlacement = list[i];
					MstEnemyPlacementData.Param enemyPlacementDataFromId = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyPlacementDataFromId(enemyPlacement.m_placementId);
					if (enemyPlacementDataFromId == null)
					{
						continue;
					}
					MstPlacementCollisionData.Param placementCollisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(enemyPlacementDataFromId.m_moveRangeFloorId);
					if (placementCollisionData != null)
					{
						List<MstEnemySetData.Param> enemySetData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemySetData(enemyPlacementDataFromId.m_enemySetId);
						if (!enemySetData.IsNullOrEmpty())
						{
							SaveEnemyPlacementData item = default(SaveEnemyPlacementData);
							item.enemyPlacement = enemyPlacement;
							item.placementData = enemyPlacementDataFromId;
							item.collision = placementCollisionData;
							item.enemySetDataList = enemySetData;
							Vector3 groupPosition = new Vector3(placementCollisionData.m_posX, placementCollisionData.m_posY, placementCollisionData.m_posZ);
							item.distance = OtherExtension.Distance(groupPosition, position);
							saveEnemyPlacementDataList.Add(item);
						}
					}
				}
				saveEnemyPlacementDataList.Sort((SaveEnemyPlacementData a, SaveEnemyPlacementData b) => (a.distance >= b.distance) ? 1 : (-1));
				for (int j = 0; j < saveEnemyPlacementDataList.Count; j++)
				{
					if (!isForceWait && saveEnemyPlacementDataList[j].distance > waitDistance)
					{
						StartCoroutine(Placement(saveEnemyPlacementDataList[j].enemyPlacement, saveEnemyPlacementDataList[j].placementData, saveEnemyPlacementDataList[j].collision, saveEnemyPlacementDataList[j].enemySetDataList, isRandomPlacement: false));
						continue;
					}
					yield return StartCoroutine(Placement(saveEnemyPlacementDataList[j].enemyPlacement, saveEnemyPlacementDataList[j].placementData, saveEnemyPlacementDataList[j].collision, saveEnemyPlacementDataList[j].enemySetDataList, isRandomPlacement: false));
				}
				if (isForceWait)
				{
					yield return new WaitWhile(() => enemyGroupCreatingCount > 0);
				}
				placementCount--;
			}
		}

		/// <summary>
		/// All four inputs must be present. Otherwise nothing is built and the group count is left
		/// untouched.
		/// </summary>
		private IEnumerator Placement(SaveDataManager.EnemyPlacement enemyPlacement, MstEnemyPlacementData.Param placementData, MstPlacementCollisionData.Param collision, List<MstEnemySetData.Param> enemySetDataList, bool isRandomPlacement)
		{
			if (enemyPlacement != null && placementData != null && collision != null && !enemySetDataList.IsNullOrEmpty())
			{
				enemyGroupCreatingCount++;
				MstEnemySetData.Param enemySet = enemySetDataList[0];
				int enemySetDataIndex = 0;
				// The saved set index is used only if it lies within the current set list;
				// otherwise set 0 is used. Example: a saved index of 3 with two sets falls back to
				// set 0 and index 0.
				if (enemyPlacement.m_enemySetDataIndex >= 0 && enemyPlacement.m_enemySetDataIndex < enemySetDataList.Count)
				{
					enemySet = enemySetDataList[enemyPlacement.m_enemySetDataIndex];
					enemySetDataIndex = enemyPlacement.m_enemySetDataIndex;
				}
				List<FieldCharacter> addList = new List<FieldCharacter>(8);
				// One creation per saved unit, using its saved enemy id, position, Y angle, level
				// and enemy index. Units whose enemy data is missing are skipped.
				int count = enemyPlacement.m_unitList.Count;
				for (int i = 0; i < count; i++)
				{
					SaveDataManager.EnemyPlacement.Unit unit = enemyPlacement.m_unitList[i];
					MstEnemyData.Param enemyData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyData(unit.m_enemyId);
					if (enemyData == null)
					{
						continue;
					}
					FieldEnemyManager.CreateParam createParam = default(FieldEnemyManager.CreateParam);
					createParam.placementData = placementData;
					createParam.enemySetData = enemySet;
					createParam.enemySetDataIndex = enemySetDataIndex;
					createParam.enemyIndex = unit.m_enemyIndex;
					createParam.groupPosition = new Vector3(collision.m_posX, collision.m_posY, collision.m_posZ);
					createParam.position = unit.m_position;
					createParam.rotation = new Vector3(0f, unit.m_rotY, 0f);
					createParam.level = unit.m_level;
					StartCoroutine(Placement(enemyData, createParam, unit.m_enemyIndex, isRandomPlacement, delegate(FieldCharacter character)
					{
						addList.Add(character);
					}));
				}
				yield return new WaitWhile(() => enemyCreatingCount > 0);
				if (addList.Count > 1)
				{
					yield return StartCoroutine(OverlapResolution(addList));
				}
				switch ((ExcelDefine.PlacementDefaultState)placementData.m_placementDefaultState)
				{
				case ExcelDefine.PlacementDefaultState.Inactive:
				{
					GameObject groupObject = SingletonMonoBehaviour<FieldEnemyManager>.instance.GetGroupObject(placementData.m_id);
					if (groupObject != null)
					{
						groupObject.SetActive(false);
					}
					break;
				}
				case ExcelDefine.PlacementDefaultState.Invalid:
				{
					for (int j = 0; j < addList.Count; j++)
					{
						addList[j].isInvalid = true;
					}
					break;
				}
				}
				enemyGroupCreatingCount--;
			}
		}

		/// <summary>
		/// Builds NPC work items from saved units without any IsEnable check. Each unit gets a new
		/// collision row holding only its saved position and Y angle, plus its saved motion and
		/// active flag. A null record or one with no units gives an empty list.
		/// </summary>
		public List<NpcPlacementData> GetNpcPlacementDataList(SaveDataManager.NpcPlacement npcPlacement, Vector3 controlCharacterPosition, float waitDistance, bool isForceWait)
		{
			List<NpcPlacementData> list = new List<NpcPlacementData>();
			if (npcPlacement == null || npcPlacement.m_unitList.IsNullOrEmpty())
			{
				return list;
			}
			for (int i = 0; i < npcPlacement.m_unitList.Count; i++)
			{
				SaveDataManager.NpcPlacement.Unit unit = npcPlacement.m_unitList[i];
				MstNpcPlacementData.Param npcPlacementDataFromId = SingletonMonoBehaviour<MasterDataManager>.instance.GetNpcPlacementDataFromId(unit.m_placementId);
				if (npcPlacementDataFromId == null)
				{
					continue;
				}
				MstPlacementCollisionData.Param param = new MstPlacementCollisionData.Param();
				param.m_posX = unit.m_position.x;
				param.m_posY = unit.m_position.y;
				param.m_posZ = unit.m_position.z;
				param.m_rotY = unit.m_rotY;
				NpcPlacementData item = default(NpcPlacementData);
				item.placementData = npcPlacementDataFromId;
				item.placementCollisionData = param;
				item.placementMotion = unit.m_animationClipName;
				item.isActive = unit.m_isActive;
				Vector3 position = new Vector3(param.m_posX, param.m_posY, param.m_posZ);
				item.distance = position.Distance(controlCharacterPosition);
				// Example with waitDistance 10: an NPC at distance 10 is marked isWait, and one at
				// 10.5 is not unless isForceWait is set.
				if (isForceWait || item.distance <= waitDistance)
				{
					item.isWait = true;
				}
				list.Add(item);
			}
			// Nearest first, as in the enemy lists.
			list.Sort((NpcPlacementData a, NpcPlacementData b) => (a.distance >= b.distance) ? 1 : (-1));
			return list;
		}

		/// <summary>
		/// Returns an empty list in ex dungeons and the colosseum. Otherwise enabled rows that have
		/// an m_moveRangeFloorId collision row become items sorted nearest first. placementMotion
		/// and isActive stay unset here, so Placement uses the master motion and the default state
		/// alone.
		/// </summary>
		public List<NpcPlacementData> GetNpcPlacementDataList(List<MstNpcPlacementData.Param> list, Vector3 controlCharacterPosition, float waitDistance, bool isForceWait, bool isExDungeon, bool isColosseum)
		{
			List<NpcPlacementData> npcPlacementDataList = new List<NpcPlacementData>();
			if (list.IsNullOrEmpty())
			{
				return npcPlacementDataList;
			}
			if (isExDungeon || isColosseum)
			{
				return npcPlacementDataList;
			}
			for (int i = 0; i < list.Count; i++)
			{
				MstNpcPlacementData.Param param = list[i];
				if (!IsEnable((ExcelDefine.TimeZone)param.m_timeZone, param.m_minProgress, param.m_maxProgress, param.m_enableFlag, param.m_disableFlag))
				{
					continue;
				}
				MstPlacementCollisionData.Param placementCollisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_moveRangeFloorId);
				if (placementCollisionData != null)
				{
					NpcPlacementData item = default(NpcPlacementData);
					item.placementData = param;
					item.placementCollisionData = placementCollisionData;
					Vector3 position = new Vector3(placementCollisionData.m_posX, placementCollisionData.m_posY, placementCollisionData.m_posZ);
					item.distance = position.Distance(controlCharacterPosition);
					if (isForceWait || item.distance <= waitDistance)
					{
						item.isWait = true;
					}
					npcPlacementDataList.Add(item);
				}
			}
			npcPlacementDataList.Sort((NpcPlacementData a, NpcPlacementData b) => (a.distance >= b.distance) ? 1 : (-1));
			return npcPlacementDataList;
		}

		/// <summary>
		/// Counts itself in npcCreatingCount for its whole run. Creation goes through
		/// FieldNpcManager with the placement and collision rows, and a null result ends the
		/// coroutine with the count restored.
		/// </summary>
		public IEnumerator Placement(NpcPlacementData npcPlacementData, int characterIndex, bool placementFixedAngle = false)
		{
			npcCreatingCount++;
			FieldCharacter npcCharacter = null;
			yield return StartCoroutine(SingletonMonoBehaviour<FieldNpcManager>.instance.Create(npcPlacementData.placementData, npcPlacementData.placementCollisionData, characterIndex, placementFixedAngle, delegate(FieldCharacter character)
			{
				npcCharacter = character;
			}));
			if (npcCharacter == null)
			{
				npcCreatingCount--;
				yield break;
			}
			// The saved clip takes priority over the master row's motion. When both are empty, no
			// motion is started.
			string placementMotion = string.Empty;
			if (!npcPlacementData.placementMotion.IsNullOrEmpty())
			{
				placementMotion = npcPlacementData.placementMotion;
			}
			else
			{
				placementMotion = npcPlacementData.placementData.m_placementMotion;
			}
			if (!placementMotion.IsNullOrEmpty())
			{
				if (npcCharacter.animCtrl.IsStaticClip(placementMotion))
				{
					npcCharacter.PlayAnimation(placementMotion);
				}
				else
				{
					yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadAnimationClip(npcCharacter.animCtrl.overrideCtrl.name, placementMotion, null, ResourcesLoadCategory.Field));
					npcCharacter.PlayOverrideAnimation(placementMotion);
					// An override clip is followed by one extra frame, which the enemy path does
					// not wait for.
					yield return new WaitForEndOfFrame();
				}
			}
			// Same pose step as for enemies, but encounters are not disabled and EnableGeneShader
			// is called with no argument. It also sets the nav mesh obstacle size to 1.25 and the
			// capsule height.
			if (npcCharacter.GetKeyPresentList() != null)
			{
				npcCharacter.EnableGeneShader();
				AnimatorCullingMode animatorCullingMode = npcCharacter.GetAnimatorCullingMode();
				npcCharacter.SetAnimatorCullingMode(AnimatorCullingMode.AlwaysAnimate);
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
				npcCharacter.AnimationPause();
				npcCharacter.SetAnimatorCullingMode(animatorCullingMode);
				npcCharacter.DisableWandering();
				npcCharacter.navMeshCtrl.SetObstacleSize(1.25f, npcCharacter.capsuleCollider.height);
			}
			// Inactive hides the NPC and Invalid flags it. A saved isActive is applied afterwards,
			// so it can reactivate an NPC whose default state is Inactive.
			switch ((ExcelDefine.PlacementDefaultState)npcPlacementData.placementData.m_placementDefaultState)
			{
			case ExcelDefine.PlacementDefaultState.Inactive:
				npcCharacter.gameObject.SetActive(false);
				break;
			case ExcelDefine.PlacementDefaultState.Invalid:
				npcCharacter.isInvalid = true;
				break;
			}
			if (npcPlacementData.isActive.HasValue)
			{
				npcCharacter.gameObject.SetActive(npcPlacementData.isActive.Value);
			}
			RenderCharacterFacial facial = npcCharacter.GetComponentInChildren<RenderCharacterFacial>();
			if (facial != null)
			{
				int facialIndex = GetFacialIndex(npcPlacementData.placementData.m_facial);
				facial.animationDataIndex = facialIndex;
			}
			npcCreatingCount--;
		}

		/// <summary>
		/// Skipped in ex dungeons and the colosseum. Enabled rows are all handed to
		/// FieldGimmickManager at once, then the coroutine waits on that manager's
		/// itemBoxCreatingCount, which also counts boxes from other calls.
		/// </summary>
		public IEnumerator Placement(List<MstItemBoxPlacementData.Param> list, bool isExDungeon, bool isColosseum)
		{
			if (list.IsNullOrEmpty())
			{
				yield break;
			}
			if (isExDungeon || isColosseum)
			{
				yield break;
			}
			placementCount++;
			for (int i = 0; i < list.Count; i++)
			{
				MstItemBoxPlacementData.Param param = list[i];
				if (IsEnable((ExcelDefine.TimeZone)param.m_timeZone, param.m_minProgress, param.m_maxProgress, param.m_enableFlag, param.m_disableFlag))
				{
					StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.Create(param));
				}
			}
			yield return new WaitWhile(() => SingletonMonoBehaviour<FieldGimmickManager>.instance.itemBoxCreatingCount > 0);
			placementCount--;
		}

		/// <summary>
		/// A row must be enabled, popped according to IsShiningPointPop, and have present data. A
		/// stored present id picks the present. Without one, a present is drawn from the m_itemRate
		/// weights and the drawn index is saved through SetShiningPointPresentId.
		/// </summary>
		public IEnumerator Placement(List<MstShiningPointPlacementData.Param> list, bool isExDungeon, bool isColosseum)
		{
			if (list.IsNullOrEmpty())
			{
				yield break;
			}
			if (isExDungeon || isColosseum)
			{
				yield break;
			}
			placementCount++;
			for (int i = 0; i < list.Count; i++)
			{
				MstShiningPointPlacementData.Param param = list[i];
				if (!IsEnable((ExcelDefine.TimeZone)param.m_timeZone, param.m_minProgress, param.m_maxProgress, param.m_enableFlag, param.m_disableFlag))
				{
					continue;
				}
				if (!SingletonMonoBehaviour<SaveDataManager>.instance.IsShiningPointPop(param.m_id))
				{
					continue;
				}
				List<MstPresentData.Param> presentData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(param.m_presentId);
				if (presentData.IsNullOrEmpty())
				{
					continue;
				}
				MstPresentData.Param item = null;
				int shiningPointPresentId = SingletonMonoBehaviour<SaveDataManager>.instance.GetShiningPointPresentId(param.m_id);
				int presentIndex = 0;
				// A stored id is read as a bit set, and the lowest set bit among bits 0 to 3 gives
				// the index. Example: 6 (binary 110) gives index 1, while 16 has none of those
				// bits and stays 0. An index past the end of the present list also falls back to
				// 0.
				if (shiningPointPresentId > 0)
				{
					for (int j = 0; j < 4; j++)
					{
						if ((shiningPointPresentId & (1 << j)) > 0)
						{
							presentIndex = j;
							break;
						}
					}
					if (presentIndex >= presentData.Count)
					{
						presentIndex = 0;
					}
					item = presentData[presentIndex];
				}
				else
				{
					float[] itemRates = new float[presentData.Count];
					for (int k = 0; k < presentData.Count; k++)
					{
						itemRates[k] = presentData[k].m_itemRate;
					}
					presentIndex = Common.RandomChoose(itemRates);
					item = presentData[presentIndex];
					SingletonMonoBehaviour<SaveDataManager>.instance.SetShiningPointPresentId(param.m_id, presentIndex, param.m_areaId);
				}
				// The saved memory present is passed to creation together with the chosen item.
				MstPresentData.Param shiningPointMemory = SingletonMonoBehaviour<SaveDataManager>.instance.GetShiningPointMemory(param.m_id);
				StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.Create(param, item, shiningPointMemory));
			}
			yield return new WaitWhile(() => SingletonMonoBehaviour<FieldGimmickManager>.instance.shiningPointCreatingCount > 0);
			placementCount--;
		}

		/// <summary>
		/// Enabled rows whose release is not yet open in save data are created; rows already open
		/// are left out.
		/// </summary>
		public IEnumerator Placement(List<MstArtifactReleasePlacementData.Param> list, bool isExDungeon, bool isColosseum)
		{
			if (list.IsNullOrEmpty())
			{
				yield break;
			}
			if (isExDungeon || isColosseum)
			{
				yield break;
			}
			placementCount++;
			for (int i = 0; i < list.Count; i++)
			{
				MstArtifactReleasePlacementData.Param param = list[i];
				if (IsEnable((ExcelDefine.TimeZone)param.m_timeZone, param.m_minProgress, param.m_maxProgress, param.m_enableFlag, param.m_disableFlag) && !SingletonMonoBehaviour<SaveDataManager>.instance.IsArtifactReleaseOpen(param.m_id))
				{
					StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.Create(param));
				}
			}
			yield return new WaitWhile(() => SingletonMonoBehaviour<FieldGimmickManager>.instance.artifactReleaseCreatingCount > 0);
			placementCount--;
		}

		/// <summary>
		/// Each save point is hidden inside its creation callback when event SAVEPOINT_OFF has a
		/// value above zero. The value is checked separately as each point is created.
		/// </summary>
		public IEnumerator Placement(List<MstSavePointPlacementData.Param> list, bool isExDungeon, bool isColosseum)
		{
			if (list.IsNullOrEmpty())
			{
				yield break;
			}
			if (isExDungeon || isColosseum)
			{
				yield break;
			}
			placementCount++;
			for (int i = 0; i < list.Count; i++)
			{
				MstSavePointPlacementData.Param param = list[i];
				if (IsEnable((ExcelDefine.TimeZone)param.m_timeZone, param.m_minProgress, param.m_maxProgress, param.m_enableFlag, param.m_disableFlag))
				{
					StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.Create(param, delegate(FieldGimmickSavePoint ret)
					{
						if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue((int)EventValue.SAVEPOINT_OFF) > 0)
						{
							ret.gameObject.SetActive(false);
						}
					}));
				}
			}
			yield return new WaitWhile(() => SingletonMonoBehaviour<FieldGimmickManager>.instance.savePointCreatingCount > 0);
			placementCount--;
		}

		/// <summary>
		/// Same pattern as item boxes, awaited through symbolCreatingCount.
		/// </summary>
		public IEnumerator Placement(List<MstSymbolPlacementData.Param> list, bool isExDungeon, bool isColosseum)
		{
			if (list.IsNullOrEmpty())
			{
				yield break;
			}
			if (isExDungeon || isColosseum)
			{
				yield break;
			}
			placementCount++;
			for (int i = 0; i < list.Count; i++)
			{
				MstSymbolPlacementData.Param param = list[i];
				if (IsEnable((ExcelDefine.TimeZone)param.m_timeZone, param.m_minProgress, param.m_maxProgress, param.m_enableFlag, param.m_disableFlag))
				{
					StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.Create(param));
				}
			}
			yield return new WaitWhile(() => SingletonMonoBehaviour<FieldGimmickManager>.instance.symbolCreatingCount > 0);
			placementCount--;
		}

		/// <summary>
		/// Unlike the item-box group, it takes no ex-dungeon or colosseum flags, so it places in
		/// any map.
		/// </summary>
		public IEnumerator Placement(List<MstDestructionPlacementData.Param> list)
		{
			if (list.IsNullOrEmpty())
			{
				yield break;
			}
			placementCount++;
			for (int i = 0; i < list.Count; i++)
			{
				MstDestructionPlacementData.Param param = list[i];
				if (IsEnable((ExcelDefine.TimeZone)param.m_timeZone, param.m_minProgress, param.m_maxProgress, param.m_enableFlag, param.m_disableFlag))
				{
					StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.Create(param));
				}
			}
			yield return new WaitWhile(() => SingletonMonoBehaviour<FieldGimmickManager>.instance.destructionCreatingCount > 0);
			placementCount--;
		}

		/// <summary>
		/// Same pattern, awaited through patrolCreatingCount, with no map-type check.
		/// </summary>
		public IEnumerator Placement(List<MstPatrolPlacementData.Param> list)
		{
			if (list.IsNullOrEmpty())
			{
				yield break;
			}
			placementCount++;
			for (int i = 0; i < list.Count; i++)
			{
				MstPatrolPlacementData.Param param = list[i];
				if (IsEnable((ExcelDefine.TimeZone)param.m_timeZone, param.m_minProgress, param.m_maxProgress, param.m_enableFlag, param.m_disableFlag))
				{
					StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.Create(param));
				}
			}
			yield return new WaitWhile(() => SingletonMonoBehaviour<FieldGimmickManager>.instance.patrolCreatingCount > 0);
			placementCount--;
		}

		/// <summary>
		/// Same pattern, awaited through patrolCollisionCreatingCount, with no map-type check.
		/// </summary>
		public IEnumerator Placement(List<MstPatrolCollisionPlacementData.Param> list)
		{
			if (list.IsNullOrEmpty())
			{
				yield break;
			}
			placementCount++;
			for (int i = 0; i < list.Count; i++)
			{
				MstPatrolCollisionPlacementData.Param param = list[i];
				if (IsEnable((ExcelDefine.TimeZone)param.m_timeZone, param.m_minProgress, param.m_maxProgress, param.m_enableFlag, param.m_disableFlag))
				{
					StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.Create(param));
				}
			}
			yield return new WaitWhile(() => SingletonMonoBehaviour<FieldGimmickManager>.instance.patrolCollisionCreatingCount > 0);
			placementCount--;
		}

		/// <summary>
		/// Statue rows whose bronze statue has ended are left out. Every other enabled row is
		/// created without waiting, except the pedestal case below.
		/// </summary>
		public IEnumerator Placement(List<MstBronzeStatuePlacementData.Param> list)
		{
			if (list.IsNullOrEmpty())
			{
				yield break;
			}
			placementCount++;
			for (int i = 0; i < list.Count; i++)
			{
				MstBronzeStatuePlacementData.Param param = list[i];
				if (!IsEnable((ExcelDefine.TimeZone)param.m_timeZone, param.m_minProgress, param.m_maxProgress, param.m_enableFlag, param.m_disableFlag))
				{
					continue;
				}
				switch ((ExcelDefine.BronzeStatueType)param.m_bronzeStatueType)
				{
				case ExcelDefine.BronzeStatueType.Statue:
					if (SingletonMonoBehaviour<SaveDataManager>.instance.IsBronzeStatueEnd(param.m_id))
					{
						continue;
					}
					break;
				case ExcelDefine.BronzeStatueType.Pedestal:
					if (SingletonMonoBehaviour<SaveDataManager>.instance.IsBronzeStatueEnd(param.m_id))
					{
						// A pedestal whose statue has ended is replaced by a reduced row holding
						// only the id, the position id and the gimmick id from
						// FieldGimmickBronzeStatue.GetGimmickId. It is awaited one at a time and
						// marked invalid, and the continue skips creating the original row.
						MstBronzeStatuePlacementData.Param newBronzeStatuePlacementData = new MstBronzeStatuePlacementData.Param();
						newBronzeStatuePlacementData.m_id = param.m_id;
						newBronzeStatuePlacementData.m_placementPosId = param.m_placementPosId;
						newBronzeStatuePlacementData.m_gimmickId = FieldGimmickBronzeStatue.GetGimmickId(param);
						FieldGimmickBronzeStatue newBronzeStatue = null;
						yield return StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.Create(newBronzeStatuePlacementData, delegate(FieldGimmickBronzeStatue ret)
						{
							if (ret != null)
							{
								newBronzeStatue = ret;
								newBronzeStatue.isInvalid = true;
							}
						}));
						continue;
					}
					break;
				}
				StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.Create(param));
			}
			yield return new WaitWhile(() => SingletonMonoBehaviour<FieldGimmickManager>.instance.bronzeStatueCreatingCount > 0);
			placementCount--;
		}

		/// <summary>
		/// InitializePanel runs only after panelCreatingCount has fallen to zero, so it comes after
		/// every panel creation this call started.
		/// </summary>
		public IEnumerator Placement(List<MstPanelPlacementData.Param> list)
		{
			if (list.IsNullOrEmpty())
			{
				yield break;
			}
			placementCount++;
			for (int i = 0; i < list.Count; i++)
			{
				MstPanelPlacementData.Param param = list[i];
				if (IsEnable((ExcelDefine.TimeZone)param.m_timeZone, param.m_minProgress, param.m_maxProgress, param.m_enableFlag, param.m_disableFlag))
				{
					StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.Create(param));
				}
			}
			yield return new WaitWhile(() => SingletonMonoBehaviour<FieldGimmickManager>.instance.panelCreatingCount > 0);
			SingletonMonoBehaviour<FieldGimmickManager>.instance.InitializePanel();
			placementCount--;
		}

		/// <summary>
		/// Same pattern, awaited through fishingCreatingCount.
		/// </summary>
		public IEnumerator Placement(List<MstFishingPlacementData.Param> list)
		{
			if (list.IsNullOrEmpty())
			{
				yield break;
			}
			placementCount++;
			for (int i = 0; i < list.Count; i++)
			{
				MstFishingPlacementData.Param param = list[i];
				if (IsEnable((ExcelDefine.TimeZone)param.m_timeZone, param.m_minProgress, param.m_maxProgress, param.m_enableFlag, param.m_disableFlag))
				{
					StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.Create(param));
				}
			}
			yield return new WaitWhile(() => SingletonMonoBehaviour<FieldGimmickManager>.instance.fishingCreatingCount > 0);
			placementCount--;
		}

		/// <summary>
		/// Warp rows have no IsEnable check, so every row is created.
		/// </summary>
		public IEnumerator Placement(List<MstWarpPlacementData.Param> list)
		{
			if (list.IsNullOrEmpty())
			{
				yield break;
			}
			placementCount++;
			for (int i = 0; i < list.Count; i++)
			{
				MstWarpPlacementData.Param param = list[i];
				StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.Create(param));
			}
			yield return new WaitWhile(() => SingletonMonoBehaviour<FieldGimmickManager>.instance.warpCreatingCount > 0);
			placementCount--;
		}

		/// <summary>
		/// The reverse of the other gimmick lists: it runs only inside an ex dungeon and never in
		/// the colosseum. There is no IsEnable check.
		/// </summary>
		public IEnumerator Placement(List<MstExDungeonWarpMapJumpPlacementData.Param> list, bool isExDungeon, bool isColosseum)
		{
			if (list.IsNullOrEmpty())
			{
				yield break;
			}
			if (!isExDungeon || isColosseum)
			{
				yield break;
			}
			placementCount++;
			for (int i = 0; i < list.Count; i++)
			{
				MstExDungeonWarpMapJumpPlacementData.Param param = list[i];
				StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.Create(param, delegate(FieldGimmickExDungeonWarpMapJump warp)
				{
					// param is declared inside the loop, so each callback tests the default state
					// of its own row.
					if ((ExcelDefine.PlacementDefaultState)param.m_placementDefaultState == ExcelDefine.PlacementDefaultState.Inactive)
					{
						warp.gameObject.SetActive(false);
					}
				}));
			}
			yield return new WaitWhile(() => SingletonMonoBehaviour<FieldGimmickManager>.instance.exDungeonWarpMapJumpCreatingCount > 0);
			placementCount--;
		}

		/// <summary>
		/// Ignores the time zone and skips objects whose release key is already recorded in save
		/// data. isPlaySe is passed through to creation.
		/// </summary>
		public IEnumerator Placement(List<MstLostObjectPlacementData.Param> list, bool isPlaySe)
		{
			if (list.IsNullOrEmpty())
			{
				yield break;
			}
			placementCount++;
			for (int i = 0; i < list.Count; i++)
			{
				MstLostObjectPlacementData.Param param = list[i];
				if (IsEnable(ExcelDefine.TimeZone.None, param.m_minProgress, param.m_maxProgress, param.m_enableFlag, param.m_disableFlag) && !SingletonMonoBehaviour<SaveDataManager>.instance.IsLostObjectReleaseKey(param.m_id))
				{
					StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.Create(param, isPlaySe));
				}
			}
			yield return new WaitWhile(() => SingletonMonoBehaviour<FieldGimmickManager>.instance.lostObjectCreatingCount > 0);
			placementCount--;
		}

		/// <summary>
		/// When GameManager allows the ship, it is placed at its saved position and Y angle, and
		/// the single creation is awaited.
		/// </summary>
		public IEnumerator PlacementShip()
		{
			if (SingletonMonoBehaviour<GameManager>.instance.IsEnableShip())
			{
				placementCount++;
				Vector3 position = SingletonMonoBehaviour<SaveDataManager>.instance.shipPosition;
				float rotY = SingletonMonoBehaviour<SaveDataManager>.instance.shipRotY;
				FieldGimmickManager.ShipCreateParameter param = new FieldGimmickManager.ShipCreateParameter();
				param.m_posX = position.x;
				param.m_posY = position.y;
				param.m_posZ = position.z;
				param.m_rotY = rotY;
				yield return StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.Create(param));
				placementCount--;
			}
		}

		/// <summary>
		/// Runs only on the world map and only when GameManager returns a non-empty airship gimmick
		/// id.
		/// </summary>
		public IEnumerator PlacementAirship()
		{
			if (SceneChangeManager.isWorldMap)
			{
				string airshipGimmickId = SingletonMonoBehaviour<GameManager>.instance.GetAirshipGimmickId();
				if (!airshipGimmickId.IsNullOrEmpty())
				{
					placementCount++;
					Vector3 position = SingletonMonoBehaviour<SaveDataManager>.instance.airshipPosition;
					float rotY = SingletonMonoBehaviour<SaveDataManager>.instance.airshipRotY;
					FieldGimmickManager.AirshipCreateParameter param = new FieldGimmickManager.AirshipCreateParameter();
					param.m_gimmickId = airshipGimmickId;
					param.m_posX = position.x;
					param.m_posY = position.y;
					param.m_posZ = position.z;
					param.m_rotY = rotY;
					yield return StartCoroutine(SingletonMonoBehaviour<FieldGimmickManager>.instance.Create(param));
					placementCount--;
				}
			}
		}

		/// <summary>
		/// Ignores the time zone and skips rows without a collision row. The result is sorted
		/// nearest first under the same isWait rule as the NPC lists.
		/// </summary>
		public List<LostPointPlacementData> GetLostPointPlacementDataList(List<MstLostPointPlacementData.Param> list, Vector3 controlCharacterPosition, float waitDistance, bool isForceWait)
		{
			List<LostPointPlacementData> lostPointPlacementDataList = new List<LostPointPlacementData>();
			if (list.IsNullOrEmpty())
			{
				return lostPointPlacementDataList;
			}
			for (int i = 0; i < list.Count; i++)
			{
				MstLostPointPlacementData.Param param = list[i];
				if (!IsEnable(ExcelDefine.TimeZone.None, param.m_minProgress, param.m_maxProgress, param.m_enableFlag, param.m_disableFlag))
				{
					continue;
				}
				MstPlacementCollisionData.Param placementCollisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_placementPosId);
				if (placementCollisionData != null)
				{
					LostPointPlacementData item = default(LostPointPlacementData);
					item.placementData = param;
					item.placementCollisionData = placementCollisionData;
					Vector3 position = new Vector3(placementCollisionData.m_posX, placementCollisionData.m_posY, placementCollisionData.m_posZ);
					item.distance = position.Distance(controlCharacterPosition);
					string lostPointArtifactId = SingletonMonoBehaviour<SaveDataManager>.instance.GetLostPointArtifactId(item.placementData.m_id);
					if (lostPointArtifactId.IsNullOrEmpty())
					{
						lostPointArtifactId = item.placementData.m_artifactId;
					}
					item.artifactId = lostPointArtifactId;
					if (isForceWait || item.distance <= waitDistance)
					{
						item.isWait = true;
					}
					lostPointPlacementDataList.Add(item);
				}
			}
			lostPointPlacementDataList.Sort((LostPointPlacementData a, LostPointPlacementData b) => (a.distance >= b.distance) ? 1 : (-1));
			return lostPointPlacementDataList;
		}

		/// <summary>
		/// Delegates to GenerateSystemManager with the resolved artifact id. No counter in this
		/// class tracks this creation.
		/// </summary>
		public IEnumerator Placement(LostPointPlacementData lostPointPlacementData)
		{
			yield return StartCoroutine(SingletonMonoBehaviour<GenerateSystemManager>.instance.Create(lostPointPlacementData.artifactId, lostPointPlacementData.placementData, lostPointPlacementData.placementCollisionData));
		}

		/// <summary>
		/// Reads the graphic id from the item's ItemWeaponParameter. Nothing happens for a null
		/// item, a null character or an item without that parameter.
		/// </summary>
		public IEnumerator SetWeaponModel(Item weaponItem, FieldCharacter character, ExcelDefine.WeaponType weaponType = ExcelDefine.WeaponType.None, ResourcesLoadCategory loadCategory = ResourcesLoadCategory.Main)
		{
			if (weaponItem != null && !(character == null))
			{
				ItemWeaponParameter parameter = weaponItem.GetParameter<ItemWeaponParameter>();
				if (parameter != null)
				{
					yield return StartCoroutine(SetWeaponModel(parameter.masterData.m_graphicId, character, weaponType, loadCategory));
				}
			}
		}

		/// <summary>
		/// The loaded prefab is instantiated and attached through SetWeapon, which returns the
		/// previous weapon's id; that id is unloaded from loadCategory. A null prefab leaves the
		/// current weapon unchanged.
		/// </summary>
		public IEnumerator SetWeaponModel(string graphicId, FieldCharacter character, ExcelDefine.WeaponType weaponType = ExcelDefine.WeaponType.None, ResourcesLoadCategory loadCategory = ResourcesLoadCategory.Main)
		{
			if (!graphicId.IsNullOrEmpty() && !(character == null))
			{
				creatingCount++;
				yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadWeapon(graphicId, delegate(string filePath, GameObject prefab)
				{
					if (prefab != null)
					{
						GameObject weaponObject = Common.CreateGameObject(prefab);
						string oldWeaponId = character.SetWeapon(graphicId, weaponObject, weaponType);
						SingletonMonoBehaviour<ResourcesManager>.instance.UnloadCategory(oldWeaponId, loadCategory);
					}
				}, loadCategory));
				creatingCount--;
			}
		}

		/// <summary>
		/// Skips the reload when the character already has a machinery model and the parameter's
		/// characterId equals machineryId. Otherwise any existing model's graphic is unloaded and
		/// the model deleted before the new id is stored.
		/// </summary>
		public IEnumerator SetMachineryModel(string machineryId, FieldCharacter character, MachineryParameter machineryParameter, ResourcesLoadCategory loadCategory = ResourcesLoadCategory.Main)
		{
			if (character != null && machineryParameter != null)
			{
				if (character.isSetMachineryModel)
				{
					if (machineryParameter.characterId == machineryId)
					{
						yield break;
					}
					SingletonMonoBehaviour<ResourcesManager>.instance.UnloadCharacter(machineryParameter.masterData.m_graphicId);
					character.DeleteMachineryModel();
				}
				machineryParameter.characterId = machineryId;
				// An invalid parameter keeps the new id but gets no model.
				if (!machineryParameter.isInvalid)
				{
					creatingCount++;
					yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadCharacterMesh(machineryParameter.masterData.m_graphicId, delegate(string filePath, GameObject prefab)
					{
						if (prefab != null)
						{
							GameObject machineryObject = Common.CreateGameObject(prefab);
							character.SetMachineryModel(machineryObject);
							// The machinery animator starts in the character's idle state and is
							// set to AlwaysAnimate.
							character.machineryAnimCtrl.Play(character.idleStateName);
							character.machineryAnimCtrl.cullingMode = AnimatorCullingMode.AlwaysAnimate;
						}
					}, loadCategory));
					// UpdateScale runs after the load even when no prefab came back.
					character.UpdateScale(machineryParameter);
					creatingCount--;
				}
			}
		}

		/// <summary>
		/// Enabled rows that have both a cue sheet name and an SE id are played, and the cue sheet
		/// is added before playing. A resolved position row makes the sound 3D at that position; no
		/// row, or an id that does not resolve, makes it 2D. Each started sound is recorded for
		/// UnInitialize.
		/// </summary>
		public IEnumerator Placement(List<MstSePlacementData.Param> list)
		{
			if (!list.IsNullOrEmpty())
			{
				placementCount++;
				for (int i = 0; i < list.Count; i++)
				{
					MstSePlacementData.Param param = list[i];
					if (!IsEnable(ExcelDefine.TimeZone.None, param.m_minProgress, param.m_maxProgress, param.m_enableFlag, param.m_disableFlag))
					{
						continue;
					}
					if (param.m_cueSheetName.IsNullOrEmpty() || param.m_seId.IsNullOrEmpty())
					{
						continue;
					}
					MstPlacementCollisionData.Param collisionData = null;
					if (!param.m_placementPosId.IsNullOrEmpty())
					{
						collisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_placementPosId);
					}
					SingletonMonoBehaviour<SoundManager>.instance.AddSeCueSheet(param.m_cueSheetName);
					Se se = new Se();
					if (collisionData == null)
					{
						SingletonMonoBehaviour<SoundManager>.instance.PlaySe(param.m_cueSheetName, param.m_seId);
						se.m_is3D = false;
					}
					else
					{
						Vector3 position = new Vector3(collisionData.m_posX, collisionData.m_posY, collisionData.m_posZ);
						// position is passed by ref, as the PlaySe3D signature requires.
						SingletonMonoBehaviour<SoundManager>.instance.PlaySe3D(param.m_cueSheetName, param.m_seId, ref position);
						se.m_is3D = true;
					}
					se.m_cueSheetName = param.m_cueSheetName;
					se.m_seName = param.m_seId;
					m_seList.Add(se);
				}
				placementCount--;
			}
			yield break;
		}

		/// <summary>
		/// Switches on the nav mesh agent of every given character, lets five frames pass, and then
		/// switches on their nav mesh obstacles, in that order.
		/// </summary>
		private IEnumerator OverlapResolution(List<FieldCharacter> characterList)
		{
			for (int i = 0; i < characterList.Count; i++)
			{
				FieldCharacter fieldCharacter = characterList[i];
				fieldCharacter.navMeshCtrl.SetAgentEnable(true);
			}
			int count = 5;
			while (count > 0)
			{
				count--;
				yield return null;
			}
			for (int j = 0; j < characterList.Count; j++)
			{
				FieldCharacter fieldCharacter = characterList[j];
				fieldCharacter.navMeshCtrl.SetObstacleEnable(true);
			}
		}

		/// <summary>
		/// Returns the formation slot for party index 0 to 3 relative to baseTransform. Slot 0 is
		/// the base itself, 1 is behind and to the left, 2 is behind and to the right, and 3 is
		/// twice as far straight behind. A null transform gives the zero vector, and an index
		/// outside 0 to 3 gives the base position.
		/// </summary>
		public static Vector3 GetPlayerPlacementPosition(Transform baseTransform, int index, float backDistance = 0f, float sideDistance = 0f, float distanceRate = 1f)
		{
			if (baseTransform == null)
			{
				return Common.VECTOR3_ZERO;
			}
			if (index < 0 || index >= 4)
			{
				return baseTransform.position;
			}
			// Distances of zero or below fall back to the global field data defaults, and both are
			// then scaled by distanceRate. Example: back 1, side 0.5 and rate 2 put slot 1 at base
			// - right*1 - forward*2 and slot 3 at base - forward*4.
			backDistance = ((!(backDistance > 0f)) ? SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_partyBackDistance : backDistance);
			sideDistance = ((!(sideDistance > 0f)) ? SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_partySideDistance : sideDistance);
			backDistance *= distanceRate;
			sideDistance *= distanceRate;
			Vector3 position = baseTransform.position;
			switch (index)
			{
			case 1:
				position += -(baseTransform.right * sideDistance);
				position += -(baseTransform.forward * backDistance);
				break;
			case 2:
				position += baseTransform.right * sideDistance;
				position += -(baseTransform.forward * backDistance);
				break;
			case 3:
				position += -(baseTransform.forward * backDistance * 2f);
				break;
			}
			return position;
		}

		/// <summary>
		/// Open maps to 0 and Close to 1. Any other value, including an int with no matching
		/// member, gives -1, which both the enemy and NPC placements store as the facial
		/// animationDataIndex.
		/// </summary>
		private int GetFacialIndex(int index)
		{
			return ((ExcelDefine.Facial)index) switch
			{
				ExcelDefine.Facial.Open => 0, 
				ExcelDefine.Facial.Close => 1, 
				_ => -1, 
			};
		}
	}
}
