using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// One row of the shop's item list: the item, its price, the number chosen and the NEW mark,
	/// with the arrows that change the number.
	/// </summary>
	public class UiShopItemListItem : UiInfiniteScrollItemBase
	{
		[SerializeField]
		public UiSelectableController m_btnLeft;
		[SerializeField]
		public UiSelectableController m_btnRight;
		[SerializeField]
		private UiShopWindowItemList m_uiShopWindowItemList;
		[SerializeField]
		private Image m_imgIcon;
		[SerializeField]
		private Text m_txtName;
		[SerializeField]
		private Text m_txtPrice;
		[SerializeField]
		private Text m_txtNum;
		[SerializeField]
		private GameObject m_goNew;

		// The count buttons tell the list their row too, as its click handlers read it.
		protected override void Awake()
		{
			base.Awake();
			m_btnLeft.m_parentScrollItem = this;
			m_btnRight.m_parentScrollItem = this;
		}

		public override void UpdateItem(int itemIndex)
		{
			var itemList = m_uiShopWindowItemList.itemList;
			if (itemIndex < 0 || itemList == null || itemIndex >= itemList.Count)
			{
				return;
			}
			UiShopWindowItemList.ShopItemInfo info = itemList[itemIndex];

			m_imgIcon.sprite = UiCommon.GetItemIconSprite(info.m_item.itemId);
			m_txtName.text = UiCommon.GetItemNameText(info.m_item.itemId);
			m_txtNum.text = info.GetNum().ToString();
			m_goNew.SetActive(info.m_isNew);

			// Buy, sell and trade rows show a unit price and arrows for the number; the others
			// list owned equipment.
			bool isEnable = !info.m_disable;
			bool isCountable = true;
			switch (m_uiShopWindowItemList.type)
			{
				case UiShopWindowItemList.Type.Buy:
					m_txtPrice.text = info.GetPriceBuy(1).ToString();
					isEnable = info.IsEnableBuy();
					break;
				case UiShopWindowItemList.Type.Trade:
					m_txtPrice.text = info.GetPriceBuy(1).ToString();
					isEnable = info.IsEnableTrade();
					break;
				case UiShopWindowItemList.Type.Sell:
					m_txtPrice.text = info.GetPriceSell(1).ToString();
					break;
				case UiShopWindowItemList.Type.Strengthening:
					isEnable = !info.IsStrengthenedMax();
					isCountable = false;
					break;
				default:
					isCountable = false;
					break;
			}
			m_txtPrice.gameObject.SetActive(isCountable);
			m_txtNum.gameObject.SetActive(isCountable);
			m_btnLeft.gameObject.SetActive(isCountable);
			m_btnRight.gameObject.SetActive(isCountable);
			UiCommon.SetColor(m_txtName, isEnable ? UiCommon.ColorType.White : UiCommon.ColorType.Gray);
		}
	}
}
