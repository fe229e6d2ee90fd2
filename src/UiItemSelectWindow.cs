/*
 * Lets the player pick one owned item from a scrolling list and confirms it with a decide button
 * or the Circle key. Open filters the given items to those with a positive count, sizes the scroll
 * view, sets the first selection and the decide label; list rows read the items through itemList.
 * Each frame Update lets the base window handle navigation, adds wrap and page jumps, refreshes
 * the description, and on decide stores selectedItem and plays a flash on the decide button. The
 * window closes when that flash ends or is cancelled, and selectedItem stays readable for the
 * caller until the next Open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiItemSelectWindow : UiBaseWindow
	{
		public enum DecideText
		{
			Hand,
			Put
		}

		[SerializeField]
		private Text m_txtDescription;
		[SerializeField]
		private UiSelectableController m_btnDecide;
		[SerializeField]
		private Text m_txtDecide;
		[SerializeField]
		private Image m_imgDecideButton;
		[SerializeField]
		private Image m_imgDecideIcon;
		[SerializeField]
		private UiPlatformSetting m_platformSetting;
		[SerializeField]
		private UiSelectableController m_btnBack;
		[SerializeField]
		private UiInfiniteScrollItemBase m_scrollItemBase;
		[SerializeField]
		private AnimationController m_animCtrlDecideButton;
		[SerializeField]
		private UiAutoScrollToSelectedItem m_uiAutoScrollToSelectedItem;
		/// <summary>
		/// Only items with possessionNumber above zero, in the order given to Open.
		/// </summary>
		private List<Item> m_itemList = new List<Item>();
		/// <summary>
		/// Last item whose description was shown, so the text is fetched only when the selection
		/// changes.
		/// </summary>
		private Item m_prevSelectItem;
		private bool m_isClickedDecide;

		public override bool showing
		{
			get
			{
				return base.gameObject.activeSelf;
			}
		}

		public List<Item> itemList
		{
			get
			{
				return m_itemList;
			}
		}

		public Item selectedItem
		{
			get;
			private set;
		}

		protected override void Awake()
		{
			base.Awake();
			m_btnDecide.DisableSelect();
			m_btnBack.DisableSelect();
			m_btnBack.seIdClicked = se_sys.CANCEL;
			AddInputToClickUi(KeyConfig.Cross, m_btnBack);
			AddClickUiAction(m_btnDecide, OnBtnDecideClicked);
			AddClickUiAction(m_btnBack, OnBtnBackClicked);
			int count = m_itemList.Count;
			int selectUiNum = m_scrollItemBase.selectUiNum;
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
			UiSelectableController selectingUiPrev = selectingUi;
			// The decide button is clickable only while a slot is selected.
			if (selectingUi == null)
			{
				m_btnDecide.DisableClick();
			}
			else
			{
				m_btnDecide.EnableClick();
			}
			// While the decide flash plays, all further input is ignored so the choice cannot
			// change before the window closes.
			if (m_animCtrlDecideButton != null && m_animCtrlDecideButton.playing)
			{
				return;
			}
			// Cleared after the animation check and before base.Update, whose click callback may
			// set it again for this frame.
			m_isClickedDecide = false;
			base.Update();
			// Wrap and page jumps apply only when base navigation left the selection unchanged and
			// there are at least two items.
			if (selectingUiPrev == selectingUi && itemList.Count > 1)
			{
				if (inputDown || inputUp || inputR2 || repeatR2 || inputL2 || repeatL2)
				{
					// Column of the current slot, kept when moving to another row.
					int slotIndex = 0;
					for (int i = 0; i < selectingUi.m_parentScrollItem.m_selectUis.Length; i++)
					{
						if (selectingUi == selectingUi.m_parentScrollItem.m_selectUis[i])
						{
							slotIndex = i;
							break;
						}
					}
					if (inputDown)
					{
						m_infiniteScrollView.Scroll(0);
						UiItemSelectListItem firstListItem = m_infiniteScrollView.GetScrollItem(0) as UiItemSelectListItem;
						if (firstListItem != null)
						{
							SetSelectUi(firstListItem.m_selectUis[slotIndex]);
						}
					}
					else if (inputUp && m_infiniteScrollView != null)
					{
						int lastIndex = m_infiniteScrollView.itemMaxCount - 1;
						m_infiniteScrollView.Scroll(lastIndex);
						UiItemSelectListItem lastListItem = m_infiniteScrollView.GetScrollItem(lastIndex) as UiItemSelectListItem;
						if (lastListItem != null)
						{
							// The last row may be partly filled, so this walks left from the same
							// column to the nearest active slot.
							for (int slot = slotIndex; slot >= 0; slot--)
							{
								if (lastListItem.m_selectUis[slot].isActiveAndEnabled)
								{
									SetSelectUi(lastListItem.m_selectUis[slot]);
									break;
								}
							}
						}
					}
					// Example: row 1 with 5 rows per page targets row 6; if only 4 rows exist it
					// clamps to row 3 and selects its rightmost active slot.
					if (inputR2 || repeatR2)
					{
						int nextPageIndex = selectingUi.m_parentScrollItem.index;
						nextPageIndex += m_infiniteScrollView.displayItemNum;
						if (nextPageIndex <= m_infiniteScrollView.itemMaxCount - 1)
						{
							m_infiniteScrollView.Scroll(nextPageIndex);
							UiInfiniteScrollItemBase nextPageItem = m_infiniteScrollView.GetScrollItem(nextPageIndex);
							for (int slot = slotIndex; slot >= 0; slot--)
							{
								if (nextPageItem.m_selectUis[slot].isActiveAndEnabled)
								{
									SetSelectUi(nextPageItem.m_selectUis[slot]);
									break;
								}
							}
						}
						else
						{
							nextPageIndex = m_infiniteScrollView.itemMaxCount - 1;
							m_infiniteScrollView.Scroll(nextPageIndex);
							UiItemSelectListItem lastListItem = m_infiniteScrollView.GetScrollItem(nextPageIndex) as UiItemSelectListItem;
							if (lastListItem != null)
							{
								for (int slot = lastListItem.m_selectUis.Length - 1; slot >= 0; slot--)
								{
									if (lastListItem.m_selectUis[slot].isActiveAndEnabled)
									{
										SetSelectUi(lastListItem.m_selectUis[slot]);
										break;
									}
								}
							}
						}
						m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
					}
					else if (inputL2 || repeatL2)
					{
						// Example: row 3 with 5 rows per page gives -2, so the selection falls
						// back to the first slot of row 0.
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
			}
			UpdateDescription();
			// Circle works even without clicking Decide. With nothing selected it plays SELECT_NG
			// and decides nothing.
			if (SingletonMonoBehaviour<GameManager>.instance.IsInputButton(KeyConfig.Circle) || m_isClickedDecide)
			{
				if (selectingUi == null)
				{
					SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.SELECT_NG);
					return;
				}
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.DECIDE);
				// selectedItem is set before the flash, and the window closes from the flash's
				// finish or cancel callback.
				UiItemSelectListItem selectedListItem = selectingUi.m_parentScrollItem as UiItemSelectListItem;
				if (selectedListItem != null)
				{
					Item clickedItem = selectedListItem.GetClickedItem(selectingUi);
					selectedItem = clickedItem;
					PlayAnimationDecideFlash();
				}
			}
		}

		private void OnBtnBackClicked(UiSelectableController clickedUi)
		{
			// Back closes at once, without setting selectedItem.
			Close();
		}

		private void OnBtnDecideClicked(UiSelectableController clickedUi)
		{
			m_isClickedDecide = true;
		}

		public override void SetActive(bool active)
		{
			base.SetActive(active);
		}

		public void Open(ItemCategory itemCategory, bool resetSelectUi = true, DecideText decideText = DecideText.Hand)
		{
			// Fetches the category's items from ItemManager and passes them to the list overload.
			List<Item> itemList = SingletonMonoBehaviour<ItemManager>.instance.GetItemList(itemCategory);
			Open(itemList, resetSelectUi, decideText);
		}

		public void Open(List<Item> list, bool resetSelectUi = true, DecideText decideText = DecideText.Hand)
		{
			// Ignored while already showing or animating.
			if (showing || (animCtrl && animCtrl.playing))
			{
				return;
			}
			selectedItem = null;
			m_itemList.Clear();
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].possessionNumber > 0)
				{
					m_itemList.Add(list[i]);
				}
			}
			SetActive(true);
			InitializeScrollView();
			// With resetSelectUi false the current selection is left as it is.
			if (resetSelectUi)
			{
				if (m_itemList.Count > 0)
				{
					SetSelectUi(m_infiniteScrollView.m_scrollItemList[0].m_selectUis[0], false);
				}
				else
				{
					SetSelectUi(null, false);
				}
			}
			m_platformSetting.ResetAll();
			// The decide button is hidden when nothing is selected, such as for an empty list.
			SetEnableDecideButton(selectingUi != null);
			UpdateDescription();
			string decideTextId = string.Empty;
			switch (decideText)
			{
			case DecideText.Hand:
				decideTextId = "MNU0027";
				break;
			case DecideText.Put:
				decideTextId = "MNU0286";
				break;
			}
			m_txtDecide.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(decideTextId);
			// The label's width is set to fit the chosen text.
			m_txtDecide.rectTransform.SetSizeDeltaX(m_txtDecide.preferredWidth);
		}

		public void Close()
		{
			if (!showing || (animCtrl && animCtrl.playing))
			{
				return;
			}
			// No close animation here; selectedItem is kept.
			SetActive(false);
		}

		private void InitializeScrollView()
		{
			int count = m_itemList.Count;
			int selectUiNum = m_scrollItemBase.selectUiNum;
			// Rows needed for all items: 10 items with 4 slots per row gives ceil(2.5) = 3 rows.
			int itemCount = Mathf.CeilToInt((float)count / selectUiNum);
			m_infiniteScrollView.Initialize(itemCount);
		}

		private void UpdateDescription()
		{
			// With nothing selected the description is cleared and the cache reset, so the next
			// selection always reloads its text.
			if (selectingUi == null)
			{
				m_prevSelectItem = null;
				m_txtDescription.text = string.Empty;
				return;
			}
			UiItemSelectListItem uiItemSelectListItem = selectingUi.m_parentScrollItem as UiItemSelectListItem;
			if (uiItemSelectListItem != null)
			{
				Item clickedItem = uiItemSelectListItem.GetClickedItem(selectingUi);
				if (m_prevSelectItem != clickedItem)
				{
					m_txtDescription.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription(clickedItem.itemId);
					m_prevSelectItem = clickedItem;
				}
			}
		}

		public void SetEnableDecideButton(bool isActive)
		{
			m_btnDecide.gameObject.SetActive(isActive);
			if (isActive)
			{
				m_btnDecide.EnableClick();
				return;
			}
			m_btnDecide.DisableClick();
		}

		/// <summary>
		/// Both the finish and the cancel callback close the window.
		/// </summary>
		private void PlayAnimationDecideFlash()
		{
			m_animCtrlDecideButton.Play("Button_Decide@Flash", false, 0f, 1f, 0f, null, OnFinishOrCancelDecide, OnFinishOrCancelDecide);
		}

		private void OnFinishOrCancelDecide()
		{
			Close();
		}
	}
}
