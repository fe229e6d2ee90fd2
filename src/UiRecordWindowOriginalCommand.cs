/*
 * Shows one character's original-command records in a paged scroll list that wraps at its ends,
 * and keeps the record window's description and detail panels in step with the selection. Open
 * copies the character's entries from the record window's dictionary into a local list, sizes the
 * scroll view from it and selects the first row. Update follows selection changes, handles wrap
 * and page input, and marks an entry browsed once the cursor leaves it. Close marks the last
 * selection, empties the list, hides the window and runs the stored callback.
 */
using UnityEngine;

namespace Garveto
{
	public class UiRecordWindowOriginalCommand : UiBaseWindow
	{
		[SerializeField]
		private UiInfiniteScrollItemBase m_scrollItemBase;

		[SerializeField]
		private UiRecordWindow m_uiRecordWindow;

		[SerializeField]
		private UiAutoScrollToSelectedItem m_uiAutoScrollToSelectedItem;

		private System.Collections.Generic.List<UiRecordWindow.OriginalCommandInfo> m_originalCommandInfoList = new System.Collections.Generic.List<UiRecordWindow.OriginalCommandInfo>();

		private System.Action m_onClose;

		/// <summary>
		/// Id whose description is on screen. The panels are refreshed only when the selected row's
		/// id differs from it.
		/// </summary>
		private string m_selectingId;

		/// <summary>
		/// Row selected at the end of the previous frame, or -1 for none. UpdateBrowsed marks this
		/// row when the cursor leaves it.
		/// </summary>
		private int m_selectedIndex = -1;

		public override bool showing
		{
			get
			{
				return gameObject.activeSelf;
			}
		}

