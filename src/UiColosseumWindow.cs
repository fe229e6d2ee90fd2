/*
 * Shows a list of colosseum entries read from master data, lets the player pick one and confirms
 * the choice with a yes/no window before closing. Open copies the master data into m_paramList,
 * sizes the infinite scroll view from it and selects the first slot; the list rows read that list
 * through paramList. Each frame Update lets the base window handle navigation and clicks, whose
 * callbacks only raise flags that Update then reads. Once an entry is chosen,
 * selectedColosseumParam holds it and Update waits for the yes/no answer: yes closes the window
 * with the choice kept, no clears it and browsing resumes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class UiColosseumWindow : UiBaseWindow
	{
		[SerializeField]
		private UiSelectableController m_btnBack;
		[SerializeField]
		private UiInfiniteScrollItemBase m_scrollItemBase;
		[SerializeField]
		private UiAutoScrollToSelectedItem m_uiAutoScrollToSelectedItem;
		/// <summary>
		/// Filled by Open; rows index into it through paramList, so its order sets the on-screen
		/// order.
		/// </summary>
		private List<MstColosseumData.Param> m_paramList = new List<MstColosseumData.Param>();
		private bool m_isClickedBack;
		private bool m_isClickedListItem;

		public override bool showing
		{
			get
			{
				return base.gameObject.activeSelf;
			}
		}

		public List<MstColosseumData.Param> paramList
		{
			get
			{
				return m_paramList;
			}
		}

		/// <summary>
		/// Set when a list item is clicked; non-null means a confirmation is pending or accepted.
		/// It is cleared on Open and on a "no" answer, so after Close it still holds the accepted
		/// entry for the caller.
		/// </summary>
		public MstColosseumData.Param selectedColosseumParam
		{
			get;
			private set;
		}

		protected override void Awake()
		{
			base.Awake();
			m_btnBack.DisableSelect();
			m_btnBack.seIdClicked = se_sys.CANCEL;
			AddInputToClickUi(KeyConfig.Cross, m_btnBack);
			AddClickUiAction(m_btnBack, OnBtnBackClicked);
			SetScrollItemClickUiAction(OnBtnListItemClicked);
			int count = m_paramList.Count;
			int selectUiNum = m_scrollItemBase.selectUiNum;
			// Rows needed to hold all entries, each row showing selectUiNum slots: 7 entries with
			// 3 slots per row gives ceil(2.33) = 3 rows. Here the list is still empty, so the view
			// starts with 0 rows until Open rebuilds it.
			int itemCount = Mathf.CeilToInt((float)count / selectUiNum);
			m_infiniteScrollView.Initialize(itemCount);
			SetActive(false);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
		}

		protected override void Update()
		{
			// Flags are cleared before base.Update, so a click callback raised inside it is seen
			// only in the same frame.
			m_isClickedBack = false;
			m_isClickedListItem = false;
			if (animCtrl != null && animCtrl.playing)
			{
				return;
			}
			if (SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.playingWindowAnim)
			{
				return;
			}
			// While a choice is pending the list takes no input; the answer is read only after the
			// yes/no window has closed.
			if (selectedColosseumParam != null)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
				if (!UiCommon.IsYesNoSelectWindowShowing())
				{
					if (UiCommon.IsSelectYes())
					{
						Close();
					}
					else
					{
						selectedColosseumParam = null;
					}
				}
				return;
			}
			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.List);
			// Remembered so the wrap and page jumps below act only when base navigation did not
			// already move the selection.
			UiSelectableController selectingUiPrev = selectingUi;
			base.Update();
			if (m_isClickedBack)
			{
				Close();
				return;
			}
			if (m_isClickedListItem)
			{
				// The clicked slot's row index is used as the list index.
				int index = selectingUi.m_parentScrollItem.index;
				if (index < m_paramList.Count)
				{
					selectedColosseumParam = m_paramList[index];
				}
				string confirmMessage = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU1401", false);
				string uniqueTextName = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(selectedColosseumParam.m_id);
				confirmMessage = confirmMessage.Replace("<ENEMY>", uniqueTextName);
				UiCommon.ShowYesNoSelectWindow(confirmMessage, 0, true, 0, false);
				return;
			}
			// A list with one entry or fewer has nothing to wrap or page through.
			if (selectingUiPrev != selectingUi || m_paramList.Count <= 1)
			{
				return;
			}
			if (!inputDown && !inputUp && !inputR2 && !repeatR2 && !inputL2 && !repeatL2)
			{
				return;
			}
			// Column of the current slot within its row, kept when moving to another row.
			int slotIndex = 0;
			for (int i = 0; i < selectingUi.m_parentScrollItem.m_selectUis.Length; i++)
			{
				if (selectingUi == selectingUi.m_parentScrollItem.m_selectUis[i])
				{
					slotIndex = i;
					break;
				}
			}
			// Down with no movement wraps to the first row, same column.
			if (inputDown)
			{
				m_infiniteScrollView.Scroll(0);
				UiColosseumListItem firstListItem = m_infiniteScrollView.GetScrollItem(0) as UiColosseumListItem;
				if (firstListItem != null)
				{
					SetSelectUi(firstListItem.m_selectUis[slotIndex]);
				}
			}
			else if (inputUp && m_infiniteScrollView != null)
			{
				int lastIndex = m_infiniteScrollView.itemMaxCount - 1;
				m_infiniteScrollView.Scroll(lastIndex);
				UiColosseumListItem lastListItem = m_infiniteScrollView.GetScrollItem(lastIndex) as UiColosseumListItem;
				if (lastListItem != null)
				{
					// The last row may be partly filled, so this walks left from the same column
					// to the nearest active slot.
					for (int j = slotIndex; j >= 0; j--)
					{
						if (lastListItem.m_selectUis[j].isActiveAndEnabled)
						{
							SetSelectUi(lastListItem.m_selectUis[j]);
							break;
						}
					}
				}
			}
			// Page jumps are checked separately from the wraps above, so both can run in one
			// frame. Example: row 2 with 4 rows per page targets row 6; if only 5 rows exist it
			// clamps to row 4 and picks its rightmost active slot.
			if (inputR2 || repeatR2)
			{
				int nextPageIndex = selectingUi.m_parentScrollItem.index;
				nextPageIndex += m_infiniteScrollView.displayItemNum;
				if (nextPageIndex <= m_infiniteScrollView.itemMaxCount - 1)
				{
					m_infiniteScrollView.Scroll(nextPageIndex);
					var targetRow = m_infiniteScrollView.GetScrollItem(nextPageIndex);
					for (int l = slotIndex; l >= 0; l--)
					{
						if (targetRow.m_selectUis[l].isActiveAndEnabled)
						{
							SetSelectUi(targetRow.m_selectUis[l]);
							break;
						}
					}
				}
				else
				{
					nextPageIndex = m_infiniteScrollView.itemMaxCount - 1;
					m_infiniteScrollView.Scroll(nextPageIndex);
					UiColosseumListItem lastListItem = m_infiniteScrollView.GetScrollItem(nextPageIndex) as UiColosseumListItem;
					if (lastListItem != null)
					{
						for (int k = lastListItem.m_selectUis.Length - 1; k >= 0; k--)
						{
							if (lastListItem.m_selectUis[k].isActiveAndEnabled)
							{
								SetSelectUi(lastListItem.m_selectUis[k]);
								break;
							}
						}
					}
				}
				m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
			}
			else if (inputL2 || repeatL2)
			{
				// Example: row 1 with 4 rows per page gives -3, so the selection falls back to the
				// first slot of row 0.
				int prevPageIndex = selectingUi.m_parentScrollItem.index;
				prevPageIndex -= m_infiniteScrollView.displayItemNum;
				if (prevPageIndex >= 0)
				{
					m_infiniteScrollView.Scroll(prevPageIndex);
					SetSelectUi(m_infiniteScrollView.GetScrollItem(prevPageIndex).m_selectUis[slotIndex]);
				}
				else
				{
					m_infiniteScrollView.Scroll(0);
					SetSelectUi(m_infiniteScrollView.GetScrollItem(0).m_selectUis[0]);
				}
				m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
			}
		}

		private void OnBtnBackClicked(UiSelectableController clickedUi)
		{
			m_isClickedBack = true;
		}

		private void OnBtnListItemClicked(UiSelectableController clickedUi)
		{
			m_isClickedListItem = true;
		}

		public override void SetActive(bool active)
		{
			base.SetActive(active);
		}

		public void Open()
		{
			// Ignored while already showing or animating, so repeated calls cannot restart the
			// open.
			if (showing || (animCtrl && animCtrl.playing))
			{
				return;
			}
			selectedColosseumParam = null;
			m_paramList.Clear();
			Dictionary<string, MstColosseumData.Param> colosseumDataDic = SingletonMonoBehaviour<MasterDataManager>.instance.GetColosseumDataDic();
			// Entries keep the dictionary's enumeration order.
			List<string> keyList = new List<string>(colosseumDataDic.Keys);
			for (int i = 0; i < keyList.Count; i++)
			{
				string key = keyList[i];
				MstColosseumData.Param item = colosseumDataDic[key];
				m_paramList.Add(item);
			}
			// Activated before the scroll view is built; then the first slot of the first row is
			// selected, or nothing when the list is empty.
			SetActive(true);
			InitializeScrollView();
			if (m_paramList.Count > 0)
			{
				SetSelectUi(m_infiniteScrollView.m_scrollItemList[0].m_selectUis[0], false);
			}
			else
			{
				SetSelectUi(null, false);
			}
			PlayAnimation("open", delegate
			{
			});
		}

		public void Close()
		{
			if (!showing || (animCtrl && animCtrl.playing))
			{
				return;
			}
			// The window is deactivated only once the close animation finishes; calls made during
			// it are ignored.
			PlayAnimation("close", delegate
			{
				SetActive(false);
			});
		}

		private void InitializeScrollView()
		{
			int count = m_paramList.Count;
			int selectUiNum = m_scrollItemBase.selectUiNum;
			int itemCount = Mathf.CeilToInt((float)count / selectUiNum);
			m_infiniteScrollView.Initialize(itemCount);
		}
	}
}
