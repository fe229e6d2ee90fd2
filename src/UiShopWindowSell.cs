/*
 * Runs the shop's sell mode: it shows the sell item list on the shared shop window and enables the
 * decide button only while the selected total price is positive. On decide it credits the money
 * and removes the sold items from the inventory and the list. Update pauses entirely while the
 * talk window is showing or the decide animation plays. The close click only raises a flag, which
 * Update acts on after base input handling, and Close hides the list panels and reopens the top
 * window.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class UiShopWindowSell : UiBaseWindow
	{
		[SerializeField]
		private UiSelectableController m_btnClose;
		[SerializeField]
		private UiShopWindow m_uiShopWindow;
		[SerializeField]
		private UiShopWindowTop m_uiShopWindowTop;
		private bool m_isClickedClose;

		public override bool showing
		{
			get
			{
				return base.gameObject.activeSelf;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			SetActive(false);
			AddInputToClickUi(KeyConfig.Cross, m_btnClose);
			AddClickUiAction(m_btnClose, OnBtnCloseClicked);
			m_btnClose.DisableSelect();

			m_btnClose.seIdClicked = 1;
		}

		protected override void Update()
		{
			// Cleared each frame so a close click is acted on only in the frame in which
			// base.Update raised it.
			m_isClickedClose = false;
			if (UiManager.instance.uiTalkWindow.showing)
			{
				return;
			}

			if (m_uiShopWindow.isPlayingDecideAnimation)
			{
				return;
			}
			
			base.Update();
			if (m_isClickedClose)
			{
				Close();
				return;
			}
			
			m_uiShopWindow.SetEnableDecideButton(0 < m_uiShopWindow.GetTotalPriceSell());

			if (m_uiShopWindow.isBtnDecideClicked)
			{
				List<UiShopWindowItemList.ShopItemInfo> list = m_uiShopWindow.GetItemListSelectedItemList();
				if (list.Count <= 0)
				{
					return;
				}
				
				List<UiShopWindowItemList.ShopItemInfo> removeList = new List<UiShopWindowItemList.ShopItemInfo>();
				// The total is read before any item is removed, so both the money and the sell
				// tally get the price of the whole selection.
				GameManager.instance.AddMoney(m_uiShopWindow.GetTotalPriceSell());
				GameManager.instance.AddShopSellMoney(m_uiShopWindow.GetTotalPriceSell());
				
				for (int i = 0; i < list.Count; i++)
				{
					UiShopWindowItemList.ShopItemInfo info = list[i];
					// Entries with nothing chosen are skipped. Unique items are removed as single
					// objects and always leave the list. Stackable items lose the chosen count and
					// have it reset, and they leave the list only when none remain to sell.
					if (info.GetNum() <= 0)
					{
						continue;
					}

					if (info.m_item.isUnique)
					{
						ItemManager.instance.SubItem(info.m_item);
						removeList.Add(info);
					}
					else
					{
						ItemManager.instance.SubItem(info.m_item.itemId, info.GetNum());
						info.ResetNum();
						
						if (info.GetPossessionNumberSell() <= 0)
						{
							removeList.Add(info);
						}
					}
				}

				m_uiShopWindow.RemoveItemListInfo(removeList);
				m_uiShopWindow.UpdatePossessionText();
				UpdateMoneyText();
				UpdateTotalPriceText();
				SoundManager.instance.PlaySe(8);
			}
		}

		private void OnBtnCloseClicked(UiSelectableController clickedUi)
		{
			m_isClickedClose = true;
		}

		public override void SetActive(bool active)
		{
			base.SetActive(active);
		}

		public void Open()
		{
			if (showing
			    || animCtrl != null
			    && animCtrl.playing)
			{
				return;
			}

			SetActive(true);
            m_uiShopWindow.SetActiveDecideButton(true, "MNU0024");
			m_uiShopWindow.SetEnableDecideButton(false);
			m_uiShopWindow.OpenItemList(UiShopWindowItemList.Type.Sell);
			m_uiShopWindow.SetActiveMoney(true, true, false);
			m_uiShopWindow.UpdateTotalPriceSell();
			UiManager.instance.BackgroundBlurOn();
		}

		public void Close()
		{
			if (!showing
			    || animCtrl != null
			    && animCtrl.playing)
			{
				return;
			}

			SetActive(false);
			SetSelectUi(m_defaultSelectUi, false);
			m_uiShopWindow.CloseItemList();
			m_uiShopWindow.CloseEquipmentStatus();
			m_uiShopWindow.CloseSpecialEffectInformation();
			UiManager.instance.BackgroundBlurOff();
			m_uiShopWindowTop.Open(false);
		}

		private void UpdateMoneyText()
		{
			m_uiShopWindow.ResetMoneyText();
		}

		private void UpdateTotalPriceText()
		{
			m_uiShopWindow.UpdateTotalPriceSell();
		}
	}
}
