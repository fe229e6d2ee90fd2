/*
 * Runs a camp-menu skill screen that lists one character's skills, shows the description of the
 * highlighted one, and uses a chosen skill on one party member or on all of them. Open builds
 * m_playerParameters from the parent window's party list followed by its sub list. SetCharacter
 * then rebuilds m_skillList from the character's base spritnite slots plus any unlocked original
 * commands, and resizes the inherited infinite scroll view to fit. Each frame, Update picks the
 * button-help layout, turns input on or off, adds wrap-around and page jumps to the inherited
 * cursor movement, and refreshes the description. Clicking an affordable skill opens the parent's
 * character-information panel, and clicking a target there calls UseSkill. UseSkill sets
 * m_isWaitUpdate so that the next frame skips input handling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    /// <summary>
    /// Depends on members that are used here but not declared here, such as selectingUi,
    /// SetSelectUi, m_infiniteScrollView, m_defaultSelectUi and the input flags, so they are
    /// inherited from UiBaseWindow.
    /// </summary>
    public class UiCampMenuWindowSkill : UiBaseWindow
    {
        [SerializeField]
        private UiSelectableController m_btnBack = null;
        [SerializeField]
        private UiSelectableController m_btnCommandDescription = null;
        [SerializeField]
        private UiSelectableController m_btnRename = null;
        [SerializeField]
        private UiCampMenuWindow m_uiCampMenuWindow = null;
        [SerializeField]
        private UiInfiniteScrollItemBase m_scrollItemBase = null;
        [SerializeField]
        private UiAutoScrollToSelectedItem m_uiAutoScrollToSelectedItem = null;
        [SerializeField]
        private Text m_txtDescription = null;
        [SerializeField]
        private UiSelectableController m_btnCharacterLeft = null;
        [SerializeField]
        private UiSelectableController m_btnCharacterRight = null;
        /// <summary>
        /// Works as a parallel array with m_imgCharacters, and both use the same index as
        /// m_playerParameters and m_characterIndex. Open hides every button whose index is beyond
        /// the number of characters, so m_imgCharacters must be at least as long as the number of
        /// visible buttons.
        /// </summary>
        [SerializeField]
        private UiSelectableController[] m_btnCharacters = null;
        [SerializeField]
        private Image[] m_imgCharacters = null;
        /// <summary>
        /// Marker that SetCharacter moves under the selected character's button, so it follows
        /// m_characterIndex.
        /// </summary>
        [SerializeField]
        private Transform m_transSelectingCharacter = null;
        /// <summary>
        /// Polled by playingAnimation together with m_animItemDescription, so the closing sequence
        /// waits for both windows to finish.
        /// </summary>
        [SerializeField]
        private AnimationController m_animItemList = null;
        [SerializeField]
        private AnimationController m_animItemDescription = null;
        /// <summary>
        /// Filled in by OpenCharacterInformation with the name of the skill that is about to be
        /// used.
        /// </summary>
        [SerializeField]
        private Text m_txtItemName = null;

        //============================================================
        // 内包クラス
        //============================================================
        public class PlayerSkill
        {
            /// <summary>
            /// Null for original commands, and isOriginalCommand depends on that. For spritnite
            /// skills it carries the item parameter that UseSkill and the MP checks receive.
            /// </summary>
            public ItemSpritniteParameter m_spritnite;
            public PlayerParameter m_playerParameter;
            /// <summary>
            /// For original commands this holds the same id as m_uniqueId. For spritnite skills it
            /// is the master skill id, while m_uniqueId is the item's own master id used for name
            /// and description text.
            /// </summary>
            public string m_skillId;
            public string m_uniqueId;
            /// <summary>
            /// Set only for CP_0001 original commands: 2, 3 or 4 for the TWO, THREE and ALL member
            /// rules, and 1 when the rule names a single character. Every other entry keeps the
            /// default of 0.
            /// </summary>
            public int m_linkMenber;

            public bool isOriginalCommand
            {
                get { return m_spritnite == null; }
            }

            public PlayerSkill()
            {
            }
        }

        //============================================================
        // プロパティ
        //============================================================
        public override bool showing
        {
            // Follows only the GameObject's active flag. During the close animation the window
            // still counts as showing until CloseCoroutine deactivates it.
            get { return gameObject.activeSelf; }
        }

        public bool playingAnimation
        {
            // True while the inherited animCtrl (when present) or either child window controller
            // is playing. Open and Close both return early while it is true, so a press during a
            // transition is ignored.
            get { return (animCtrl != null && animCtrl.playing) || m_animItemList.playing || m_animItemDescription.playing == true; }
        }

        public List<PlayerSkill> itemSkillList
        {
            // Returns the live list itself, so callers see each rebuild done by SetCharacter.
            get { return m_skillList; }
        }

        //============================================================
        // 変数
        //============================================================
        private PlayerParameter m_playerParameter = null;
        /// <summary>
        /// Cleared and refilled by SetCharacter(PlayerParameter) on every character switch. Row
        /// counts and the wrap-around math in Update are derived from its Count.
        /// </summary>
        private List<PlayerSkill> m_skillList = new List<PlayerSkill>();
        /// <summary>
        /// Index into m_playerParameters and m_btnCharacters. The left and right handlers wrap it
        /// at both ends.
        /// </summary>
        private int m_characterIndex = 0;
        private List<PlayerParameter> m_playerParameters = new List<PlayerParameter>();
        /// <summary>
        /// Together with m_clickedItem, remembers the slot and row that opened the character panel.
        /// BackFromCharacterInformation restores the cursor to this slot, and CheckSelectUi moves
        /// it when the slot empties after a use.
        /// </summary>
        private UiSelectableController m_clickedUi = null;
        private UiCampMenuSkillListItem m_clickedItem = null;
        /// <summary>
        /// Serves both as the skill being used and as a cache of which description is on screen.
        /// UpdateSkillDescription fetches text only when the highlighted skill differs from it, and
        /// Open resets it to null so the first description always loads.
        /// </summary>
        private PlayerSkill m_selectSkill = null;
        /// <summary>
        /// One-shot flag set after a skill use. The next Update clears it and returns right after
        /// updating the help window, so that frame does no button or cursor handling.
        /// </summary>
        private bool m_isWaitUpdate = false;
        /// <summary>
        /// Set when a name input is opened. It stays set while UiManager reports text input, and
        /// Update resets the selected row once the input has closed.
        /// </summary>
        private bool m_isRename = false;

        //============================================================
        // メソッド
        //============================================================
        protected override void Awake()
        {
            base.Awake();

            // Takes these buttons out of cursor navigation. They are still reached through the key
            // bindings and click actions below.
            m_btnBack.DisableSelect();
            m_btnCommandDescription.DisableSelect();
            m_btnRename.DisableSelect();
            m_btnCharacterLeft.DisableSelect();
            m_btnCharacterRight.DisableSelect();

            // Cross backs out, Triangle shows the original-command tutorial, Square renames, and
            // L1 and R1 cycle the characters.
            AddInputToClickUi(KeyConfig.Cross, m_btnBack);
            AddInputToClickUi(KeyConfig.Triangle, m_btnCommandDescription);
            AddInputToClickUi(KeyConfig.Square, m_btnRename);
            AddInputToClickUi(KeyConfig.L1, m_btnCharacterLeft);
            AddInputToClickUi(KeyConfig.R1, m_btnCharacterRight);

            AddClickUiAction(m_btnBack, OnBtnBackClicked);
            AddClickUiAction(m_btnCommandDescription, OnBtnCommandDescriptionClicked);
            AddClickUiAction(m_btnRename, OnBtnRenameClicked);
            AddClickUiAction(m_btnCharacterLeft, OnBtnChangeCharacterLeftClicked);
            AddClickUiAction(m_btnCharacterRight, OnBtnChangeCharacterRightClicked);

            // Every portrait button shares one handler, which finds the index by comparing
            // references.
            for (int i = 0; i < m_btnCharacters.Length; i++)
            {
                m_btnCharacters[i].DisableSelect();
                AddClickUiAction(m_btnCharacters[i], OnBtnCharacterClicked);
            }

            // m_skillList is still empty at this point, so the scroll view starts with zero rows
            // until SetCharacter rebuilds it.
            InitializeScrollView();
            SetScrollItemClickUiAction(OnBtnItemClicked);

            // The window starts hidden, and Open is the only path shown here that activates it.
            SetActive(false);

            m_btnBack.seIdClicked = se_sys.CANCEL;
            m_btnCharacterLeft.seIdClicked = se_sys.FEED_PAGE;
            m_btnCharacterRight.seIdClicked = se_sys.FEED_PAGE;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void Update()
        {
            // The order of the early returns matters: the help window is updated only after the
            // parent animation, UI creation and tutorial checks pass. Input is handled only after
            // the wait flag and the text input check as well.
            if (m_uiCampMenuWindow.isPlayingChildAnimation == true)
            {
                return;
            }

            if (SingletonMonoBehaviour<UiManager>.instance.isCreatingUi == true)
            {
                return;
            }

            // While a tutorial is showing, the help window chooses among three layouts depending
            // on the tutorial's backlog state, and then the whole frame ends without handling
            // input.
            if (SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow != null && SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow.showing == true)
            {
                if (SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow.IsEnableBacklog() == true)
                {
                    SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.CampSkillShowTutorialEnableLog);
                }
                else if (SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow.IsBacklog() == true)
                {
                    SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.BackLog);
                }
                else
                {
                    SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.CampSkillShowTutorial);
                }
                return;
            }

            // The help layout depends on two things: whether this character has usable original
            // commands, and whether a slot is selected. The help window is reopened with the right
            // type on every frame that reaches here.
            if (IsEnableOriginalCommand() == true)
            {
                if (selectingUi != null)
                {
                    SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.CampSkillHaveOriginalCommand);
                }
                else
                {
                    SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.CampSkillHaveOriginalCommandNotSelect);
                }
            }
            else
            {
                if (selectingUi != null)
                {
                    SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.CampSkill);
                }
                else
                {
                    SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.CampSkillNotSelect);
                }
            }

            // スキル使用直後はUpdateスキップ
            if (m_isWaitUpdate == true)
            {
                // Clears the flag before returning so the skip lasts exactly one frame.
                m_isWaitUpdate = false;
                return;
            }

            // While the rename input is open, the code below does not run, so m_isRename stays set
            // until the input closes.
            if (SingletonMonoBehaviour<UiManager>.instance.isInputText == true)
            {
                return;
            }

            // InputScrapPadから帰ってきたら戻す
            if (m_isRename == true)
            {
                // Resets the row that holds the renamed skill so it is redrawn after the input
                // closes. This relies on the cursor still being on that slot.
                UiCampMenuSkillListItem skillListItem = selectingUi.m_parentScrollItem as UiCampMenuSkillListItem;
                skillListItem.ResetItem();

                m_isRename = false;
            }

            // ボタンの有効化
            if (IsEnableChangeCategory() == true)
            {
                // Re-evaluated every frame, so the character-switch buttons become clickable again
                // as soon as the character panel, tutorial or text input goes away.
                m_btnCharacterLeft.EnableClick();
                m_btnCharacterRight.EnableClick();
                for (int i = 0; i < m_btnCharacters.Length; i++)
                {
                    m_btnCharacters[i].EnableClick();
                }
            }
            else
            {
                m_btnCharacterLeft.DisableClick();
                m_btnCharacterRight.DisableClick();
                for (int i = 0; i < m_btnCharacters.Length; i++)
                {
                    m_btnCharacters[i].DisableClick();
                }
            }

            // カーソル移動をしない状態
            if (IsEnableMoveCursor() == false)
            {
                // Returning here also skips UpdateSkillDescription for this frame.
                return;
            }

            // 操作前の選択Uiを保持
            UiSelectableController prevUi = selectingUi;
            // ボタン操作
            base.Update();

            // 同じUiを選択していて、アイテムが２つ以上存在する
            if (prevUi == selectingUi && itemSkillList.Count > 1 && selectingUi != null)
            {
                // If the selection did not change after base.Update, the cursor was at an edge and
                // could not move. Down then wraps to the first row, Up wraps to the last row, and
                // R2 and L2 jump by a page. This needs at least two skills, because with one there
                // is nowhere to go.
                if (inputDown == true || inputUp == true || inputR2 == true || repeatR2 == true || inputL2 == true || repeatL2 == true)
                {
                    // Column of the current slot within its row. It stays 0 if the slot is not
                    // found in the row's array.
                    int selectUi = 0;
                    for (int i = 0; i < selectingUi.m_parentScrollItem.m_selectUis.Length; ++i)
                    {
                        if (selectingUi == selectingUi.m_parentScrollItem.m_selectUis[i])
                        {
                            selectUi = i;
                            break;
                        }
                    }

                    if (inputDown == true)
                    {
                        // Down at the bottom edge scrolls back to row 0 and keeps the same column.
                        if (m_infiniteScrollView != null)
                        {
                            m_infiniteScrollView.Scroll(0);
                            UiCampMenuSkillListItem skillListItem = m_infiniteScrollView.GetScrollItem(0) as UiCampMenuSkillListItem;
                            if (skillListItem != null)
                            {
                                SetSelectUi(skillListItem.m_selectUis[selectUi]);
                            }
                        }
                    }
                    else if (inputUp == true)
                    {
                        if (m_infiniteScrollView != null)
                        {
                            // Last row index. For example, 10 skills at 4 per row gives (10-1)/4 =
                            // 2, so rows 0 to 2. The loop below walks left from the same column to
                            // the first active slot, because the last row can be partly filled;
                            // with 10 skills, only columns 0 and 1 of row 2 are active.
                            int index = (itemSkillList.Count - 1) / m_scrollItemBase.selectUiNum;
                            m_infiniteScrollView.Scroll(index);
                            UiCampMenuSkillListItem skillListItem = m_infiniteScrollView.GetScrollItem(index) as UiCampMenuSkillListItem;
                            if (skillListItem != null)
                            {
                                for (int i = selectUi; i >= 0; --i)
                                {
                                    if (skillListItem.m_selectUis[i].isActiveAndEnabled == true)
                                    {
                                        SetSelectUi(skillListItem.m_selectUis[i]);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // 次のページに移動
                    if (inputR2 == true || repeatR2 == true)
                    {
                        // Jumps forward by the number of visible rows. For example, row 1 with 5
                        // rows shown goes to row 6 if that row exists, keeping the column or the
                        // nearest active slot to its left.
                        int index = selectingUi.m_parentScrollItem.index;
                        index += m_infiniteScrollView.displayItemNum;
                        if (index <= m_infiniteScrollView.itemMaxCount - 1)
                        {
                            m_infiniteScrollView.Scroll(index);
                            var targetListItem = m_infiniteScrollView.GetScrollItem(index);
                            for (int i = selectUi; i >= 0; --i)
                            {
                                if (targetListItem.m_selectUis[i].isActiveAndEnabled == true)
                                {
                                    SetSelectUi(targetListItem.m_selectUis[i]);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // If the jump would pass the end, the cursor lands on the last row at
                            // its rightmost active slot instead.
                            index = m_infiniteScrollView.itemMaxCount - 1;
                            m_infiniteScrollView.Scroll(index);
                            UiCampMenuSkillListItem skillListItem = m_infiniteScrollView.GetScrollItem(index) as UiCampMenuSkillListItem;
                            if (skillListItem != null)
                            {
                                for (int i = skillListItem.m_selectUis.Length - 1; i >= 0; --i)
                                {
                                    if (skillListItem.m_selectUis[i].isActiveAndEnabled == true)
                                    {
                                        SetSelectUi(skillListItem.m_selectUis[i]);
                                        break;
                                    }
                                }
                            }
                        }
                        // Forces the viewport onto the new selection after a page jump.
                        m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
                    }
                    // 前のページに移動
                    else if (inputL2 == true || repeatL2 == true)
                    {
                        // Jumps back by the number of visible rows. For example, row 3 with 5 rows
                        // shown gives -2, which falls through to the first slot of row 0.
                        int index = selectingUi.m_parentScrollItem.index;
                        index -= m_infiniteScrollView.displayItemNum;
                        if (index >= 0)
                        {
                            m_infiniteScrollView.Scroll(index);
                            SetSelectUi(m_infiniteScrollView.GetScrollItem(index).m_selectUis[selectUi]);
                        }
                        else
                        {
                            m_infiniteScrollView.Scroll(0);
                            SetSelectUi(m_infiniteScrollView.GetScrollItem(0).m_selectUis[0]);
                        }
                        m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
                    }
                }
            }

            // Runs after navigation so the text matches the slot the cursor ended on this frame.
            UpdateSkillDescription();
        }

        private void OnBtnBackClicked(UiSelectableController clickedUi)
        {
            // With the character panel open, the first back press returns to the list, and a
            // second press closes the window and reopens the top menu.
            if (m_uiCampMenuWindow.IsOpenCharacterInformation() == true)
            {
                BackFromCharacterInformation();
            }
            else
            {
                Close(true);
            }
        }

        private void OnBtnCommandDescriptionClicked(UiSelectableController clickedUi)
        {
            // Gated in order: UI creation, a visible tutorial, no machinery, no original commands
            // for this character, and the character panel being open. Any of these makes the press
            // do nothing.
            if (SingletonMonoBehaviour<UiManager>.instance.isCreatingUi == true)
            {
                return;
            }
            if (SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow != null && SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow.showing == true)
            {
                return;
            }

            // 機竜キャラクターがパーティメンバーじゃないなら純粋にポインタを移動させないためにここでreturnさせる
            if (m_playerParameter.isHaveMachinery == false)
            {
                return;
            }

            // オリジナル技を持っていないなら
            if (IsEnableOriginalCommand() == false)
            {
                return;
            }

            // 情報表示ページ中はオリジナル技の説明を出さない
            if (m_uiCampMenuWindow.IsOpenCharacterInformation() == true)
            {
                return;
            }

            // Maps each character id to the tutorial that explains its original commands.
            string tutorialNumber = string.Empty;
            switch (m_playerParameter.characterId)
            {
                case "CP_0001":
                    tutorialNumber = "TUT_0001";
                    break;
                case "CP_0002":
                    tutorialNumber = "TUT_0002";
                    break;
                case "CP_0003":
                    tutorialNumber = "TUT_0003";
                    break;
                case "CP_0004":
                    tutorialNumber = "TUT_0004";
                    break;
                case "CP_0005":
                    tutorialNumber = "TUT_0005";
                    break;
                case "CP_0006":
                    tutorialNumber = "TUT_0006";
                    break;
                case "CP_0007":
                    tutorialNumber = "TUT_0007";
                    break;
                case "CP_0008":
                    tutorialNumber = "TUT_0008";
                    break;
            }

            // The tutorial is created in a coroutine. Meanwhile, both windows play their close
            // animations and the title window closes immediately. The callback reverses both
            // steps.
            StartCoroutine(SingletonMonoBehaviour<UiManager>.instance.CreateTutorialWindow(tutorialNumber, true, true, () =>
            {
                PlayAnimationReturnFromTutorial();
                SingletonMonoBehaviour<UiManager>.instance.uiMenuTitleWindow.Open();
            }, false));
            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.DECIDE);
            PlayAnimationTransitionToTutorial();
            SingletonMonoBehaviour<UiManager>.instance.uiMenuTitleWindow.Close();
        }

        private void OnBtnRenameClicked(UiSelectableController clickedUi)
        {
            // 情報表示ページ中はリネーム出来ないようにする
            if (m_uiCampMenuWindow.IsOpenCharacterInformation() == true)
            {
                return;
            }

            if (SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow != null && SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow.showing == true)
            {
                return;
            }

            // Rename needs a selected slot in a skill row. Otherwise the press is ignored without
            // a sound.
            if (selectingUi == null)
            {
                return;
            }

            UiCampMenuSkillListItem skillListItem = selectingUi.m_parentScrollItem as UiCampMenuSkillListItem;
            if (skillListItem == null)
            {
                return;
            }
            var skill = skillListItem.GetClickedItem(selectingUi);

            // Original commands are renamed by their skill id, and spritnite skills through their
            // item parameter.
            if (skill.isOriginalCommand == true)
            {
                SingletonMonoBehaviour<UiManager>.instance.InputOriginalCommandName(skill.m_skillId);
            }
            else
            {
                SingletonMonoBehaviour<UiManager>.instance.InputSpritniteName(skill.m_spritnite);
            }

            // Update picks this flag up once the text input has closed.
            m_isRename = true;
            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.DECIDE);
        }

        private void OnBtnChangeCharacterLeftClicked(UiSelectableController clickedUi)
        {
            // Wraps to the last character. For example, with 3 characters, going left from index 0
            // gives index 2.
            m_characterIndex--;
            if (m_characterIndex < 0)
            {
                m_characterIndex = m_playerParameters.Count - 1;
            }
            SetCharacter();
        }

        private void OnBtnChangeCharacterRightClicked(UiSelectableController clickedUi)
        {
            // Wraps to the first character past the end, so index 2 of 3 goes to 0.
            m_characterIndex++;
            if (m_characterIndex >= m_playerParameters.Count)
            {
                m_characterIndex = 0;
            }
            SetCharacter();
        }

        private void OnBtnItemClicked(UiSelectableController clickedUi)
        {
            // Ignores clicks whose parent row is not a skill list row.
            UiCampMenuSkillListItem skillListItem = clickedUi.m_parentScrollItem as UiCampMenuSkillListItem;
            if (skillListItem == null)
            {
                return;
            }
            var spritnite = skillListItem.GetClickedItem(clickedUi).m_spritnite;
            // A skill that cannot be used at the field, or that the current character lacks MP
            // for, is ignored silently, with no sound and no panel.
            if (ItemCommon.IsEnableUse(spritnite) == false)
            {
                return;
            }
            if (ItemCommon.IsEnoughMp(spritnite, m_playerParameter) == false)
            {
                return;
            }

            // Stores the row and slot so the cursor can return to them after backing out and so
            // CheckSelectUi can move off them.
            m_clickedItem = skillListItem;
            m_clickedUi = clickedUi;
            PlayerSkill itemSkill = skillListItem.GetClickedItem(clickedUi);
            m_selectSkill = itemSkill;
            // Clears the list selection while the character panel takes over.
            SetSelectUi(null, false);

            var skillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(itemSkill.m_skillId);
            // Skills that hit every target open the panel in all-select mode. Other skills let the
            // player click a single portrait.
            OpenCharacterInformation(BattleCommon.IsAnyAllTargetSkill(skillData) == true);

            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.DECIDE);

            // Rebuilds every pooled row after the click.
            UpdateScrollView();
        }


        private void OnBtnCharacterInformationClicked(UiSelectableController clickedUi)
        {
            // The target comes from the clicked portrait. UseSkill handles a null target as the
            // whole party plus the sub members.
            UseSkill(m_selectSkill, m_uiCampMenuWindow.GetPlayerParameter(clickedUi));
            m_isWaitUpdate = true;
        }

        private void OnBtnCharacterClicked(UiSelectableController clickedUi)
        {
            // Rejects portrait clicks while switching is disabled, for example while the character
            // panel is open.
            if (IsEnableChangeCategory() == false)
            {
                return;
            }

            for (int i = 0; i < m_btnCharacters.Length; i++)
            {
                if (clickedUi == m_btnCharacters[i])
                {
                    m_characterIndex = i;
                    SetCharacter();
                    return;
                }
            }
        }

        //------------------------------------------------------------
        // スキルを使用
        //------------------------------------------------------------
        private void UseSkill(PlayerSkill item, PlayerParameter targetPlayerParameter)
        {
            // A null skill does nothing, not even a sound or a refresh.
            if (item == null)
            {
                return;
            }

            bool isUsable = false;
            if (targetPlayerParameter == null)
            {
                // With no single target, the skill applies to party members followed by sub
                // members. The caster is always the character currently shown.
                List<PlayerParameter> playerAllMemberParams = new List<PlayerParameter>();
                playerAllMemberParams.AddRange(m_uiCampMenuWindow.partyCharacterList);
                playerAllMemberParams.AddRange(m_uiCampMenuWindow.subCharacterList);
                isUsable = ItemCommon.UseAtField(item.m_spritnite, m_playerParameter, playerAllMemberParams);
            }
            else
            {
                isUsable = ItemCommon.UseAtField(item.m_spritnite, m_playerParameter, targetPlayerParameter);
            }

            if (isUsable == false)
            {
                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.SELECT_NG);
            }
            else
            {
                // Stays 0 when the skill is neither an HP heal nor a debuff removal. HP healing is
                // tested first, so a skill that does both plays the recovery sound.
                int seType = 0;

                var skillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(item.m_spritnite.masterData.m_skillId);
                if (skillData != null)
                {
                    if (BattleCommon.IsHealHpSkill(skillData) == true)
                    {
                        seType = se_sys.CAMP_RECOVERY_SKILL_HP;//回復
                    }
                    else if (BattleCommon.IsRemoveDebuffSkill(skillData) == true)
                    {
                        seType = se_sys.CAMP_RECOVERY_SKILL_DEBUFF;//状態解除
                    }
                }

                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(seType);

                // Shows the heal effect on the one target, or on every portrait when no single
                // target was given.
                if (targetPlayerParameter != null)
                {
                    m_uiCampMenuWindow.CharacterInformationPlayEffect(UiEffect.Heal, targetPlayerParameter);
                }
                else
                {
                    m_uiCampMenuWindow.CharacterInformationPlayEffectAll(UiEffect.Heal);
                }
            }

            // 使用後にMPが足りなかったら戻る
            if (ItemCommon.IsEnoughMp(item.m_spritnite, m_playerParameter) == false)
            {
                // Leaves the panel when the caster can no longer afford another use of the same
                // skill. The cursor returns to the clicked slot and the return animation plays.
                BackFromCharacterInformation();
            }

            // The scroll view is refreshed before CheckSelectUi, so it sees which slots are still
            // active after the use.
            UpdateScrollView();
            CheckSelectUi();
            m_uiCampMenuWindow.UpdateCharacterInformation();

            m_uiCampMenuWindow.UpdateDebuff();
        }

        public override void SetActive(bool active)
        {
            base.SetActive(active);
        }

        public void Open()
        {
            // Ignored while already shown or while any window animation is still running.
            if (showing == true || playingAnimation == true)
            {
                return;
            }

            SetActive(true);

            m_playerParameters.Clear();
            // Party members come first, then sub members. Button and portrait indexes follow this
            // same order.
            m_playerParameters.AddRange(m_uiCampMenuWindow.partyCharacterList);
            m_playerParameters.AddRange(m_uiCampMenuWindow.subCharacterList);
            for (int i = 0; i < m_btnCharacters.Length; i++)
            {
                // Surplus buttons are hidden. The visible ones get the matching character's face
                // icon.
                if (i >= m_playerParameters.Count)
                {
                    m_btnCharacters[i].gameObject.SetActive(false);
                }
                else
                {
                    m_btnCharacters[i].gameObject.SetActive(true);
                    m_imgCharacters[i].sprite = UiCommon.GetFaceIconSprite(m_playerParameters[i].characterId);
                }
            }

            // Every open starts on the first character with no cached description.
            m_characterIndex = 0;
            m_selectSkill = null;

            SetCharacter();
            UpdateSkillDescription();

            // Hides the parent's character and other info panels and the energy and help windows.
            // Update reopens the help window on later frames.
            m_uiCampMenuWindow.OpenMenuName(UiCampMenuWindow.Menu.Skill);
            m_uiCampMenuWindow.CloseCharacterInformation();
            SingletonMonoBehaviour<UiManager>.instance.uiEnergyWindow.Close();
            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
            m_uiCampMenuWindow.CloseOtherInformation();

            PlayAnimationOpen();
        }

        public void Close(bool isOpenTop = true)
        {
            if (showing == false || playingAnimation == true)
            {
                return;
            }
            // With the default of true, the top menu reopens with its Skill button selected, as
            // the back button does.
            if (isOpenTop == true)
            {
                m_uiCampMenuWindow.uiCampMenuWindowTop.Open(UiCampMenuWindowTop.MenuButton.Skill);
            }

            // Removes any tutorial window before the close animation starts.
            SingletonMonoBehaviour<UiManager>.instance.DeleteTutorialWindow();
            StartCoroutine(CloseCoroutine());
        }

        private IEnumerator CloseCoroutine()
        {
            PlayAnimationClose();
            // Waits until the end of this frame before polling playingAnimation. After that it
            // deactivates the window once every controller has stopped.
            yield return new WaitForEndOfFrame();
            yield return new WaitWhile(() => playingAnimation == true);

            OnFinishOrCancelCloseItemList();
        }

        private void PlayAnimationOpen()
        {
            // The list's finish and cancel callbacks both reactivate the window, so it ends up
            // active even if the open animation is cut short.
            m_animItemList.Play("Window_all@open", onFinish: OnFinishOrCancelOpenItemList, onCancel: OnFinishOrCancelOpenItemList);
            m_animItemDescription.Play("Window_all@open");
        }

        private void OnFinishOrCancelOpenItemList()
        {
            SetActive(true);
        }

        private void PlayAnimationClose()
        {
            m_animItemList.Play("Window_all@close");
            m_animItemDescription.Play("Window_all@close");
        }

        private void OnFinishOrCancelCloseItemList()
        {
            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
            SetActive(false);
        }

        private void PlayAnimationTransitionToSkillUse()
        {
            // Plays the window's own menu-item open animation while the list closes. The
            // description window stays up and shows the chosen skill.
            PlayAnimation("MenuItem@open");
            m_animItemList.Play("Window_all@close");
        }

        private void PlayAnimationReturnFromSkillUse()
        {
            // The exact reverse of PlayAnimationTransitionToSkillUse.
            PlayAnimation("MenuItem@close");
            m_animItemList.Play("Window_all@open");
        }

        private void PlayAnimationTransitionToTutorial()
        {
            // Unlike the skill-use transition, both child windows close here so the tutorial has
            // the screen. PlayAnimationReturnFromTutorial reopens both.
            m_animItemList.Play("Window_all@close");
            m_animItemDescription.Play("Window_all@close");
        }

        private void PlayAnimationReturnFromTutorial()
        {
            m_animItemList.Play("Window_all@open");
            m_animItemDescription.Play("Window_all@open");
        }

        private void UpdateSkillDescription()
        {
            // While the character panel is open, the chosen skill's description stays on screen
            // regardless of where the cursor is.
            if (m_uiCampMenuWindow.IsOpenCharacterInformation() == true &&
                m_selectSkill != null)
            {
                m_txtDescription.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription(m_selectSkill.m_uniqueId);
                return;
            }

            // With no selection, both the text and the cache are cleared, so the next selection
            // always reloads.
            if (selectingUi == null)
            {
                m_selectSkill = null;
                m_txtDescription.text = string.Empty;
                return;
            }

            UiCampMenuSkillListItem skillListItem = selectingUi.m_parentScrollItem as UiCampMenuSkillListItem;
            if (skillListItem != null)
            {
                var skill = skillListItem.GetClickedItem(selectingUi);
                // Fetches text from master data only when the highlighted skill changes, not on
                // every frame.
                if (m_selectSkill != skill)
                {
                    m_txtDescription.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription(skill.m_uniqueId);
                    m_selectSkill = skill;
                }
            }
        }

        private void InitializeScrollView()
        {
            // Number of rows, rounded up. For example, 10 skills at 4 per row gives ceil(2.5) = 3,
            // and an empty list gives 0 rows.
            int maxItemNum = (int)Mathf.CeilToInt((float)m_skillList.Count / m_scrollItemBase.selectUiNum);

            m_infiniteScrollView.Initialize(maxItemNum);
        }

        private void UpdateScrollView()
        {
            int maxItemNum = (int)Mathf.CeilToInt((float)m_skillList.Count / m_scrollItemBase.selectUiNum);
            // Uses the same row count as InitializeScrollView, but keeps the existing view and
            // only resets each pooled row.
            m_infiniteScrollView.SetItemMaxCount(maxItemNum);

            for (int i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; i++)
            {
                UiCampMenuSkillListItem skillListItem = m_infiniteScrollView.m_scrollItemList[i] as UiCampMenuSkillListItem;
                if (skillListItem != null)
                {
                    skillListItem.ResetItem();
                }
            }
        }

        //選択を先頭位置に設定
        private void SetDefaultSelectUi()
        {
            // With no skills, the cursor falls back to the inherited default UI. Otherwise it goes
            // to the first slot of row 0.
            if (itemSkillList.Count <= 0)
            {
                // リストアップ出来るアイテムがない場合
                SetSelectUi(m_defaultSelectUi, false);
            }
            else
            {
                SetSelectUi(m_infiniteScrollView.GetScrollItem(0).m_selectUis[0], false);
            }
        }

        private void SetCharacter()
        {
            // m_characterIndex must be a valid index into m_playerParameters here. Every caller
            // either wraps it or takes it from a visible button.
            var playerParameter = m_playerParameters[m_characterIndex];

            m_transSelectingCharacter.SetParent(m_btnCharacters[m_characterIndex].rectTransform, false);
            // Making the marker the first child means Unity UI draws it before its siblings, so it
            // sits behind the button graphics.
            m_transSelectingCharacter.SetAsFirstSibling();

            // The skill list must be rebuilt before SetDefaultSelectUi, because that method reads
            // itemSkillList and row 0.
            SetCharacter(playerParameter);
            SetDefaultSelectUi();
        }

        private void SetCharacter(PlayerParameter param)
        {
            m_playerParameter = param;

            m_skillList.Clear();

            // Reads base spritnite slots 0 to 7. Empty slots and items without a spritnite
            // parameter are skipped, so the list is packed with no gaps.
            for (int i = 0; i < 8; ++i)
            {
                Item item = m_playerParameter.GetSpritniteItem(i, SpritniteIndex.Base);
                if (item == null)
                {
                    continue;
                }
                ItemSpritniteParameter parameter = item.GetParameter<ItemSpritniteParameter>();
                if (parameter == null)
                {
                    continue;
                }

                PlayerSkill skill = new PlayerSkill();
                skill.m_spritnite = parameter;
                skill.m_playerParameter = m_playerParameter;
                skill.m_skillId = parameter.masterData.m_skillId;
                skill.m_uniqueId = parameter.masterData.m_id;

                m_skillList.Add(skill);
            }

            // Original commands are added only for characters that have machinery, and always
            // after all spritnite skills.
            if (param.isHaveMachinery == true)
            {
                switch (param.characterId)
                {
                    case "CP_0001":
                        List<MstOriginalCommand0101Data.Param> originalCommand0101Data = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0101DataList();
                        // A CP_0001 command is kept when its unlock flag is 0 or its event value
                        // is exactly 1, and its member rule is met. TWO, THREE and ALL need at
                        // least 2, 3 or 4 party members. Any other member id must match a
                        // character in the party or sub list.
                        originalCommand0101Data = originalCommand0101Data.FindAll(x => (x.m_unlockFlag == 0 || SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(x.m_unlockFlag) == 1) &&
                                                                                      ((x.m_memberId == "TWO" && m_uiCampMenuWindow.partyCharacterList.Count >= 2) ||
                                                                                       (x.m_memberId == "THREE" && m_uiCampMenuWindow.partyCharacterList.Count >= 3) ||
                                                                                       (x.m_memberId == "ALL" && m_uiCampMenuWindow.partyCharacterList.Count >= 4) ||
                                                                                       (m_playerParameters.FindIndex(y => y.characterId == x.m_memberId) >= 0)));
                        for (int i = 0; i < originalCommand0101Data.Count; i++)
                        {
                            PlayerSkill skill = new PlayerSkill();
                            skill.m_spritnite = null;
                            skill.m_playerParameter = m_playerParameter;
                            skill.m_skillId = originalCommand0101Data[i].m_id;
                            skill.m_uniqueId = originalCommand0101Data[i].m_id;
                            // Turns the member rule into a count: TWO gives 2, THREE gives 3, ALL
                            // gives 4, and a single named character gives 1.
                            skill.m_linkMenber = (originalCommand0101Data[i].m_memberId == "TWO") ? 2 : ((originalCommand0101Data[i].m_memberId == "THREE") ? 3 : (originalCommand0101Data[i].m_memberId == "ALL" ? 4 : 1));

                            m_skillList.Add(skill);
                        }
                        break;
                    case "CP_0002":
                        var originalCommand0201CommonData = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommandCommonData("CP_0002");
                        // From CP_0002 on, each branch first requires the character's shared
                        // unlock flag to have an event value above 0.
                        if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(originalCommand0201CommonData.m_unlockFlag) > 0)
                        {
                            List<MstOriginalCommand0201Data.Param> originalCommand0201Data = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0201DataList();
                            // Keeps commands whose source skill is in the list. FindAll finishes
                            // before any command is added, so only spritnite skills can count as
                            // sources.
                            originalCommand0201Data = originalCommand0201Data.FindAll(x => m_skillList.FindIndex(y => y.m_skillId == x.m_sourceSkillId) >= 0);
                            for (int i = 0; i < originalCommand0201Data.Count; i++)
                            {
                                PlayerSkill skill = new PlayerSkill();
                                skill.m_spritnite = null;
                                skill.m_playerParameter = m_playerParameter;
                                skill.m_skillId = originalCommand0201Data[i].m_id;
                                skill.m_uniqueId = originalCommand0201Data[i].m_id;

                                m_skillList.Add(skill);
                            }
                        }
                        break;
                    case "CP_0003":
                        var originalCommand0301CommonData = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommandCommonData("CP_0003");
                        if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(originalCommand0301CommonData.m_unlockFlag) > 0)
                        {
                            List<MstOriginalCommand0301Data.Param> originalCommand0301Data = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0301DataList();
                            originalCommand0301Data = originalCommand0301Data.FindAll(x => m_skillList.FindIndex(y => y.m_skillId == x.m_sourceSkillId) >= 0);
                            for (int i = 0; i < originalCommand0301Data.Count; i++)
                            {
                                PlayerSkill skill = new PlayerSkill();
                                skill.m_spritnite = null;
                                skill.m_playerParameter = m_playerParameter;
                                skill.m_skillId = originalCommand0301Data[i].m_id;
                                skill.m_uniqueId = originalCommand0301Data[i].m_id;

                                m_skillList.Add(skill);
                            }
                        }
                        break;
                    case "CP_0004":
                        var originalCommand0401CommonData = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommandCommonData("CP_0004");
                        if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(originalCommand0401CommonData.m_unlockFlag) > 0)
                        {
                            List<MstOriginalCommand0401Data.Param> originalCommand0401Data = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0401DataList();
                            originalCommand0401Data = originalCommand0401Data.FindAll(x => m_skillList.FindIndex(y => y.m_skillId == x.m_sourceSkillId) >= 0);
                            for (int i = 0; i < originalCommand0401Data.Count; i++)
                            {
                                PlayerSkill skill = new PlayerSkill();
                                skill.m_spritnite = null;
                                skill.m_playerParameter = m_playerParameter;
                                skill.m_skillId = originalCommand0401Data[i].m_id;
                                skill.m_uniqueId = originalCommand0401Data[i].m_id;

                                m_skillList.Add(skill);
                            }
                        }
                        break;
                    case "CP_0005":
                        var originalCommand0501CommonData = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommandCommonData("CP_0005");
                        if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(originalCommand0501CommonData.m_unlockFlag) > 0)
                        {
                            List<MstOriginalCommand0501Data.Param> originalCommand0501Data = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0501DataList();
                            // A CP_0005 command needs both recipe skills, at indexes 0 and 1, to
                            // be present among the spritnite skills.
                            originalCommand0501Data = originalCommand0501Data.FindAll(x => m_skillList.FindIndex(y => y.m_skillId == x.m_recipeSkillId[0]) >= 0 && m_skillList.FindIndex(y => y.m_skillId == x.m_recipeSkillId[1]) >= 0);
                            for (int i = 0; i < originalCommand0501Data.Count; i++)
                            {
                                PlayerSkill skill = new PlayerSkill();
                                skill.m_spritnite = null;
                                skill.m_playerParameter = m_playerParameter;
                                skill.m_skillId = originalCommand0501Data[i].m_id;
                                skill.m_uniqueId = originalCommand0501Data[i].m_id;

                                m_skillList.Add(skill);
                            }
                        }
                        break;
                    case "CP_0006":
                        var originalCommand0601CommonData = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommandCommonData("CP_0006");
                        if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(originalCommand0601CommonData.m_unlockFlag) > 0)
                        {
                            List<MstOriginalCommand0601Data.Param> originalCommand0601Data = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0601DataList();
                            originalCommand0601Data = originalCommand0601Data.FindAll(x => m_skillList.FindIndex(y => y.m_skillId == x.m_sourceSkillId) >= 0);
                            for (int i = 0; i < originalCommand0601Data.Count; i++)
                            {
                                PlayerSkill skill = new PlayerSkill();
                                skill.m_spritnite = null;
                                skill.m_playerParameter = m_playerParameter;
                                skill.m_skillId = originalCommand0601Data[i].m_id;
                                skill.m_uniqueId = originalCommand0601Data[i].m_id;

                                m_skillList.Add(skill);
                            }
                        }
                        break;
                    case "CP_0007":
                        var originalCommand0701CommonData = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommandCommonData("CP_0007");
                        if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(originalCommand0701CommonData.m_unlockFlag) > 0)
                        {
                            List<MstOriginalCommand0701Data.Param> originalCommand0701Data = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0701DataList();
                            originalCommand0701Data = originalCommand0701Data.FindAll(x => m_skillList.FindIndex(y => y.m_skillId == x.m_sourceSkillId) >= 0);
                            for (int i = 0; i < originalCommand0701Data.Count; i++)
                            {
                                PlayerSkill skill = new PlayerSkill();
                                skill.m_spritnite = null;
                                skill.m_playerParameter = m_playerParameter;
                                skill.m_skillId = originalCommand0701Data[i].m_id;
                                skill.m_uniqueId = originalCommand0701Data[i].m_id;

                                m_skillList.Add(skill);
                            }
                        }
                        break;
                    case "CP_0008":
                        var originalCommand0801CommonData = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommandCommonData("CP_0008");
                        if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(originalCommand0801CommonData.m_unlockFlag) > 0)
                        {
                            List<MstOriginalCommand0801Data.Param> originalCommand0801Data = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0801DataList();
                            for (int i = 0; i < originalCommand0801Data.Count; i++)
                            {
                                var command = originalCommand0801Data[i];

                                // Commands that share a record id produce one entry. Once an entry
                                // with that id exists, later commands with the same record id are
                                // skipped. A command whose recipe fails adds nothing, so a later
                                // one with the same record id can still take its place.
                                if (command.m_recordId.IsNullOrEmpty() == false && m_skillList.Find(x => x.m_uniqueId == command.m_recordId) != null)
                                {
                                    continue;
                                }

                                bool isShow = true;
                                // Every non-empty recipe id must match a skill already in the
                                // list. Empty entries are ignored, so a recipe with only empty
                                // entries is always shown.
                                for (int j = 0; j < command.m_recipeSkillId.Length; j++)
                                {
                                    if (command.m_recipeSkillId[j].IsNullOrEmpty() == false)
                                    {
                                        if (m_skillList.FindIndex(x => x.m_skillId == command.m_recipeSkillId[j]) < 0)
                                        {
                                            isShow = false;
                                            break;
                                        }
                                    }
                                }

                                if (isShow == true)
                                {
                                    // The record id, when set, becomes both the skill id and the
                                    // text id. Otherwise the command's own id is used.
                                    string commandId = command.m_recordId.IsNullOrEmpty() == false ? command.m_recordId : command.m_id;

                                    PlayerSkill skill = new PlayerSkill();
                                    skill.m_spritnite = null;
                                    skill.m_playerParameter = m_playerParameter;
                                    skill.m_skillId = commandId;
                                    skill.m_uniqueId = commandId;

                                    m_skillList.Add(skill);
                                }
                            }
                        }
                        break;
                }
            }

            // Resizes the row count for the rebuilt list.
            InitializeScrollView();
        }

        // 中身が空っぽのアイテムを選択してると勝手に移動してくれる
        private void CheckSelectUi()
        {
            // Nothing to do while the clicked slot is still active, which means the used skill is
            // still listed there.
            if (m_clickedUi.isActiveAndEnabled == true)
            {
                return;
            }

            // If the list emptied out, the cursor falls back to the inherited default UI.
            if (itemSkillList.Count <= 0)
            {
                SetSelectUi(m_defaultSelectUi, false);
                return;
            }

            int uiNum;
            // Slot GameObjects are named with their column number. A name that is not a number
            // leaves the selection unchanged.
            if (int.TryParse(m_clickedUi.name, out uiNum) == false)
            {
                return;
            }

            // 左右移動
            if (uiNum > 0)
            {
                // A vanished slot in a column above 0 hands the cursor to its left neighbour. For
                // example, slot 2 goes to slot 1 in the same row.
                SetSelectUi(m_clickedItem.m_selectUis[uiNum - 1], false);
                return;
            }

            // 前の行に移動
            int itemNum;
            // From column 0, the row name is parsed to find the previous row. The search is by
            // name among the pooled rows, not by data index.
            if (int.TryParse(m_clickedItem.name, out itemNum) == false)
            {
                return;
            }
            // Row 0 wraps to the last pooled row. For example, with 5 pooled rows, row 0 goes to
            // row 4.
            int selectItemNameNum = itemNum - 1;
            if (selectItemNameNum < 0)
            {
                selectItemNameNum = m_infiniteScrollView.m_scrollItemList.Count - 1;
            }

            UiCampMenuSkillListItem item = m_infiniteScrollView.m_scrollItemList.Find(x => x.name == selectItemNameNum.ToString()) as UiCampMenuSkillListItem;
            if (item != null && item.isActiveAndEnabled == true)
            {
                // Picks the last slot of the previous row if that row is active. Otherwise the
                // cursor falls back to the default UI.
                SetSelectUi(item.m_selectUis[item.selectUiNum - 1], false);
            }
            else
            {
                SetSelectUi(m_defaultSelectUi, false);
            }
        }

        //キャラクター情報を開く
        private void OpenCharacterInformation(bool allSelect = false)
        {
            // All-select mode registers one action for the whole panel. Single mode registers a
            // per-portrait click action and enables the individual portrait buttons.
            m_uiCampMenuWindow.OpenCharacterInformation(allSelect);
            if (allSelect)
            {
                m_uiCampMenuWindow.SetCharacterInformationAllSelectAction(OnBtnCharacterInformationClicked);
            }
            else
            {
                m_uiCampMenuWindow.SetCharacterInformationClickedAction(OnBtnCharacterInformationClicked);
            }
            m_uiCampMenuWindow.SetEnableCharacterInformationButton(allSelect == false);
            // Reads m_selectSkill, so it must be set before this call, as OnBtnItemClicked does.
            m_txtItemName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(m_selectSkill.m_uniqueId);

            PlayAnimationTransitionToSkillUse();
        }

        //キャラクター情報から戻る
        private void BackFromCharacterInformation()
        {
            m_uiCampMenuWindow.CloseCharacterInformation();
            // Puts the cursor back on the slot that opened the panel.
            SetSelectUi(m_clickedUi, false);

            PlayAnimationReturnFromSkillUse();
        }

        //----------------------------------------------------------
        // 移動の処理を行うかどうか
        //----------------------------------------------------------
        private bool IsEnableMoveCursor()
        {
            // 操作説明中はカーソルを移動させない
            if (SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow != null && SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow.showing == true)
            {
                return (false);
            }

            // ウィンドウ生成中は移動させない
            if (SingletonMonoBehaviour<UiManager>.instance.isCreatingUi == true)
            {
                return (false);
            }

            // Rename text input blocks cursor movement too, along with the tutorial and UI
            // creation checks above.
            if (SingletonMonoBehaviour<UiManager>.instance.isInputText == true)
            {
                return (false);
            }

            return (true);
        }

        //----------------------------------------------------------
        // キャラクター切り替えができるかどうか
        //----------------------------------------------------------
        private bool IsEnableChangeCategory()
        {
            // Same gates as IsEnableMoveCursor, plus one more: character switching is also blocked
            // while the character panel is open.
            if (m_uiCampMenuWindow.IsOpenCharacterInformation() == true)
            {
                return (false);
            }

            // 操作説明中はカーソルを移動させない
            if (SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow != null && SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow.showing == true)
            {
                return (false);
            }

            // ウィンドウ生成中は移動させない
            if (SingletonMonoBehaviour<UiManager>.instance.isCreatingUi == true)
            {
                return (false);
            }

            if (SingletonMonoBehaviour<UiManager>.instance.isInputText == true)
            {
                return (false);
            }

            return (true);
        }

        private bool IsEnableOriginalCommand()
        {
            // Original commands need machinery to be enabled globally, a current character, shared
            // command data for that character, and an unlocked flag.
            if (SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinery() == false)
            {
                return (false);
            }
            if (m_playerParameter == null)
            {
                return (false);
            }

            // シミュラクラムジャックは飛ばす
            if (m_playerParameter.characterId == "CP_0009")
            {
                return (false);
            }

            var originalCommandCommonData = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommandCommonData(m_playerParameter.characterId);
            if (originalCommandCommonData == null)
            {
                return (false);
            }
            // An unlock flag of 0 means the command needs no unlock. Any other flag needs an event
            // value above 0.
            if (originalCommandCommonData.m_unlockFlag != 0 && SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(originalCommandCommonData.m_unlockFlag) <= 0)
            {
                return (false);
            }

            return (true);
        }
    }
}
