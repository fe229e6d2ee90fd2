/*
 * Drives a scrolling list of artifact records inside a record window. Open stores the given info
 * list, builds the scroll view and clears the selection, and Update then polls input each frame to
 * follow the highlighted item. When that item's id changes, the description text and the parent
 * window's detail pane are refreshed. When the selected index changes, the entry being left is
 * marked browsed in save data and redrawn. Close marks the last entry browsed, stops updates and
 * invokes the stored callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiRecordWindowArtifact : UiBaseWindow
	{
		private const float LOAD_GRAPHIC_WAIT_TIME = 1f;

		[SerializeField]
		private GameObject m_goDescription;

		[SerializeField]
		private Text m_txtDescription;

		[SerializeField]
		private UiRecordWindow m_uiRecordWindow;

		[SerializeField]
		private UiAutoScrollToSelectedItem m_uiAutoScrollToSelectedItem;

		private Action m_onClose;

		private string m_selectingId;

		private bool m_disableUpdate;

		/// <summary>
		/// -1 means no selection, and UpdateBrowsed ignores negative indices.
		/// </summary>
		private int m_selectedIndex = -1;

		public override bool showing => base.gameObject.activeSelf;

		public List<UiRecordWindow.ArtifactInfo> artifactInfoList { get; private set; }

		public string selectingId => m_selectingId;

		protected override void Awake()
		{
			base.Awake();
			SetActive(false);
			SetScrollItemClickUiAction(OnBtnListItemClicked);
			// Starts with zero items; Open fills the list later.
			m_infiniteScrollView.Initialize(0);
		}

		protected override void Update()
		{
			// Input is ignored while the camp menu plays a child animation.
			if (SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.isPlayingChildAnimation)
			{
				return;
			}
			if (m_disableUpdate)
			{
				return;
			}
			// Captured before base.Update so the jump and paging input below only runs when base
			// navigation left the selection unchanged this frame.
			UiSelectableController selectingUiPrev = selectingUi;
			base.Update();
			if (m_uiRecordWindow.isClickedBack)
			{
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.CANCEL);
				Close();
				return;
			}
			if (selectingUi != null)
			{
				UiRecordArtifactListItem uiRecordArtifactListItem = selectingUi.m_parentScrollItem as UiRecordArtifactListItem;
				if (uiRecordArtifactListItem != null)
				{
					string id = artifactInfoList[uiRecordArtifactListItem.index].m_id;
					if (id != m_selectingId)
					{
						m_selectingId = id;
						UpdateDescription();
					}
				}
			}
			if (!(selectingUiPrev == selectingUi))
			{
				return;
			}
			// Down jumps to the first item and Up to the last; a single-item list skips all of
			// this.
			if (artifactInfoList.Count > 1)
			{
				if (inputDown)
				{
					m_infiniteScrollView.Scroll(0);
					UiRecordArtifactListItem firstListItem = m_infiniteScrollView.GetScrollItem(0) as UiRecordArtifactListItem;
					if (firstListItem != null)
					{
						SetSelectUi(firstListItem.m_selectUis[0]);
					}
				}
				else if (inputUp)
				{
					int lastIndex = artifactInfoList.Count - 1;
					m_infiniteScrollView.Scroll(lastIndex);
					UiRecordArtifactListItem lastListItem = m_infiniteScrollView.GetScrollItem(lastIndex) as UiRecordArtifactListItem;
					if (lastListItem != null)
					{
						SetSelectUi(lastListItem.m_selectUis[0]);
					}
				}
				if (inputR2 || repeatR2)
				{
					// Pages forward by the visible count, clamped to the last item. For example,
					// index 3 with 5 visible and 6 items gives min(8, 5) = 5.
					int nextPageIndex = selectingUi.m_parentScrollItem.index;
					nextPageIndex += m_infiniteScrollView.displayItemNum;
					nextPageIndex = Mathf.Min(nextPageIndex, m_infiniteScrollView.itemMaxCount - 1);
					m_infiniteScrollView.Scroll(nextPageIndex);
					SetSelectUi(m_infiniteScrollView.GetScrollItem(nextPageIndex).m_selectUis[0]);
					m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
				}
				else if (inputL2 || repeatL2)
				{
					// Pages back, clamped at 0. For example, index 2 with 5 visible gives max(-3,
					// 0) = 0.
					int prevPageIndex = selectingUi.m_parentScrollItem.index;
					prevPageIndex -= m_infiniteScrollView.displayItemNum;
					prevPageIndex = Mathf.Max(prevPageIndex, 0);
					m_infiniteScrollView.Scroll(prevPageIndex);
					SetSelectUi(m_infiniteScrollView.GetScrollItem(prevPageIndex).m_selectUis[0]);
					m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
				}
			}
			// m_selectedIndex still holds the previous index here, so UpdateBrowsed marks the item
			// being left before the new index is stored below.
			if (selectingUi == null || m_selectedIndex != selectingUi.m_parentScrollItem.index)
			{
				UpdateBrowsed();
			}
			m_selectedIndex = ((!selectingUi) ? (-1) : selectingUi.m_parentScrollItem.index);
		}

		private void OnBtnListItemClicked(UiSelectableController clickedUi)
		{
		}

		public void Open(List<UiRecordWindow.ArtifactInfo> idList, Action onClose = null, bool isInit = true)
		{
			if (!showing)
			{
				// Re-enables Update, which Close turned off.
				m_disableUpdate = false;
				artifactInfoList = idList;
				m_onClose = onClose;
				SetActive(true);
				// With isInit false, the existing scroll items and selection are kept.
				if (isInit)
				{
					InitializeScrollView();
				}
				// With -1, the first Update after opening calls UpdateBrowsed as a no-op and then
				// records the real index.
				m_selectedIndex = -1;
				m_selectingId = string.Empty;
				// An empty id hides the description and detail until Update picks up the
				// highlighted item.
				UpdateDescription();
			}
		}

		public void Close(bool disableOnClose = false)
		{
			if (showing)
			{
				// Commits the browsed flag for the entry shown last before hiding.
				UpdateBrowsed();
				m_disableUpdate = true;
				SetActive(false);
				// The callback is skipped when disableOnClose is set, but it is cleared either
				// way, so it runs at most once per Open.
				if (!disableOnClose)
				{
					m_onClose.Call();
				}
				m_onClose = null;
			}
		}

		private void SetActiveScrollView(bool isActive)
		{
			m_scrollRect.gameObject.SetActive(isActive);
			for (int i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; i++)
			{
				UiSelectableController uiSelectableController = m_infiniteScrollView.m_scrollItemList[i].m_selectUis[0];
				if (isActive)
				{
					uiSelectableController.EnableSelect();
					uiSelectableController.EnableClick();
				}
				else
				{
					uiSelectableController.DisableSelect();
					uiSelectableController.DisableClick();
				}
			}
		}

		private void InitializeScrollView(int selectIndex = 0)
		{
			SetActiveScrollView(true);
			m_infiniteScrollView.Initialize(artifactInfoList.Count);
			if (artifactInfoList.Count > 0)
			{
				// selectIndex indexes the scroll view's item list, not artifactInfoList.
				SetSelectUi(m_infiniteScrollView.m_scrollItemList[selectIndex].m_selectUis[0]);
			}
			else
			{
				SetSelectUi(null);
			}
		}

		private void UpdateDescription()
		{
			if (m_selectingId.IsNullOrEmpty())
			{
				CloseDescription();
				m_uiRecordWindow.CloseDetail();
			}
			else
			{
				OpenDescription();
				m_uiRecordWindow.OpenDetail(m_selectingId);
			}
		}

		public void OpenDescription()
		{
			string artifactDescriptionText = UiCommon.GetArtifactDescriptionText(m_selectingId);
			// With no text, only the description panel is hidden; the parent detail stays open.
			if (artifactDescriptionText.IsNullOrEmpty())
			{
				CloseDescription();
				return;
			}
			m_goDescription.SetActive(true);
			m_txtDescription.text = artifactDescriptionText;
		}

		public void CloseDescription()
		{
			m_goDescription.SetActive(false);
		}

		private void UpdateBrowsed()
		{
			// The bounds check stops a stale index from reading past a shorter list.
			if (m_selectedIndex >= 0 && artifactInfoList.Count > m_selectedIndex && !artifactInfoList[m_selectedIndex].m_isBrowsed)
			{
				SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(artifactInfoList[m_selectedIndex].m_id);
				artifactInfoList[m_selectedIndex].m_isBrowsed = true;
				// The redraw happens only if the item at this index resolves to an artifact list
				// item.
				UiRecordArtifactListItem uiRecordArtifactListItem = m_infiniteScrollView.GetScrollItem(m_selectedIndex) as UiRecordArtifactListItem;
				if (uiRecordArtifactListItem != null)
				{
					uiRecordArtifactListItem.UpdateItem(m_selectedIndex);
				}
			}
		}
	}
}
