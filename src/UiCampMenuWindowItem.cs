/*
 * Runs the camp menu's item window, which lists the held items of one category in an infinite
 * scroll view whose rows each hold selectUiNum buttons. m_itemList is the flat source: list
 * position p maps to row p / selectUiNum and button p % selectUiNum, and every lookup, cursor and
 * page jump uses that mapping. Update refreshes the help window and button states each frame, lets
 * base.Update handle input, then applies back, edge wrapping, paging, swapping and the description
 * text. Using an item either applies it at once or opens the parent window's character panel,
 * whose click callback finishes the use. Open picks the first category, which rebuilds the list
 * and scroll view; Close plays an animation and deactivates the window when it ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
public class UiCampMenuWindowItem : UiBaseWindow
{
    /// <summary>
    /// The order must match m_btnCategory, because SetCategory and OnBtnCategoryClicked index that
    /// array with (int)Category. Left and right cycling wrap between Consumption and Valuable, so
    /// Max is never selected by them.
    /// </summary>
    enum Category
    {
        Consumption,
        Memory,
        Material,
        Ingredient,
        Valuable,
        Max,
    }

    [SerializeField] private UiSelectableController m_btnBack;
    [SerializeField] private UiSelectableController m_btnSort;
    [SerializeField] private UiCampMenuWindow m_uiCampMenuWindow;
    [SerializeField] private UiInfiniteScrollItemBase m_scrollItemBase;
    [SerializeField] private UiAutoScrollToSelectedItem m_uiAutoScrollToSelectedItem;
    [SerializeField] private Text m_txtDescription;

    [SerializeField] private UiSelectableController m_btnCategoryLeft;
    [SerializeField] private UiSelectableController m_btnCategoryRight;
    [SerializeField] private UiSelectableController[] m_btnCategory;
    [SerializeField] private Transform m_transSelectedCategoryUi;
    [SerializeField] private Image m_imgSelectedCategoryUi;

    [SerializeField] private AnimationController m_animItemList;
    [SerializeField] private AnimationController m_animItemDescription;
    [SerializeField] private Transform m_transSelectedItemUi;
    [SerializeField] private Text m_txtItemName;

    [SerializeField] private UiSortSelectWindow m_uiSortSelectWindow;

    /// <summary>
    /// Button last used to pick an item to use. BackFromCharacterInformation reselects it, and
    /// CheckSelectUi reads its name to pick a neighbour once it turns inactive.
    /// </summary>
    private UiSelectableController m_clickedUi;
    /// <summary>
    /// Row that holds m_clickedUi. CheckSelectUi reads its buttons and its name.
    /// </summary>
    private UiCampMenuItemListItem m_clickedItem;
    /// <summary>
    /// Last item whose description was written. Text is rebuilt only when the selected item differs
    /// from it, and Open and Close reset it to null.
    /// </summary>
    private Item m_prevItem;
    /// <summary>
    /// Items of the current category with possessionNumber above zero, in ItemManager's order. It
    /// is rebuilt by CreateItemList and shrunk by RemoveAll when a stack runs out.
    /// </summary>
    private List<Item> m_itemList = new List<Item>();
    /// <summary>
    /// Item chosen from the list and waiting for a target in the character panel. It is cleared
    /// when its stack reaches zero.
    /// </summary>
    private Item m_usingItem;
    /// <summary>
    /// First item picked for a swap. While it is non-null the window is in swap mode: category
    /// change and sort are blocked, the swap help is shown and the selection cursor is visible.
    /// </summary>
    private Item m_swappingItem;

    private Category m_category;

    /// <summary>
    /// Set after an item is used from the character panel. The next Update returns right after
    /// refreshing the help window, so that frame handles no input.
    /// </summary>
    private bool m_isWaitUpdate;

    /// <summary>
    /// Cleared at the start of every Update, set by OnBtnBackClicked while base.Update dispatches
    /// clicks, and read right after base.Update in the same frame.
    /// </summary>
    private bool m_isClickedBack;

    public override bool showing { get { return gameObject.activeSelf; } }
    /// <summary>
    /// True while the window's own animation or the item list animation is playing.
    /// </summary>
    public bool playingAnimation { get { return (animCtrl.playing || (m_animItemList.playing == true)); } }
    public List<Item> itemList { get { return m_itemList; } }

    /// <summary>
    /// Binds the back, sort and category-step buttons to Cross, Triangle, L1 and R1 and routes
    /// clicks to their handlers. It then sizes the scroll view, wires the item and category
    /// buttons, and hides the window.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_btnBack.DisableSelect();
        m_btnSort.DisableSelect();
        m_btnCategoryLeft.DisableSelect();
        m_btnCategoryRight.DisableSelect();

        AddInputToClickUi(KeyConfig.Cross, m_btnBack);
        AddInputToClickUi(KeyConfig.Triangle, m_btnSort);
        AddInputToClickUi(KeyConfig.L1, m_btnCategoryLeft);
        AddInputToClickUi(KeyConfig.R1, m_btnCategoryRight);

        AddClickUiAction(m_btnBack, OnBtnBackClicked);
        AddClickUiAction(m_btnSort, OnBtnSortClicked);
        AddClickUiAction(m_btnCategoryLeft, OnBtnCategoryLeftClicked);
        AddClickUiAction(m_btnCategoryRight, OnBtnCategoryRightClicked);

        // m_itemList is still empty here, so the row count is 0. SetCategory sets the real size on
        // Open, where for example 7 items at 3 per row give Ceil(7/3) = 3 rows.
        int itemMaxCount = Mathf.CeilToInt((float)m_itemList.Count / m_scrollItemBase.selectUiNum);
        m_infiniteScrollView.Initialize(itemMaxCount);
        SetScrollItemClickUiAction(OnBtnItemClicked);

        for (int i = 0; i < m_btnCategory.Length; i++)
        {
            m_btnCategory[i].DisableSelect();
            AddClickUiAction(m_btnCategory[i], OnBtnCategoryClicked);
        }

        // The window starts hidden. Open is the only place in this class that shows it.
        SetActive(false);

        m_btnBack.seIdClicked = se_sys.CANCEL;
        m_btnCategoryLeft.seIdClicked = se_sys.FEED_PAGE;
        m_btnCategoryRight.seIdClicked = se_sys.FEED_PAGE;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    /// <summary>
    /// The order of steps matters: guards first, then the help window, then button enabling, then
    /// base.Update, which processes input and fires click actions. After that come back handling,
    /// edge wrap and paging, swap input, swap cursor visibility, and finally the description.
    /// </summary>
    protected override void Update()
    {
        // Reset before any early return, so a back click from an earlier frame is never handled
        // twice.
        m_isClickedBack = false;

        // Nothing is handled while the parent menu animates a child or the sort window is open. In
        // that case the help window is not refreshed either.
        if (m_uiCampMenuWindow.isPlayingChildAnimation)
        {
            return;
        }

        if (m_uiSortSelectWindow.showing)
        {
            return;
        }

        if (m_swappingItem != null)
        {
            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.CampItemSwap);
        }
        else
        {
            if (IsEnableSort() == true)
            {
                SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.CampItem);
            }
            else
            {
                SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
            }
        }

        // Skips one frame after an item use from the character panel. The help window was already
        // refreshed above, but category buttons and input wait for the next frame.
        if (m_isWaitUpdate == true)
        {
            m_isWaitUpdate = false;
            return;
        }

        if (IsEnableChangeCategory() == true)
        {
            m_btnCategoryLeft.EnableClick();
            m_btnCategoryRight.EnableClick();
            for (int i = 0; i < m_btnCategory.Length; i++)
            {
                m_btnCategory[i].EnableClick();
            }
        }
        else
        {
            m_btnCategoryLeft.DisableClick();
            m_btnCategoryRight.DisableClick();
            for (int i = 0; i < m_btnCategory.Length; i++)
            {
                m_btnCategory[i].DisableClick();
            }
        }

        // Remembered so the code after base.Update can tell whether input moved the selection.
        // Wrapping and paging run only when it did not move.
        var prevSelectingUi = selectingUi;

        base.Update();

        // Back has three meanings, tried in order. First it leaves the character panel. Failing
        // that, it cancels swap mode and returns the selection to the item that was marked for
        // swapping. Otherwise it closes the window.
        if (m_isClickedBack == true)
        {
            if (m_uiCampMenuWindow.IsOpenCharacterInformation() == true)
            {
                BackFromCharacterInformation();
            }
            else
            {
                if (m_swappingItem != null)
                {
                    SetSelectScrollItem(m_swappingItem);
                    m_swappingItem = null;
                    UpdateScrollView();
                    UpdateSelectedItemCursor();
                }
                else
                {
                    Close();
                }
            }
            return;
        }

        if (IsEnableMoveCursor() == true)
        {
            if (prevSelectingUi == selectingUi)
            {
                if (itemList.Count > 1)
                {
                    // Down or up reach this point only when base.Update left the selection
                    // unchanged, and then wrap to the other end of the list. L2 and R2 page by
                    // displayItemNum rows. startIndex is the column of the current button and is
                    // kept where possible.
                    if (inputDown == true || inputUp == true || inputR2 == true || repeatR2 == true || inputL2 == true || repeatL2 == true)
                    {
                        int startIndex = 0;
                        for (int i = 0; i < selectingUi.m_parentScrollItem.m_selectUis.Length; i++)
                        {
                            if (selectingUi == selectingUi.m_parentScrollItem.m_selectUis[i])
                            {
                                startIndex = i;
                                break;
                            }
                        }

                        // Down wraps to row 0 and keeps the same column. That is always valid,
                        // because row 0 is full whenever the list has more than one row.
                        if (inputDown == true)
                        {
                            if (m_infiniteScrollView != null)
                            {
                                m_infiniteScrollView.Scroll(0, true);
                                var item = m_infiniteScrollView.GetScrollItem(0) as UiCampMenuItemListItem;
                                if (item != null)
                                {
                                    SetSelectUi(item.m_selectUis[startIndex], true);
                                }
                            }
                        }
                        else if (inputUp == true)
                        {
                            if (m_infiniteScrollView != null)
                            {
                                // Last row index, for example (7-1)/3 = 2 for 7 items at 3 per
                                // row. That row holds only button 0, so with startIndex 2 the loop
                                // checks 2, then 1, then 0 and selects button 0, the nearest
                                // active button to the left.
                                int index = (itemList.Count -1) / m_scrollItemBase.selectUiNum;
                                m_infiniteScrollView.Scroll(index, true);
                                var item = m_infiniteScrollView.GetScrollItem(index) as UiCampMenuItemListItem;
                                if (item != null)
                                {
                                    for (int i = startIndex; i >= 0; i--)
                                    {
                                        if (item.m_selectUis[i].isActiveAndEnabled == true)
                                        {
                                            SetSelectUi(item.m_selectUis[i], true);
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        if (inputR2 == true || repeatR2 == true)
                        {
                            int index = selectingUi.m_parentScrollItem.index;
                            index += m_infiniteScrollView.displayItemNum;
                            // Example with displayItemNum 4 and 10 rows (itemMaxCount - 1 = 9).
                            // From row 3, R2 goes to row 7 in the same column, or the nearest
                            // active button to its left. From row 7, 11 exceeds 9, so it goes to
                            // row 9 and selects that row's rightmost active button.
                            if (index <= (m_infiniteScrollView.itemMaxCount - 1))
                            {
                                m_infiniteScrollView.Scroll(index, true);
                                var pageItem = m_infiniteScrollView.GetScrollItem(index);
                                for (int i = startIndex; i >= 0; i--)
                                {
                                    if (pageItem.m_selectUis[i].isActiveAndEnabled == true)
                                    {
                                        SetSelectUi(pageItem.m_selectUis[i], true);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                index = m_infiniteScrollView.itemMaxCount - 1;
                                m_infiniteScrollView.Scroll(index, true);
                                var item = m_infiniteScrollView.GetScrollItem(index) as UiCampMenuItemListItem;
                                if (item != null)
                                {
                                    for (int i = item.m_selectUis.Length - 1; i >= 0; i--)
                                    {
                                        if (item.m_selectUis[i].isActiveAndEnabled == true)
                                        {
                                            SetSelectUi(item.m_selectUis[i], true);
                                            break;
                                        }
                                    }
                                }
                            }
                            // Forces the view to follow the newly selected button after the jump.
                            m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
                        }
                        else if (inputL2 == true || repeatL2 == true)
                        {
                            int index = selectingUi.m_parentScrollItem.index;
                            index -= m_infiniteScrollView.displayItemNum;
                            // From row 2 with displayItemNum 4, index -2 is below 0. L2 then lands
                            // on row 0 and button 0 instead of keeping the column.
                            if (index >= 0)
                            {
                                m_infiniteScrollView.Scroll(index, true);
                                SetSelectUi(m_infiniteScrollView.GetScrollItem(index).m_selectUis[startIndex], true);
                            }
                            else
                            {
                                m_infiniteScrollView.Scroll(0, true);
                                SetSelectUi(m_infiniteScrollView.GetScrollItem(0).m_selectUis[0], true);
                            }
                            m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
                        }
                    }
                }
            }
        }

        // Square starts a swap on the selected item, or completes one if an item is already
        // marked.
        if (SingletonMonoBehaviour<UiManager>.instance.IsInputButton(KeyConfig.Square) == true)
        {
                Swap();
        }

        if (m_swappingItem != null)
        {
            if (selectingUi != null)
            {
                // Rows of the marked item and of the current selection. For example, with
                // displayItemNum 4, a marked item on row 1 and a selection on row 6 are 5 rows
                // apart, which is more than 4, so the marker is hidden until the selection comes
                // back within range.
                int swappingScrollItemIndex = m_itemList.FindIndex(x => x == m_swappingItem) / m_scrollItemBase.selectUiNum;
                var selectingItem = selectingUi.m_parentScrollItem as UiCampMenuItemListItem;
                int targetScrollItemIndex = m_itemList.FindIndex(x => x == selectingItem.GetClickedItem(selectingUi)) / m_scrollItemBase.selectUiNum;
                if (Mathf.Abs(targetScrollItemIndex - swappingScrollItemIndex) > m_infiniteScrollView.displayItemNum)
                {
                        m_transSelectedItemUi.gameObject.SetActive(false);
                }
                else
                {
                    m_transSelectedItemUi.gameObject.SetActive(true);
                }
            }
        }

        UpdateItemDescription();
    }

    /// <summary>
    /// Only records the click. Update acts on it after base.Update returns, because the right
    /// action depends on the panel and swap state.
    /// </summary>
    void OnBtnBackClicked(UiSelectableController clickedUi)
    {
        m_isClickedBack = true;
    }

    /// <summary>
    /// Ignored while the character panel is open or a swap is pending. The sort window reports a
    /// negative index on cancel. Otherwise the selected item is captured first so that, after
    /// ItemManager re-sorts and the list is rebuilt, the selection follows that same item to its
    /// new position.
    /// </summary>
    void OnBtnSortClicked(UiSelectableController clickedUi)
    {
        if (IsEnableSort() == false)
        {
            return;
        }

        SingletonMonoBehaviour<SoundManager>.instance.PlaySe(clickedUi.seIdClicked);

        m_uiSortSelectWindow.Open(selectedIndex =>
        {
            if (selectedIndex < 0)
            {
                return;
            }

            ItemSort sort = (ItemSort)selectedIndex;
            Item selectingItem = null;
            if (selectingUi != null)
            {
                var campItem = selectingUi.m_parentScrollItem as UiCampMenuItemListItem;
                if (campItem != null)
                {
                    selectingItem = campItem.GetClickedItem(selectingUi);
                }
            }
            Sort(sort);
            CreateItemList();
            UpdateScrollView();
            SetSelectScrollItem(selectingItem);
        });
    }

    /// <summary>
    /// Steps one category back, so Consumption wraps to Valuable. SetCategory then rebuilds the
    /// list and resets the selection to the first item.
    /// </summary>
    void OnBtnCategoryLeftClicked(UiSelectableController clickedUi)
    {
        if (IsEnableChangeCategory() == false)
        {
            return;
        }

        if (m_category != 0)
        {
            m_category -= 1;
        }
        else
        {
            m_category = Category.Valuable;
        }

        SetCategory();
    }

    /// <summary>
    /// Steps one category forward, so Valuable wraps back to Consumption.
    /// </summary>
    void OnBtnCategoryRightClicked(UiSelectableController clickedUi)
    {
        if (IsEnableChangeCategory() == false)
        {
            return;
        }

        if (m_category != Category.Valuable)
        {
            m_category += 1;
        }
        else
        {
            m_category = Category.Consumption;
        }

        SetCategory();
    }

    /// <summary>
    /// In swap mode a click completes the swap instead of using the item. Food and machinery-energy
    /// items are applied immediately, the latter to the controlled character, with no target
    /// choice. Other usable items clear the selection and open the character panel, in all-select
    /// mode when the item's skill targets everyone. Unusable items do nothing.
    /// </summary>
    void OnBtnItemClicked(UiSelectableController clickedUi)
    {
        var item = clickedUi.m_parentScrollItem as UiCampMenuItemListItem;
        if (item == null)
        {
            return;
        }

        if (m_swappingItem != null)
        {
            Swap();
            return;
        }

        m_clickedItem = item;
        m_clickedUi = clickedUi;

        Item clickedItem = item.GetClickedItem(clickedUi);
        m_usingItem = clickedItem;

        if(ItemCommon.IsFoodItem(clickedItem) == true)
        {
            UseFoodItem(clickedItem);
            return;
        }

        if (ItemCommon.IsMachineryEnergyItem(clickedItem) == true)
        {
            UseMachineryEnergyItem(clickedItem, SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter.GetParameter<PlayerParameter>());
            return;
        }

        if (ItemCommon.IsEnableUse(clickedItem) == false)
        {
            return;
        }

        SetSelectUi(null, false);

        MstItemConsumptionData.Param itemConsumptionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetItemConsumptionData(clickedItem.itemId);
        MstSkillData.Param skillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(itemConsumptionData.m_skillId);
        bool isAnyAllTargetSkill = BattleCommon.IsAnyAllTargetSkill(skillData, null);

        OpenCharacterInformation(isAnyAllTargetSkill);

        SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.DECIDE);

        UpdateScrollView();
        UpdateSelectedItemCursor();
    }

    /// <summary>
    /// Character panel callback. It applies m_usingItem to the parameter the parent window returns
    /// for the clicked button, and UseItem treats null as the whole party plus sub characters. It
    /// also makes the next Update skip input.
    /// </summary>
    void OnBtnCharacterInformationClicked(UiSelectableController clickedUi)
    {
        UseItem(m_usingItem, m_uiCampMenuWindow.GetPlayerParameter(clickedUi));

        m_isWaitUpdate = true;
    }

    /// <summary>
    /// Maps the clicked button back to a category through its position in m_btnCategory, which must
    /// match the Category order.
    /// </summary>
    void OnBtnCategoryClicked(UiSelectableController clickedUi)
    {
        if (IsEnableChangeCategory() == false)
        {
            return;
        }

        for (int i = 0; i < m_btnCategory.Length; i++)
        {
            if (clickedUi == m_btnCategory[i])
            {
                SetCategory((Category)i);
                return;
            }
        }
    }

    /// <summary>
    /// With no single target, the item is applied to the party and sub characters together, and a
    /// success plays the heal effect on everyone. When the stack is used up, every list entry with
    /// that itemId is removed and the panel is closed. After that the rows are refreshed, the
    /// selection is repaired and the parent's character and debuff displays are updated.
    /// </summary>
    void UseItem(Item item, PlayerParameter playerParameter)
    {
        if (item == null)
        {
            return;
        }

        bool isSuccess = false;
        if (playerParameter == null)
        {
            var playerParameterList = new List<PlayerParameter>();
            playerParameterList.AddRange(m_uiCampMenuWindow.partyCharacterList);
            playerParameterList.AddRange(m_uiCampMenuWindow.subCharacterList);

            isSuccess = ItemCommon.UseAtField(item, playerParameter, playerParameterList);
        }
        else
        {
            isSuccess = ItemCommon.UseAtField(item, playerParameter, playerParameter);
        }

        if (isSuccess == false)
        {
            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.SELECT_NG);
        }
        else
        {
            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.CAMP_RECOVERY_ITEM);
            if (playerParameter != null)
            {
                m_uiCampMenuWindow.CharacterInformationPlayEffect(UiEffect.Heal, playerParameter);
            }
            else
            {
                m_uiCampMenuWindow.CharacterInformationPlayEffectAll(UiEffect.Heal);
            }
        }

        if (item.possessionNumber <= 0)
        {
            m_itemList.RemoveAll(x => x.itemId == item.itemId);
            m_usingItem = null;
            BackFromCharacterInformation();
        }
        UpdateScrollView();
        CheckSelectUi();
        m_uiCampMenuWindow.UpdateCharacterInformation();
        m_uiCampMenuWindow.UpdateDebuff();
    }

    /// <summary>
    /// isPlus is set only when the artifact flag is enabled and the player is inside a save point.
    /// One unit is subtracted through ItemManager, and the list entry is removed once
    /// possessionNumber reaches zero. No character panel is involved.
    /// </summary>
    void UseFoodItem(Item item)
    {
        bool isPlus = false;
        if (SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.FIELD_SAVE_POINT_FOOD_UP) == true
            && SingletonMonoBehaviour<FieldGimmickManager>.instance.isSavePointEnter == true)
        {
            isPlus = true;
        }

        SingletonMonoBehaviour<GameManager>.instance.SetFoodItemId(item.itemId, isPlus, 1);
        SingletonMonoBehaviour<ItemManager>.instance.SubItem(item.itemId, 1);
        SingletonMonoBehaviour<GameManager>.instance.AddFoodCount();
        SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.CAMP_USE_FOOD);

        if (item.possessionNumber <= 0)
        {
            m_itemList.RemoveAll(x => x.itemId == item.itemId);
            m_usingItem = null;
            UpdateSelectedItemCursor();
        }
        UpdateScrollView();
        CheckSelectUi();
    }

    /// <summary>
    /// Same use-and-cleanup flow as UseItem, but for one known target and without opening or
    /// closing the character panel, and without the heal effect.
    /// </summary>
    void UseMachineryEnergyItem(Item item, PlayerParameter playerParameter)
    {
        if (item == null)
        {
            return;
        }

        bool isSuccess = false;
        isSuccess = ItemCommon.UseAtField(item, playerParameter, playerParameter);

        if (isSuccess == false)
        {
            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.SELECT_NG);
        }
        else
        {
            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.CAMP_RECOVERY_ITEM);
        }

        if (item.possessionNumber <= 0)
        {
            m_itemList.RemoveAll(x => x.itemId == item.itemId);
            m_usingItem = null;
            UpdateSelectedItemCursor();
        }
        UpdateScrollView();
        CheckSelectUi();
    }

    public override void SetActive(bool active)
    {
        base.SetActive(active);
    }

    /// <summary>
    /// Ignored while already shown or while the window animation plays. SetCategory(Consumption)
    /// rebuilds the list, sizes the scroll view and selects the first item before the open
    /// animation starts.
    /// </summary>
    public void Open()
    {
        if (showing == true || (animCtrl && animCtrl.playing == true))
        {
            return;
        }

        SetActive(true);
        SetCategory(Category.Consumption);
        m_prevItem = null;
        m_usingItem = null;
        UpdateItemDescription();
        m_uiCampMenuWindow.OpenMenuName(UiCampMenuWindow.Menu.Item);
        m_uiCampMenuWindow.CloseCharacterInformation();
        SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
        m_uiCampMenuWindow.CloseOtherInformation();
        PlayAnimationOpen();
    }

    /// <summary>
    /// Ignored while hidden or animating. isOpenTop reopens the top menu with the Item button. The
    /// window is deactivated only in OnFinishOrCancelCloseItemList, once the list close animation
    /// finishes or is cancelled.
    /// </summary>
    public void Close(bool isOpenTop = true)
    {
        if (showing == false || (animCtrl && animCtrl.playing == true))
        {
            return;
        }

        m_prevItem = null;
        if (isOpenTop == true)
        {
            m_uiCampMenuWindow.uiCampMenuWindowTop.Open(UiCampMenuWindowTop.MenuButton.Item);
        }

        PlayAnimationClose();
    }

    /// <summary>
    /// The same callback is passed for both finish and cancel. On open it does nothing.
    /// </summary>
    void PlayAnimationOpen()
    {
        m_animItemList.Play("Window_all@open", false, 0f, 1f, 0f, null, OnFinishOrCancelOpenItemList, OnFinishOrCancelOpenItemList);
        m_animItemDescription.Play("Window_all@open", true, 0.1f, 1f, 0f, null, null, null);
    }

    void OnFinishOrCancelOpenItemList()
    {
    }

    void PlayAnimationClose()
    {
        m_animItemList.Play("Window_all@close", false, 0f, 1f, 0f, null, OnFinishOrCancelCloseItemList, OnFinishOrCancelCloseItemList);
        m_animItemDescription.Play("Window_all@close", true, 0.1f, 1f, 0f, null, null, null);
    }

    /// <summary>
    /// Runs on both finish and cancel of the close animation, so the window is hidden either way.
    /// </summary>
    void OnFinishOrCancelCloseItemList()
    {
        SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
        SetActive(false);
    }

    /// <summary>
    /// Plays the window's item-use animation while the list panel closes.
    /// PlayAnimationReturnFromItemUse below plays the reverse pair.
    /// </summary>
    void PlayAnimationTransitionToItemUse()
    {
        PlayAnimation("MenuItem@open");
        m_animItemList.Play("Window_all@close", false, 0f, 1f, 0f, null);
    }

    void PlayAnimationReturnFromItemUse()
    {
        PlayAnimation("MenuItem@close");
        m_animItemList.Play("Window_all@open", false, 0f, 1f, 0f, null);
    }

    /// <summary>
    /// While the character panel is open, the item being used stays described even though nothing
    /// in the list is selected. With no selection the text is cleared and the cache is reset.
    /// Otherwise the text is rewritten only when the selected item changes.
    /// </summary>
    void UpdateItemDescription()
    {
        if (m_uiCampMenuWindow.IsOpenCharacterInformation() == true && m_usingItem != null)
        {
            m_txtDescription.text = UiCommon.GetItemDescriptionText(m_usingItem.itemId);
            return;
        }

        if (selectingUi == null)
        {
            m_prevItem = null;
            m_txtDescription.text = string.Empty;
            return;
        }

        var item = selectingUi.m_parentScrollItem as UiCampMenuItemListItem;
        if (item != null)
        {
            Item selectItem = item.GetClickedItem(selectingUi);
            if (m_prevItem != selectItem)
            {
                m_txtDescription.text = UiCommon.GetItemDescriptionText(selectItem.itemId);
                m_prevItem = selectItem;
            }
        }
    }

    /// <summary>
    /// Used on category change: it resizes the scroll view through Initialize and moves the
    /// selection to the first item.
    /// </summary>
    void InitializeScrollView()
    {
        int itemMaxCount = Mathf.CeilToInt((float)m_itemList.Count / m_scrollItemBase.selectUiNum);
        m_infiniteScrollView.Initialize(itemMaxCount);

        SetDefaultSelectUi();
    }

    /// <summary>
    /// Used after a use, swap or sort. It resizes the row count without reinitializing and calls
    /// ResetItem on each row object so they redraw from m_itemList.
    /// </summary>
    void UpdateScrollView()
    {
        int itemMaxCount = Mathf.CeilToInt((float)m_itemList.Count / m_scrollItemBase.selectUiNum);
        m_infiniteScrollView.SetItemMaxCount(itemMaxCount);

        for (int i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; i++)
        {
            var item = m_infiniteScrollView.m_scrollItemList[i] as UiCampMenuItemListItem;
            if (item != null)
            {
                item.ResetItem();
            }
        }
    }

    /// <summary>
    /// An empty list selects m_defaultSelectUi. A null item means the first item in the list.
    /// </summary>
    void SetDefaultSelectUi(Item item = null)
    {
        if (itemList.Count <= 0)
        {
            SetSelectUi(m_defaultSelectUi, false);
            return;
        }

        if (item == null)
        {
            item = itemList[0];
        }
        SetSelectScrollItem(item);
    }

    /// <summary>
    /// Despite its name, it returns the row object and reports the column through buttonIndex. That
    /// is the last button whose item equals item, and buttonIndex is left unchanged if none
    /// matches. It returns null when GetScrollItem gives no UiCampMenuItemListItem for that row.
    /// </summary>
    UiCampMenuItemListItem GetScrollItemIndex(Item item, ref int buttonIndex)
    {
        var scrollItemIndex = m_itemList.IndexOf(item) / m_scrollItemBase.selectUiNum;
        var scrollItem = m_infiniteScrollView.GetScrollItem(scrollItemIndex);
        var campItem = scrollItem as UiCampMenuItemListItem;
        if (campItem == null)
        {
            return null;
        }

        for (int i = 0; i < campItem.m_selectUis.Length; i++)
        {
            if (item == campItem.GetClickedItem(campItem.m_selectUis[i]))
            {
                buttonIndex = i;
            }
        }

        return campItem;
    }

    /// <summary>
    /// If the item's row has no row object yet, the view scrolls to that row and the lookup is
    /// retried once. Auto-scroll and UpdateItems then run in both cases so the view shows the
    /// selection.
    /// </summary>
    void SetSelectScrollItem(Item item)
    {
        if (item == null)
        {
            SetSelectUi(null);
            return;
        }

        int buttonIndex = 0;
        UiCampMenuItemListItem scrollItem = GetScrollItemIndex(item, ref buttonIndex);
        if (scrollItem != null)
        {
            SetSelectUi(scrollItem.m_selectUis[buttonIndex], false);
        }
        else
        {
            m_infiniteScrollView.Scroll(itemList.IndexOf(item) / m_scrollItemBase.selectUiNum, true);
            scrollItem = GetScrollItemIndex(item, ref buttonIndex);
            if (scrollItem != null)
            {
                SetSelectUi(scrollItem.m_selectUis[buttonIndex], false);
            }
        }
        m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
        m_infiniteScrollView.UpdateItems();
    }

    void SetSelectScrollItem(int index)
    {
        // Clamps into the list range, for example index 9 with 5 items selects item 4.
        index = Mathf.Clamp(index, 0, itemList.Count - 1);
        SetSelectScrollItem(itemList[index]);
    }

    /// <summary>
    /// The first call marks the selected item. The second call swaps the two in ItemManager,
    /// rebuilds the list in the new order, selects the marked item at its new position and leaves
    /// swap mode. Both calls refresh the marker and play the decide sound.
    /// </summary>
    void Swap()
    {
        if (selectingUi == null)
        {
            return;
        }

        var item = selectingUi.m_parentScrollItem as UiCampMenuItemListItem;
        if (item != null)
        {
            Item selectItem = item.GetClickedItem(selectingUi);
            if (m_swappingItem == null)
            {
                m_swappingItem = selectItem;
            }
            else
            {
                SingletonMonoBehaviour<ItemManager>.instance.SwapItem(m_swappingItem, selectItem);
                CreateItemList();
                UpdateScrollView();
                SetSelectScrollItem(m_swappingItem);
                m_swappingItem = null;
            }

            UpdateSelectedItemCursor();
            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.DECIDE);
        }
    }

    /// <summary>
    /// Sorts only in ItemManager. m_itemList keeps its old order until CreateItemList runs, which
    /// OnBtnSortClicked does next.
    /// </summary>
    void Sort(ItemSort sort)
    {
        switch (m_category)
        {
            case Category.Consumption:
                {
                    SingletonMonoBehaviour<ItemManager>.instance.SortItemList(ItemCategory.Consumption, sort);
                }
                break;

            case Category.Memory:
                {
                    SingletonMonoBehaviour<ItemManager>.instance.SortItemList(ItemCategory.Memory, sort);
                }
                break;

            case Category.Material:
                {
                    SingletonMonoBehaviour<ItemManager>.instance.SortItemList(ItemCategory.Material, sort);
                }
                break;

            case Category.Ingredient:
                {
                    SingletonMonoBehaviour<ItemManager>.instance.SortItemList(ItemCategory.Ingredient, sort);
                }
                break;

            case Category.Valuable:
                {
                    SingletonMonoBehaviour<ItemManager>.instance.SortItemList(ItemCategory.Valuable, sort);
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Copies ItemManager's list for the current category and keeps only entries with
    /// possessionNumber above 0, preserving the manager's order. An unknown category leaves the
    /// list empty.
    /// </summary>
    void CreateItemList()
    {
        m_itemList.Clear();
        var allItemList = new List<Item>();
        switch (m_category)
        {
            case Category.Consumption:
                {
                    allItemList.AddRange(SingletonMonoBehaviour<ItemManager>.instance.GetItemList(ItemCategory.Consumption));
                }
                break;

            case Category.Memory:
                {
                    allItemList.AddRange(SingletonMonoBehaviour<ItemManager>.instance.GetItemList(ItemCategory.Memory));
                }
                break;

            case Category.Material:
                {
                    allItemList.AddRange(SingletonMonoBehaviour<ItemManager>.instance.GetItemList(ItemCategory.Material));
                }
                break;

            case Category.Ingredient:
                {
                    allItemList.AddRange(SingletonMonoBehaviour<ItemManager>.instance.GetItemList(ItemCategory.Ingredient));
                }
                break;

            case Category.Valuable:
                {
                    allItemList.AddRange(SingletonMonoBehaviour<ItemManager>.instance.GetItemList(ItemCategory.Valuable));
                }
                break;

            default:
                break;
        }

        for (int i = 0; i < allItemList.Count; i++)
        {
            if (allItemList[i].possessionNumber > 0)
            {
                m_itemList.Add(allItemList[i]);
            }
        }
    }

    void SetCategory()
    {
        // Re-parents the highlight under the current category's button. worldPositionStays false
        // keeps its local offset.
        m_transSelectedCategoryUi.SetParent(m_btnCategory[(int)m_category].transform, false);

        ItemCategory itemCategory = ItemCategory.Invalid;

        switch (m_category)
        {
            case Category.Consumption:
                {
                    itemCategory = ItemCategory.Consumption;
                }
                break;

            case Category.Memory:
                {
                    itemCategory = ItemCategory.Memory;
                }
                break;

            case Category.Material:
                {
                    itemCategory = ItemCategory.Material;
                }
                break;

            case Category.Ingredient:
                {
                    itemCategory = ItemCategory.Ingredient;
                }
                break;

            case Category.Valuable:
                {
                    itemCategory = ItemCategory.Valuable;
                }
                break;

            default:
                break;
        }

        // Sets the category icon. The list and scroll view are then rebuilt and the selection
        // returns to the first item.
        m_imgSelectedCategoryUi.sprite = UiCommon.GetItemCategoryIconSprite(itemCategory);

        CreateItemList();
        InitializeScrollView();
    }

    void SetCategory(Category category)
    {
        m_category = category;

        SetCategory();
    }

    /// <summary>
    /// Repairs the selection after a use may have emptied a slot. It does nothing while the clicked
    /// button is still active, and selects the default UI when the list is empty. Otherwise it
    /// relies on button and row GameObject names being integers. A button named n above 0 selects
    /// m_selectUis[n-1] of the same row. A button named 0 selects the last button of the row named
    /// one lower, wrapping from 0 to the last row object, or the default UI if that row is
    /// inactive. A name that does not parse leaves the selection unchanged.
    /// </summary>
    void CheckSelectUi()
    {
        if(m_clickedUi.isActiveAndEnabled)
        {
            return;
        }

        if (m_itemList.Count <= 0)
        {
            SetSelectUi(m_defaultSelectUi, false);
            return;
        }

        int clickedUiChildNo = 0;
        if(int.TryParse(m_clickedUi.name,out clickedUiChildNo) == false)
        {
            return;
        }

        if(clickedUiChildNo > 0)
        {
            SetSelectUi(m_clickedItem.m_selectUis[clickedUiChildNo-1], false);
        }
        else
        {
            int clickedItemNameNum = 0;
            if (int.TryParse(m_clickedItem.name, out clickedItemNameNum) == false)
            {
                return;
            }

            int selectItemNameNum = clickedItemNameNum - 1;
            if (selectItemNameNum < 0)
            {
                selectItemNameNum = m_infiniteScrollView.m_scrollItemList.Count - 1;
            }

            var item = m_infiniteScrollView.m_scrollItemList.Find(x => x.name == selectItemNameNum.ToString()) as UiCampMenuItemListItem;

            if(item != null && item.isActiveAndEnabled == true)
            {
                SetSelectUi(item.m_selectUis[item.selectUiNum - 1], false);
            }
            else
            {
                SetSelectUi(m_defaultSelectUi, false);
            }
        }
    }

    /// <summary>
    /// Parents the swap marker to the marked item's button, for example list position 7 at 3 per
    /// row gives row 2 and button 1. Outside swap mode the marker is hidden.
    /// </summary>
    void UpdateSelectedItemCursor()
    {
        if(m_swappingItem == null)
        {
            m_transSelectedItemUi.gameObject.SetActive(false);
        }
        else
        {
            m_transSelectedItemUi.gameObject.SetActive(true);
            int scrollItemIndex = m_itemList.FindIndex(x => x == m_swappingItem) / m_scrollItemBase.selectUiNum;
            int buttonIndex = m_itemList.FindIndex(x => x == m_swappingItem) % m_scrollItemBase.selectUiNum;
            UiInfiniteScrollItemBase scrollItem = m_infiniteScrollView.GetScrollItem(scrollItemIndex);
            m_transSelectedItemUi.transform.SetParent(scrollItem.m_selectUis[buttonIndex].transform, false);

        }
    }

    /// <summary>
    /// In all-select mode one all-select action is registered and the per-character buttons are
    /// disabled. Otherwise each character button calls OnBtnCharacterInformationClicked.
    /// m_usingItem must already be set, because its name is shown here.
    /// </summary>
    void OpenCharacterInformation(bool allSelect = false)
    {
        m_uiCampMenuWindow.OpenCharacterInformation(allSelect);

        if (allSelect == true)
        {
            m_uiCampMenuWindow.SetCharacterInformationAllSelectAction(OnBtnCharacterInformationClicked);
        }
        else
        {
            m_uiCampMenuWindow.SetCharacterInformationClickedAction(OnBtnCharacterInformationClicked);
        }
        m_uiCampMenuWindow.SetEnableCharacterInformationButton(!allSelect);
        m_txtItemName.text = UiCommon.GetItemNameText(m_usingItem.itemId);

        PlayAnimationTransitionToItemUse();
    }

    /// <summary>
    /// Closes the panel, returns the selection to the button used to pick the item, refreshes the
    /// swap marker and plays the return animation.
    /// </summary>
    void BackFromCharacterInformation()
    {
        m_uiCampMenuWindow.CloseCharacterInformation();
        SetSelectUi(m_clickedUi, false);
        UpdateSelectedItemCursor();

        PlayAnimationReturnFromItemUse();
    }

    /// <summary>
    /// Edge wrapping and paging stop while the character panel is open.
    /// </summary>
    bool IsEnableMoveCursor()
    {
        if (m_uiCampMenuWindow.IsOpenCharacterInformation() == true)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Category change is blocked while the character panel is open or a swap is pending.
    /// </summary>
    bool IsEnableChangeCategory()
    {
        if (m_uiCampMenuWindow.IsOpenCharacterInformation() == true)
        {
            return false;
        }

        if (m_swappingItem != null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Uses the same two conditions for sorting. Update also uses it to pick the normal help window
    /// or close it.
    /// </summary>
    bool IsEnableSort()
    {
        if (m_uiCampMenuWindow.IsOpenCharacterInformation() == true)
        {
            return false;
        }

        if (m_swappingItem != null)
        {
            return false;
        }

        return true;
    }
}
}
