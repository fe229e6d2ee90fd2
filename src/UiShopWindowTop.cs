/*
 * Drives a shop's top-level menu of up to four entries. Each Open runs SetMenus, which fills in
 * the entries' labels, visibility, NEW badges and enabled state from the shop type and game flags.
 * Clicking an entry records its index and then either hides this window and opens a buy, sell,
 * trade, strengthening or inherit sub-window, or ends the whole shop through CloseShopWindow,
 * which the close button also uses. The trade window calls Open(false) when it closes, returning
 * here with the cursor kept. Update blocks input during shop or talk animations and jumps the
 * cursor to the first or last visible entry when base navigation did not move it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public class UiShopWindowTop : UiBaseWindow
    {
        /// <summary>
        /// Objects for one menu entry. m_go and the button's own GameObject are toggled separately,
        /// and Update's upward jump selects only entries where both are active.
        /// </summary>
        [System.Serializable]
        private class Menu
        {
            [SerializeField]
            public GameObject m_go;
            [SerializeField]
            public UiSelectableController m_btn;
            [SerializeField]
            public Text m_txt;
            [SerializeField]
            public Image m_imgNew;
            [SerializeField]
            public Image m_imgButton;
        }

        /// <summary>
        /// Awake, SetMenus and the click handlers all index this array at 0 to 3, so the serialized
        /// array needs at least four entries.
        /// </summary>
        [SerializeField]
        private Menu[] m_menus;
        [SerializeField]
        private UiSelectableController m_btnClose;
        [SerializeField]
        private UiShopWindow m_uiShopWindow;
        [SerializeField]
        private UiShopWindowBuy m_uiShopWindowBuy;
        [SerializeField]
        private UiShopWindowSell m_uiShopWindowSell;
        [SerializeField]
        private UiShopWindowTrade m_uiShopWindowTrade;
        [SerializeField]
        private UiShopWindowStrengthening m_uiShopWindowStrengthening;
        [SerializeField]
        private UiShopWindowInherit m_uiShopWindowInherit;

        public override bool showing { get { return gameObject.activeSelf; } }
        /// <summary>
        /// Index, 0 to 3, of the last clicked menu entry. Each click handler sets it before
        /// checking the shop type, so it changes even when the handler then does nothing.
        /// </summary>
        public int menuButtonIndex { get; private set; }

        /// <summary>
        /// Starts hidden. The close button is kept out of cursor selection but still fires on click
        /// and on the Cross key. Each of the four entries gets its own click handler.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            SetActive(false);
            m_btnClose.DisableSelect();
            AddInputToClickUi(KeyConfig.Cross, m_btnClose);
            AddClickUiAction(m_menus[0].m_btn, OnBtnMenu1Clicked);
            AddClickUiAction(m_menus[1].m_btn, OnBtnMenu2Clicked);
            AddClickUiAction(m_menus[2].m_btn, OnBtnMenu3Clicked);
            AddClickUiAction(m_menus[3].m_btn, OnBtnMenu4Clicked);
            AddClickUiAction(m_btnClose, OnBtnCloseShopWindowClicked);
            m_btnClose.seIdClicked = 1;

            SetSelectUi(m_defaultSelectUi, false);
        }

        /// <summary>
        /// Input is ignored while the shop window or any of its children animates, or while the
        /// talk window plays its window animation.
        /// </summary>
        protected override void Update()
        {
            // 演出中は入力禁止
            if (SingletonMonoBehaviour<UiManager>.instance.uiShopWindow.isPlayingAnimationSelfOrChildren) return;

            if (SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.playingWindowAnim) return;

            // Snapshot of the selection taken before base.Update handles navigation. If the
            // selection is unchanged afterwards, a down press selects entry 0 and an up press
            // selects the last entry whose GameObject and button are both active. In a Food shop,
            // for example, entry 3 is hidden, so an up press lands on entry 2.
            UiSelectableController selectUiTemp = selectingUi;
            base.Update();

            if (selectUiTemp == selectingUi)
            {
                if (inputDown)
                {
                    SetSelectUi(m_menus[0].m_btn, true);
                }
                else if (inputUp)
                {
                    for (int i = m_menus.Length - 1; i >= 0; --i)
                    {
                        if (m_menus[i].m_go.activeSelf && m_menus[i].m_btn.gameObject.activeSelf)
                        {
                            SetSelectUi(m_menus[i].m_btn, true);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// First entry. Item, Equipment and General shops hide this window and open the buy window.
        /// Food and Magic shops open the trade window. An Inn records Stay as the inn action and
        /// closes the whole shop.
        /// </summary>
        private void OnBtnMenu1Clicked(UiSelectableController clickedUi)
        {
            menuButtonIndex = 0;

            switch (m_uiShopWindow.type)
            {
                case UiShopWindow.Type.Item:
                case UiShopWindow.Type.Equipment:
                case UiShopWindow.Type.General:
                    Close(false);
                    m_uiShopWindowBuy.Open();
                    break;
                case UiShopWindow.Type.Food:
                    Close(false);
                    m_uiShopWindowTrade.Open();
                    break;
                case UiShopWindow.Type.Magic:
                    Close(false);
                    m_uiShopWindowTrade.Open();
                    break;
                case UiShopWindow.Type.Inn:
                    m_uiShopWindow.innAction = UiShopWindow.InnAction.Stay;
                    CloseShopWindow(false);
                    break;
            }
        }

        /// <summary>
        /// Second entry. Item, Food and Magic shops go straight to selling. Equipment and General
        /// open strengthening in SpecialEffect mode when strengthening is enabled and the sell
        /// window otherwise, matching SetMenus, which labels this entry MNU0056 in the first case
        /// and MNU0024 in the second. An Inn records ToNight and closes the shop.
        /// </summary>
        private void OnBtnMenu2Clicked(UiSelectableController clickedUi)
        {
            menuButtonIndex = 1;

            switch (m_uiShopWindow.type)
            {
                case UiShopWindow.Type.Item:
                case UiShopWindow.Type.Food:
                case UiShopWindow.Type.Magic:
                    Close(false);
                    m_uiShopWindowSell.Open();
                    break;
                case UiShopWindow.Type.Equipment:
                case UiShopWindow.Type.General:
                    if (SingletonMonoBehaviour<GameManager>.instance.IsEnableShopStrengthening())
                    {
                        Close(false);
                        m_uiShopWindowStrengthening.Open(UiShopWindowStrengthening.Type.SpecialEffect);
                    }
                    else
                    {
                        Close(false);
                        m_uiShopWindowSell.Open();
                    }
                    break;
                case UiShopWindow.Type.Inn:
                    m_uiShopWindow.innAction = UiShopWindow.InnAction.ToNight;
                    CloseShopWindow(false);
                    break;
            }
        }

        /// <summary>
        /// Third entry. A Food shop closes the shop with isSelectedTalk set to true. Equipment and
        /// General open the inherit window when the special-effect flag is on, where SetMenus
        /// labels the entry MNU0083, and the sell window otherwise, where it is labelled MNU0024.
        /// SetMenus hides this entry when strengthening is off.
        /// </summary>
        private void OnBtnMenu3Clicked(UiSelectableController clickedUi)
        {
            menuButtonIndex = 2;

            switch (m_uiShopWindow.type)
            {
                case UiShopWindow.Type.Food:
                    // 食事依頼
                    CloseShopWindow(true);
                    break;
                case UiShopWindow.Type.Equipment:
                case UiShopWindow.Type.General:
                    if (SingletonMonoBehaviour<GameManager>.instance.IsEnableShopSpecialEffect())
                    {
                        Close(false);
                        m_uiShopWindowInherit.Open();
                    }
                    else
                    {
                        Close(false);
                        m_uiShopWindowSell.Open();
                    }
                    break;
            }
        }

        /// <summary>
        /// Fourth entry. SetMenus shows it only for Equipment and General shops with both
        /// strengthening and special effects enabled, and there it opens the sell window. With the
        /// special-effect flag off, the handler only records the index.
        /// </summary>
        private void OnBtnMenu4Clicked(UiSelectableController clickedUi)
        {
            menuButtonIndex = 3;

            switch (m_uiShopWindow.type)
            {
                case UiShopWindow.Type.Equipment:
                case UiShopWindow.Type.General:
                    if (SingletonMonoBehaviour<GameManager>.instance.IsEnableShopSpecialEffect())
                    {
                        Close(false);
                        m_uiShopWindowSell.Open();
                    }
                    break;
            }
        }

        /// <summary>
        /// Close button and Cross key. An Inn records Cancel as its inn action before the shop
        /// closes; every other type just closes the shop.
        /// </summary>
        private void OnBtnCloseShopWindowClicked(UiSelectableController clickedUi)
        {
            switch (m_uiShopWindow.type)
            {
                case UiShopWindow.Type.Inn:
                    m_uiShopWindow.innAction = UiShopWindow.InnAction.Cancel;
                    break;
            }
            CloseShopWindow(false);
        }

        public override void SetActive(bool active)
        {
            base.SetActive(active);
        }

        /// <summary>
        /// Ignored while already visible or mid-animation. Rebuilds the menus for the current shop
        /// type and flags, then returns the shared shop window to its top-menu state: description
        /// closed, decide button hidden, total price 0, money display reset and button help window
        /// closed. Passing false keeps the current selection, which the trade window relies on when
        /// it returns here.
        /// </summary>
        public void Open(bool resetSelectUi = true)
        {
            if (showing || (animCtrl != null && animCtrl.playing))
            {
                return;
            }
            SetActive(true);
            SetMenus();
            m_uiShopWindow.CloseItemDescription();
            m_uiShopWindow.SetActiveDecideButton(false);
            m_uiShopWindow.SetTotalPriceText(0, false);
            m_uiShopWindow.SetActiveMoney(false, true, true);
            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
            if (resetSelectUi)
            {
                SetSelectUi(m_defaultSelectUi, false);
            }
        }

        /// <summary>
        /// Hides this window together with the talk window, clearing the talk window's
        /// isDisableCloseByInput before closing it. Does nothing while hidden or animating.
        /// Sub-window handlers call it just before opening their own window.
        /// </summary>
        public void Close(bool quitShop = false)
        {
            if (!showing || (animCtrl != null && animCtrl.playing))
            {
                return;
            }
            SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.isDisableCloseByInput = false;
            SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.Close();
            SetActive(false);
        }

        /// <summary>
        /// Ends the whole shop session. It returns early when this window is hidden, is animating,
        /// or when the shop window reports it cannot close; in those cases isSelectedTalk is not
        /// written. The flag is set before m_uiShopWindow.Close runs, so it is already in place
        /// during that call.
        /// </summary>
        public void CloseShopWindow(bool isSelectedTalk = false)
        {
            if (!showing || (animCtrl != null && animCtrl.playing))
            {
                return;
            }
            if (!m_uiShopWindow.IsEnableClose())
            {
                return;
            }
            m_uiShopWindow.isSelectedTalk = isSelectedTalk;
            m_uiShopWindow.Close();
            Close(true);
        }

        /// <summary>
        /// Configures entries per shop type. Item and Magic hide entries 2 and 3. Food shows entry
        /// 2 and hides entry 3. Equipment and General show neither entry, entry 2 only, or both,
        /// depending on the strengthening and special-effect flags. Inn hides entries 2 and 3 and
        /// toggles only entry 1's button by the rest-at-night flag. Entries 0 and 1 are not
        /// re-shown here, apart from that Inn button.
        /// </summary>
        private void SetMenus()
        {
            switch (m_uiShopWindow.type)
            {
                case UiShopWindow.Type.Item:
                    m_menus[2].m_go.SetActive(false);
                    m_menus[2].m_btn.gameObject.SetActive(false);
                    m_menus[3].m_go.SetActive(false);
                    m_menus[3].m_btn.gameObject.SetActive(false);
                    m_menus[0].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0012", false);
                    m_menus[1].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0024", false);
                    // The NEW badge on entry 0 lights when any category sold by this shop type has
                    // a new item; for an Item shop these are Consumption and Ingredient.
                    m_menus[0].m_imgNew.gameObject.SetActive(IsExistNewItem(ItemCategory.Consumption) || IsExistNewItem(ItemCategory.Ingredient));
                    m_menus[1].m_imgNew.gameObject.SetActive(false);
                    break;
                case UiShopWindow.Type.Equipment:
                    m_menus[0].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0012", false);
                    m_menus[0].m_imgNew.gameObject.SetActive(IsExistNewItem(ItemCategory.Weapon) || IsExistNewItem(ItemCategory.Guard) || IsExistNewItem(ItemCategory.Material));
                    // With strengthening on, entry 1 becomes strengthening and the MNU0024 entry
                    // moves to index 2 or 3, which matches how the click handlers route.
                    if (SingletonMonoBehaviour<GameManager>.instance.IsEnableShopStrengthening())
                    {
                        m_menus[1].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0056", false);
                        m_menus[1].m_imgNew.gameObject.SetActive(false);
                        // The special-effect flag inserts the MNU0083 entry at index 2 and pushes
                        // the MNU0024 entry to index 3.
                        if (SingletonMonoBehaviour<GameManager>.instance.IsEnableShopSpecialEffect())
                        {
                            m_menus[2].m_go.SetActive(true);
                            m_menus[2].m_btn.gameObject.SetActive(true);
                            m_menus[2].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0083", false);
                            m_menus[2].m_imgNew.gameObject.SetActive(false);
                            m_menus[3].m_go.SetActive(true);
                            m_menus[3].m_btn.gameObject.SetActive(true);
                            m_menus[3].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0024", false);
                            m_menus[3].m_imgNew.gameObject.SetActive(false);
                        }
                        else
                        {
                            m_menus[2].m_go.SetActive(true);
                            m_menus[2].m_btn.gameObject.SetActive(true);
                            m_menus[2].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0024", false);
                            m_menus[2].m_imgNew.gameObject.SetActive(false);
                            m_menus[3].m_go.SetActive(false);
                            m_menus[3].m_btn.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        m_menus[1].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0024", false);
                        m_menus[1].m_imgNew.gameObject.SetActive(false);
                        m_menus[2].m_go.SetActive(false);
                        m_menus[2].m_btn.gameObject.SetActive(false);
                        m_menus[3].m_go.SetActive(false);
                        m_menus[3].m_btn.gameObject.SetActive(false);
                    }
                    break;
                case UiShopWindow.Type.General:
                    m_menus[0].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0012", false);
                    // General's badge checks the union of the Item and Equipment shops'
                    // categories.
                    m_menus[0].m_imgNew.gameObject.SetActive(IsExistNewItem(ItemCategory.Consumption)
                        || IsExistNewItem(ItemCategory.Material) || IsExistNewItem(ItemCategory.Ingredient)
                        || IsExistNewItem(ItemCategory.Weapon) || IsExistNewItem(ItemCategory.Guard));
                    if (SingletonMonoBehaviour<GameManager>.instance.IsEnableShopStrengthening())
                    {
                        m_menus[1].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0056", false);
                        m_menus[1].m_imgNew.gameObject.SetActive(false);
                        if (SingletonMonoBehaviour<GameManager>.instance.IsEnableShopSpecialEffect())
                        {
                            m_menus[2].m_go.SetActive(true);
                            m_menus[2].m_btn.gameObject.SetActive(true);
                            m_menus[2].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0083", false);
                            m_menus[2].m_imgNew.gameObject.SetActive(false);
                            m_menus[3].m_go.SetActive(true);
                            m_menus[3].m_btn.gameObject.SetActive(true);
                            m_menus[3].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0024", false);
                            m_menus[3].m_imgNew.gameObject.SetActive(false);
                        }
                        else
                        {
                            m_menus[2].m_go.SetActive(true);
                            m_menus[2].m_btn.gameObject.SetActive(true);
                            m_menus[2].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0024", false);
                            m_menus[2].m_imgNew.gameObject.SetActive(false);
                            m_menus[3].m_go.SetActive(false);
                            m_menus[3].m_btn.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        m_menus[1].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0024", false);
                        m_menus[1].m_imgNew.gameObject.SetActive(false);
                        m_menus[2].m_go.SetActive(false);
                        m_menus[2].m_btn.gameObject.SetActive(false);
                        m_menus[3].m_go.SetActive(false);
                        m_menus[3].m_btn.gameObject.SetActive(false);
                    }
                    break;
                case UiShopWindow.Type.Food:
                    m_menus[2].m_go.SetActive(true);
                    m_menus[2].m_btn.gameObject.SetActive(true);
                    m_menus[3].m_go.SetActive(false);
                    m_menus[3].m_btn.gameObject.SetActive(false);
                    m_menus[0].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0012", false);
                    m_menus[1].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0024", false);
                    m_menus[2].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0061", false);
                    m_menus[0].m_imgNew.gameObject.SetActive(IsExistNewItem(ItemCategory.Consumption));
                    m_menus[1].m_imgNew.gameObject.SetActive(false);
                    m_menus[2].m_imgNew.gameObject.SetActive(false);
                    break;
                case UiShopWindow.Type.Magic:
                    m_menus[2].m_go.SetActive(false);
                    m_menus[2].m_btn.gameObject.SetActive(false);
                    m_menus[3].m_go.SetActive(false);
                    m_menus[3].m_btn.gameObject.SetActive(false);
                    m_menus[0].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0030", false);
                    m_menus[1].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0024", false);
                    m_menus[0].m_imgNew.gameObject.SetActive(IsExistNewItem(ItemCategory.Spritnite));
                    m_menus[1].m_imgNew.gameObject.SetActive(false);
                    break;
                case UiShopWindow.Type.Inn:
                    m_menus[2].m_go.SetActive(false);
                    m_menus[2].m_btn.gameObject.SetActive(false);
                    m_menus[3].m_go.SetActive(false);
                    m_menus[3].m_btn.gameObject.SetActive(false);
                    m_menus[0].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD0501", false);
                    m_menus[0].m_imgNew.gameObject.SetActive(false);
                    // Only entry 1's button object is toggled. When that button is hidden,
                    // Update's upward jump skips the entry.
                    if (SingletonMonoBehaviour<GameManager>.instance.IsEnableShopMenuRestNight())
                    {
                        m_menus[1].m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD0502", false);
                        m_menus[1].m_imgNew.gameObject.SetActive(false);
                        m_menus[1].m_btn.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_menus[1].m_btn.gameObject.SetActive(false);
                        m_menus[1].m_imgNew.gameObject.SetActive(false);
                    }
                    break;
            }

            // Every entry is re-enabled and recoloured white before the type-specific pass below,
            // because an earlier Open for a Food shop may have disabled and grayed entry 2.
            // Running this reset after the gray pass would undo the graying.
            for (int i = 0; i < m_menus.Length; ++i)
            {
                m_menus[i].m_btn.EnableClick();
                UiCommon.SetColor(m_menus[i].m_txt, UiCommon.ColorType.White);
                UiCommon.SetColor(m_menus[i].m_imgButton, UiCommon.ColorType.White);
            }

            switch (m_uiShopWindow.type)
            {
                case UiShopWindow.Type.Food:
                    // Entry 2 stays visible but is disabled and grayed when EventManager reports
                    // no food request.
                    bool isRequestFood = SingletonMonoBehaviour<EventManager>.instance.IsRequestFood();
                    if (!isRequestFood)
                    {
                        m_menus[2].m_btn.DisableClick();
                        UiCommon.SetColor(m_menus[2].m_imgButton, UiCommon.ColorType.Gray);
                        UiCommon.SetColor(m_menus[2].m_txt, UiCommon.ColorType.Gray);
                    }
                    break;
            }
        }

        /// <summary>
        /// Reports whether the shop's lineup for a category holds an item whose save record returns
        /// false from IsLineup for this shop id. A null lineup gives false, and items with no save
        /// record are skipped, so they never count as new.
        /// </summary>
        private bool IsExistNewItem(ItemCategory category, bool isTrade = false)
        {
            var list = SingletonMonoBehaviour<GameManager>.instance.GetShopLineup(m_uiShopWindow.shopId, category);
            if (list == null)
            {
                return false;
            }

            for (int i = 0; i < list.Count; ++i)
            {
                SaveDataManager.ShopItem shopItem = SingletonMonoBehaviour<SaveDataManager>.instance.GetShopItem(list[i].m_itemId);
                if (shopItem == null)
                {
                    continue;
                }
                if (!shopItem.IsLineup(m_uiShopWindow.shopId))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
