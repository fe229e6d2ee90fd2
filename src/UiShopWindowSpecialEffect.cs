/*
 * Lists candidate items for the shop's strengthening or inherit action on a target item, in an
 * infinite scroll view whose rows hold several selectable slots. Open records the target and the
 * mode, builds the candidate list for that mode, initializes the scroll view and selects the first
 * slot or the default button. Update ignores input while a detail panel is open, drives the help
 * window, refreshes the side panels for the selected candidate and handles wraparound and page
 * jumps. A strengthening click opens the detail panel, whose callback either closes this window or
 * refreshes the list and repairs the selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiShopWindowSpecialEffect : UiBaseWindow
	{
		public enum Type
		{
			Strengthning = 0,
			Inherit = 1
		}

		[SerializeField]
		private UiSelectableController m_btnClose;
		[SerializeField]
		private UiShopWindow m_uiShopWindow;
		[SerializeField]
		private UiShopWindowStrengthening m_uiShopWindowStrengthening;
		[SerializeField]
		private UiInfiniteScrollItemBase m_scrollItemBase;
		[SerializeField]
		private GameObject m_goDstItemInfoSpecialEffect;
		[SerializeField]
		private Text m_txtItemNameSpecialEffect;
		[SerializeField]
		private Text[] m_txtEffectNamesSpecialEffect;
		[SerializeField]
		private GameObject m_goDstItemInfo;
		[SerializeField]
		private Text m_txtItemName;
		[SerializeField]
		private Text m_txtPossession;
		[SerializeField]
		private Text m_txtPossessionMax;
		[SerializeField]
		private UiAutoScrollToSelectedItem m_uiAutoScrollToSelectedItem;
		/// <summary>
		/// Target item passed to Open; its name is shown in the header and candidates are checked
		/// against it.
		/// </summary>
		private Item m_item;
		/// <summary>
		/// Last candidate shown in the side panels for each mode, so the panels reload only when
		/// the selection moves to a different item; Open clears both.
		/// </summary>
		private Item m_strengtheningItem;
		private Item m_inheritSrcItem;
		/// <summary>
		/// Candidate lists for each mode; Open clears both and fills only the one for the current
		/// mode, and Close clears both.
		/// </summary>
		private List<Item> m_strengtheningItemList = new List<Item>();
		private List<Item> m_inheritSrcItemList = new List<Item>();
		/// <summary>
		/// Callback from Open, invoked by Close with whether strengthening completed.
		/// </summary>
		private Action<bool> m_onClose;
		private Type m_type;

		public override bool showing
		{
			get
			{
				return base.gameObject.activeSelf;
			}
		}

		public Type type
		{
			get
			{
				return m_type;
			}
		}

		public Item item
		{
			get
			{
				return m_item;
			}
		}

		public List<Item> strengtheningItemList
		{
			get
			{
				return m_strengtheningItemList;
			}
		}

		public List<Item> inheritSrcItemList
		{
			get
			{
				return m_inheritSrcItemList;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			SetActive(false);
			AddInputToClickUi(KeyConfig.Cross, m_btnClose);
			AddClickUiAction(m_btnClose, OnBtnCloseClicked);
			m_btnClose.DisableSelect();
			SetScrollItemClickUiAction(OnBtnEffectClicked);
			m_btnClose.seIdClicked = se_sys.CANCEL;
		}

		protected override void Update()
		{
			// While a detail panel is in front this window takes no input, and the effect detail
			// keeps its own help prompt showing.
			if (m_uiShopWindow.IsShowingStrengtheningDetail()) return;
			if (m_uiShopWindow.IsShowingSpecialEffectDetail())
			{
				UiManager.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.ShopSpecialEffectDetail);
				return;
			}

			switch (m_type)
			{
				case Type.Strengthning:
					UiManager.instance.uiButtonHelpWindow.Close();
					break;
				case Type.Inherit:
					UiManager.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.ShopSelectInheritSource);
					break;
				default:
					break;
			}

			UiSelectableController selectingUiPrev = selectingUi;
			base.Update();
			UpdateItemInformation();
			CheckTransitionToDetail();
			// The wrap and page logic runs only when base navigation left the selection unchanged
			// and there are at least two strengthening candidates, whatever the mode.
			if (selectingUi == selectingUiPrev
			    && 1 < m_strengtheningItemList.Count)
			{
				if (inputDown)
				{
					// A Down press that did not move the selection scrolls to row 0 and selects
					// its first slot.
					m_infiniteScrollView.Scroll(0);
					UiShopSpecialEffectListItem firstListItem = m_infiniteScrollView.GetScrollItem(0) as UiShopSpecialEffectListItem;
					SetSelectUi(firstListItem.m_selectUis[0]);
				}
				else if (inputUp)
				{
					// Up wraps to the row indexed by the last candidate and selects its first slot
					// if that row is loaded.
					int scrollIndex = m_strengtheningItemList.Count - 1;
					m_infiniteScrollView.Scroll(scrollIndex);
					UiShopSpecialEffectListItem lastListItem = m_infiniteScrollView.GetScrollItem(scrollIndex) as UiShopSpecialEffectListItem;
					if (lastListItem != null)
					{
						SetSelectUi(lastListItem.m_selectUis[0]);
					}
				}
				
				if(inputR2 || repeatR2)
				{
					// R2 jumps forward one visible page of rows, clamped to the last row: from row
					// 5 with 4 rows displayed and 8 rows in total, 5 + 4 = 9 is clamped to 7.
					int scrollIndex = selectingUi.m_parentScrollItem.index;

					scrollIndex += m_infiniteScrollView.displayItemNum;
					scrollIndex = Mathf.Min(scrollIndex, m_infiniteScrollView.itemMaxCount - 1);
					
					m_infiniteScrollView.Scroll(scrollIndex);
					SetSelectUi(m_infiniteScrollView.GetScrollItem(scrollIndex).m_selectUis[0]);
					m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
				}
				else if (inputL2 || repeatL2)
				{
					int scrollIndex = selectingUi.m_parentScrollItem.index;
					
					// L2 jumps back one page, clamped to row 0: from row 2 with 4 rows displayed,
					// 2 - 4 = -2 becomes 0.
					scrollIndex -= m_infiniteScrollView.displayItemNum;
					scrollIndex = Mathf.Max(scrollIndex, 0);
					
					m_infiniteScrollView.Scroll(scrollIndex);
					SetSelectUi(m_infiniteScrollView.GetScrollItem(scrollIndex).m_selectUis[0]);
					m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
				}
			}
		}

		private void OnBtnCloseClicked(UiSelectableController clickedUi)
		{
			Close();
		}

		private void OnBtnEffectClicked(UiSelectableController clickedUi)
		{
			// Only clicks on candidate slots get past this check, and the row index picks the
			// candidate.
			UiShopSpecialEffectListItem item = clickedUi.m_parentScrollItem as UiShopSpecialEffectListItem;
			if (item == null)
			{
				return;
			}

			switch (m_type)
			{
				case Type.Strengthning:
					Item targetItem = m_strengtheningItemList[item.index];
					// A candidate rejected by IsEnableStrengthening is ignored silently; otherwise
					// the detail panel opens with OnReturnSelectSlot as its return callback.
					if(!ItemCommon.IsEnableStrengthening(m_item, targetItem))
					{
						return;
					}
					m_uiShopWindow.OpenStrengtheningDetail(m_item, targetItem, OnReturnSelectSlot);
					SoundManager.instance.PlaySe(se_sys.DECIDE);
					break;
				case Type.Inherit:
					// In Inherit mode this branch only checks the target and the source, then
					// plays the decide sound.
					if (!ItemCommon.IsEnableInheritDst(m_item))
						return;
					Item srcItem = inheritSrcItemList[item.index];
					if (srcItem == null || !ItemCommon.IsEnableInheritSrc(srcItem))
						return;
					SoundManager.instance.PlaySe(se_sys.DECIDE);
					break;
			}
		}

		private void OnReturnSelectSlot(bool isStrengthened)
		{
			// After a strengthening the window closes and reports success. Otherwise the material
			// counts may have changed, so the header, material text and scroll rows are refreshed
			// and the selection is moved off any slot that became hidden.
			if (isStrengthened)
			{
				Close(true);
			}
			else
			{
				SetDstItemInfo();
				m_uiShopWindow.UpdateMaterialInformationText();
				UpdateScrollView();
				CheckSelectUi();
			}
		}

		private void OnReturnInherit(bool isStrengthened)
		{
			if (isStrengthened)
			{
				Close(true);
			}
		}

		public override void SetActive(bool active)
		{
			base.SetActive(active);
		}

		public void Open(Item item, Type type, Action<bool> onClose = null)
		{
			if (showing
			    || animCtrl != null
			    && animCtrl.playing)
			{
				return;
			}
			
			// These fields are set before SetDstItemInfo and the list build, since both read
			// m_item and m_type.
			m_item = item;
			m_type = type;
			m_onClose = onClose;
			SetDstItemInfo();
			m_strengtheningItemList.Clear();
			m_inheritSrcItemList.Clear();
			switch (m_type)
			{
				case Type.Strengthning:
				{
					List<Item> itemList = ItemManager.instance.GetItemList(ItemCategory.Material);
					for (int i = 0; i < itemList.Count; i++)
					{
						Item addItem = itemList[i];
						// Keeps only materials that are not convert items and for which IsItemNew
						// returns true.
						if (addItem.GetParameter<ItemMaterialParameter>().IsConvertItem() || !SaveDataManager.instance.IsItemNew(addItem.itemId))
						{
							continue;
						}

						m_strengtheningItemList.Add(addItem);
					}

					m_uiShopWindow.CloseEquipmentStatus();
					m_uiShopWindow.CloseMaterialInformation();
					break;
				}
				case Type.Inherit:
				{
					List<Item> itemList = new List<Item>();
					// Sources come from the target's own category, weapon or guard; any other
					// category gives an empty list. Only possessed items that pass
					// IsEnableInheritSrc are kept.
					switch (m_item.category)
					{
						case ItemCategory.Weapon:
							itemList.AddRange(ItemManager.instance.GetItemList(ItemCategory.Weapon));
							break;
						case ItemCategory.Guard:
							itemList.AddRange(ItemManager.instance.GetItemList(ItemCategory.Guard));
							break;
					}

					for (int i = 0; i < itemList.Count; i++)
					{
						if (itemList[i].possessionNumber <= 0)
						{
							continue;
						}

						if (!ItemCommon.IsEnableInheritSrc(itemList[i]))
							continue;
						
						m_inheritSrcItemList.Add(itemList[i]);
					}

					break;
				}
			}

			SetActive(true);
			InitializeScrollView();
			int itemListCount = 0;
			switch (m_type)
			{
				case Type.Strengthning:
					itemListCount = m_strengtheningItemList.Count;
					break;
				case Type.Inherit:
					itemListCount = m_inheritSrcItemList.Count;
					break;
			}
			// Row 0's first slot is selected when there is any candidate, and the default button
			// otherwise.
			if (itemListCount > 0)
			{
				SetSelectUi(m_infiniteScrollView.m_scrollItemList[0].m_selectUis[0]);
			}
			else
			{
				SetSelectUi(m_defaultSelectUi);
			}
			// Clearing the last-shown candidates forces UpdateItemInformation to refill the side
			// panels for the new selection.
			m_strengtheningItem = null;
			m_inheritSrcItem = null;
			UpdateItemInformation();
		}

		public void Close(bool isStrengthened = false)
		{
			if (!showing
			    || animCtrl != null
			    && animCtrl.playing)
			{
				return;
			}
			
			// Both candidate lists are emptied so the public list getters return empty lists once
			// the window is closed.
			m_strengtheningItemList.Clear();
			m_inheritSrcItemList.Clear();
			m_uiShopWindow.CloseMaterialInformation();
			SetActive(false);
			SetSelectUi(m_defaultSelectUi, false);
			m_onClose.Call(isStrengthened);
		}

		private void UpdateItemInformation()
		{
			// With no selection the material information is cleared, and in Inherit mode the
			// description, equipment and effect panels close as well.
			if (selectingUi == null)
			{
				m_uiShopWindow.SetMaterialInformationPresentParameter(null);

				switch (m_type)
				{
					case Type.Strengthning:
						break;
					case Type.Inherit:
						m_uiShopWindow.CloseItemDescription();
						m_uiShopWindow.CloseEquipmentStatus();
						m_uiShopWindow.CloseSpecialEffectInformation();
						break;
				}
				return;
			}

			// Selections outside the candidate rows leave the panels unchanged.
			UiShopSpecialEffectListItem selectItem = selectingUi.m_parentScrollItem as UiShopSpecialEffectListItem;
			if (selectItem == null)
			{
				return;
			}
			
			switch (m_type)
			{
				case Type.Strengthning:
					Item prevStrengtheningItem = m_strengtheningItem;
					m_strengtheningItem = m_strengtheningItemList[selectItem.index];
					if (prevStrengtheningItem != m_strengtheningItem)
					{
						m_uiShopWindow.OpenItemDescription(m_strengtheningItem);
						UpdatePossessionStrengthening(m_strengtheningItem);
					}
					break;
				case Type.Inherit:
					Item prevInheritSrcItem = m_inheritSrcItem;
					m_inheritSrcItem = m_inheritSrcItemList[selectItem.index];
					if (prevInheritSrcItem != m_inheritSrcItem)
					{
						m_uiShopWindow.OpenItemDescription(m_inheritSrcItem);
						m_uiShopWindow.OpenEquipmentStatus();
						m_uiShopWindow.SetEquipmentStatusItem(m_inheritSrcItem, true);
						m_uiShopWindow.OpenSpecialEffectInformation();
						m_uiShopWindow.SetSpecialEffectInformationItem(m_inheritSrcItem);
					}
					break;
			}
		}

		public void UpdatePossessionStrengthening(Item item)
		{
			// A null item shows 0 for both counts. An item that is not a material in the inventory
			// leaves the text unchanged.
			if (item == null)
			{
				m_txtPossession.text = 0.ToString();
				m_txtPossessionMax.text = 0.ToString();
				return;
			}

			Item updateItem = ItemManager.instance.GetItem(item.itemId);
			if (updateItem != null && updateItem.category == ItemCategory.Material)
			{
				ItemMaterialParameter param = updateItem.GetParameter<ItemMaterialParameter>();
				m_txtPossession.text = param.possessionNumber.ToString();
				m_txtPossessionMax.text = param.possessionMax.ToString();
			}
		}

		private void InitializeScrollView()
		{
			int itemMaxCount = GetScrollViewItemMaxCount();
			m_infiniteScrollView.Initialize(itemMaxCount);
		}

		private void UpdateScrollView()
		{
			int itemMaxCount = GetScrollViewItemMaxCount();
			// Resizes the row count for the current list and redraws each loaded row at its
			// existing index.
			m_infiniteScrollView.SetItemMaxCount(itemMaxCount);
			for (int i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; i++)
			{
				UiShopSpecialEffectListItem listItem = m_infiniteScrollView.m_scrollItemList[i] as UiShopSpecialEffectListItem;
				if (listItem != null)
				{
					listItem.UpdateItem(listItem.index);
				}
			}
		}

		private int GetScrollViewItemMaxCount()
		{
			int itemMaxCount = 0;
			switch (m_type)
			{
				case Type.Strengthning:
					// The row count is the candidate count divided by the slots per row, rounded
					// up: 7 candidates with 3 slots per row give ceil(2.33) = 3 rows, and an empty
					// list gives 0.
					itemMaxCount = Mathf.CeilToInt(m_strengtheningItemList.Count / (float)m_scrollItemBase.selectUiNum);
					break;
				case Type.Inherit:
					itemMaxCount = Mathf.CeilToInt(m_inheritSrcItemList.Count / (float)m_scrollItemBase.selectUiNum);
					break;
			}
			return itemMaxCount;
		}

		private void SetDstItemInfo()
		{
			// Strengthening uses the header with the target's effect slots when
			// IsEnableShopSpecialEffect is true; otherwise, and always for Inherit, only the name
			// is shown.
			switch (m_type)
			{
				case Type.Strengthning:
					if (GameManager.instance.IsEnableShopSpecialEffect())
					{
						SetDstItemInfoSpecialEffect();
					}
					else
					{
						SetDstItemInfoNormal();
					}
					break;
				case Type.Inherit:
					SetDstItemInfoNormal();
					break;
			}
		}

		private void SetDstItemInfoNormal()
		{
			m_goDstItemInfoSpecialEffect.SetActive(false);
			m_goDstItemInfo.SetActive(true);
			m_txtItemName.text = MasterDataManager.instance.GetUniqueTextName(m_item.itemId);
		}

		private void SetDstItemInfoSpecialEffect()
		{
			m_goDstItemInfoSpecialEffect.SetActive(true);
			m_goDstItemInfo.SetActive(false);
			m_txtItemNameSpecialEffect.text = MasterDataManager.instance.GetUniqueTextName(m_item.itemId);
			for (int i = 0; i < m_txtEffectNamesSpecialEffect.Length; i++)
			{
				// Each label shows effect slot i. An empty ID shows a static placeholder in gray;
				// otherwise the effect name appears in white, falling back to the raw ID when the
				// name lookup returns empty.
				string specialEffectId = ItemCommon.GetSpecialEffectId(m_item, i);
				if (specialEffectId.IsNullOrEmpty())
				{
					m_txtEffectNamesSpecialEffect[i].text = MasterDataManager.instance.GetStaticTextData("MNU0081");
					UiCommon.SetColor(m_txtEffectNamesSpecialEffect[i], UiCommon.ColorType.Gray);
				}
				else
				{
					m_txtEffectNamesSpecialEffect[i].text = MasterDataManager.instance.GetUniqueTextName(specialEffectId);
					if (m_txtEffectNamesSpecialEffect[i].text.IsNullOrEmpty())
					{
						m_txtEffectNamesSpecialEffect[i].text = specialEffectId;
					}

					UiCommon.SetColor(m_txtEffectNamesSpecialEffect[i], UiCommon.ColorType.White);
				}
			}
		}

		private void CheckTransitionToDetail()
		{
			// In Inherit mode Triangle opens the effect detail for the selected source. With
			// nothing selected it plays the rejection sound, and in Strengthening mode it does
			// nothing.
			if (!GameManager.instance.IsInputButton(KeyConfig.Triangle))
			{
				return;
			}

			if (selectingUi == null)
			{
				SoundManager.instance.PlaySe(se_sys.SELECT_NG);
				return;
			}

			UiShopSpecialEffectListItem item = selectingUi.m_parentScrollItem as UiShopSpecialEffectListItem;
			if (item != null)
			{
				switch (m_type)
				{
					case Type.Strengthning:
						break;
					case Type.Inherit:
						m_uiShopWindow.OpenSpecialEffectDetail(m_inheritSrcItemList[item.index]);
						break;
					default:
						break;
				}
			}
		}

		private void CheckSelectUi()
		{
			// Nothing changes while the selected slot is still active. Slot and row positions are
			// read from the GameObject names as integers, and any name that fails to parse leaves
			// the selection as it is.
			UiShopSpecialEffectListItem currentSelectItem = selectingUi.m_parentScrollItem as UiShopSpecialEffectListItem;
			if (selectingUi.isActiveAndEnabled)
			{
				return;
			}
			
			int slotIndex;
			if (!int.TryParse(selectingUi.name, out slotIndex))
			{
				return;
			}

			// A hidden slot after the first moves the selection to the slot before it in the same
			// row, so slot 2 moves to slot 1.
			if (slotIndex > 0)
			{
				SetSelectUi(currentSelectItem.m_selectUis[slotIndex - 1]);
				return;
			}
			
			int itemNum;
			if (!int.TryParse(currentSelectItem.name, out itemNum))
			{
				return;
			}
			// From slot 0 the selection moves to the last slot of the row named one less, wrapping
			// from row 0 to the last loaded row's name. If that row is missing or inactive, the
			// default button is selected.
			int selectItemNameNum = itemNum - 1;
			if (selectItemNameNum < 0)
			{
				selectItemNameNum = m_infiniteScrollView.m_scrollItemList.Count - 1;
			}
			
			UiShopSpecialEffectListItem item = m_infiniteScrollView.m_scrollItemList.Find((UiInfiniteScrollItemBase x) => { return x.name == selectItemNameNum.ToString(); }) as UiShopSpecialEffectListItem;
			if (item != null && item.isActiveAndEnabled)
			{
				SetSelectUi(item.m_selectUis[item.selectUiNum - 1]);
			}
			else
			{
				SetSelectUi(m_defaultSelectUi);
			}
		}
	}
}
