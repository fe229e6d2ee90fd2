/*
 * Lists either the selected character's command skills or a copy of the battle item list,
 * depending on the battle window's selected action type, and turns a click into a chosen skill or
 * item that moves the battle UI on to target selection, money input, the original command, or back
 * to the item list. Open picks the list and restores focus from the last remembered entry and
 * scroll position, or else from the battle manager's saved per-character choice. UpdateBattleLoop
 * refreshes those remembered values each loop and cancels when the character is gone or blocked by
 * a debuff. Cancel wipes the memory but carries it across ReturnBattleUiState when the item list
 * was reached from a skill or from the original command. The click and cancel handlers are wired
 * only in PreInitialize.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using static Garveto.ExcelDefine;

namespace Garveto
{
    /// <summary>
    /// スキルやアイテムを選択するスクロールのウィンドウ.
    /// </summary>
    public class UiBattleScrollSelectWindow : UiBattleBaseWindow
    {
        /// <summary>
        /// Bound to the Cross key and to OnBtnCancelClicked in PreInitialize, and also passed as
        /// the clicked control when UpdateBattleLoop forces a cancel.
        /// </summary>
        [SerializeField, Header("UiBattleScrollSelectWindow")]
        UiSelectableController m_btnCancel;

        /// <summary>
        /// Only its selectUiNum is used here: the number of entries one scroll row holds, used to
        /// turn list counts into row counts and entry indexes into row indexes.
        /// </summary>
        [SerializeField]
        UiInfiniteScrollItemBase m_scrollItemBase;

        /// <summary>
        /// The caption objects below are switched per list: MP for a non-machinery character's
        /// skills, En for a machinery character's skills, Ct for both skill cases, and the item
        /// count only for the item list.
        /// </summary>
        [SerializeField]
        Text m_scrollItemCaptionMp;

        [SerializeField]
        Text m_scrollItemCaptionEn;

        [SerializeField]
        Text m_scrollItemCaptionCt;

        [SerializeField]
        Text m_scrollItemCaptionItemNum;

        /// <summary>所持アイテムリスト.</summary>
        public List<Item> m_battleItemList;

        /// <summary>前回のスキルスクロール選択位置.</summary>
        float m_lastNormalizedPositionSkill;

        /// <summary>前回のアイテムスクロール選択位置.</summary>
        float m_lastNormalizedPositionItem;

        /// <summary>前回のスキル選択位置.</summary>
        BattleSpritniteParameter m_lastSelectSpritnite;

        /// <summary>前回のアイテム選択位置.</summary>
        Item m_lastSelectItem;


        /// <summary>
        /// ウィンドウが開いているか.
        /// </summary>
        public override bool showing
        {
            // Tied to the GameObject's own active flag, so Open and Close return early when the
            // window is already in the requested state.
            get { return gameObject.activeSelf; }
        }

        /// <summary>
        /// 現在アクティブの所持アイテムリスト.
        /// </summary>
        public List<Item> battleItemList
        {
            get { return m_battleItemList; }
        }

        /// <summary>
        /// 現在フォーカスを当てているスキル.
        /// </summary>
        public BattleSpritniteParameter selectingSpritnite
        {
            get
            {
                // Returns null when nothing is focused or when the focused control does not belong
                // to a UiBattleScrollSelectItem row; the row resolves which of its entries the
                // control stands for.
                if (selectingUi != null)
                {
                    UiBattleScrollSelectItem item = selectingUi.m_parentScrollItem as UiBattleScrollSelectItem;
                    if (item != null)
                    {
                        return item.GetSelectedSpritnite(selectingUi);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// 現在フォーカスを当てているアイテム.
        /// </summary>
        public Item selectingItem
        {
            get
            {
                if (selectingUi != null)
                {
                    // Same lookup as selectingSpritnite, but asks the row for an item instead of a
                    // skill.
                    UiBattleScrollSelectItem item = selectingUi.m_parentScrollItem as UiBattleScrollSelectItem;
                    if (item != null)
                    {
                        return item.GetSelectedItem(selectingUi);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// 最後に決定したスキル.
        /// </summary>
        public BattleSpritniteParameter selectedSpritnite { get; private set; }

        /// <summary>
        /// 最後に決定したアイテム.
        /// </summary>
        public Item selectedItem { get; private set; }


        /// <summary>
        /// 事前初期化.
        /// </summary>
        public override void PreInitialize()
        {
            // Every scroll entry click goes through OnBtnScrollItemClicked, which branches on the
            // current action type rather than on the row.
            SetScrollItemClickUiAction(OnBtnScrollItemClicked);
            AddInputToClickUi(KeyConfig.Cross, m_btnCancel);
            AddClickUiAction(m_btnCancel, OnBtnCancelClicked);
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public override void Initialize()
        {
            // Awake is called explicitly before Close so the base setup is in place even when the
            // object was never enabled.
            Awake();
            Close();
        }

        /// <summary>
        /// 終了処理.
        /// </summary>
        public override void Uninitialize()
        {
            Close();
        }

        /// <summary>
        /// 前回選択した場所を忘却.
        /// </summary>
        public void ClearLastSelect()
        {
            // -1 marks "no saved scroll position"; the open methods only use a saved position when
            // it is 0 or more.
            m_lastNormalizedPositionSkill = -1;
            m_lastNormalizedPositionItem = -1;
            m_lastSelectSpritnite = null;
            m_lastSelectItem = null;
        }

        /// <summary>
        /// ウィンドウを開く.
        /// </summary>
        public override void Open()
        {
            if (showing)
            {
                return;
            }
            // Cleared on every real open so a decision from an earlier opening is not reported as
            // this one's result.
            selectedSpritnite = null;
            selectedItem = null;
            // Any action type other than Skill or Item, or a list that failed to open, falls
            // through to the cancel path below.
            switch (m_battleWindow.selectedActionType)
            {
                case BattleActionType.Skill:
                    if (OpenSkillList())
                    {
                        return;
                    }
                    break;

                case BattleActionType.Item:
                    if (OpenItemList())
                    {
                        return;
                    }
                    break;
            }
            // 開くものがなかったとかでキャンセル処理.
            OnBtnCancelClicked(null);
        }

        /// <summary>
        /// ウィンドウを閉じる.
        /// </summary>
        public override void Close()
        {
            if (!showing)
            {
                return;
            }
            // The window is hidden before the list is dropped; because the list is a copy made in
            // OpenItemList, clearing it does not touch the battle manager's list, and
            // battleItemList reads null while closed.
            SetActive(false);
            if (m_battleItemList != null)
            {
                m_battleItemList.Clear();
                m_battleItemList = null;
            }
        }

        /// <summary>
        /// バトルループ毎に呼ばれる更新処理.
        /// </summary>
        public override void UpdateBattleLoop()
        {
            if (!showing)
            {
                return;
            }
            // A missing character, or a debuff that blocks all skills or items while that list is
            // shown, cancels out of the window.
            if (m_battleWindow.selectBattleChara == null
                || (m_battleWindow.selectedActionType == BattleActionType.Skill
                    && m_battleWindow.selectBattleChara.IsDebuffDisableAction(DebuffDisableAction.AllSkill))
                || (m_battleWindow.selectedActionType == BattleActionType.Item
                    && m_battleWindow.selectBattleChara.IsDebuffDisableAction(DebuffDisableAction.Item)))
            {
                // パラメータが無いかスキルかアイテムが使えない場合はキャンセル処理.
                OnBtnCancelClicked(m_btnCancel);
                return;
            }
            // Scrolling is allowed only while the UI state is SelectSkill or SelectItem, so in
            // later states such as target selection the list stays open but cannot move.
            m_scrollRect.vertical = m_battleWindow.nowUiState == UiBattleWindow.BattleUiState.SelectSkill
                || m_battleWindow.nowUiState == UiBattleWindow.BattleUiState.SelectItem;
            // Usability is recomputed for every row each loop, so entries follow MP and other
            // changes while the list is open.
            for (int i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; i++)
            {
                UiBattleScrollSelectItem item = m_infiniteScrollView.m_scrollItemList[i] as UiBattleScrollSelectItem;
                if (item != null)
                {
                    item.UpdateUsableState();
                }
            }
            switch (m_battleWindow.selectedActionType)
            {
                case BattleActionType.Skill:
                    // The focus and scroll position are written every loop so that the next Open
                    // of the same list can restore them; -1 is stored when there is no scroll
                    // rect.
                    m_lastSelectSpritnite = selectingSpritnite;
                    m_lastNormalizedPositionSkill = m_scrollRect ? m_scrollRect.verticalNormalizedPosition : -1;
                    break;

                case BattleActionType.Item:
                    m_lastSelectItem = selectingItem;
                    m_lastNormalizedPositionItem = m_scrollRect ? m_scrollRect.verticalNormalizedPosition : -1;
                    break;
            }
        }

        /// <summary>
        /// スキルリストを開く.
        /// </summary>
        bool OpenSkillList()
        {
            // 現在のキャラにスキルが無ければ失敗.
            if (m_battleWindow.selectBattleChara == null
                || m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.IsNullOrEmpty())
            {
                return false;
            }
            SetActive(true);

            // Row count rounds up, e.g. 7 skills with selectUiNum 3 gives ceil(7 / 3) = 3 rows,
            // the last holding one entry.
            int scrollItemNum = Mathf.CeilToInt((float)m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.Count / (float)m_scrollItemBase.selectUiNum);
            m_infiniteScrollView.Initialize(scrollItemNum);

            int focusScrollItemIndex = 0;
            float posSkill = -1;
            if (m_lastSelectSpritnite != null)
            {
                // If the remembered skill is no longer in the list, IndexOf gives -1, posSkill
                // stays -1, and the index is clamped to 0 below.
                focusScrollItemIndex = m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.IndexOf(m_lastSelectSpritnite);
                if (focusScrollItemIndex >= 0)
                {
                    posSkill = m_lastNormalizedPositionSkill;
                }
            }
            else if (SingletonMonoBehaviour<BattleManager>.instance.saveBattleCursor == BattleCursor.Action
                || SingletonMonoBehaviour<BattleManager>.instance.saveBattleCursor == BattleCursor.All)
            {
                // Used only when no skill is remembered in this window and saveBattleCursor is
                // Action or All; the id is looked up per character id.
                string lastSkillId = SingletonMonoBehaviour<BattleManager>.instance.GetPlayerLastSelectSkillId(m_battleWindow.selectBattleChara.charaStatus.characterId);
                if (!lastSkillId.IsNullOrEmpty())
                {
                    // Matches on baseSkillId; -1 when no skill has that id.
                    focusScrollItemIndex = m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.FindIndex(x => { return x.baseSkillId == lastSkillId; });
                }
            }
            if (focusScrollItemIndex < 0)
            {
                focusScrollItemIndex = 0;
            }
            // Entry index becomes row index, e.g. entry 4 with selectUiNum 3 lands on row 1.
            focusScrollItemIndex /= m_scrollItemBase.selectUiNum;

            // A saved normalized position wins so the view returns exactly where it was; otherwise
            // the view scrolls to the focused row.
            if (posSkill >= 0)
            {
                m_infiniteScrollView.Scroll(posSkill);
            }
            else
            {
                m_infiniteScrollView.Scroll(focusScrollItemIndex);
            }
            // Focus goes to the first control of the row, not to the remembered entry within it.
            SetSelectUi(m_infiniteScrollView.GetScrollItem(focusScrollItemIndex).m_selectUis[0], false);

            // Machinery characters show the En caption instead of MP.
            m_scrollItemCaptionMp.gameObject.SetActive(!m_battleWindow.selectBattleChara.isMachinery);
            m_scrollItemCaptionEn.gameObject.SetActive(m_battleWindow.selectBattleChara.isMachinery);
            m_scrollItemCaptionCt.gameObject.SetActive(true);
            m_scrollItemCaptionItemNum.gameObject.SetActive(false);

            return true;
        }

        /// <summary>
        /// アイテムリストを開く.
        /// </summary>
        bool OpenItemList()
        {
            // 現在持っているアイテムが何も無ければ失敗.
            if (SingletonMonoBehaviour<BattleManager>.instance.battleItemList.IsNullOrEmpty())
            {
                return false;
            }
            // A copy is taken so this window's list is independent of later changes to the battle
            // manager's list and can be cleared on Close.
            m_battleItemList = new List<Item>(SingletonMonoBehaviour<BattleManager>.instance.battleItemList);
            SetActive(true);

            // Same rounding as the skill list, e.g. 5 items with selectUiNum 2 gives 3 rows.
            int scrollItemNum = Mathf.CeilToInt((float)m_battleItemList.Count / (float)m_scrollItemBase.selectUiNum);
            m_infiniteScrollView.Initialize(scrollItemNum);

            int focusScrollItemIndex = 0;
            float posItem = -1;
            if (m_lastSelectItem != null)
            {
                // Looks up the remembered item in the fresh copy; -1 if it is gone, which leaves
                // posItem at -1.
                focusScrollItemIndex = m_battleItemList.IndexOf(m_lastSelectItem);
                if (focusScrollItemIndex >= 0)
                {
                    posItem = m_lastNormalizedPositionItem;
                }
            }
            else if (SingletonMonoBehaviour<BattleManager>.instance.saveBattleCursor == BattleCursor.Action
                || SingletonMonoBehaviour<BattleManager>.instance.saveBattleCursor == BattleCursor.All)
            {
                // Fallback per-character saved item id, read only when saveBattleCursor is Action
                // or All.
                string lastItemId = SingletonMonoBehaviour<BattleManager>.instance.GetPlayerLastSelectItemId(m_battleWindow.selectBattleChara.charaStatus.characterId);
                if (!lastItemId.IsNullOrEmpty())
                {
                    focusScrollItemIndex = m_battleItemList.FindIndex(x => { return x.itemId == lastItemId; });
                }
            }
            if (focusScrollItemIndex < 0)
            {
                focusScrollItemIndex = 0;
            }
            // Converts the entry index into a row index, as for skills.
            focusScrollItemIndex /= m_scrollItemBase.selectUiNum;

            if (posItem >= 0)
            {
                m_infiniteScrollView.Scroll(posItem);
            }
            else
            {
                m_infiniteScrollView.Scroll(focusScrollItemIndex);
            }
            // As with skills, the first control of the focused row receives focus.
            SetSelectUi(m_infiniteScrollView.GetScrollItem(focusScrollItemIndex).m_selectUis[0], false);

            // The item list shows only the item count caption and hides MP, En and Ct.
            m_scrollItemCaptionItemNum.gameObject.SetActive(true);
            m_scrollItemCaptionMp.gameObject.SetActive(false);
            m_scrollItemCaptionEn.gameObject.SetActive(false);
            m_scrollItemCaptionCt.gameObject.SetActive(false);
            return true;
        }

        /// <summary>
        /// 戻る.
        /// </summary>
        void OnBtnCancelClicked(UiSelectableController clickedUi)
        {
            // ClearLastSelect wipes the remembered skill position, so the values needed to reopen
            // the previous list are captured into locals first.
            bool isOrgCommandSkill = false;
            bool isItemSkill = false;
            BattleSpritniteParameter item_SkillSpritnite = null;
            float item_lastNormalizedPosition = -1;
            string org_commandSkillId = null;
            // Reached from the original command: its last skill id and scroll position are saved,
            // written back after ReturnBattleUiState, and the Original command is reopened.
            if (m_battleWindow.isOriginalCommandItemUseSkill)
            {
                isOrgCommandSkill = true;
                org_commandSkillId = m_battleWindow.originalCommandWindow.originalCommand07Window.lastSelectOriginalCommandSkillId;
                item_lastNormalizedPosition = m_battleWindow.originalCommandWindow.originalCommand07Window.lastNormalizedPosition;
            }
            else if (m_battleWindow.useItemSpritnite != null)
            {
                // A non-null useItemSpritnite is set when an item-to-all skill opened this item
                // list; cancelling returns to the skill list with that skill and the earlier skill
                // scroll position.
                isItemSkill = true;
                item_SkillSpritnite = m_battleWindow.useItemSpritnite;
                item_lastNormalizedPosition = m_lastNormalizedPositionSkill;
            }
            ClearLastSelect();

            // Runs after the state is captured and before it is restored, so the restored values
            // are the last writes before the command is reissued.
            m_battleWindow.ReturnBattleUiState();

            if (isOrgCommandSkill)
            {
                m_battleWindow.originalCommandWindow.originalCommand07Window.lastSelectOriginalCommandSkillId = org_commandSkillId;
                m_battleWindow.originalCommandWindow.originalCommand07Window.lastNormalizedPosition = item_lastNormalizedPosition;
                m_battleWindow.OnBtnCommandClicked(BattleActionType.Original);
            }
            else if (isItemSkill)
            {
                // Written back so that the following OpenSkillList can focus the skill that led
                // here.
                m_lastSelectSpritnite = item_SkillSpritnite;
                m_lastNormalizedPositionSkill = item_lastNormalizedPosition;
                m_battleWindow.OnBtnCommandClicked(BattleActionType.Skill);
            }
        }

        /// <summary>
        /// スキル/アイテムを選択.
        /// </summary>
        void OnBtnScrollItemClicked(UiSelectableController clickedUi)
        {
            // The clicked control's owning row decides which entry was picked; a control outside
            // such a row is ignored.
            UiBattleScrollSelectItem item = clickedUi.m_parentScrollItem as UiBattleScrollSelectItem;
            if (item != null)
            {
                switch (m_battleWindow.selectedActionType)
                {
                    case BattleActionType.Skill:
                        // The picked skill is dropped to null when there is no character or
                        // CheckSkillUsable rejects it with its MP cost, so an unusable click does
                        // nothing.
                        selectedSpritnite = item.GetSelectedSpritnite(clickedUi);
                        if (selectedSpritnite != null)
                        {
                            if (m_battleWindow.selectBattleChara == null)
                            {
                                selectedSpritnite = null;
                            }
                            else if (!BattleCommon.CheckSkillUsable(m_battleWindow.selectBattleChara, selectedSpritnite.baseSkillId, BattleCommon.GetSkillCostMp(selectedSpritnite.baseSkillId, m_battleWindow.selectBattleChara.charaStatus, 0), true, true))
                            {
                                selectedSpritnite = null;
                            }
                        }
                        if (selectedSpritnite != null)
                        {
                            // An item-to-all skill does not go to targeting; it sends the UI to
                            // the item list with this skill stored as useItemSpritnite.
                            if (BattleCommon.IsTargetSkill(selectedSpritnite.baseMstSkillData, SkillSelectTarget.ItemToAll))
                            {
                                // 全体アイテム化スキル.
                                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);
                                // The skill scroll position is held in a local across
                                // ReturnBattleUiState and written back afterwards, so cancelling
                                // from the item list can restore it.
                                float lastNormalizedPosition = m_lastNormalizedPositionSkill;
                                m_battleWindow.ReturnBattleUiState();
                                m_battleWindow.useItemSpritnite = selectedSpritnite;
                                m_lastNormalizedPositionSkill = lastNormalizedPosition;
                                m_battleWindow.OnBtnCommandClicked(BattleActionType.Item);
                            }
                            else if (Array.IndexOf(BattleCommon.MONEY_INPUT_SKILL_IDS, selectedSpritnite.baseSkillId) >= 0)
                            {
                                // 金額入力スキル.
                                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);
                                // Skill ids listed in MONEY_INPUT_SKILL_IDS switch to the money
                                // input state instead of target selection.
                                m_battleWindow.ChangeBattleUiState(UiBattleWindow.BattleUiState.InputMoney);
                            }
                            else
                            {
                                // All other usable skills go straight to target selection.
                                m_battleWindow.ChangeBattleUiState(UiBattleWindow.BattleUiState.SelectTarget);
                            }
                        }
                        break;

                    case BattleActionType.Item:
                        // The picked item is dropped to null when CheckItemUsable rejects it for
                        // the current character and item-to-all mode.
                        selectedItem = item.GetSelectedItem(clickedUi);
                        if (selectedItem != null)
                        {
                            if (!BattleCommon.CheckItemUsable(m_battleWindow.selectBattleChara, selectedItem.itemId, m_battleWindow.isItemToAll))
                            {
                                selectedItem = null;
                            }
                        }
                        if (selectedItem != null)
                        {
                            // When the item is used for the original command skill, control
                            // returns to the OriginalCommand state instead of target selection.
                            if (m_battleWindow.isOriginalCommandItemUseSkill)
                            {
                                m_battleWindow.ChangeBattleUiState(UiBattleWindow.BattleUiState.OriginalCommand);
                            }
                            else
                            {
                                m_battleWindow.ChangeBattleUiState(UiBattleWindow.BattleUiState.SelectTarget);
                            }
                        }
                        break;
                }
            }
        }
    }
}
