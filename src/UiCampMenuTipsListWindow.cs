/*
 * Runs the camp menu's tips list. Open takes a list of tips, fills the infinite scroll view with
 * one row per tip, and shows the selected tip's description in the tips window's commentary text.
 * Each frame Update notices when the selection moves to a different tip, marks the previously
 * selected tip browsed, and refreshes the description and the window-wide new icon. It also adds
 * wrap-around and page jumps on top of the base window's navigation. listTipsDatas, m_selectingId
 * and m_preSelectingIndex carry the selection state between Open, Update and the helpers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiCampMenuTipsListWindow : UiBaseWindow
	{
		[SerializeField]
		private UiInfiniteScrollItemBase m_scrollItemBase;
		[SerializeField]
		private UiAutoScrollToSelectedItem m_uiAutoScrollToSelectedItem;
		[SerializeField]
		private UiCampMenuWindowTips m_uiCampMenuWindowTips;
		[SerializeField]
		private Image m_newIcon;
		[SerializeField]
		private UiCampMenuWindow m_uiCampMenuWindow;

		public List<UiCampMenuWindowTips.TipsData> listTipsDatas { get; private set; }
		/// <summary>
		/// Id whose description is on show; Update compares against it to detect a selection
		/// change.
		/// </summary>
		string m_selectingId;
		/// <summary>
		/// List index of the tip shown before the current one, or -1 when none is waiting to be
		/// marked browsed.
		/// </summary>
		int m_preSelectingIndex = -1;


		public override bool showing => gameObject.activeSelf;

		#region ====================== MonoBehaviour ======================

		protected override void Awake()
		{
			base.Awake();

			// The window starts hidden, with an empty scroll view, until Open supplies data.
			SetActive(false);

			m_infiniteScrollView.Initialize(0);
		}

		protected override void Update()
		{
			if (m_uiCampMenuWindow.isPlayingChildAnimation) return;

			// Selection before base navigation runs; if it is unchanged afterwards, the edge and
			// page keys below take over.
			var uiSelectable = selectingUi;

			base.Update();

			if (selectingUi != null)
			{
				var scrollItem = selectingUi.m_parentScrollItem as UiCampMenuTipsListItem;
				if (scrollItem != null)
				{
					var id = listTipsDatas[scrollItem.index].m_tipsId;
					if (m_selectingId != id)
					{
						m_selectingId = id;
						UpdateCommentary(scrollItem);
					}
				}

				if (uiSelectable == selectingUi)
				{
					// With the selection unchanged, Down wraps to the first tip and Up wraps to
					// the last.
					if (inputDown)
					{
						m_infiniteScrollView.Scroll(0);
						var scrollItem2 = m_infiniteScrollView.GetScrollItem(0) as UiCampMenuTipsListItem;
						if (scrollItem2 != null)
						{
							SetSelectUi(scrollItem2.m_selectUis[0]);
						}
					}
					else if (inputUp)
					{
						var index2 = listTipsDatas.Count - 1;
						m_infiniteScrollView.Scroll(index2);
						var scrollItem3 = m_infiniteScrollView.GetScrollItem(index2) as UiCampMenuTipsListItem;
						if (scrollItem3 != null)
						{
							SetSelectUi(scrollItem3.m_selectUis[0]);
						}
					}

					if (inputR2 || repeatR2)
					{
						// R2 pages forward by the number of visible rows, clamped to the last
						// item: from index 5 with 8 visible and 10 items, min(13, 9) gives 9.
						var nextIndex = selectingUi.m_parentScrollItem.index;
						nextIndex += m_infiniteScrollView.displayItemNum;
						nextIndex = Mathf.Min(nextIndex, m_infiniteScrollView.itemMaxCount - 1);
						m_infiniteScrollView.Scroll(nextIndex);
						SetSelectUi(m_infiniteScrollView.GetScrollItem(nextIndex).m_selectUis[0]);
						m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
					}
					else if (inputL2 || repeatL2)
					{
						// L2 pages back by the same amount, clamped at index 0.
						var nextIndex = selectingUi.m_parentScrollItem.index;
						nextIndex -= m_infiniteScrollView.displayItemNum;
						nextIndex = Mathf.Max(nextIndex, 0);
						m_infiniteScrollView.Scroll(nextIndex);
						SetSelectUi(m_infiniteScrollView.GetScrollItem(nextIndex).m_selectUis[0]);
						m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
					}
				}
			}
		}

		public override void SetActive(bool active)
		{
			base.SetActive(active);
		}

		#endregion


		#region ====================== Open / Close ======================

		public void Open(List<UiCampMenuWindowTips.TipsData> idList)
		{
			// showing reflects activeSelf, so Open and Close do nothing when the window is already
			// in that state.
			if (showing) return;

			listTipsDatas = idList;

			SetActive(true);

			InitializeScrollView();

			// Seeding the first id keeps Update from treating the initial selection as a change,
			// and the reset index means nothing is marked browsed on opening. With an empty list
			// the id is empty and UpdateCommentary returns at once.
			m_selectingId = listTipsDatas.Count > 0 ? listTipsDatas[0].m_tipsId : string.Empty;
			m_preSelectingIndex = -1;
			var scrollItem = selectingUi == null ? null : selectingUi.m_parentScrollItem as UiCampMenuTipsListItem;
			UpdateCommentary(scrollItem);

			CheckNewTips();
		}

		public void Close()
		{
			if (!showing) return;

			SetActive(false);
		}

		#endregion


		#region ====================== private ======================

		private void SetActiveScrollView(bool isActive)
		{
			m_scrollRect.gameObject.SetActive(isActive);
			// Toggles selecting and clicking on every row's selectable along with the scroll
			// rect's object.
			for (var i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; i++)
			{
				var select = m_infiniteScrollView.m_scrollItemList[i].m_selectUis[0];
				if (isActive)
				{
					select.EnableSelect();
					select.EnableClick();
				}
				else
				{
					select.DisableSelect();
					select.DisableClick();
				}
			}
		}

		private void InitializeScrollView(int selectIndex = 0)
		{
			SetActiveScrollView(true);
			var updateItemCount = listTipsDatas.Count;
			m_infiniteScrollView.Initialize(updateItemCount);

			// With no tips, nothing is selected.
			SetSelectUi(updateItemCount > 0 ? m_infiniteScrollView.m_scrollItemList[selectIndex].m_selectUis[0] : null, false);

			m_infiniteScrollView.Scroll(selectIndex);
		}

		private void UpdateCommentary(UiCampMenuTipsListItem listItem = null)
		{
			if (m_selectingId.IsNullOrEmpty()) return;

			// A tip becomes browsed only when the selection leaves it: the previous index is
			// marked here, then the current row becomes the next previous one.
			UpdateBrowsed();
			if (listItem == null) return;
			m_preSelectingIndex = listItem.index;
			m_uiCampMenuWindowTips.commentary.text = MasterDataManager.instance.GetUniqueTextDescription(m_selectingId);

			CheckNewTips();
		}

		/// <summary>
		/// 前回の選択Indexを既読に変更する
		/// </summary>
		void UpdateBrowsed()
		{
			if (m_preSelectingIndex < 0) return;

			if (!SingletonMonoBehaviour<SaveDataManager>.instance.IsTipsBrowsed(listTipsDatas[m_preSelectingIndex].m_tipsId))
			{
				SingletonMonoBehaviour<SaveDataManager>.instance.SetTipsBrowsed(listTipsDatas[m_preSelectingIndex].m_tipsId);
			}

			// Redraws that row so its new mark goes away, when the scroll view returns a row for
			// it.
			var scrollItem = m_infiniteScrollView.GetScrollItem(m_preSelectingIndex) as UiCampMenuTipsListItem;
			if (scrollItem != null)
			{
				scrollItem.UpdateItem(scrollItem.index);
			}
		}

		void CheckNewTips()
		{
			// The window's new icon stays on while any tip in the list is unbrowsed.
			var newFlg = false;
			foreach (var data in listTipsDatas)
			{
				if (!SingletonMonoBehaviour<SaveDataManager>.instance.IsTipsBrowsed(data.m_tipsId))
				{
					newFlg = true;
					break;
				}
			}

			m_newIcon.gameObject.SetActive(newFlg);
		}
		#endregion
	}
}
