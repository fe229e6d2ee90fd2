/*
 * Lists the field artifacts active in the current battle on the pause screen and shows the
 * selected artifact's description. OpenFieldPassiveList collects IDs from enabled artifact flags
 * and from floor passive data, sorts them, and sizes the scroll view. Scroll items read
 * battleArtifactIdList by index. Update reads the selected item's ID back through
 * selectingArtifactId and refreshes the description only when that ID changes. Update also wraps
 * selection between the first and last rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// バトルのポーズ画面フィールドアーティファクト情報ページ.
	/// </summary>
	public class UiBattlePauseFieldPageWindow : UiBaseWindow
	{
		[SerializeField]
		[Header("UiBattlePauseCharacterPageWindow")]
		private GameObject m_goHelpWindow;
		[SerializeField]
		private Text m_txtFieldPassiveInfo;
		[SerializeField]
		private GameObject m_goTxtNothing;

		/// <summary>
		/// Caches the ID whose description is shown, so the description lookup runs only when the
		/// selection changes.
		/// </summary>
		private string m_lastSelectArtifactId;
		private List<string> m_battleArtifactIdList = new List<string>(64);

		/// <summary>
		/// 表示切替.
		/// </summary>
		public override bool showing
		{
			get { return gameObject.activeSelf; }
		}

		/// <summary>
		/// 表示するアーティファクトIDリスト.
		/// </summary>
		public List<string> battleArtifactIdList
		{
			get { return m_battleArtifactIdList; }
		}

		/// <summary>
		/// 現在選択中のアーティファクトID.
		/// </summary>
		public string selectingArtifactId
		{
			get
			{
				// The ID comes from the scroll item that owns the selected control; it is null
				// when nothing is selected or the owner is not a field scroll item.
				if (selectingUi != null) {
					var scrollItem = selectingUi.m_parentScrollItem as UiBattlePauseFieldScrollItem;
					if (scrollItem != null) {
						return scrollItem.artifactId;
					}
				}
				return null;
			}
		}

		protected override void Update()
		{
			UiSelectableController selectingUiOld = selectingUi;
			base.Update();
			// Wrapping needs at least 2 items and a selection that base.Update left unchanged, so
			// up or down input that did not move the selection jumps to the other end.
			if (m_infiniteScrollView != null && m_infiniteScrollView.gameObject.activeSelf && m_infiniteScrollView.itemMaxCount >= 2 && selectingUi != null
				&& selectingUi.m_parentScrollItem != null && selectingUi == selectingUiOld) {
				// 繰り返し移動（一番上と一番下を繋げる処理）
				if (inputUp) {
					// The selection is cleared before scrolling, then set to the first selectable
					// control of the item at the target end.
					SetSelectUi(null, false);
					m_infiniteScrollView.Scroll(m_infiniteScrollView.itemMaxCount - 1, true);
					SetSelectUi(m_infiniteScrollView.GetScrollItem(m_infiniteScrollView.itemMaxCount - 1).m_selectUis[0], true);
				} else if (inputDown) {
					SetSelectUi(null, false);
					m_infiniteScrollView.Scroll(0, true);
					SetSelectUi(m_infiniteScrollView.GetScrollItem(0).m_selectUis[0], true);
				}
			}

			// アーティファクト詳細更新
			if (m_lastSelectArtifactId == null && selectingArtifactId == null) {
				return;
			} else if (selectingArtifactId == null) {
				m_lastSelectArtifactId = null;
				m_txtFieldPassiveInfo.text = null;
			} else if (m_lastSelectArtifactId != selectingArtifactId) {
				m_lastSelectArtifactId = selectingArtifactId;
				m_txtFieldPassiveInfo.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription(m_lastSelectArtifactId);
			}
		}

		public void Open()
		{
			m_txtFieldPassiveInfo.text = null;
			m_lastSelectArtifactId = null;
			SetActive(true);
			OpenFieldPassiveList();
		}

		public void Close()
		{
			SetActive(false);
			m_battleArtifactIdList.Clear();
		}

		/// <summary>
		/// フィールド武具解放リストを開く.
		/// </summary>
		private void OpenFieldPassiveList()
		{
			m_battleArtifactIdList.Clear();
			// アーティファクトIDのフラグ
			foreach (var artifactFlagData in SingletonMonoBehaviour<BattleManager>.instance.flagArtifactIdDic) {
				int eventNo = artifactFlagData.Key;
				if (SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag((EventValue)eventNo)) {
					m_battleArtifactIdList = m_battleArtifactIdList.SafeAdd(artifactFlagData.Value, 64);
				}
			}
			// 階段解放武具
			var floorPassiveDataList = SingletonMonoBehaviour<BattleManager>.instance.floorPassiveDataList;
			if (!floorPassiveDataList.IsNullOrEmpty()) {
				for (int i = 0; i < floorPassiveDataList.Count; ++i) {
					// Each floor passive entry is mapped to an artifact ID through the ID of its
					// first element; entries with no artifact are skipped.
					string artifactId = SingletonMonoBehaviour<BattleManager>.instance.GetArtifactIdFromPassiveId(floorPassiveDataList[i][0].m_id);
					if (!artifactId.IsNullOrEmpty()) {
						m_battleArtifactIdList = m_battleArtifactIdList.SafeAdd(artifactId, 64);
					}
				}
			}
			// Sorted by string comparison, which fixes the display order independently of the
			// order IDs were collected.
			m_battleArtifactIdList.Sort();

			int artifactCount = m_battleArtifactIdList.Count;
			m_infiniteScrollView.Initialize(artifactCount);
			// With items, the help window shows and the first row is selected; with none, the
			// "nothing" text shows and the selection is cleared.
			if (artifactCount > 0) {
				m_goHelpWindow.SetActive(true);
				m_goTxtNothing.SetActive(false);
				SetSelectUi(m_infiniteScrollView.GetScrollItem(0).m_selectUis[0], false);
			} else {
				m_goHelpWindow.SetActive(false);
				m_goTxtNothing.SetActive(true);
				SetSelectUi(null, false);
			}
		}
	}
}
