/*
 * Runs the buy sub-window on top of the shop window. Open shows the buy item list, the money and
 * total displays and the background blur, and leaves the decide button hidden. Each frame, Update
 * consumes a close click, then shows the shop window's decide button only for an affordable,
 * non-zero total. On a decide click it deducts the total, records the spend, adds the items,
 * resets their counts, marks and removes limited items and refreshes every display. Close hides at
 * once and hands the display back to the top menu.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// ショップの購入ウィンドウUI
    /// </summary>
    public class UiShopWindowBuy : UiBaseWindow
    {
        /// <summary>
        /// ウィンドウが表示されているかどうか.
        /// </summary>
        public override bool showing
        {
            get
            {
                // Visibility is this object's own active state, unlike the shop window, which
                // checks a separate root object.
                return gameObject.activeSelf;
            }
        }
        [SerializeField]
        private UiSelectableController m_btnClose = null;
        [SerializeField]
        private UiShopWindow m_uiShopWindow = null;
        [SerializeField]
        private UiShopWindowTop m_uiShopWindowTop = null;


        /// <summary>
        /// Set by the close click handler during base.Update and read right after it in the same
        /// frame.
        /// </summary>
        private bool m_isClickedClose = false;


        /// <summary>
        /// Unity Awake.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            SetActive(false);

            // Cross is routed to the close button, as Circle is routed to the shared decide
            // button.
            AddInputToClickUi(KeyConfig.Cross, m_btnClose);
            AddClickUiAction(m_btnClose, OnBtnCloseClicked);

            // The close button is excluded from cursor selection and reached through a tap or the
            // Cross key.
            m_btnClose.DisableSelect();
            m_btnClose.seIdClicked = 1;
        }

        /// <summary>
        /// Unity Update.
        /// </summary>
        protected override void Update()
        {
            // Cleared at the start of every frame, so only a click dispatched by this frame's
            // base.Update can trigger Close.
            m_isClickedClose = false;

            //セリフウィンドウ中の入力を受け付けない
            if (SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.showing)
            {
                return;
            }

            // While the talk window or the decide flash is active, the whole frame is skipped,
            // including the button update below, so the decide button keeps its previous state.
            if (m_uiShopWindow.isPlayingDecideAnimation)
            {
                return;
            }

            base.Update();

            if(m_isClickedClose)
            {
                Close();
                // Returning after Close means a close click and a purchase are never processed in
                // the same frame.
                return;
            }

            // The decide button shows only when 0 < total <= money. With money 500, totals 0 and
            // 501 hide it and 500 shows it. isBtnDecideClicked is read once below because reading
            // it clears the flag.
            int totalPrice = m_uiShopWindow.GetTotalPriceBuy();

            // 決定ボタンの表示・非表示.
            m_uiShopWindow.SetEnableDecideButton(totalPrice <= SingletonMonoBehaviour<SaveDataManager>.instance.money && totalPrice > 0);

            // 決定ボタンをクリックしたとき.
            if (m_uiShopWindow.isBtnDecideClicked)
            {
                //所持金が足りない場合は決定を行わない
                if (totalPrice > SingletonMonoBehaviour<SaveDataManager>.instance.money)
                {
                    // The purchase itself repeats the affordability check instead of relying on
                    // the button state.
                    return;
                }

                List<UiShopWindowItemList.ShopItemInfo> selectedItemInfoList = m_uiShopWindow.GetItemListSelectedItemList();
                if (selectedItemInfoList.Count <= 0)
                {
                    return;
                }

                // アイテムを購入（所持金を減らし購入金額を追加し、テキストを更新し、アイテムを追加し、情報を更新）.
                SingletonMonoBehaviour<SaveDataManager>.instance.money -= totalPrice;
                // Money is deducted and the spend recorded once for the whole basket, before any
                // item is added.
                SingletonMonoBehaviour<GameManager>.instance.AddShopBuyMoney(totalPrice);
                List<UiShopWindowItemList.ShopItemInfo> removeList = new List<UiShopWindowItemList.ShopItemInfo>();
                for (int i = 0; i < selectedItemInfoList.Count; i++)
                {
                    UiShopWindowItemList.ShopItemInfo info = selectedItemInfoList[i];

                    // Unique items are added one call per unit: buying 3 of a unique item makes
                    // three AddItem(id, 1) calls, while a non-unique item gets a single
                    // AddItem(id, 3).
                    if (info.m_item.isUnique == true)
                    {
                        for (int j = 0; j < info.GetNum(); j++)
                        {
                            SingletonMonoBehaviour<ItemManager>.instance.AddItem(info.m_item.itemId, 1);
                        }
                    }
                    else
                    {
                        SingletonMonoBehaviour<ItemManager>.instance.AddItem(info.m_item.itemId, info.GetNum());
                    }

                    // Each entry's count is reset right after its items are added, so the bought
                    // quantity does not carry into the next purchase.
                    info.ResetNum();

                    if (info.m_shopData.m_isLimited)
                    {
                        SaveDataManager.ShopItem shopItem = SingletonMonoBehaviour<SaveDataManager>.instance.GetShopItem(info.m_item.itemId);
                        // A limited entry with no save record is not marked, but it is still
                        // removed from the list.
                        if (shopItem != null)
                        {
                            shopItem.SetLimited(m_uiShopWindow.shopId);
                        }
                        // Removals are collected and applied after the loop, so the selected list
                        // is not changed while it is being walked.
                        removeList.Add(info);
                    }
                }
                // Refresh order: drop the removed limited entries, then update possession counts,
                // money, list text and the total price.
                m_uiShopWindow.RemoveItemListInfo(removeList);
                m_uiShopWindow.UpdatePossessionText();
                UpdateMoneyText();
                m_uiShopWindow.UpdateItemListText();
                UpdateTotalPriceText();

                // SE.
                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(8);
                return;
            }
        }

        private void OnBtnCloseClicked(UiSelectableController clickedUi)
        {
            m_isClickedClose = true;
        }

        /// <summary>
        /// ウィンドウの表示有無を設定する.
        /// </summary>
        /// <param name="active">ウィンドウを表示するか.</param>
        public override void SetActive(bool active)
        {
            base.SetActive(active);
        }

        /// <summary>
        /// 開く.
        /// </summary>
        public void Open()
        {
            if (showing || (animCtrl != null && animCtrl.playing))
            {
                return;
            }

            SetActive(true);

            // The label is set while the button is shown, and SetEnableDecideButton(false) then
            // hides and disables it until Update finds a valid total. During a decide flash that
            // second call is skipped.
            m_uiShopWindow.SetActiveDecideButton(true, "MNU0012");
            m_uiShopWindow.SetEnableDecideButton(false);
            m_uiShopWindow.OpenItemList(UiShopWindowItemList.Type.Buy);
            m_uiShopWindow.SetActiveMoney(true, true, false);
            m_uiShopWindow.UpdateTotalPriceBuy();
            SingletonMonoBehaviour<UiManager>.instance.BackgroundBlurOn();

            // ウィンドウを開いたときは選択対象を設定しない
            SetSelectUi(null, false);
        }

        /// <summary>
        /// 閉じる.
        /// </summary>
        public void Close()
        {
            // アニメーション中は閉じない.
            if (!showing || (animCtrl != null && animCtrl.playing))
            {
                return;
            }

            // Hides immediately with no close animation, so the guard above only matters when
            // animCtrl is assigned.
            SetActive(false);
            // ウィンドウを閉じたときは選択対象を戻す
            SetSelectUi(m_defaultSelectUi, false);

            m_uiShopWindow.CloseItemList();
            m_uiShopWindow.CloseEquipmentStatus();
            SingletonMonoBehaviour<UiManager>.instance.BackgroundBlurOff();

            // 所持金と合計金額表示を上部用に戻しておく.
            m_uiShopWindowTop.Open(false);
        }

        /// <summary>
        /// 所持金テキストを更新.
        /// </summary>
        private void UpdateMoneyText()
        {
            m_uiShopWindow.ResetMoneyText();
        }

        /// <summary>
        /// 合計金額テキストを更新.
        /// </summary>
        private void UpdateTotalPriceText()
        {
            m_uiShopWindow.UpdateTotalPriceBuy();
        }
    }
}
