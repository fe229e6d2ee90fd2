/*
 * Drives a record list window: a pooled infinite scroll of UiRecordListItem cells whose item count
 * and meaning depend on the state of the linked UiRecordWindow. Open builds or refreshes the cells
 * and resets the selection trackers. Each frame, Update follows the highlighted cell to page the
 * list, refresh the shining point panel or open a large detail view. Close reports the clicked
 * index through the callback given to Open. In the story summary and glossary states, moving off
 * an entry or closing the window marks the last highlighted entry as browsed in save data and
 * redraws its cell.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public class UiRecordListWindow : UiBaseWindow
    {
        // 無限スクロールのセルベースのオブジェクト
        [SerializeField]
        private UiInfiniteScrollItemBase m_scrollItemBase;

        [SerializeField]
        private GameObject m_goShiningPoint;
        [SerializeField]
        private Text m_txtShiningPointCount;
        [SerializeField]
        private Text m_txtShiningPointMax;
        [SerializeField]
        private GameObject m_goShiningPointComplete;

        [SerializeField]
        private UiRecordWindow m_uiRecordWindow;
        [SerializeField]
        private UiRecordWindowCharacter m_uiRecordWindowCharacter;
        [SerializeField]
        private UiAutoScrollToSelectedItem m_uiAutoScrollToSelectedItem;

        /// <summary>
        /// Callback given to Open; Close passes it selectedIndex, which stays -1 unless a list item
        /// was clicked.
        /// </summary>
        private Action<int> m_onClose;
        /// <summary>
        /// Area id shown in the shining point panel. It holds a value taken from areaIdList, not a
        /// list position, and -1 means the panel is hidden.
        /// </summary>
        private int m_areaIndex;
        /// <summary>
        /// m_selectingIndex is the list index whose large detail was last opened in the summary or
        /// glossary states. m_prevSelectIndex holds that value as it was at the end of the previous
        /// frame. Both start at -1, meaning nothing has been highlighted yet.
        /// </summary>
        private int m_selectingIndex = -1;
        private int m_prevSelectIndex = -1;

        public override bool showing
        {
            get
            {
                return gameObject.activeSelf;
            }
        }

        public string[] listTextIds { get; private set; }

        public int selectedIndex { get; private set; }

        /// <summary>
        /// Starts hidden, routes clicks on cells to OnBtnListItemClicked and builds the scroll with
        /// 0 items until Open supplies a count.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            SetActive(false);

            SetScrollItemClickUiAction(OnBtnListItemClicked);

            // まだアイテムがないスクロールビューを初期化
            // Scroll data set to the number of items
            m_infiniteScrollView.Initialize(0);
        }

        /// <summary>
        /// Does nothing while the camp menu plays a child animation, so no input is read and no
        /// detail is opened mid transition.
        /// </summary>
        protected override void Update()
        {
            if (SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.isPlayingChildAnimation)
            {
                return;
            }

            // Keeps the selection from before the base step. Comparing it afterwards lets the
            // jumps below run only when the base input handling left the highlight where it was.
            UiSelectableController tempSelectUi = selectingUi;

            base.Update();
            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.ListSwitchCategory);

            if (selectingUi == tempSelectUi && selectingUi != null)
            {
                // When down did not move the highlight, for example on the last item, it jumps to
                // item 0. Up likewise jumps to the last item, itemMaxCount - 1.
                if (inputDown)
                {
                    m_infiniteScrollView.Scroll(0, true);
                    var item = m_infiniteScrollView.GetScrollItem(0) as UiRecordListItem;
                    if (item != null)
                    {
                        SetSelectUi(item.m_selectUis[0], true);
                    }
                }
                else if (inputUp)
                {
                    var index = m_infiniteScrollView.itemMaxCount - 1;
                    m_infiniteScrollView.Scroll(index, true);
                    var item = m_infiniteScrollView.GetScrollItem(index) as UiRecordListItem;
                    if (item != null)
                    {
                        SetSelectUi(item.m_selectUis[0], true);
                    }
                }

                if (inputR2 || repeatR2)
                {
                    if (selectingUi.m_parentScrollItem == null)
                    {
                        return;
                    }

                    // R2 pages forward by the number of visible items and clamps to the last
                    // index: from index 3 with 6 visible and 8 items, 3 + 6 = 9 is clamped to 7.
                    // The early return above also skips the state handling and browsed tracking
                    // for that frame.
                    int index = selectingUi.m_parentScrollItem.index;
                    index += m_infiniteScrollView.displayItemNum;
                    index = Mathf.Min(index, m_infiniteScrollView.itemMaxCount - 1);
                    m_infiniteScrollView.Scroll(index, true);
                    SetSelectUi(m_infiniteScrollView.GetScrollItem(index).m_selectUis[0], true);
                    m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
                }
                else if (inputL2 || repeatL2)
                {
                    if (selectingUi.m_parentScrollItem == null)
                    {
                        return;
                    }

                    // L2 pages back the same way, clamped at 0: from index 3 with 6 visible, 3 - 6
                    // = -3 becomes 0.
                    int index = selectingUi.m_parentScrollItem.index;
                    index -= m_infiniteScrollView.displayItemNum;
                    index = Mathf.Max(index, 0);
                    m_infiniteScrollView.Scroll(index, true);
                    SetSelectUi(m_infiniteScrollView.GetScrollItem(index).m_selectUis[0], true);
                    m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
                }
            }

            // Reacts to the highlighted cell's list index; an index past the end of the current
            // state's list is ignored.
            switch (m_uiRecordWindow.state)
            {
                case UiRecordWindow.State.LocationTop:
                    if (selectingUi != null)
                    {
                        var selectUi = selectingUi.m_parentScrollItem as UiRecordListItem;
                        if (selectUi != null)
                        {
                            var index = selectUi.index;
                            if (index < m_uiRecordWindow.areaIdList.Count)
                            {
                                // Only a change of area id reloads the counts, so holding the
                                // highlight on one area does not rewrite the texts every frame.
                                if (m_areaIndex != m_uiRecordWindow.areaIdList[index])
                                {
                                    m_areaIndex = m_uiRecordWindow.areaIdList[index];
                                    OpenShiningPoint();
                                }
                            }
                        }
                    }
                    break;

                case UiRecordWindow.State.StorySummary:
                    if (selectingUi != null)
                    {
                        var selectUi = selectingUi.m_parentScrollItem as UiRecordListItem;
                        if (selectUi != null)
                        {
                            var index = selectUi.index;
                            if (index < m_uiRecordWindow.summaryInfoList.Count)
                            {
                                // The large detail opens only when the index changes. Storing the
                                // index in m_selectingIndex also feeds the browsed tracking at the
                                // end of Update.
                                if (m_selectingIndex != index)
                                {
                                    m_selectingIndex = index;
                                    m_uiRecordWindow.OpenDetailLarge(m_uiRecordWindow.summaryInfoList[index].m_id);
                                }
                            }
                        }
                    }
                    break;

                case UiRecordWindow.State.StoryGlossary:
                    if (selectingUi != null)
                    {
                        var selectUi = selectingUi.m_parentScrollItem as UiRecordListItem;
                        if (selectUi != null)
                        {
                            var index = selectUi.index;
                            if (index < m_uiRecordWindow.glossaryInfoList.Count)
                            {
                                if (selectUi != null)
                                {
                                    if (m_selectingIndex != index)
                                    {
                                        m_selectingIndex = index;
                                        m_uiRecordWindow.OpenDetailLarge(m_uiRecordWindow.glossaryInfoList[index].m_id);
                                    }
                                }
                            }
                        }
                    }
                    break;
            }

            // Order matters: UpdateBrowsed reads m_prevSelectIndex while it still holds the entry
            // just left, and only then is it overwritten. Moving from entry 2 to entry 5 marks
            // entry 2 as browsed.
            if (m_selectingIndex != m_prevSelectIndex)
            {
                UpdateBrowsed();
            }
            m_prevSelectIndex = m_selectingIndex;
        }

        // このウィンドウ表示中に、「リストの各項目が選択された」時のイベントハンドラを指定する
        private void OnBtnListItemClicked(UiSelectableController clickedUi)
        {
            // Clicks on cells that are not UiRecordListItem, or whose item is not active and
            // enabled, are ignored.
            var clickedItem = clickedUi.m_parentScrollItem as UiRecordListItem;

            //NullCHK
            if (clickedItem == null || (clickedItem != null && !clickedItem.isActiveAndEnabled))
            {
                return;
            }

            // Summary and glossary entries are browsed only by highlighting, so a click there
            // neither sets selectedIndex nor closes the window.
            switch (m_uiRecordWindow.state)
            {
                case UiRecordWindow.State.StoryGlossary:
                case UiRecordWindow.State.StorySummary:
                    return;
                default:
                    break;
            }

            // 選択したインデックスの値:選択された要素のNoのため0から始まる値
            selectedIndex = clickedItem.index;
            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.DECIDE);

            // ウィンドウを閉じる
            Close();
        }

        // windowを開く。
        public void Open(Action<int> onClose, bool isInit = true, int defaultIndex = 0)
        {
            // Reset so that closing without a click reports -1 to the callback.
            selectedIndex = -1;

            m_onClose = onClose;

            SetActive(true);

            // isInit rebuilds the scroll for the current state's item count and highlights
            // defaultIndex. Otherwise the existing cells are only redrawn, keeping their positions
            // and item count.
            if (isInit)
            {
                InitializeScrollView(defaultIndex);
            }
            else
            {
                UpdateScrollView();
            }

            // Both trackers restart at -1, so the first highlight after opening marks nothing as
            // browsed.
            m_selectingIndex = -1;
            m_prevSelectIndex = -1;

            m_uiRecordWindow.CloseDetail();
            m_uiRecordWindow.CloseDetailLarge();
            m_uiRecordWindow.CloseDescription();

            switch (m_uiRecordWindow.state)
            {
                case UiRecordWindow.State.LocationTop:
                    // -1 makes OpenShiningPoint hide the panel now; Update shows it again once a
                    // highlighted cell yields an area id.
                    m_areaIndex = -1;
                    OpenShiningPoint();
                    break;
                default:
                    CloseShiningPoint();
                    break;
            }
        }

        // windowを閉じる。
        public void Close(bool disableOnClose = false)
        {
            // Returns at once when already hidden, so a second Close neither marks an entry nor
            // calls the callback again.
            if (!showing)
            {
                return;
            }

            // Marks the entry highlighted last as browsed, since no later selection change will
            // reach it.
            UpdateBrowsed();

            SetActive(false);

            // With disableOnClose the window hides without notifying the caller.
            if (!disableOnClose)
            {
                m_onClose.Call(selectedIndex);
            }
        }

        // スクロールビューを有効・無効の切り替え
        private void SetActiveScrollView(bool isActive)
        {
            // Shows or hides the scroll rect and switches selection and clicks on each cell's
            // first selectable along with it.
            m_scrollRect.gameObject.SetActive(isActive);

            for (int i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; i++)
            {
                var selectUi = m_infiniteScrollView.m_scrollItemList[i].m_selectUis[0];
                if (isActive)
                {
                    selectUi.EnableSelect();
                    selectUi.EnableClick();
                }
                else
                {
                    selectUi.DisableSelect();
                    selectUi.DisableClick();
                }
            }
        }

        private void InitializeScrollView(int selectIndex = 0)
        {
            SetActiveScrollView(true);
            int itemCount = 0;
            // Item count per state: the three character states share playerInfoList, the
            // ingredient type list has a fixed 5 entries, and any state not named falls back to
            // textIdList.
            switch (m_uiRecordWindow.state)
            {
                // プレイヤーキャラスキル画面
                case UiRecordWindow.State.SpritniteSkillCharacter:
                case UiRecordWindow.State.SpritniteCounterCharacter:
                case UiRecordWindow.State.ItemWeaponCharacter:
                    itemCount = m_uiRecordWindow.playerInfoList.Count;
                    break;
                case UiRecordWindow.State.LocationTop:
                    itemCount = m_uiRecordWindow.areaIdList.Count;
                    break;
                case UiRecordWindow.State.ItemIngredientType:
                    itemCount = 5;
                    break;
                case UiRecordWindow.State.StorySummary:
                    itemCount = m_uiRecordWindow.summaryInfoList.Count;
                    break;
                case UiRecordWindow.State.StoryGlossary:
                    itemCount = m_uiRecordWindow.glossaryInfoList.Count;
                    break;
                default:
                    itemCount = m_uiRecordWindow.textIdList.Count;
                    break;
            }

            m_infiniteScrollView.Initialize(itemCount);

            // selectIndex indexes the pooled cell list. The highlight goes to the cell at that
            // position before the view scrolls to the same item index. With no items the selection
            // is cleared.
            if (itemCount > 0)
            {
                SetSelectUi(m_infiniteScrollView.m_scrollItemList[selectIndex].m_selectUis[0]);
            }
            else
            {
                SetSelectUi(null);
            }
            m_infiniteScrollView.Scroll(selectIndex, true);
        }

        private void UpdateScrollView()
        {
            // Redraws each cell with the index it already holds, so changed data shows without
            // rebuilding the scroll.
            for (int i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; i++)
            {
                var item = m_infiniteScrollView.m_scrollItemList[i] as UiRecordListItem;
                if (item == null)
                {
                    continue;
                }

                item.UpdateItem(item.index);
            }
        }

        private void OpenShiningPoint()
        {
            // A negative area id means no area is highlighted, so the panel is hidden instead.
            if (m_areaIndex < 0)
            {
                CloseShiningPoint();
                return;
            }

            m_goShiningPoint.SetActive(true);
            int count = m_uiRecordWindow.GetShiningPointCount(m_areaIndex);
            int max = m_uiRecordWindow.GetShiningPointMax(m_areaIndex);
            m_txtShiningPointCount.text = count.ToString();
            m_txtShiningPointMax.text = max.ToString();
            // The complete mark shows once the count reaches the maximum, e.g. 10 of 10, and also
            // when the count is above it.
            m_goShiningPointComplete.SetActive(count >= max);
        }

        private void CloseShiningPoint()
        {
            m_goShiningPoint.SetActive(false);
        }

        /// <summary>
        /// Marks the entry at m_prevSelectIndex as browsed, both in save data and in the cached
        /// list, then redraws its cell so it reflects the new flag.
        /// </summary>
        private void UpdateBrowsed()
        {
            // Nothing to mark before any entry has been highlighted.
            if (m_prevSelectIndex < 0)
            {
                return;
            }

            switch (m_uiRecordWindow.state)
            {
                case UiRecordWindow.State.StorySummary:
                    // An out-of-range or already browsed entry returns early, skipping both the
                    // save write and the redraw.
                    if (m_uiRecordWindow.summaryInfoList.Count <= m_prevSelectIndex)
                    {
                        return;
                    }

                    if (m_uiRecordWindow.summaryInfoList[m_prevSelectIndex].m_isBrowsed)
                    {
                        return;
                    }

                    SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(m_uiRecordWindow.summaryInfoList[m_prevSelectIndex].m_id);
                    m_uiRecordWindow.summaryInfoList[m_prevSelectIndex].m_isBrowsed = true;
                    break;
                case UiRecordWindow.State.StoryGlossary:
                    if (m_uiRecordWindow.glossaryInfoList.Count <= m_prevSelectIndex)
                    {
                        return;
                    }

                    if (m_uiRecordWindow.glossaryInfoList[m_prevSelectIndex].m_isBrowsed)
                    {
                        return;
                    }

                    SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(m_uiRecordWindow.glossaryInfoList[m_prevSelectIndex].m_id);
                    m_uiRecordWindow.glossaryInfoList[m_prevSelectIndex].m_isBrowsed = true;
                    break;
            }

            // States other than summary and glossary skip the marking and only redraw the cell.
            // When no UiRecordListItem cell is returned for that index, nothing is redrawn.
            var item = m_infiniteScrollView.GetScrollItem(m_prevSelectIndex) as UiRecordListItem;
            if (item != null)
            {
                item.UpdateItem(m_prevSelectIndex);
            }
        }
    }
}
