/*
 * Starts a scenario event when something enters this trigger. OnEnter chooses what to run: first a
 * game flow, then a sub-event flow, then the serialized file name. It then registers itself as the
 * contact collider and pushes an event state. Run later starts whichever was chosen. The flow
 * lookups are cached per scenario progress, and the cache is reset on EventEnd.
 */
using UnityEngine;

namespace Garveto {
	// ========================================
	/// <summary>
	/// 進入したときにシナリオフローを起動するイベントコライダー.
	/// </summary>
	public class EventColliderScript : EventCollider {
		//-------------------------------------------------------
		//	PUBLIC VARIABLE
		//-------------------------------------------------------
		/// <summary>イベントファイル名.</summary>
		[SerializeField]
		protected string m_fileName;
		/// <summary>一度起動すると再起動しない.</summary>
		[SerializeField]
		protected bool m_once;

		//-------------------------------------------------------
		//	PRIVATE VARIABLE
		//-------------------------------------------------------
		/// <summary>起動するゲームフロー.</summary>
		private MstGameFlowData.Param m_gameFlowData;
		/// <summary>起動するサブイベントゲームフロー.</summary>
		private MstGameFlowData.Param m_subEventFlowData;
		/// <summary>進入したシナリオ進行度.</summary>
		private int m_enterProgress;

		//-------------------------------------------------------
		//  PROTECTED METHOD
		//-------------------------------------------------------
		protected override bool IsColliderEnable(Collider other) {
			// The base check comes first, then the placement rules for time zone, progress range
			// and flags.
			if (!base.IsColliderEnable(other)) {
				return false;
			}

			if (!m_placementId.IsNullOrEmpty()) {
				var eventCollisionPlacementData = MasterDataManager.instance.GetEventCollisionPlacementDataFromId(m_placementId);
				// If no placement data exists for this id, the collider stays enabled.
				if (eventCollisionPlacementData != null && !PlacementManager.instance.IsEnable(
					(ExcelDefine.TimeZone)eventCollisionPlacementData.m_timeZone,
					eventCollisionPlacementData.m_minProgress,
					eventCollisionPlacementData.m_maxProgress,
					eventCollisionPlacementData.m_enableFlag,
					eventCollisionPlacementData.m_disableFlag
				)) {
					return false;
				}
			}
			return true;
		}

		//-------------------------------------------------------
		//	PUBLIC METHOD
		//-------------------------------------------------------
		public void Initialize(string placementId, string fileName, bool once = false) {
			m_placementId = placementId;
			m_fileName = fileName;
			m_once = once;
		}

		/// <summary>入場時.</summary>
		protected override void OnEnter() {
			// The cached flows are reused while scenario progress matches the progress recorded at
			// the last lookup.
			if (m_enterProgress != SaveDataManager.instance.scenarioProgress) {
				// 進行度が更新されていた場合はゲームフローを再検索する.
				m_gameFlowData = EventManager.instance.GetGameFlowData(name, ExcelDefine.EventTrigger.AreaIn);
				// The sub-event flow is looked up only when no game flow matched, so a game flow
				// always takes priority.
				m_subEventFlowData = (m_gameFlowData != null ? null : EventManager.instance.GetSubEventFlowData(name, ExcelDefine.EventTrigger.AreaIn));
				m_enterProgress = SaveDataManager.instance.scenarioProgress;
			}

			// With nothing to run, no state is pushed and a once-only collider stays active.
			if (m_gameFlowData == null && m_subEventFlowData == null && m_fileName.IsNullOrEmpty()) {
				return;
			}

			EventManager.instance.contactCollider = this;
			GameStateManager.instance.Add(new MainSceneStateEvent(true));

			if (m_once) {
				gameObject.SetActive(false);
			}
		}
		public override void Run() {
			string fileName = m_fileName;
			// A selected flow's m_id replaces m_fileName as the event file to run.
			if (m_gameFlowData != null) {
				EventManager.instance.runningGameFlowParam = m_gameFlowData;
				fileName = m_gameFlowData.m_id;
			} else if (m_subEventFlowData != null) {
				EventManager.instance.runningSubEventParam = m_subEventFlowData;
				fileName = m_subEventFlowData.m_id;
			}
			EventManager.instance.Run(fileName);
		}

		public override void Notify(Notification notification) {
			base.Notify(notification);

			switch (notification) {
				case Notification.FadeIn:
				case Notification.FieldStart:
					// MainScene復帰後に再度判定を行っているのは,
					// 処理の都合上で先に判定を行ったときに効かないため.
					// シナリオ進行中にフィールドにいないときにタップしていると発生する. (ex:ストーリーのモードメニュー)
					SetColliderEnable(false);
					// Toggling off and on makes the trigger re-evaluate after returning to the
					// field.
					SetColliderEnable(true);
					break;

				case Notification.EventEnd:
					// Resetting to 0 forces a fresh flow lookup on the next entry. If progress
					// already changed, OnEnter re-queries anyway.
					if (m_enterProgress == SaveDataManager.instance.scenarioProgress) {
						m_enterProgress = 0;
					}
					break;
			}
		}
	}
	// ========================================
}
