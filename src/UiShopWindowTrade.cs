/*
 * Runs a shop's trade screen, which the top menu's first entry opens for Food and Magic shops.
 * Each frame, Update reads the selected totals from the shared shop window and enables the decide
 * button only when the player can pay and something is chosen. On a decide click, it trades every
 * eligible selected item and refreshes the shop's displays. Open and Close bracket the session:
 * Open sets the decide label and money display and turns the background blur on, and Close turns
 * the blur off and reopens the top menu with its cursor kept.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
    public class UiShopWindowTrade : UiBaseWindow
    {
        [SerializeField]
        private UiSelectableController m_btnClose;
        [SerializeField]
        private UiShopWindow m_uiShopWindow;
        [SerializeField]
        private UiShopWindowTop m_uiShopWindowTop;

        public override bool showing { get { return gameObject.activeSelf; } }

        /// <summary>
        /// Set by the close-button callback during base.Update and read right after it in the same
        /// frame. It is cleared at the start of every Update, including frames that return early,
        /// so a click from an earlier frame cannot close the window later.
        /// </summary>
        private bool m_isClickedClose;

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
            m_isClickedClose = false;

            // While the talk window is showing, a decide animation is playing or a material detail
            // is shown, base.Update is skipped, so neither clicks nor the decide logic run.
            if (SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.showing) return;
            if (m_uiShopWindow.isPlayingDecideAnimation) return;
            if (m_uiShopWindow.IsShowingMaterialDetail()) return;

            base.Update();

            if (m_isClickedClose)
            {
                Close();
                return;
            }

            int totalPriceBuy = m_uiShopWindow.GetTotalPriceBuy();
            int totalNumTrade = m_uiShopWindow.GetTotalNumTrade();

            // Decide is enabled only when the buy total fits the current money and something is
            // chosen. With money 500, a total of 300 enables it, a total of 600 disables it, and a
            // total of 0 with no trade count disables it.
            m_uiShopWindow.SetEnableDecideButton(totalPriceBuy <= SingletonMonoBehaviour<SaveDataManager>.instance.money
                && (totalPriceBuy > 0 || totalNumTrade > 0));

            if (m_uiShopWindow.isBtnDecideClicked)
            {
                // The money check and a non-empty selection guard the actual trade as well.
                if (totalPriceBuy > SingletonMonoBehaviour<SaveDataManager>.instance.money)
                {
                    return;
                }
                List<UiShopWindowItemList.ShopItemInfo> shopItemListSelectedItemList
                    = m_uiShopWindow.GetItemListSelectedItemList();
                if (shopItemListSelectedItemList.Count <= 0)
                {
                    return;
                }

                List<UiShopWindowItemList.ShopItemInfo> removedItemList
                    = new List<UiShopWindowItemList.ShopItemInfo>();
                // Items that fail IsEnableTrade are skipped. Traded limited items have their save
                // record marked limited for this shop and are collected for removal after the
                // loop, so the selected list is not changed while it is iterated.
                for (int i = 0; i < shopItemListSelectedItemList.Count; ++i)
                {
                    var selectedItemInfo = shopItemListSelectedItemList[i];
                    if (!selectedItemInfo.IsEnableTrade())
                    {
                        continue;
                    }
                    selectedItemInfo.Trade();
                    if (selectedItemInfo.m_shopData.m_isLimited)
                    {
                        SaveDataManager.ShopItem shopItem
                            = SingletonMonoBehaviour<SaveDataManager>.instance.GetShopItem(selectedItemInfo.m_item.itemId);
                        if (shopItem != null)
                        {
                            shopItem.SetLimited(m_uiShopWindow.shopId);
                        }
                        removedItemList.Add(selectedItemInfo);
                    }
                }

                // Refreshes the dependent displays after trading. This refresh and the sound run
                // on every decide that passes the checks above, even when no item was eligible.
                m_uiShopWindow.RemoveItemListInfo(removedItemList);
                m_uiShopWindow.UpdatePossessionText();
                m_uiShopWindow.ResetMoneyText();
                m_uiShopWindow.UpdateItemListText();
                m_uiShopWindow.UpdateTotalPriceBuy();
                m_uiShopWindow.UpdateMaterialInformationText();
                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(8);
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

        /// <summary>
        /// Ignored while already visible or animating. Food shops label the decide button MNU0012,
        /// and other types label it MNU0030 with different SetActiveMoney flags. The decide button
        /// starts disabled, and Update re-evaluates it on each frame that is not skipped.
        /// </summary>
        public void Open()
        {
            if (showing || (animCtrl != null && animCtrl.playing))
            {
                return;
            }
            SetActive(true);
            if (m_uiShopWindow.type == UiShopWindow.Type.Food)
            {
                m_uiShopWindow.SetActiveDecideButton(true, "MNU0012");
                m_uiShopWindow.SetActiveMoney(true, true, false);
            }
            else
            {
                m_uiShopWindow.SetActiveDecideButton(true, "MNU0030");
                m_uiShopWindow.SetActiveMoney(false, false, false);
            }
            m_uiShopWindow.SetEnableDecideButton(false);
            m_uiShopWindow.OpenItemList(UiShopWindowItemList.Type.Trade);
            m_uiShopWindow.UpdateTotalPriceBuy();
            SingletonMonoBehaviour<UiManager>.instance.BackgroundBlurOn();
            SetSelectUi(null, false);
        }

        /// <summary>
        /// Resets the selection to the default for the next Open, closes the item list and material
        /// information, and turns the blur off to pair with Open. It then reopens the top menu with
        /// false, so the entry chosen there stays selected.
        /// </summary>
        public void Close()
        {
            if (!showing || (animCtrl != null && animCtrl.playing))
            {
                return;
            }
            SetActive(false);
            SetSelectUi(m_defaultSelectUi, false);
            m_uiShopWindow.CloseItemList();
            m_uiShopWindow.CloseMaterialInformation();
            SingletonMonoBehaviour<UiManager>.instance.BackgroundBlurOff();
            m_uiShopWindowTop.Open(false);
        }
    }
}
