/*
 * Collider that the player accesses to run an event script. IsInvalid caches the game-flow or
 * sub-event entry for this object's name and fetches it again only when scenario progress has
 * changed. Run uses the game-flow entry first, then the sub-event entry, then m_fileName.
 * IsColliderEnable adds the master-data placement conditions. Leaving the collider and the end of
 * an event both reset the cached progress so that the next check queries again.
 */
using UnityEngine;

namespace Garveto
{
	public class EventColliderAccessScript : EventColliderAccess
	{
		/// ファイルネーム.
		[SerializeField]
		protected string m_fileName;

		/// 一度呼んだらSetしない.
		[SerializeField]
		protected bool m_once;

		/// ゲームフロー.
		private MstGameFlowData.Param m_gameFlowData;

		/// サブイベントフロー.
		private MstGameFlowData.Param m_subEventFlowData;

		/// 参照した時のシナリオ進捗.
		private int m_enterProgress;

		/// <summary>
		/// This adds the placement-table check on top of the gimmick-manager check.
		/// </summary>
		protected override bool IsColliderEnable(UnityEngine.Collider other)
		{
			if (!base.IsColliderEnable(other))
			{
				return false;
			}

			// 配置ID.
			if (!m_placementId.IsNullOrEmpty())
			{
				// With no matching row, placementParam is null and the collider counts as enabled.
				MstEventCollisionPlacementData.Param placementParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetEventCollisionPlacementDataFromId(m_placementId);

				// 配置条件判定.
				if (placementParam != null && !SingletonMonoBehaviour<PlacementManager>.instance.IsEnable((ExcelDefine.TimeZone)placementParam.m_timeZone, placementParam.m_minProgress, placementParam.m_maxProgress, placementParam.m_enableFlag, placementParam.m_disableFlag))
				{
					return false;
				}
			}

			return true;
		}
		/// 初期化.
		public void Initialize(string placementId, string fileName, bool once = false)
		{
			m_placementId = placementId;
			m_fileName = fileName;
			m_once = once;
		}

		/// <summary>
		/// Entering does nothing; the script starts only when Run is called.
		/// </summary>
		protected override void OnEnter()
		{

		}

		protected override void OnExit()
		{
			// Clears only the game-flow entry and m_enterProgress. Setting the progress to 0 makes
			// the next IsInvalid query again, unless scenario progress is itself 0.
			Clear();
		}

		public override void Run()
		{
			// IsInvalid also refreshes the cached entries, so calling it first ensures the
			// branches below read current data.
			if (IsInvalid())
			{
				return;
			}

			string fileName = m_fileName;

			// In both branches the entry's m_id replaces m_fileName as the script to run, and
			// EventManager is told which entry is running.
			if (m_gameFlowData != null)
			{
				SingletonMonoBehaviour<EventManager>.instance.runningGameFlowParam = m_gameFlowData;
				fileName = m_gameFlowData.m_id;
			}
			else if (m_subEventFlowData != null)
			{
				SingletonMonoBehaviour<EventManager>.instance.runningSubEventParam = m_subEventFlowData;
				fileName = m_subEventFlowData.m_id;
			}

			SingletonMonoBehaviour<EventManager>.instance.Run(fileName);

			// m_once deactivates the GameObject after the script has started, so the collider
			// cannot be accessed again.
			if (m_once)
			{
				gameObject.SetActive(false);
			}
		}

		/// クリア.
		private void Clear()
		{
			m_gameFlowData = null;
			m_enterProgress = 0;
		}

		/// <summary>
		/// Example: if m_enterProgress is 10 and scenario progress is 10, nothing is queried. If
		/// progress becomes 11, both entries are fetched again and 11 is stored. The method returns
		/// true only when no entry was found and m_fileName is empty.
		/// </summary>
		protected override bool IsInvalid()
		{
			// ゲームフローを保持したかどうかを判定.
			if (m_enterProgress != SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress)
			{
				// ゲームフローパラメータ.
				m_gameFlowData = SingletonMonoBehaviour<EventManager>.instance.GetGameFlowData(name, ExcelDefine.EventTrigger.AreaAccess);

				// サブイベントパラメータ.
				m_subEventFlowData = m_gameFlowData == null ? SingletonMonoBehaviour<EventManager>.instance.GetSubEventFlowData(name, ExcelDefine.EventTrigger.AreaAccess) : null;

				// 保持時のシナリオ進捗.
				m_enterProgress = SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress;
			}

			// Returning true here blocks OnTriggerEnter, OnTriggerStay and Run, and changes the UI
			// getters.
			if (m_gameFlowData == null && m_subEventFlowData == null && m_fileName.IsNullOrEmpty())
			{
				return true;
			}

			return false;
		}

		public override void Notify(Notification notification)
		{
			// Unlike the sibling classes, this does not call base.Notify, so m_isInvalid is never
			// cleared. That has no effect because IsInvalid is overridden here. AirshipStart also
			// switches the collider off and on again.
			switch (notification)
			{
				case Notification.FieldStart:
				case Notification.AirshipStart:

					SetColliderEnable(false);
					SetColliderEnable(true);
					break;

				case Notification.EventEnd:

					// フィールドに戻った時点でチェック.
					if (m_enterProgress == SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress)
					{
						m_enterProgress = 0;
					}
					break;
			}
		}

		public override UiButtonHelpWindow.Type GetButtonHelpType()
		{
			if (IsInvalid())
			{
				// When invalid, it returns the type the help window already shows, so the help
				// display does not change.
				return SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.type;
			}

			return UiButtonHelpWindow.Type.Check;
		}

		public override string GetActionButtonTextId()
		{
			// This text id differs from the one the map-transition colliders return.
			return "MNU0050";
		}

		public override UiAccessIconWindow.Type GetAccessIconType()
		{
			if (IsInvalid())
			{
				return UiAccessIconWindow.Type.Invalid;
			}

			return UiAccessIconWindow.Type.Check;
		}
	}
}
