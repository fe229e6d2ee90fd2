/*
 * One row of the item selection list, showing up to selectUiNum items with icon, name and owned
 * count. The row reads its items from UiItemSelectWindow.itemList by row index and keeps them in
 * m_Items, so a clicked slot can be mapped back to its Item.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiItemSelectListItem : UiInfiniteScrollItemBase
	{
		[SerializeField]
		private Text[] m_txtNames;
		[SerializeField]
		private Text[] m_txtPossessions;
		[SerializeField]
		private Image[] m_images;
		[SerializeField]
		private UiItemSelectWindow m_uiItemSelectWindow;
		/// <summary>
		/// One entry per slot; null marks an empty, hidden slot. Allocated by Awake or UpdateItem,
		/// whichever runs first.
		/// </summary>
		private Item[] m_Items;
		private int m_startIndex;

		protected override void Awake()
		{
			base.Awake();
			if (m_Items == null)
			{
				m_Items = new Item[selectUiNum];
			}
		}

		public override void UpdateItem(int itemIndex)
		{
			if (itemIndex < 0)
			{
				return;
			}
			if (m_Items == null)
			{
				m_Items = new Item[selectUiNum];
			}
			// Example: with 3 slots, row 2 shows list entries 6, 7 and 8; slots past the end of
			// the list are hidden.
			m_startIndex = selectUiNum * itemIndex;
			System.Collections.Generic.List<Item> itemList = m_uiItemSelectWindow.itemList;
			for (int i = 0; i < selectUiNum; i++)
			{
				m_Items[i] = null;
				if (m_startIndex + i < itemList.Count)
				{
					m_Items[i] = itemList[m_startIndex + i];
				}
				SetItemButton(i);
			}
		}

		/// <summary>
		/// Refreshes filled slots against the current list, so entries that shifted after removals
		/// are redrawn; slots already empty stay empty. The whole row is hidden when its first
		/// entry now lies past the end.
		/// </summary>
		public void ResetItem()
		{
			if (m_Items == null)
			{
				return;
			}
			System.Collections.Generic.List<Item> itemList = m_uiItemSelectWindow.itemList;
			for (int i = 0; i < m_Items.Length; i++)
			{
				if (m_Items[i] == null)
				{
					continue;
				}
				m_Items[i] = null;
				if (m_startIndex + i < itemList.Count)
				{
					m_Items[i] = itemList[m_startIndex + i];
				}
				SetItemButton(i);
			}
			if (m_startIndex >= itemList.Count)
			{
				base.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Returns null when the control is not one of this row's slots.
		/// </summary>
		public Item GetClickedItem(UiSelectableController clickedUi)
		{
			for (int i = 0; i < selectUiNum; i++)
			{
				if (m_selectUis[i] == clickedUi)
				{
					return m_Items[i];
				}
			}
			return null;
		}

		private void SetItemButton(int index)
		{
			Item item = m_Items[index];
			UiSelectableController uiSelectableController = m_selectUis[index];
			Text txtName = m_txtNames[index];
			Text txtPossession = m_txtPossessions[index];
			Image image = m_images[index];
			if (item == null)
			{
				txtName.text = null;
				uiSelectableController.gameObject.SetActive(false);
				return;
			}
			uiSelectableController.gameObject.SetActive(true);
			image.sprite = UiCommon.GetItemIconSprite(item.itemId);
			txtName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(item.itemId);
			txtPossession.text = item.possessionNumber.ToString();
		}
	}
}
