/*
 * Shows one category of record entries (main characters, sub characters, machinery or enemies) as
 * a scrolling list with detail panels, using the lists held by the linked UiRecordWindow. Open
 * copies the chosen category into m_infoList, resets the selection and builds the scroll view.
 * Update then runs each frame: it sets the button help, keeps m_selectingIndex in step with the
 * highlighted list item, and switches between the Normal, Viewer, Voice and OriginalCommand modes.
 * UpdateDescription redraws the panels when the selection or mode changes. UpdateBrowsed saves the
 * browsed flag of the entry the cursor just left, and of the current entry on Close. Indexes into
 * m_infoList match the source list of the same category because Open adds one entry per source
 * item, in order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Garveto
{
    /// <summary>
    /// A UiBaseWindow whose visibility is the GameObject's active flag; Awake hides it, and Open is
    /// the way it is shown.
    /// </summary>
    public class UiRecordWindowCharacter : UiBaseWindow
    {
        /// <summary>
        /// Picks which UiRecordWindow list Open reads and how the detail panel, the help prompts
        /// and the Square action behave.
        /// </summary>
        public enum Type
        {
            CharacterMain,
            CharacterSub,
            Machinery,
            Enemy,
        }
        /// <summary>
        /// Window mode: Normal shows the list with details, Viewer hides the detail panels, and
        /// Voice and OriginalCommand open a sub window and hide the scroll list.
        /// </summary>
        public enum State
        {
            Normal,
            Viewer,
            Voice,
            OriginalCommand,
        }

        /// <summary>
        /// One list entry built by Open. The list fields point at the same list objects as the
        /// source record entry, so nothing is copied. Fields a category does not fill keep their
        /// defaults: empty strings and null lists.
        /// </summary>
        public class Info
        {
            public string m_id = string.Empty;
            public string m_nameId = string.Empty;
            public string m_uniqueTextId = string.Empty;
            public bool m_isBrowsed = false;
            public List<UiRecordWindow.VoiceInfo> m_voiceList = null;
            public List<UiRecordWindow.OriginalCommandInfo> m_originalCommandList = null;
            public List<UiRecordWindow.DropInfo> m_dropInfoList = null;
        }

        [SerializeField]
        UiInfiniteScrollItemBase m_scrollItemBase = null;
        [SerializeField]
        UiSelectableController m_btnViewer = null;
        [SerializeField]
        UiSelectableController m_btnOriginalCommand = null;
        [SerializeField]
        GameObject m_goDrop = null;
        [SerializeField]
        GameObject m_goKill = null;
        [SerializeField]
        GameObject m_goMachineryKill = null;
        [SerializeField]
        Image m_imgIconSetsunaKill = null;
        [SerializeField]
        Image m_imgIconMachineryKill = null;
        /// <summary>
        /// Kill status icons: index 0 is used when the kill is recorded and index 1 when it is not,
        /// so at least two sprites are needed.
        /// </summary>
        [SerializeField]
        Sprite[] m_spriteKillIcons = null;
        [SerializeField]
        UiRecordWindowVoice m_uiRecordWindowVoice = null;
        [SerializeField]
        UiRecordWindowOriginalCommand m_uiRecordWindowOriginalCommand = null;
        /// <summary>
        /// Source of every entry list, and owner of the detail and description panels and of the
        /// back input this window reads.
        /// </summary>
        [SerializeField]
        UiRecordWindow m_uiRecordWindow = null;
        /// <summary>
        /// These three arrays run in parallel, one slot per shown drop. UpdateDescription walks
        /// m_dropItemNames.Length slots, so the other two arrays need at least that many elements.
        /// </summary>
        [SerializeField]
        Text[] m_dropItemNames = null;
        [SerializeField]
        Image[] m_dropItemKeyIcons = null;
        [SerializeField]
        Image[] m_dropItemNewIcon = null;
        [SerializeField]
        UiAutoScrollToSelectedItem m_uiAutoScrollToSelectedItem = null;

        Type m_type = Type.CharacterMain;
        State m_state = State.Normal;
        /// <summary>
        /// Callback run by Close unless disableOnClose is set; it is cleared at the end of Close.
        /// </summary>
        System.Action m_onClose = null;
        /// <summary>
        /// Set by the two button click actions. Update clears both first and checks them after
        /// base.Update, so only a click registered between those two points is acted on.
        /// </summary>
        bool m_isClickedViewer = false;
        bool m_isClickedOriginalCommand = false;

        /// <summary>
        /// Index into m_infoList of the highlighted entry, or -1 for none. m_prevSelectIndex holds
        /// its value from the end of the previous Update, which lets UpdateBrowsed mark the entry
        /// just left.
        /// </summary>
        int m_selectingIndex = -1;
        int m_prevSelectIndex = -1;

        List<Info> m_infoList = new List<Info>();

        public override bool showing
        {
            get { return gameObject.activeSelf; }
        }

        public List<Info> infoList
        {
            get { return m_infoList; }
        }

        public Type type
        {
            get { return m_type; }
        }

        /// <summary>
        /// Id of the highlighted entry, or an empty string when no valid entry is selected, for
        /// example right after Open while the index is still -1.
        /// </summary>
        public string selectingId
        {
            get
            {
                if (m_selectingIndex < 0 || m_selectingIndex >= m_infoList.Count)
                {
                    return string.Empty;
                }
                return m_infoList[m_selectingIndex].m_id;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            SetActive(false);

            // Triangle fires the viewer button and Square the second button, whose action depends
            // on the type: the voice list or the original commands.
            AddInputToClickUi(KeyConfig.Triangle, m_btnViewer);
            AddInputToClickUi(KeyConfig.Square, m_btnOriginalCommand);
            AddClickUiAction(m_btnViewer, OnBtnViewerClicked);
            AddClickUiAction(m_btnOriginalCommand, OnBtnOriginalCommandClicked);

			m_btnViewer.DisableSelect();
			m_btnOriginalCommand.DisableSelect();

			SetScrollItemClickUiAction(OnBtnListItemClicked);
            // Starts with zero items; InitializeScrollView sets the real count on each Open.
            m_infiniteScrollView.Initialize(0);
        }

        /// <summary>
        /// Per-frame driver: help prompts, input gating, mode handling, wrap-around and paging,
        /// then browsed tracking. Every early return skips the browsed step and the
        /// m_prevSelectIndex update for that frame, so a pending index change is handled on a later
        /// frame.
        /// </summary>
        protected override void Update()
        {
            m_isClickedViewer = false;
            m_isClickedOriginalCommand = false;
            // Help prompt per type and mode. CharacterMain uses its default prompt for both Normal
            // and OriginalCommand, and Machinery opens no prompt while in Voice mode.
            switch (m_type)
            {
                case Type.CharacterMain:
                    switch (m_state)
                    {
                        case State.Viewer:
                            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.RecordViewModeEnd);
                            break;
                        case State.Voice:
                            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.RecordCharacterEnd);
                            break;
                        default:
                            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.RecordCharacter);
                            break;
                    }
                    break;
                case Type.Machinery:
                    switch (m_state)
                    {
                        case State.Normal:
                            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.RecordMachinery);
                            break;
                        case State.OriginalCommand:
                            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.RecordOriginalCommand);
                            break;
                        case State.Viewer:
                            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.RecordViewModeEnd);
                            break;
                    }
                    break;
                case Type.CharacterSub:
                case Type.Enemy:
                    if (m_state != State.Viewer)
                    {
                        SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.RecordViewMode);
                    }
                    else
                    {
                        SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.RecordViewModeEnd);
                    }
                    break;
            }

            // While a sub window is open, D-pad and left stick navigation of this list is turned
            // off.
            switch (m_state)
            {
                case State.Normal:
                case State.Viewer:
                    m_enableSelectDpad = true;
                    m_enableSelectLeftStick = true;
                    break;
                case State.Voice:
                case State.OriginalCommand:
                    m_enableSelectDpad = false;
                    m_enableSelectLeftStick = false;
                    break;
            }

            // Captured before base.Update so the wrap-around and paging code below can tell
            // whether base.Update already moved the selection this frame.
            UiSelectableController prevSelectUi = selectingUi;
            base.Update();
            switch (m_state)
            {
                case State.Normal:
                    // Back from the list closes the whole window, which also runs the onClose
                    // callback.
                    if (m_uiRecordWindow.isClickedBack)
                    {
                        SingletonMonoBehaviour<SoundManager>.instance.PlaySe(1);
                        Close();
                        return;
                    }
                    // Keeps m_selectingIndex in step with the highlighted item and redraws the
                    // details only when the index actually changes.
                    if (selectingUi != null)
                    {
                        UiRecordCharacterListItem item = selectingUi.m_parentScrollItem as UiRecordCharacterListItem;
                        if (item != null && m_selectingIndex != item.index)
                        {
                            m_selectingIndex = item.index;
                            UpdateDescription();
                        }
                    }

                    // Viewer mode keeps the list, but UpdateDescription hides the detail, drop and
                    // kill panels.
                    if (m_isClickedViewer)
                    {
                        m_state = State.Viewer;
                        UpdateDescription();
                        SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);
                        return;
                    }
                    // Square opens the voice window for main characters or the original command
                    // window for machinery, hiding the list. Other types take the press and do
                    // nothing, and nothing opens without a valid selection.
                    if (m_isClickedOriginalCommand)
                    {
                        switch (m_type)
                        {
                            case Type.CharacterMain:
                                if (m_selectingIndex >= 0 && m_infoList.Count > m_selectingIndex)
                                {
                                    m_state = State.Voice;
                                    m_scrollRect.gameObject.SetActive(false);
                                    m_uiRecordWindowVoice.Open(m_infoList[m_selectingIndex].m_id);
                                    SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);
                                }
                                break;
                            case Type.Machinery:
                                if (m_selectingIndex >= 0 && m_infoList.Count > m_selectingIndex)
                                {
                                    m_state = State.OriginalCommand;
                                    m_scrollRect.gameObject.SetActive(false);
                                    m_uiRecordWindowOriginalCommand.Open(m_infoList[m_selectingIndex].m_id);
                                    SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);
                                }
                                break;
                        }
                        return;
                    }
                    break;
                case State.Viewer:
                    if (selectingUi != null)
                    {
                        UiRecordCharacterListItem item = selectingUi.m_parentScrollItem as UiRecordCharacterListItem;
                        if (item != null && m_selectingIndex != item.index)
                        {
                            m_selectingIndex = item.index;
                            UpdateDescription();
                        }
                    }

                    // Back leaves Viewer mode and brings back the detail panel for the current
                    // entry.
                    if (m_uiRecordWindow.isClickedBack)
                    {
                        m_state = State.Normal;
                        UpdateDescription();
                        SingletonMonoBehaviour<SoundManager>.instance.PlaySe(1);
                        return;
                    }
                    break;
                case State.Voice:
                    if (m_uiRecordWindow.isClickedBack)
                    {
                        // Back is ignored in this mode unless the type matches the one whose sub
                        // window opened it.
                        if (m_type != Type.CharacterMain)
                        {
                            return;
                        }
                        m_state = State.Normal;
                        m_scrollRect.gameObject.SetActive(true);
                        m_uiRecordWindowVoice.Close(true);
                        // After the sub window closes, every live list item is redrawn at its
                        // current index.
                        for (int i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; ++i)
                        {
                            UiRecordCharacterListItem item = m_infiniteScrollView.m_scrollItemList[i] as UiRecordCharacterListItem;
                            if (item != null)
                            {
                                item.UpdateItem(item.index);
                            }
                        }
                        UpdateDescription();
                        SingletonMonoBehaviour<SoundManager>.instance.PlaySe(1);
                        return;
                    }
                    break;
                case State.OriginalCommand:
                    if (m_uiRecordWindow.isClickedBack)
                    {
                        if(m_type != Type.Machinery)
                        {
                            return;
                        }
                        m_state = State.Normal;
                        m_scrollRect.gameObject.SetActive(true);
                        m_uiRecordWindowOriginalCommand.Close(true);
                        for (int i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; ++i)
                        {
                            UiRecordCharacterListItem item = m_infiniteScrollView.m_scrollItemList[i] as UiRecordCharacterListItem;
                            if (item != null)
                            {
                                item.UpdateItem(item.index);
                            }
                        }
                        UpdateDescription();
                        SingletonMonoBehaviour<SoundManager>.instance.PlaySe(1);
                        return;
                    }
                    break;
            }

            // Wrap-around and paging run only when base.Update left the selection unchanged, no
            // sub window is open and there are at least two entries.
            if (prevSelectUi == selectingUi
                && m_state != State.Voice
                && m_state != State.OriginalCommand
                && m_infoList.Count > 1)
            {
                // Down with no movement jumps to the first entry and up to the last one; with 10
                // entries, up goes to index 9.
                if (inputDown)
                {
                    m_infiniteScrollView.Scroll(0);
                    UiRecordCharacterListItem item = m_infiniteScrollView.GetScrollItem(0) as UiRecordCharacterListItem;
                    if (item != null)
                    {
                        SetSelectUi(item.m_selectUis[0]);
                    }
                }
                else if (inputUp)
                {
                    int index = m_infoList.Count - 1;
                    m_infiniteScrollView.Scroll(index);
                    UiRecordCharacterListItem item = m_infiniteScrollView.GetScrollItem(index) as UiRecordCharacterListItem;
                    if (item != null)
                    {
                        SetSelectUi(item.m_selectUis[0]);
                    }
                }

                // R2 pages forward by the number of visible items, capped at the last item. Index
                // 3 with 8 visible and 10 items gives min(11, 9) = 9.
                if (inputR2 || repeatR2)
                {
                    int index = selectingUi.m_parentScrollItem.index;
                    index += m_infiniteScrollView.displayItemNum;
                    index = Mathf.Min(index, m_infiniteScrollView.itemMaxCount - 1);
                    m_infiniteScrollView.Scroll(index);
                    SetSelectUi(m_infiniteScrollView.GetScrollItem(index).m_selectUis[0]);
					m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
                }
                else if (inputL2 || repeatL2)
                {
                    // L2 pages back by the same amount, capped at 0. Index 3 with 8 visible gives
                    // max(-5, 0) = 0.
                    int index = selectingUi.m_parentScrollItem.index;
                    index -= m_infiniteScrollView.displayItemNum;
                    index = Mathf.Max(index, 0);
                    m_infiniteScrollView.Scroll(index);
                    SetSelectUi(m_infiniteScrollView.GetScrollItem(index).m_selectUis[0]);
					m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
                }
            }

            // Marks the previous entry as browsed once the cursor leaves it. After Open both
            // indexes are -1, so the first sync only records the new index, because UpdateBrowsed
            // returns early for -1.
            if (m_selectingIndex != m_prevSelectIndex)
            {
                UpdateBrowsed();
            }
            m_prevSelectIndex = m_selectingIndex;
        }

        void OnBtnListItemClicked(UiSelectableController clickedUi)
        {
            var item = clickedUi.m_parentScrollItem as UiRecordCharacterListItem;
            if (item == null) { return; }
            return;
        }

        void OnBtnViewerClicked(UiSelectableController clickedUi)
        {
            m_isClickedViewer = true;
        }

        void OnBtnOriginalCommandClicked(UiSelectableController clickedUi)
        {
            m_isClickedOriginalCommand = true;
        }

        /// <summary>
        /// Rebuilds the entry list from the UiRecordWindow list for the given type and shows the
        /// window. It does nothing while the window is already showing, and it resets the state to
        /// Normal on each open.
        /// </summary>
        public void Open(Type type, System.Action onClose = null)
        {
            if (showing) { return; }

            m_type = type;
            m_state = State.Normal;

            m_infoList.Clear();
            switch (m_type)
            {
                case Type.CharacterMain:
                    for (int i = 0; i < m_uiRecordWindow.playerInfoList.Count; ++i)
                    {
                        Info info = new Info();
                        info.m_id = m_uiRecordWindow.playerInfoList[i].m_id;
                        // A null or empty unique text id leaves the default empty string.
                        if (!m_uiRecordWindow.playerInfoList[i].m_uniqueTextId.IsNullOrEmpty())
                        {
                            info.m_uniqueTextId = m_uiRecordWindow.playerInfoList[i].m_uniqueTextId;
                        }
                        info.m_isBrowsed = m_uiRecordWindow.playerInfoList[i].m_isBrowsed;
                        info.m_voiceList = m_uiRecordWindow.playerInfoList[i].m_voiceList;
                        m_infoList.Add(info);
                    }
                    break;
                case Type.CharacterSub:
                    for (int i = 0; i < m_uiRecordWindow.npcInfoList.Count; ++i)
                    {
                        Info info = new Info();
                        info.m_id = m_uiRecordWindow.npcInfoList[i].m_id;
                        if (!m_uiRecordWindow.npcInfoList[i].m_uniqueTextId.IsNullOrEmpty())
                        {
                            info.m_uniqueTextId = m_uiRecordWindow.npcInfoList[i].m_uniqueTextId;
                        }
                        // Sub characters and enemies read the browsed flag from save data by entry
                        // id; main characters take it from the player list entry.
                        info.m_isBrowsed = SingletonMonoBehaviour<SaveDataManager>.instance.IsRecordBrowsed(info.m_id);
                        m_infoList.Add(info);
                    }
                    break;
                case Type.Machinery:
                    for (int i = 0; i < m_uiRecordWindow.machineryInfoList.Count; ++i)
                    {
                        Info info = new Info();
                        info.m_id = m_uiRecordWindow.machineryInfoList[i].m_id;
                        // Machinery reads its browsed flag by m_machineryId rather than by entry
                        // id. Original commands come from the dictionary keyed by entry id and
                        // stay null when the key is absent.
                        info.m_isBrowsed = SingletonMonoBehaviour<SaveDataManager>.instance.IsRecordBrowsed(m_uiRecordWindow.machineryInfoList[i].m_machineryId);
                        if (m_uiRecordWindow.originalCommandInfoDic.ContainsKey(info.m_id))
                        {
                            info.m_originalCommandList = m_uiRecordWindow.originalCommandInfoDic[info.m_id];
                        }
                        m_infoList.Add(info);
                    }
                    break;
                case Type.Enemy:
                    // A null enemy list leaves the window with no entries.
                    if (m_uiRecordWindow.enemyInfoList != null)
                    {
                    for (int i = 0; i < m_uiRecordWindow.enemyInfoList.Count; ++i)
                    {
                        Info info = new Info();
                        info.m_id = m_uiRecordWindow.enemyInfoList[i].m_id;
                        info.m_nameId = m_uiRecordWindow.enemyInfoList[i].m_nameId;
                        info.m_isBrowsed = SingletonMonoBehaviour<SaveDataManager>.instance.IsRecordBrowsed(info.m_id);
                        info.m_dropInfoList = m_uiRecordWindow.enemyInfoList[i].m_dropInfoList;
                        m_infoList.Add(info);
                    }
                    }
                    break;
            }

            m_scrollRect.gameObject.SetActive(true);
            SetActive(true);
            // Closes any sub window left open from an earlier visit.
            m_uiRecordWindowVoice.Close(true);
            m_uiRecordWindowOriginalCommand.Close(true);
            // The machinery kill indicator is shown only when the game manager reports machinery
            // as enabled.
            m_goMachineryKill.SetActive(SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinery());

            InitializeScrollView();
            // Both indexes start at -1, so UpdateDescription below hides the panels until the
            // first Update syncs the selection and loads its details.
            m_selectingIndex = -1;
            m_prevSelectIndex = -1;
            UpdateDescription();

            // The callback is stored last; Close reads it.
            m_onClose = onClose;
        }

        /// <summary>
        /// Saves the browsed flag of the current entry, which equals m_prevSelectIndex after a
        /// completed Update. It then clears the list and hides the window; disableOnClose skips the
        /// callback.
        /// </summary>
        public void Close(bool disableOnClose = false)
        {
            if (!showing) { return; }

            UpdateBrowsed();

            infoList.Clear();

            m_uiRecordWindowVoice.Close(true);
            m_uiRecordWindowOriginalCommand.Close(true);
            SetActive(false);
            if (!disableOnClose)
            {
                m_onClose.Call();
            }
            m_onClose = null;
        }

        void SetActiveScrollView(bool isActive)
        {
            m_scrollRect.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Sizes the scroll view to the entry count and selects the first item, or nothing when the
        /// list is empty.
        /// </summary>
        void InitializeScrollView()
        {
            SetActiveScrollView(true);
            m_infiniteScrollView.Initialize(infoList.Count);

            if (infoList.Count > 0)
            {
                SetSelectUi(m_infiniteScrollView.m_scrollItemList[0].m_selectUis[0], false);
            }
            else
            {
                SetSelectUi(null, false);
            }
        }

        /// <summary>
        /// Redraws the panels for m_selectingIndex and m_state, always closing the general
        /// description first.
        /// </summary>
        void UpdateDescription()
        {
            m_uiRecordWindow.CloseDescription();
            // With no valid selection, every panel is hidden.
            if (m_selectingIndex < 0 || m_infoList.Count <= m_selectingIndex)
            {
                m_uiRecordWindow.CloseDetail();
                m_uiRecordWindow.CloseDetailLarge();
                m_goDrop.SetActive(false);
                m_goKill.SetActive(false);
                return;
            }
            // Viewer and OriginalCommand hide all panels. Voice falls through and keeps the type's
            // detail.
            switch (m_state)
            {
                case State.Viewer:
                case State.OriginalCommand:
                    m_uiRecordWindow.CloseDetail();
                    m_uiRecordWindow.CloseDetailLarge();
                    m_goDrop.SetActive(false);
                    m_goKill.SetActive(false);
                    return;
            }

            switch (m_type)
            {
                case Type.CharacterMain:
                    m_goDrop.SetActive(false);
                    m_goKill.SetActive(false);
                    m_uiRecordWindow.OpenDetailLarge(m_infoList[m_selectingIndex].m_uniqueTextId);
                    break;
                case Type.CharacterSub:
                    m_goDrop.SetActive(false);
                    m_goKill.SetActive(false);
                    m_uiRecordWindow.OpenDetailLarge(m_infoList[m_selectingIndex].m_uniqueTextId);
                    break;
                case Type.Machinery:
                    // Machinery entries store the player id, so the detail id is looked up through
                    // master player data.
                    MstPlayerData.Param playerData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlayerData(m_infoList[m_selectingIndex].m_id);
                    m_uiRecordWindow.OpenDetailLarge(playerData.m_machineryId);
                    m_goDrop.SetActive(false);
                    m_goKill.SetActive(false);
                    break;
                case Type.Enemy:
                    m_goDrop.SetActive(true);
                    // The enemy record is found by id in the source list, and its drop list drives
                    // the slots below.
                    UiRecordWindow.EnemyInfo enemyInfo = m_uiRecordWindow.enemyInfoList.Find(x => x.m_id == m_infoList[m_selectingIndex].m_id);
                    // Each drop slot takes one of four looks. Past the drop count, all three parts
                    // hide. Not released shows the key icon with placeholder text. Released but
                    // not dropped hides the key and keeps the placeholder. Released and dropped
                    // shows the item name, with the new icon only while the drop is not yet
                    // browsed.
                    for (int i = 0; i < m_dropItemNames.Length; i++)
                    {
                        if (i >= enemyInfo.m_dropInfoList.Count)
                        {
                            m_dropItemNewIcon[i].gameObject.SetActive(false);
                            m_dropItemNames[i].gameObject.SetActive(false);
                            m_dropItemKeyIcons[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            m_dropItemNames[i].gameObject.SetActive(true);
                            m_dropItemKeyIcons[i].gameObject.SetActive(true);
                            var dropInfo = enemyInfo.m_dropInfoList[i];
                            if (dropInfo.m_isReleased)
                            {
                                m_dropItemKeyIcons[i].gameObject.SetActive(false);
                                if (dropInfo.m_isDroped)
                                {
                                    if (dropInfo.m_isBrowsed)
                                    {
                                        m_dropItemNewIcon[i].gameObject.SetActive(false);
                                        //released and dropped and browsed
                                    }
                                    else
                                    {
                                        m_dropItemNewIcon[i].gameObject.SetActive(true);
                                        //released and dropped but not browsed
                                        dropInfo.m_isBrowsed = true;
                                        // Saves the drop as browsed by ORing its bit into the
                                        // enemy's mask; m_index 3 gives 1 << 3 = 8.
                                        SingletonMonoBehaviour<SaveDataManager>.instance.OrEnemyDropItemBrowsed(m_infoList[m_selectingIndex].m_id, (uint)(1 << dropInfo.m_index));
                                    }
                                    m_dropItemNames[i].text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(dropInfo.m_id);
                                }
                                else
                                {
                                    //released but not dropped
                                    m_dropItemNewIcon[i].gameObject.SetActive(false);
                                    m_dropItemNames[i].text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0043");
                                }
                            }
                            else
                            {
                                m_dropItemNewIcon[i].gameObject.SetActive(false);
                                //not released
                                m_dropItemNames[i].text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0043");
                            }
                        }
                    }

                    m_goKill.SetActive(true);
                    bool enemySetsunaKill = SingletonMonoBehaviour<SaveDataManager>.instance.IsEnemySetsunaKill(m_infoList[m_selectingIndex].m_id);
                    bool enemyMachineryKill = SingletonMonoBehaviour<SaveDataManager>.instance.IsEnemyMachineryKill(m_infoList[m_selectingIndex].m_id);
                    // Sprite 0 marks a recorded kill and sprite 1 its absence, checked separately
                    // for each kill kind.
                    m_imgIconSetsunaKill.sprite = m_spriteKillIcons[enemySetsunaKill ? 0 : 1];
                    m_imgIconMachineryKill.sprite = m_spriteKillIcons[enemyMachineryKill ? 0 : 1];

                    m_uiRecordWindow.OpenEnemyInfoDetail(enemyInfo.m_id);
                    break;
                // Reached only for values outside the four handled types.
                default:
                    m_goDrop.SetActive(false);
                    m_goKill.SetActive(false);
                    m_uiRecordWindow.OpenDetail(m_infoList[m_selectingIndex].m_id);
                    break;
            }
        }

        /// <summary>
        /// Saves and applies the browsed flag for the entry at m_prevSelectIndex, then redraws its
        /// list item. An out-of-range index does nothing.
        /// </summary>
        void UpdateBrowsed()
        {
            if (m_prevSelectIndex < 0 || m_infoList.Count <= m_prevSelectIndex)
            {
                return;
            }
            // An entry already browsed needs no save, but enemy items are still redrawn each time
            // the cursor leaves them.
            if (m_infoList[m_prevSelectIndex].m_isBrowsed)
            {
                if(m_type == Type.Enemy)
                {
                    var item = m_infiniteScrollView.GetScrollItem(m_prevSelectIndex) as UiRecordCharacterListItem;
                    if (item != null)
                    {
                        item.UpdateItem(m_prevSelectIndex);
                    }
                }
                return;
            }
            // Writing to the source list at the same index relies on m_infoList matching it entry
            // for entry, as Open builds it.
            switch (m_type)
            {
                case Type.CharacterMain:
                    SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(m_infoList[m_prevSelectIndex].m_id);
                    m_uiRecordWindow.playerInfoList[m_prevSelectIndex].m_isBrowsed = true;
                    break;
                case Type.CharacterSub:
                    SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(m_infoList[m_prevSelectIndex].m_id);
                    m_uiRecordWindow.npcInfoList[m_prevSelectIndex].m_isBrowsed = true;
                    break;
                case Type.Machinery:
                    // Machinery saves under the m_machineryId from master player data rather than
                    // under the entry id.
                    var playerData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlayerData(m_infoList[m_prevSelectIndex].m_id);
                    SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(playerData.m_machineryId);
                    m_uiRecordWindow.machineryInfoList[m_prevSelectIndex].m_isBrowsed = true;
                    break;
                case Type.Enemy:
                    if (m_uiRecordWindow.enemyInfoList != null)
                    {
                        SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(m_infoList[m_prevSelectIndex].m_id);
                        m_uiRecordWindow.enemyInfoList[m_prevSelectIndex].m_isBrowsed = true;
                    }
                    break;
            }
            // Setting the local flag makes later calls for this entry take the early return above.
            m_infoList[m_prevSelectIndex].m_isBrowsed = true;
            var rootItem = m_infiniteScrollView.GetScrollItem(m_prevSelectIndex) as UiRecordCharacterListItem;
            if (rootItem != null)
            {
                rootItem.UpdateItem(m_prevSelectIndex);
            }
        }
    }
}
