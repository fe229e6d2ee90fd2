/*
 * Drives the location page of the record screen. It lists the floor entries handed to Open, opens
 * the shared record window's detail pane for the floor under the cursor, and marks a floor browsed
 * in save data once the cursor leaves it or the page closes. Update follows the same cursor, wrap
 * and paging flow as the item page, but with no viewer mode, so back always closes the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Garveto.ExcelDefine;

namespace Garveto
{
	public class UiRecordWindowLocation : UiBaseWindow
	{
		[SerializeField]
		private UiInfiniteScrollItemBase m_scrollItemBase;

		[SerializeField]
		private UiRecordWindow m_uiRecordWindow;

		[SerializeField]
		private UiAutoScrollToSelectedItem m_uiAutoScrollToSelectedItem;

		private Action m_onClose;

		private string m_selectingId;

		/// <summary>
		/// Index selected at the end of the previous frame, or -1. A change triggers UpdateBrowsed
		/// for the floor the cursor left.
		/// </summary>
		private int m_selectedIndex = -1;

		public override bool showing
		{
			get
			{
				return base.gameObject.activeSelf;
			}
		}

		public List<UiRecordWindow.FloorInfo> floorIdList
		{
			get;
			private set;
		}

		public string selectingId
		{
			get
			{
				return this.m_selectingId;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			base.SetActive(false);
			base.SetScrollItemClickUiAction(new Action<UiSelectableController>(this.OnBtnListItemClicked));
			// The list starts empty; Open sizes it to the floor list.
			this.m_infiniteScrollView.Initialize(0);
		}

		protected override void Update()
		{
			if (SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.isPlayingChildAnimation)
			{
				return;
			}
			UiSelectableController selectingUiPrev = base.selectingUi;
			base.Update();
			// The detail pane is reopened only when the floor id under the cursor changes.
			if (base.selectingUi != null)
			{
				UiRecordLocationListItem uiRecordLocationListItem = base.selectingUi.m_parentScrollItem as UiRecordLocationListItem;
				if (uiRecordLocationListItem != null)
				{
					string id = this.floorIdList[uiRecordLocationListItem.index].m_id;
					if (id != this.m_selectingId)
					{
						this.m_selectingId = id;
						this.UpdateDetail();
					}
				}
			}
			// When base.Update left the cursor in place, down wraps to the first floor and up to
			// the last. R2 and L2 page by one screenful, clamped to the ends of the list.
			if (selectingUiPrev == base.selectingUi)
			{
				if (this.floorIdList.Count > 1)
				{
					if (this.inputDown)
					{
						this.m_infiniteScrollView.Scroll(0, true);
						UiRecordLocationListItem firstListItem = this.m_infiniteScrollView.GetScrollItem(0) as UiRecordLocationListItem;
						if (firstListItem != null)
						{
							base.SetSelectUi(firstListItem.m_selectUis[0], true);
						}
					}
					else if (this.inputUp)
					{
						int lastIndex = this.floorIdList.Count - 1;
						this.m_infiniteScrollView.Scroll(lastIndex, true);
						UiRecordLocationListItem lastListItem = this.m_infiniteScrollView.GetScrollItem(lastIndex) as UiRecordLocationListItem;
						if (lastListItem != null)
						{
							base.SetSelectUi(lastListItem.m_selectUis[0], true);
						}
					}
					if (this.inputR2 || this.repeatR2)
					{
						int nextPageIndex = base.selectingUi.m_parentScrollItem.index;
						nextPageIndex += this.m_infiniteScrollView.displayItemNum;
						nextPageIndex = Mathf.Min(nextPageIndex, this.m_infiniteScrollView.itemMaxCount - 1);
						this.m_infiniteScrollView.Scroll(nextPageIndex, true);
						base.SetSelectUi(this.m_infiniteScrollView.GetScrollItem(nextPageIndex).m_selectUis[0], true);
						this.m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
					}
					else if (this.inputL2 || this.repeatL2)
					{
						int prevPageIndex = base.selectingUi.m_parentScrollItem.index;
						prevPageIndex -= this.m_infiniteScrollView.displayItemNum;
						prevPageIndex = Mathf.Max(prevPageIndex, 0);
						this.m_infiniteScrollView.Scroll(prevPageIndex, true);
						base.SetSelectUi(this.m_infiniteScrollView.GetScrollItem(prevPageIndex).m_selectUis[0], true);
						this.m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
					}
				}
			}
			// Back closes the page. Close marks the current floor browsed itself, so the tracking
			// below is skipped.
			if (this.m_uiRecordWindow.isClickedBack)
			{
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.CANCEL);
				this.Close(false);
				return;
			}
			if (base.selectingUi == null || this.m_selectedIndex != base.selectingUi.m_parentScrollItem.index)
			{
				this.UpdateBrowsed();
			}
			this.m_selectedIndex = ((!base.selectingUi) ? -1 : base.selectingUi.m_parentScrollItem.index);
		}

		private void OnBtnListItemClicked(UiSelectableController clickedUi)
		{
		}

		/// <summary>
		/// Does nothing while the page is showing. The id and index reset makes the first Update
		/// treat its selection as new, and the description pane is closed because floors use only
		/// the detail pane.
		/// </summary>
		public void Open(List<UiRecordWindow.FloorInfo> idList, Action onClose = null, bool isInit = true, bool disableTransparent = false)
		{
			if (this.showing)
			{
				return;
			}
			this.floorIdList = idList;
			this.m_onClose = onClose;
			base.SetActive(true);
			if (isInit)
			{
				this.InitializeScrollView(0);
			}
			this.m_selectingId = string.Empty;
			this.m_selectedIndex = -1;
			this.UpdateDetail();
			this.m_uiRecordWindow.CloseDescription();
		}

		/// <summary>
		/// Records the floor under the cursor before hiding, then runs the close callback unless
		/// disableOnClose is set, and drops it afterwards.
		/// </summary>
		public void Close(bool disableOnClose = false)
		{
			if (!this.showing)
			{
				return;
			}
			this.UpdateBrowsed();
			base.SetActive(false);
			if (!disableOnClose)
			{
				this.m_onClose.Call();
			}
			this.m_onClose = null;
		}

		private void SetActiveScrollView(bool isActive)
		{
			this.m_scrollRect.gameObject.SetActive(isActive);
			for (int i = 0; i < this.m_infiniteScrollView.m_scrollItemList.Count; i++)
			{
				UiSelectableController uiSelectableController = this.m_infiniteScrollView.m_scrollItemList[i].m_selectUis[0];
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

		/// <summary>
		/// selectIndex must refer to an existing pooled item; an empty list clears the selection.
		/// </summary>
		private void InitializeScrollView(int selectIndex = 0)
		{
			this.SetActiveScrollView(true);
			this.m_infiniteScrollView.Initialize(this.floorIdList.Count);
			if (this.floorIdList.Count > 0)
			{
				base.SetSelectUi(this.m_infiniteScrollView.m_scrollItemList[selectIndex].m_selectUis[0], false);
			}
			else
			{
				base.SetSelectUi(null, false);
			}
		}

		/// <summary>
		/// An empty id closes the detail pane; any other id opens it for that floor.
		/// </summary>
		private void UpdateDetail()
		{
			if (string.IsNullOrEmpty(this.m_selectingId))
			{
				this.m_uiRecordWindow.CloseDetail();
				return;
			}
			this.m_uiRecordWindow.OpenDetail(this.m_selectingId);
		}

		/// <summary>
		/// Does nothing for an out-of-range index or a floor already flagged. Otherwise it writes
		/// the save flag, sets the local flag, and redraws the list item if one is returned.
		/// </summary>
		private void UpdateBrowsed()
		{
			if (this.m_selectedIndex < 0 || this.floorIdList.Count <= this.m_selectedIndex)
			{
				return;
			}
			if (this.floorIdList[this.m_selectedIndex].m_isBrowsed)
			{
				return;
			}
			SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(this.floorIdList[this.m_selectedIndex].m_id);
			this.floorIdList[this.m_selectedIndex].m_isBrowsed = true;
			UiRecordLocationListItem uiRecordLocationListItem = this.m_infiniteScrollView.GetScrollItem(this.m_selectedIndex) as UiRecordLocationListItem;
			if (uiRecordLocationListItem != null)
			{
				uiRecordLocationListItem.UpdateItem(this.m_selectedIndex);
			}
		}
	}
}