		public System.Collections.Generic.List<UiRecordWindow.OriginalCommandInfo> originalCommandInfoList
		{
			get
			{
				return m_originalCommandInfoList;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			SetActive(false);
			this.SetScrollItemClickUiAction(OnBtnListItemClicked);
		}

		protected override void Update()
		{
			// Kept so the code below can tell whether base navigation moved the cursor this frame.
			UiSelectableController selectingUiPrev = selectingUi;
			base.Update();
			if (selectingUi != null)
			{
				UiRecordOriginalCommandListItem uiRecordOriginalCommandListItem = selectingUi.m_parentScrollItem as UiRecordOriginalCommandListItem;
				if (uiRecordOriginalCommandListItem != null)
				{
					string id = m_originalCommandInfoList[uiRecordOriginalCommandListItem.index].m_id;
					if (id != m_selectingId)
					{
						m_selectingId = id;
						UpdateDescription();
					}
				}
			}
			// Wrap and page input are handled only when base navigation left the selection
			// unchanged and there are at least two rows. In that case a down press jumps to the
			// first row and an up press jumps to the last.
			if (selectingUiPrev == selectingUi && m_originalCommandInfoList.Count > 1)
			{
				if (this.inputDown)
				{
					this.m_infiniteScrollView.Scroll(0, true);
					UiRecordOriginalCommandListItem firstListItem = this.m_infiniteScrollView.GetScrollItem(0) as UiRecordOriginalCommandListItem;
					if (firstListItem != null)
					{
						SetSelectUi(firstListItem.m_selectUis[0], true);
					}
				}
				else if (this.inputUp)
				{
					int lastIndex = m_originalCommandInfoList.Count - 1;
					this.m_infiniteScrollView.Scroll(lastIndex, true);
					UiRecordOriginalCommandListItem lastListItem = this.m_infiniteScrollView.GetScrollItem(lastIndex) as UiRecordOriginalCommandListItem;
					if (lastListItem != null)
					{
						SetSelectUi(lastListItem.m_selectUis[0], true);
					}
				}
				if (this.inputR2 || this.repeatR2)
				{
					// Pages forward by one screen, clamped to the last row. From row 3, with 8
					// rows on screen and 10 rows in total, min(3 + 8, 9) gives row 9.
					int nextPageIndex = selectingUi.m_parentScrollItem.index;
					nextPageIndex += this.m_infiniteScrollView.displayItemNum;
					nextPageIndex = Mathf.Min(nextPageIndex, this.m_infiniteScrollView.itemMaxCount - 1);
					this.m_infiniteScrollView.Scroll(nextPageIndex, true);
					this.SetSelectUi(this.m_infiniteScrollView.GetScrollItem(nextPageIndex).m_selectUis[0], true);
					m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
				}
				else if (this.inputL2 || this.repeatL2)
				{
					// Pages back by one screen, clamped at zero. From row 3 with 8 rows on screen,
					// 3 - 8 = -5 becomes row 0.
					int prevPageIndex = selectingUi.m_parentScrollItem.index;
					prevPageIndex -= this.m_infiniteScrollView.displayItemNum;
					prevPageIndex = Mathf.Max(prevPageIndex, 0);
					this.m_infiniteScrollView.Scroll(prevPageIndex, true);
					this.SetSelectUi(this.m_infiniteScrollView.GetScrollItem(prevPageIndex).m_selectUis[0], true);
					m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
				}
			}
			// When the cursor moved to another row or was lost, the row selected last frame is
			// marked browsed before the index below is overwritten.
			if (selectingUi == null || m_selectedIndex != selectingUi.m_parentScrollItem.index)
			{
				UpdateBrowsed();
			}
			m_selectedIndex = (selectingUi ? selectingUi.m_parentScrollItem.index : (-1));
		}

		private void OnBtnListItemClicked(UiSelectableController clickedUi)
		{
			UiRecordCharacterListItem uiRecordCharacterListItem = clickedUi.m_parentScrollItem as UiRecordCharacterListItem;
			if (uiRecordCharacterListItem == null)
			{
				return;
			}
		}

		public void Open(string characterId, System.Action onClose = null)
		{
			if (!showing)
			{
				// The list is filled before InitializeScrollView because the scroll view is sized
				// from its count. A character with no dictionary entry gets an empty list and no
				// selection.
				EnableUpdateEvent();
				originalCommandInfoList.Clear();
				if (m_uiRecordWindow.originalCommandInfoDic.ContainsKey(characterId))
				{
					originalCommandInfoList.AddRange(m_uiRecordWindow.originalCommandInfoDic[characterId]);
				}
				SetActive(true);
				InitializeScrollView();
				// Resetting to -1 keeps the first Update from marking any row. The empty id makes
				// UpdateDescription close the detail panel until Update picks up the selected
				// row's id.
				m_selectedIndex = -1;
				m_selectingId = string.Empty;
				UpdateDescription();
				m_onClose = onClose;
			}
		}

		/// <summary>
		/// Passing false hides the window without running the callback; the callback is cleared in
		/// both cases.
		/// </summary>
		public void Close(bool isCallOnActive = true)
		{
			if (showing)
			{
				UpdateBrowsed();
				DisableUpdateEvent();
				originalCommandInfoList.Clear();
				SetActive(false);
				if (isCallOnActive)
				{
					OtherExtension.Call(m_onClose);
				}
				m_onClose = null;
			}
		}

		private void SetActiveScrollView(bool isActive)
		{
			this.m_scrollRect.gameObject.SetActive(isActive);
		}

		private void InitializeScrollView()
		{
			SetActiveScrollView(true);
			this.m_infiniteScrollView.Initialize(originalCommandInfoList.Count);
			if (originalCommandInfoList.Count > 0)
			{
				this.SetSelectUi(this.m_infiniteScrollView.m_scrollItemList[0].m_selectUis[0], false);
			}
			else
			{
				SetSelectUi(null, false);
			}
		}

		private void UpdateDescription()
		{
			if (OtherExtension.IsNullOrEmpty(m_selectingId))
			{
				m_uiRecordWindow.CloseDetail();
			}
			else
			{
				m_uiRecordWindow.OpenDescription(m_selectingId, false);
				m_uiRecordWindow.OpenDetail(m_selectingId);
			}
		}

		/// <summary>
		/// Indexes outside the list, including -1, are ignored. An unbrowsed entry is saved as
		/// browsed by its id and flagged at the same index in the record window's per-character
		/// list, which Open copies from. Its row is then redrawn if the scroll view returns an item
		/// for it.
		/// </summary>
		private void UpdateBrowsed()
		{
			if (m_selectedIndex < 0 || originalCommandInfoList.Count <= m_selectedIndex)
			{
				return;
			}
			if (!originalCommandInfoList[m_selectedIndex].m_isBrowsed)
			{
				SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(originalCommandInfoList[m_selectedIndex].m_id);
				m_uiRecordWindow.originalCommandInfoDic[originalCommandInfoList[m_selectedIndex].m_characterId][m_selectedIndex].m_isBrowsed = true;
				UiRecordOriginalCommandListItem uiRecordOriginalCommandListItem = this.m_infiniteScrollView.GetScrollItem(m_selectedIndex) as UiRecordOriginalCommandListItem;
				if (uiRecordOriginalCommandListItem != null)
				{
					uiRecordOriginalCommandListItem.UpdateItem(m_selectedIndex);
				}
			}
		}
	}
}
