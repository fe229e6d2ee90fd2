/*
 * Runs the camp menu's equipment screen as a small state machine over State: Open gathers the
 * party and sub characters, selects the first one and enters SelectCategory. Button handlers
 * either set one-frame click flags or call SetState directly. Each frame, Update gates input on
 * the parent animation, the sort window and the name window, picks the button-help layout, runs
 * base.Update (which fires the handlers), and then acts on the flags and on any change to focus or
 * character. SetState runs exit steps for the old state and entry steps for the new one, switching
 * between the category chooser, the equipped-slot panels and the item lists. The description,
 * resist, special-effect and sublimation panels are all rebuilt from GetSelectingItem, which maps
 * the focused button to an item of m_playerParameter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto {
    /// <summary>
    /// Uses members from UiBaseWindow that are not declared in this class: selectingUi,
    /// SetSelectUi, inputUp, inputDown, animCtrl, m_enableSelectDpad, m_enableSelectLeftStick, and
    /// the click and key registration calls used in Awake.
    /// </summary>
    public class UiCampMenuWindowEquipment : UiBaseWindow {
        #region define

        /// <summary>
        /// Selects the panel the SelectItem state shows. UpdateEquipedItem does nothing for
        /// Invalid, and SetState's ItemList entry returns early for it. The explicit -1 leaves
        /// Weapon at 0 and Spritnite at 1.
        /// </summary>
        public enum Category {
            Invalid = -1,

            Weapon,
            Spritnite,
        }

        /// <summary>
        /// Initialize is set only by Open, right before SetState(SelectCategory), and SetState has
        /// no exit case for it. SelectCategory shows the top chooser, SelectItem the equipped rows,
        /// and ItemList one of the two item lists.
        /// </summary>
        public enum State {
            Initialize = 0,

            SelectCategory,
            SelectItem,
            ItemList,
        }

        /// <summary>
        /// Category chooser that is visible only in SelectCategory. It holds the two category
        /// buttons and a marker that is moved under whichever of them is selected.
        /// </summary>
        [Serializable]
        private class TopWindow {
            [SerializeField] private GameObject m_goWin = null;
            [SerializeField] private Image m_imgWeaponIcon = null;

            [SerializeField] public UiSelectableController m_btnEquipment = null;
            [SerializeField] public UiSelectableController m_btnSpritnite = null;
            [SerializeField] public RectTransform m_transSelecting = null;

            public void SetActive(bool isActive) {
                m_goWin.SetActive(isActive);
            }

            public void SetWeaponIcon(PlayerParameter playerParameter) {
                m_imgWeaponIcon.sprite = UiCommon.GetWeaponItemIconSprite(playerParameter.characterId);
            }

            /// <summary>
            /// Any other button is ignored. When focus is somewhere else, calling this with
            /// selectingUi leaves the marker where it was.
            /// </summary>
            public void SetSelectingButton(UiSelectableController button) {
                if (button != m_btnEquipment && button != m_btnSpritnite) {
                    return;
                }

                // Made the first child, so the marker draws beneath the button's other children.
                m_transSelecting.SetParent(button.rectTransform, false);
                m_transSelecting.SetAsFirstSibling();
            }
        }

        /// <summary>
        /// One row of the equipment panel. SetEquipmentItem reads row 0 as the weapon slot and
        /// every later row as GuardMin.
        /// </summary>
        [Serializable]
        private class ItemObjects {
            [SerializeField] private GameObject m_go = null;

            [SerializeField] public UiSelectableController m_btn = null;
            [SerializeField] public Image m_imgIcon = null;
            [SerializeField] public Text m_txtName = null;
            [SerializeField] public GameObject m_goStrengthening = null;
            [SerializeField] public Text m_txtStrengthening = null;
            /// <summary>
            /// Optional "empty" indicator. It is the only member of this row that the code checks
            /// for null before use.
            /// </summary>
            [SerializeField] public GameObject m_goNothing = null;

            /// <summary>
            /// Toggles the button's own GameObject as well as m_go, so the button's active flag is
            /// always set along with the row's.
            /// </summary>
            public void SetActive(bool isActive) {
                m_go.SetActive(isActive);
                m_btn.gameObject.SetActive(isActive);
            }
        }

        /// <summary>
        /// One slot row with a Base button and a Setsuna button. Row index i is passed as the slot
        /// number to GetSpritniteItem and RemoveSpritniteItem.
        /// </summary>
        [Serializable]
        private class SpritniteObjects {
            [SerializeField] private GameObject m_go = null;

            [SerializeField] public UiSelectableController m_btnBase = null;
            [SerializeField] public Image m_imgIconBase = null;
            [SerializeField] public Text m_txtBase = null;
            [SerializeField] public GameObject m_goSublimation = null;
            [SerializeField] public Text m_txtSublimationNum = null;
            [SerializeField] public GameObject m_goNothingBase = null;
            [SerializeField] public UiSelectableController m_btnSetsuna = null;
            [SerializeField] public Image m_imgIconSetsuna = null;
            [SerializeField] public Text m_txtSetsuna = null;
            [SerializeField] public GameObject m_goNothingSetsuna = null;

            /// <summary>
            /// Toggles the row root and both buttons together, the same way ItemObjects.SetActive
            /// does.
            /// </summary>
            public void SetActive(bool isActive) {
                m_go.SetActive(isActive);
                m_btnBase.gameObject.SetActive(isActive);
                m_btnSetsuna.gameObject.SetActive(isActive);
            }
        }

        /// <summary>
        /// One line of the sublimation list: a name, an optional "× count" pair, and a marker for
        /// the limit.
        /// </summary>
        [Serializable]
        private class SublimationObjects {
            [SerializeField] private GameObject m_go = null;

            [SerializeField] public Text m_txtName = null;
            [SerializeField] public Text m_txtCross = null;
            [SerializeField] public Text m_txtNum = null;
            [SerializeField] public GameObject m_goMax = null;

            public void SetActive(bool isActive) {
                m_go.SetActive(isActive);
            }
        }

        /// <summary>
        /// Tally entry that OpenSublimation builds for each distinct sublimation id.
        /// </summary>
        private class SublimationInfo {
            public string m_id = null;
            public int m_num = 0;

            /// <summary>
            /// The count starts at 1 because an entry is created on the first occurrence of its id.
            /// Each later occurrence adds one.
            /// </summary>
            public SublimationInfo(string id) {
                m_id = id;
                m_num = 1;
            }

            /// <summary>
            /// Compares the tally with m_addLimit from master data. With a limit of 3, a count of 3
            /// returns true and a count of 2 returns false. If the master record is missing, this
            /// returns false, so no max marker is shown.
            /// </summary>
            public bool IsMax() {
                MstSublimationData.Param sublimationData = MasterDataManager.instance.GetSublimationData(m_id);
                if (sublimationData == null) {
                    return false;
                }

                if (m_num < sublimationData.m_addLimit) {
                    return false;
                }

                return true;
            }
        }
        #endregion

        #region serialize
        /// <summary>
        /// Marker that SetCharacter moves under the face button of the current character.
        /// </summary>
        [SerializeField] private RectTransform m_transSelectingCharacter = null;
        [SerializeField] private UiSelectableController m_btnChangeCharacterLeft = null;
        [SerializeField] private UiSelectableController m_btnChangeCharacterRight = null;
        /// <summary>
        /// Parallel to m_imgCharacters: button i shows the face of m_playerParameters[i]. Open
        /// hides buttons past the character count, so m_imgCharacters needs at least as many
        /// entries as there are visible buttons.
        /// </summary>
        [SerializeField] private UiSelectableController[] m_btnCharacters = null;
        [SerializeField] private Image[] m_imgCharacters = null;

        // top.
        [SerializeField] private TopWindow m_topWindow = null;

        // window.
        [SerializeField] private GameObject m_goWindow = null;

        // item window.
        [SerializeField] private GameObject m_goWindowItem = null;
        /// <summary>
        /// Index 0 is the weapon row and index 1 the guard row. UpdateEquipmentItemStatus reads
        /// both indices directly, so the array needs at least two entries.
        /// </summary>
        [SerializeField] private ItemObjects[] m_itemObjects = null;
        /// <summary>
        /// Two label/value pairs. Element 0 shows max HP for a weapon or max SP otherwise; element
        /// 1 shows attack or defense.
        /// </summary>
        [SerializeField] private Text[] m_txtStatus = null;
        [SerializeField] private Text[] m_txtStatusValue = null;

        // spritnite window.
        [SerializeField] private GameObject m_goWindowSpritnite = null;
        /// <summary>
        /// Row i stands for slot i. SetSpritniteItem hides rows at or past the player's release
        /// number.
        /// </summary>
        [SerializeField] private SpritniteObjects[] m_spritniteObjects = null;

        // selecting item.
        [SerializeField] private Image m_imgSelectingItem = null;

        // list window.
        [SerializeField] private UiCampMenuWindowEquipmentItemList m_uiCampMenuWindowEquipmentItemList = null;
        /// <summary>
        /// Used only for the Setsuna column. Weapon, guard and Base selections open
        /// m_uiCampMenuWindowEquipmentItemList instead.
        /// </summary>
        [SerializeField] private UiCampMenuWindowEquipmentItemList m_uiCampMenuWindowEquipmentSetsunaSpritniteList = null;

        // description.
        [SerializeField] private GameObject m_goDescription = null;
        [SerializeField] private Text m_txtDescription = null;

        // resist.
        [SerializeField] private GameObject m_goResist = null;
        /// <summary>
        /// Text arrays are indexed in the order of the eight-value arrays built in OpenResist.
        /// OpenResist only hides the image arrays.
        /// </summary>
        [SerializeField] private Text[] m_txtElementResists = null;
        [SerializeField] private Image[] m_imgElementResists = null;
        [SerializeField] private Text[] m_txtDebuffResists = null;
        [SerializeField] private Image[] m_imgDebuffResists = null;

        // special effect.
        [SerializeField] private GameObject m_goSpecialEffect = null;
        /// <summary>
        /// OpenSpecialEffect reparents this block under the weapon anchor or the guard anchor,
        /// depending on the item's category.
        /// </summary>
        [SerializeField] private Transform m_transSpecialEffect = null;
        [SerializeField] private Transform m_transSpecialEffectParentWeapon = null;
        [SerializeField] private Transform m_transSpecialEffectParentGuard = null;
        [SerializeField] private Image[] m_imgSpecialEffects = null;
        [SerializeField] private Text[] m_txtSpecialEffects = null;

        // sublimation.
        [SerializeField] private GameObject m_goSublimation = null;
        [SerializeField] private GameObject m_goSublimationBase = null;
        /// <summary>
        /// One row for each distinct sublimation id. Rows beyond the distinct count are hidden.
        /// </summary>
        [SerializeField] private SublimationObjects[] m_sublimationObjects = null;
        [SerializeField] private GameObject m_goSublimationSetsuna = null;
        [SerializeField] private Text m_txtSublimationTitle = null;
        [SerializeField] private Text m_txtSublimationDescription = null;

        // command help.
        [SerializeField] private UiSelectableController m_btnBack = null;
        /// <summary>
        /// Bound to Triangle only when SelectItem is entered. Entering ItemList binds Triangle to
        /// m_btnSort again.
        /// </summary>
        [SerializeField] private UiSelectableController m_btnRemove = null;
        [SerializeField] private UiSelectableController m_btnSort = null;

        // sort select window.
        [SerializeField] private UiSortSelectWindow m_uiSortSelectWindow = null;

        [SerializeField] private UiSelectableController m_btnRename = null;

        // parent window.
        [SerializeField] private UiCampMenuWindow m_uiCampMenuWindow = null;
        #endregion

        #region field
        /// <summary>
        /// Party members first, then sub characters, rebuilt on each Open. m_characterIndex indexes
        /// both this list and m_btnCharacters.
        /// </summary>
        private List<PlayerParameter> m_playerParameters = new List<PlayerParameter>();
        private PlayerParameter m_playerParameter = null;
        private int m_characterIndex = 0;

        private Category m_category = Category.Weapon;
        private State m_state = State.Initialize;

        /// <summary>
        /// The button that opened the item list. Leaving ItemList gives focus back to it and uses
        /// it to pick the list type.
        /// </summary>
        private UiSelectableController m_clickedItemButton = null;
        private int m_clickedItemIndex = 0;

        /// <summary>
        /// Set by click handlers during base.Update and cleared at the top of every Update, so each
        /// flag is true for at most the rest of one frame. Other code can read isClickedBack and
        /// isClickedSort after this window's Update has run.
        /// </summary>
        private bool m_isClickedBack = false;
        private bool m_isClickedSort = false;
        private bool m_isClickedTopEquipment = false;
        private bool m_isClickedTopSpritnite = false;

        /// <summary>
        /// Set when a name-input window is opened from this screen. Update's SelectItem branch
        /// refreshes the rows and clears it.
        /// </summary>
        private bool m_isRename = false;
        #endregion

        #region property

        /// <summary>
        /// Follows activeSelf. After Close it stays true until the close animation's callback
        /// deactivates the window.
        /// </summary>
        public override bool showing { get { return gameObject.activeSelf; } }
        public PlayerParameter playerParameter { get { return m_playerParameter; } }

        public bool isClickedBack { get { return m_isClickedBack; } }
        public bool isClickedSort { get { return m_isClickedSort; } }
        public bool isRename { get { return m_isRename; } set { m_isRename = value; } }

        public bool playingAnimation { get { return animCtrl.playing == true; } }
        #endregion

        #region function

        /// <summary>
        /// 初期化.
        /// </summary>
        protected override void Awake() {
            base.Awake();

            // These buttons are made non-selectable, and the key bindings below drive them. The
            // character buttons also get DisableClick or EnableClick later, through
            // SetChangeCharacterButtonSelectable.
            m_btnBack.DisableSelect();
            m_btnRemove.DisableSelect();
            m_btnSort.DisableSelect();
            m_btnChangeCharacterLeft.DisableSelect();
            m_btnChangeCharacterRight.DisableSelect();
            for (int i = 0; i < m_btnCharacters.Length; i++) {
                m_btnCharacters[i].DisableSelect();
            }

            // コントローラ入力の登録.
            AddInputToClickUi(KeyConfig.Cross, m_btnBack);
            // Triangle is bound to sort here. SetState calls AddInputToClickUi for Triangle again,
            // with the remove button on entering SelectItem and the sort button on entering
            // ItemList.
            AddInputToClickUi(KeyConfig.Square, m_btnRename);
            AddInputToClickUi(KeyConfig.Triangle, m_btnSort);
            AddInputToClickUi(KeyConfig.L1, m_btnChangeCharacterLeft);
            AddInputToClickUi(KeyConfig.R1, m_btnChangeCharacterRight);

            // クリック時のアクション登録.
            AddClickUiAction(m_btnBack, OnBtnBackClicked);
            AddClickUiAction(m_btnRemove, OnBtnRemoveClicked);
            AddClickUiAction(m_btnSort, OnBtnSortClicked);
            AddClickUiAction(m_btnRename, OnBtnRenameClicked);
            AddClickUiAction(m_btnChangeCharacterLeft, OnBtnChangeCharacterLeftClicked);
            AddClickUiAction(m_btnChangeCharacterRight, OnBtnChangeCharacterRightClicked);
            // Every character button shares one handler, which finds the button's index by
            // reference.
            for (int i = 0; i < m_btnCharacters.Length; i++) {
                AddClickUiAction(m_btnCharacters[i], OnBtnCharacterClicked);
            }
            AddClickUiAction(m_topWindow.m_btnEquipment, OnBtnTopEquipmentClicked);
            AddClickUiAction(m_topWindow.m_btnSpritnite, OnBtnTopSpritniteClicked);
            // Every row button shares one handler per column. The handlers work out the row by
            // comparing references, so each button must appear only once in these arrays.
            for (int i = 0; i < m_itemObjects.Length; i++) {
                AddClickUiAction(m_itemObjects[i].m_btn, OnBtnItem);
            }
            for (int i = 0; i < m_spritniteObjects.Length; i++) {
                AddClickUiAction(m_spritniteObjects[i].m_btnBase, OnBtnSpritniteBase);
                AddClickUiAction(m_spritniteObjects[i].m_btnSetsuna, OnBtnSpritniteSetsuna);
            }

            // Starts hidden. Open makes the window visible and plays the open animation.
            SetActive(false);

            // Overrides the click sound ids used by the back button and the two character-switch
            // buttons.
            m_btnBack.seIdClicked = 1;
            m_btnChangeCharacterLeft.seIdClicked = 4;
            m_btnChangeCharacterRight.seIdClicked = 4;
        }

        protected override void Update() {
            // Cleared before any early return below, so a flag set on an earlier frame is never
            // acted on in this one.
            m_isClickedBack = false;
            m_isClickedSort = false;
            m_isClickedTopEquipment = false;
            m_isClickedTopSpritnite = false;

            // 親のアニメーション中は操作出来ない.
            if (m_uiCampMenuWindow.isPlayingChildAnimation == true) {
                return;
            }

            if (IsOpenedSortSelectWindow() == true) {
                return;
            }

            // Turns off this window's d-pad and left-stick selection while either list is open,
            // and turns it back on on any frame where neither list is showing.
            if (m_uiCampMenuWindowEquipmentItemList.showing == true || m_uiCampMenuWindowEquipmentSetsunaSpritniteList.showing == true) {

                //十字キー・左スティック無効.
                m_enableSelectDpad = false;
                m_enableSelectLeftStick = false;
            }
            else {
                //十字キー・左スティック有効.
                m_enableSelectDpad = true;
                m_enableSelectLeftStick = true;
            }

            // The help layout is chosen from the focus left by the previous frame, before
            // base.Update can move it.
            switch (m_state) {
                case State.SelectCategory: {
                        UiManager.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.CampEquipmentSelectCategory);
                        break;
                    }
                case State.SelectItem: {
                        // GetSelectingItemButtonIndex also returns 0 when no item row has focus.
                        // So the weapon row and non-row focus both get the category help, and row
                        // 1 or later gets the item help.
                        int index = GetSelectingItemButtonIndex();
                        switch (m_category) {
                            case Category.Weapon: {
                                    if (index <= 0) {
                                        UiManager.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.CampEquipmentSelectCategory);
                                    }
                                    else {
                                        UiManager.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.CampEquipmentSelectItem);
                                    }
                                    break;
                                }
                            case Category.Spritnite: {
                                    UiManager.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.CampEquipmentSelectSpriteCategory);
                                    break;
                                }
                        }
                        break;
                    }
            }

            // 親のアニメーション中は操作出来ない.
            if (m_uiCampMenuWindow.isPlayingChildAnimation == true) {
                return;
            }

            // Checked after the help update, so the help layout keeps tracking state while the
            // name window is open, but no input is handled.
            if (IsOpenedChangeNameWindow() == true) {
                return;
            }

            // Snapshots taken before base.Update. It may move focus and run handlers that call
            // SetCharacter, and comparing afterwards shows what changed this frame.
            UiSelectableController selectingUiBkup = selectingUi;
            PlayerParameter playerParameterBkup = m_playerParameter;

            // 共通処理.
            base.Update();

            switch (m_state) {
                case State.SelectCategory: {
                        // Moves the category marker only when focus actually changed.
                        if (selectingUi != selectingUiBkup) {
                            m_topWindow.SetSelectingButton(selectingUi);
                        }

                        if (m_isClickedBack == true) {
                            Close();
                            return;
                        }

                        // A character change refreshes the weapon icon and returns, so a category
                        // click in the same frame is not acted on.
                        if (m_playerParameter != playerParameterBkup) {
                            m_topWindow.SetWeaponIcon(m_playerParameter);
                            return;
                        }
                        // Entering SelectItem with a category sets focus to that panel's first
                        // row, because the previous state is not ItemList.
                        if (m_isClickedTopEquipment == true) {
                            m_category = Category.Weapon;
                            SetState(State.SelectItem);
                            return;
                        }
                        if (m_isClickedTopSpritnite == true) {
                            m_category = Category.Spritnite;
                            SetState(State.SelectItem);
                            return;
                        }
                        break;
                    }
                case State.SelectItem: {
                        if (m_isClickedBack == true) {
                            SetState(State.SelectCategory);
                            return;
                        }

                        // A character switch rebuilds the rows and every detail panel for the new
                        // character.
                        if (m_playerParameter != playerParameterBkup) {
                            UpdateEquipedItem();
                            UpdateEquipmentItemStatus();
                            UpdateItemDescription();
                            UpdateResist();
                            UpdateSpecialEffect();
                            UpdateSublimation();
                        }

                        // The name window was already found closed above, so this refresh runs on
                        // every SelectItem frame that reaches it, and m_isRename is cleared each
                        // time.
                        if (IsOpenedChangeNameWindow() == false || m_isRename) {
                            UpdateEquipedItem();
                            m_isRename = false;
                        }

                        bool isChangedSelect = false;
                        // A focus change counts only when it lands on an item or slot button.
                        // Focus on command buttons does not rebuild the detail panels.
                        if (selectingUi != selectingUiBkup) {
                            if (IsSelectingItemButton() == true) {
                                isChangedSelect = true;
                            }
                        }
                        else if (inputUp == true) {
                            //装備部.
                            if (m_category == Category.Weapon) {
                                SetSelectUi(m_itemObjects[m_itemObjects.Length - 1].m_btn, true);
                            }
                            //シュリケンIタイト.
                            else if(m_category == Category.Spritnite){
                                // Wraps to the last unlocked row in the same column. With 3
                                // released rows, focus goes to row index 2.
                                int releaseNum = m_playerParameter.GetSpriniteReleaseNumber();

                                for (int i = 0; i < m_spritniteObjects.Length; i++) {
                                    if (selectingUi == m_spritniteObjects[i].m_btnBase) {
                                            SetSelectUi(m_spritniteObjects[releaseNum - 1].m_btnBase, true);
                                        }
                                    else if (selectingUi == m_spritniteObjects[i].m_btnSetsuna) {
                                        SetSelectUi(m_spritniteObjects[releaseNum - 1].m_btnSetsuna, true);
                                    }
                                }
                            }

                            isChangedSelect = true;
                        }
                        else if (inputDown == true) {
                            //装備部.
                            if (m_category == Category.Weapon) {
                                SetSelectUi(m_itemObjects[0].m_btn, true);
                            }
                            //シュリケンIタイト.
                            else if (m_category == Category.Spritnite) {
                                for (int i = 0; i < m_spritniteObjects.Length; i++) {
                                    if (selectingUi == m_spritniteObjects[i].m_btnBase) {
                                        SetSelectUi(m_spritniteObjects[0].m_btnBase, true);
                                    }
                                    else if (selectingUi == m_spritniteObjects[i].m_btnSetsuna) {
                                        SetSelectUi(m_spritniteObjects[0].m_btnSetsuna, true);
                                    }
                                }
                            }
                            isChangedSelect = true;
                        }

                        // The highlight becomes child 1 of the newly focused button, and every
                        // detail panel is rebuilt from GetSelectingItem.
                        if (isChangedSelect == true) {
                            m_imgSelectingItem.rectTransform.SetParent(selectingUi.rectTransform, false);
                            m_imgSelectingItem.rectTransform.SetSiblingIndex(1);
                            UpdateEquipmentItemStatus();
                            UpdateItemDescription();
                            UpdateResist();
                            UpdateSpecialEffect();
                            UpdateSublimation();
                        }
                        break;
                    }
                case State.ItemList: {
                        // Returning to SelectItem runs the ItemList exit step, which closes both
                        // lists and gives focus back to m_clickedItemButton.
                        if (m_isClickedBack == true) {
                            SetState(State.SelectItem);
                        }
                        break;
                    }
            }
        }

        // 戻る.
        private void OnBtnBackClicked(UiSelectableController clickedUi) {
            // Only records the click. Update acts on it after base.Update returns.
            m_isClickedBack = true;
        }
        // 解除.
        private void OnBtnRemoveClicked(UiSelectableController clickedUi) {
            // Works only in SelectItem with something focused.
            if (selectingUi == null) {
                return;
            }
            if (m_state != State.SelectItem) {
                return;
            }

            switch (m_category) {
                case Category.Weapon: {
                        int selectingItemButtonIndex = GetSelectingItemButtonIndex();
                        // Only button index 1 passes this check. Index 0, which is also what a
                        // non-row focus returns, leaves the weapon row unchanged. The index is
                        // cast directly to EquipmentIndex for the lookup and the removal.
                        if (selectingItemButtonIndex <= 0 || selectingItemButtonIndex >= 2) {
                            return;
                        }

                        // An empty slot plays the "nothing" sound and returns without refreshing
                        // anything.
                        if (m_playerParameter.GetEquipmentItem((EquipmentIndex)selectingItemButtonIndex) == null) {
                            // null時の音再生.
                            SoundManager.instance.PlaySe(3);
                            return;
                        }
                        m_playerParameter.RemoveEquipmentItem((EquipmentIndex)selectingItemButtonIndex, false);
                        SoundManager.instance.PlaySe(11);
                        break;
                    }
                case Category.Spritnite: {
                        // Scans the rows for the focused button. The break stops the scan after
                        // the first matching Base or Setsuna button has been cleared.
                        for (int i = 0; i < m_spritniteObjects.Length; i++) {
                            if (selectingUi == m_spritniteObjects[i].m_btnBase) {
                                if (m_playerParameter.GetSpritniteItem(i, SpritniteIndex.Base) == null) {
                                    SoundManager.instance.PlaySe(3);
                                    return;
                                }
                                m_playerParameter.RemoveSpritniteItem(i, SpritniteIndex.Base);
                                SoundManager.instance.PlaySe(10);
                                break;
                            }
                            if (selectingUi == m_spritniteObjects[i].m_btnSetsuna) {
                                if (m_playerParameter.GetSpritniteItem(i, SpritniteIndex.Setsuna) == null) {
                                    SoundManager.instance.PlaySe(3);
                                    return;
                                }
                                m_playerParameter.RemoveSpritniteItem(i, SpritniteIndex.Setsuna);
                                SoundManager.instance.PlaySe(10);
                                break;
                            }
                        }
                        break;
                    }
            }

            // The rows and every panel are redrawn even when the scan matched no button.
            UpdateEquipedItem();
            UpdateEquipmentItemStatus();
            UpdateItemDescription();
            UpdateResist();
            UpdateSpecialEffect();
            UpdateSublimation();
        }
        // 並び替え.
        private void OnBtnSortClicked(UiSelectableController clickedUi) {
            m_isClickedSort = true;
        }
        // 名前の変更.
        private void OnBtnRenameClicked(UiSelectableController clickedUi) {
            // Renaming applies only to Spritnite slots. Other categories, and any state other than
            // SelectItem or ItemList, do nothing.
            if (m_category != Category.Spritnite) {
                return;
            }

            //シュリケンIタイト取得.
            switch (m_state) {
                case State.SelectItem: {

                        // Takes the item from the focused slot. An empty slot, or an item without
                        // ItemSpritniteParameter, returns without opening input.
                        Item targetIndex = null;
                        for (int i = 0; i < m_spritniteObjects.Length; i++) {
                            if (selectingUi == m_spritniteObjects[i].m_btnBase) {
                                targetIndex = m_playerParameter.GetSpritniteItem(i, SpritniteIndex.Base);
                                break;
                            }
                            if (selectingUi == m_spritniteObjects[i].m_btnSetsuna) {
                                targetIndex = m_playerParameter.GetSpritniteItem(i, SpritniteIndex.Setsuna);
                                break;
                            }
                        }
                        
                        if(targetIndex == null){
                            return;
                        }

                        ItemSpritniteParameter spritniteParameter = targetIndex.GetParameter<ItemSpritniteParameter>();
                        if (spritniteParameter == null) {
                            return;
                        }

                        // Opens name input for the parameter. m_isRename makes Update's SelectItem
                        // branch refresh the rows.
                        UiManager.instance.InputSpritniteName(spritniteParameter);
                        m_isRename = true;
                          SoundManager.instance.PlaySe(0);
                        break;
                    }
                case State.ItemList: {
                        UiCampMenuEquipmentListItem selectingIndex = null;

                        // Reads the selected entry from whichever list is showing. The Setsuna
                        // list is used whenever the main list is not showing.
                        if (m_uiCampMenuWindowEquipmentItemList.showing == true) {
                            selectingIndex = m_uiCampMenuWindowEquipmentItemList.selectingEquipmentItem;
                        }
                        else {
                            selectingIndex = m_uiCampMenuWindowEquipmentSetsunaSpritniteList.selectingEquipmentItem;
                        }
                        
                        if (selectingIndex == null) {
                            return;
                        }
                        
                        ItemSpritniteParameter spritniteParameter = null;

                        // The item is looked up through the list entry, with the rename button
                        // passed as the clicked control.
                        spritniteParameter = selectingIndex.GetClickedItem(clickedUi).GetParameter<ItemSpritniteParameter>();
                        if (spritniteParameter == null) {
                            return;
                        }

                        UiManager.instance.InputSpritniteName(spritniteParameter);
                        m_isRename = true;
                        SoundManager.instance.PlaySe(0);
                        break;
                    }
            }

        }

        private void OnBtnChangeCharacterLeftClicked(UiSelectableController clickedUi) {
            // Wraps from the first character to the last. With 4 characters, index 0 goes to 3.
            m_characterIndex--;
            if (m_characterIndex < 0) {
                m_characterIndex = m_playerParameters.Count - 1;
            }
            SetCharacter();
        }
        private void OnBtnChangeCharacterRightClicked(UiSelectableController clickedUi) {
            // Wraps from the last character to the first. With 4 characters, index 3 goes to 0.
            m_characterIndex++;
            if (m_characterIndex >= m_playerParameters.Count) {
                m_characterIndex = 0;
            }
            SetCharacter();
        }
        private void OnBtnCharacterClicked(UiSelectableController clickedUi) {
            // If clickedUi matches no character button, the index is unchanged and SetCharacter
            // applies the current character again.
            for (int i = 0; i < m_btnCharacters.Length; i++) {
                if (clickedUi == m_btnCharacters[i]) {
                    m_characterIndex = i;
                    break;
                }
            }
            SetCharacter();
        }

        // 装備.
        private void OnBtnTopEquipmentClicked(UiSelectableController clickedUi) {
            // Only records the click. Update's SelectCategory branch switches the category and
            // state.
            m_isClickedTopEquipment = true;
        }
        // シュリケンアイテム.
        private void OnBtnTopSpritniteClicked(UiSelectableController clickedUi) {
            m_isClickedTopSpritnite = true;
        }

        // 装備品ボタン.
        private void OnBtnItem(UiSelectableController clickedUi) {
            // Entering ItemList reads m_clickedItemButton, and the current focus, to choose the
            // list type and row.
            m_clickedItemButton = clickedUi;

            SetState(State.ItemList);
        }

        // シュリケンアイテムボタン.
        private void OnBtnSpritniteBase(UiSelectableController clickedUi) {
            // Opens the list even when the Base slot is empty, unlike the Setsuna button.
            m_clickedItemButton = clickedUi;
            SetState(State.ItemList);
        }

        // シュリケンソードボタン.
        private void OnBtnSpritniteSetsuna(UiSelectableController clickedUi) {
            // Setsuna opens only if the same row already has a Base item. Otherwise the button's
            // disabled sound plays. This handler also plays the click sound itself after the state
            // change.
            for (int i = 0; i < m_spritniteObjects.Length; i++) {
                if (clickedUi == m_spritniteObjects[i].m_btnSetsuna) {
                    //シュリケンIタイトを装備してない.
                    Item spritniteItem = m_playerParameter.GetSpritniteItem(i, SpritniteIndex.Base);
                    if (spritniteItem == null) {
                        SoundManager.instance.PlaySe(clickedUi.seIdClickedDisable);
                        return;
                    }
                    m_clickedItemButton = clickedUi;
                    SetState(State.ItemList);
                    SoundManager.instance.PlaySe(clickedUi.seIdClicked);
                }
            }
        }

        /// <summary>
        /// 表示制御.
        /// </summary>
        public override void SetActive(bool active) {
            base.SetActive(active);
        }

        /// <summary>
        /// 開く.
        /// </summary>
        public void Open(Category defaultCategory = Category.Weapon) {
            // Does nothing while the window is visible or animating. (bool)animCtrl uses Unity's
            // object truthiness, so a missing controller skips the playing check.
            if (showing == true || (bool)animCtrl && animCtrl.playing == true) {
                return;
            }

            // Forced to Initialize so that SetState(SelectCategory) below is never the same-state
            // no-op and runs no exit step.
            m_state = State.Initialize;

            // Decides which category button SelectCategory focuses first.
            m_category = defaultCategory;

            SetActive(true);

            // Button i shows character i, and extra buttons are hidden. With 3 party members, 1
            // sub character and 6 buttons, buttons 0 to 3 are shown and 4 and 5 are hidden.
            m_playerParameters.Clear();
            m_playerParameters.AddRange(m_uiCampMenuWindow.partyCharacterList);
            m_playerParameters.AddRange(m_uiCampMenuWindow.subCharacterList);
            for (int i = 0; i < m_btnCharacters.Length; i++) {
                if (i >= m_playerParameters.Count) {
                    m_btnCharacters[i].gameObject.SetActive(false);
                    continue;
                }
                m_btnCharacters[i].gameObject.SetActive(true);
                m_imgCharacters[i].sprite = UiCommon.GetFaceIconSprite(m_playerParameters[i].characterId);
            }
            // Each Open starts at the first party member.
            m_characterIndex = 0;

            m_imgSelectingItem.gameObject.SetActive(false);

            // Must run before SetState, because the SelectCategory entry step reads
            // m_playerParameter for the weapon icon.
            SetCharacter();

            SetState(State.SelectCategory);

            // Resets the parent menu and the shared windows so that only this screen's parts are
            // open as the animation starts.
            m_uiCampMenuWindow.OpenMenuName(UiCampMenuWindow.Menu.Equipment);
            m_uiCampMenuWindow.CloseCharacterInformation();
            UiManager.instance.uiEnergyWindow.Open();
            UiManager.instance.uiButtonHelpWindow.Close();
            m_uiCampMenuWindow.CloseOtherInformation();
            m_uiCampMenuWindowEquipmentItemList.Close();
            m_uiCampMenuWindowEquipmentSetsunaSpritniteList.Close();
            m_uiSortSelectWindow.Close();
            PlayAnimationOpen();
        }

        /// <summary>
        /// 閉じる.
        /// </summary>
        public void Close(bool isOpenTop = true) {
            // Ignored while hidden or animating, the same way Open is.
            if (showing == false || (bool)animCtrl && animCtrl.playing == true) {
                return;
            }

            // Recomputes the party's weapon and guard correction values from the equipment changed
            // on this screen, before leaving.
            FieldPartyManager.instance.UpdateWeaponCalcCorrectParameter();
            FieldPartyManager.instance.UpdateGuardCalcCorrectParameter();

            // Passing false closes the screen without reopening the top menu on the Equipment
            // button.
            if (isOpenTop == true) {
                m_uiCampMenuWindow.uiCampMenuWindowTop.Open(UiCampMenuWindowTop.MenuButton.Equipment);
            }
            // Deactivation happens in OnFinishOrCancelClose, so the window stays visible until the
            // animation ends or is cancelled.
            PlayAnimationClose();
        }

        private void PlayAnimationOpen() {
            // The same callback handles both finish and cancel, so a cancelled open needs no extra
            // handling.
            animCtrl.Play("MenuEquipment@open", false, 0.0f, 1.0f, 0.0f,
                    null, OnFinishOrCancelOpen, OnFinishOrCancelOpen);
        }
        private void OnFinishOrCancelOpen() {
        }

        private void PlayAnimationClose() {
            animCtrl.Play("MenuEquipment@close", false, 0.0f, 1.0f, 0.0f,
                    null, OnFinishOrCancelClose, OnFinishOrCancelClose);
        }
        /// <summary>
        /// Runs when the close animation ends or is cancelled. It hides the window and the shared
        /// button help.
        /// </summary>
        private void OnFinishOrCancelClose() {
            SetActive(false);
            UiManager.instance.uiButtonHelpWindow.Close();
        }

        public void SetState(State state) {
            // Setting the current state again does nothing: no exit or entry steps run.
            if (m_state == state) {
                return;
            }

            // m_state is updated before the steps run, so the Update* calls below already see the
            // new state. OpenResist's colours depend on this.
            State beforeState = m_state;
            m_state = state;

            // 前の状態.
            switch (beforeState) {
                case State.SelectCategory: {
                        // 一時非表示.
                        m_topWindow.SetActive(false);
                        break;
                    }
                case State.SelectItem: {
                        m_imgSelectingItem.gameObject.SetActive(false);
                        break;
                    }
                case State.ItemList: {
                        // Leaving the list closes both lists, shows the main window again, redraws
                        // the rows, gives focus back to the button that opened the list, and turns
                        // character switching back on.
                        m_uiCampMenuWindowEquipmentItemList.Close();
                        m_uiCampMenuWindowEquipmentSetsunaSpritniteList.Close();
                        m_goWindow.SetActive(true);

                        // 元の装備の状態.
                        UpdateEquipedItem();

                        // セレクトを戻す.
                        SetSelectUi(m_clickedItemButton, false);
                        SetChangeCharacterButtonSelectable(true);
                        break;
                    }
            }

            // 適用する状態.
            switch (m_state) {
                case State.SelectCategory: {
                        // 表示.
                        m_topWindow.SetActive(true);

                        // Both item panels are hidden so only the chooser shows. The focus goes to
                        // the category button for m_category.
                        m_goWindowItem.SetActive(false);
                        m_goWindowSpritnite.SetActive(false);

                        SetSelectUi((m_category == Category.Weapon) ? m_topWindow.m_btnEquipment : m_topWindow.m_btnSpritnite, false);
                        m_topWindow.SetSelectingButton(selectingUi);
                        m_topWindow.SetWeaponIcon(m_playerParameter);

                        // 閉じる.
                        CloseItemDescription();
                        CloseResist();
                        CloseSpecialEffect();
                        CloseSublimation();
                        break;
                    }
                case State.SelectItem: {
                        // Coming back from ItemList keeps the focus restored by the exit step.
                        // Otherwise focus starts on the weapon row, or on row 0's Base button.
                        if (beforeState != State.ItemList) {
                            switch (m_category) {
                                //装備部.
                                case Category.Weapon:
                                    SetSelectUi(m_itemObjects[0].m_btn, false);
                                    break;
                                //シュリケンIタイト.
                                case Category.Spritnite:
                                    SetSelectUi(m_spritniteObjects[0].m_btnBase, false);
                                    break;
                            }
                        }

                        UpdateEquipedItem();
                        UpdateEquipmentItemStatus();
                        UpdateItemDescription();
                        UpdateResist();
                        UpdateSpecialEffect();
                        UpdateSublimation();
                        m_imgSelectingItem.gameObject.SetActive(true);
                        // Here the highlight becomes the first child of the focused button.
                        // Update's focus-change path places it at child index 1 instead.
                        m_imgSelectingItem.rectTransform.SetParent(selectingUi.rectTransform, false);
                        m_imgSelectingItem.rectTransform.SetAsFirstSibling();

                        // コントローラ入力の登録.
                        AddInputToClickUi(KeyConfig.Triangle, m_btnRemove);
                        break;
                    }
                case State.ItemList: {

                        //選択ボタン番号.
                        UiCampMenuWindowEquipmentItemList.Type type = UiCampMenuWindowEquipmentItemList.Type.Weapon;
                        int clickedNumber = 0;

                        switch (m_category) {
                            //装備部.
                            case Category.Weapon:
                                {
                                    // The focused row index is cast directly to the list Type, so
                                    // row 0 becomes Type value 0 and row 1 becomes value 1.
                                    clickedNumber = GetSelectingItemButtonIndex();
                                    type = (UiCampMenuWindowEquipmentItemList.Type)clickedNumber;
                                    break;
                                }
                            //シュリケンIタイト.
                            case Category.Spritnite:
                                {
                                    // Finds the row and column of the clicked button. The column
                                    // chooses SpritniteBase or SpritniteSetsuna as the type.
                                    for (int i = 0; i < m_spritniteObjects.Length; i++) {
                                        if (m_clickedItemButton == m_spritniteObjects[i].m_btnBase) {
                                            clickedNumber = i;
                                            type = UiCampMenuWindowEquipmentItemList.Type.SpritniteBase;
                                            break;
                                        }
                                        if (m_clickedItemButton == m_spritniteObjects[i].m_btnSetsuna) {
                                            clickedNumber = i;
                                            type = UiCampMenuWindowEquipmentItemList.Type.SpritniteSetsuna;
                                            break;
                                        }
                                    }
                                    break;
                                }
                            default:
                                //処理無し.
                                {
                                    // For any other category, the state stays ItemList but no list
                                    // is opened.
                                    return;
                                }
                        }

                        // Must run before SetSelectUi(null) below, because GetSelectingItem reads
                        // the current focus to find the equipped item to preselect.
                        Item defaultItem = GetSelectingItem();

                        if (type == UiCampMenuWindowEquipmentItemList.Type.SpritniteSetsuna) {
                            m_uiCampMenuWindowEquipmentSetsunaSpritniteList.Open(type, m_playerParameter, defaultItem, clickedNumber);
                        }
                        else {
                            m_uiCampMenuWindowEquipmentItemList.Open(type, m_playerParameter, defaultItem, clickedNumber);
                        }

                        // Clears focus, locks character switching and hides the main window, so
                        // only the list takes input while it is open.
                        SetSelectUi(null, false);
                        SetChangeCharacterButtonSelectable(false);
                        m_goWindow.SetActive(false);

                        // コントローラ入力の登録.
                        AddInputToClickUi(KeyConfig.Triangle, m_btnSort);
                        break;
                    }
            }
        }

        /// <summary>
        /// Changes only clickability. The selectable flag set in Awake is not touched.
        /// </summary>
        private void SetChangeCharacterButtonSelectable(bool isEnable) {
            if (isEnable == true) {
                m_btnChangeCharacterLeft.EnableClick();
                m_btnChangeCharacterRight.EnableClick();
                for (int i = 0; i < m_btnCharacters.Length; i++) {
                    m_btnCharacters[i].EnableClick();
                }
            }
            else {
                m_btnChangeCharacterLeft.DisableClick();
                m_btnChangeCharacterRight.DisableClick();
                for (int i = 0; i < m_btnCharacters.Length; i++) {
                    m_btnCharacters[i].DisableClick();
                }
            }
        }

        
        /// <summary>
        /// Forwards onClose to the sort window unchanged.
        /// </summary>
        public void OpenSortSelectWindow(Action<int> onClose = null) {
            m_uiSortSelectWindow.Open(onClose);
        }
        public void CloseSortSelectWindow() {
            m_uiSortSelectWindow.Close();
        }
        public bool IsOpenedSortSelectWindow() {
            return m_uiSortSelectWindow.showing;
        }

        /// <summary>
        /// Reports UiManager's text-input flag, so any open text input counts, not only one opened
        /// here.
        /// </summary>
        public bool IsOpenedChangeNameWindow() {
            return UiManager.instance.isInputText;
        }

        // 装備されてるもの更新.
        private void UpdateEquipedItem() {
            // Redraws whichever panel matches m_category. Each panel also shows itself and hides
            // the other.
            switch (m_category) {
                case Category.Weapon: {
                        SetEquipmentItem();
                        break;
                    }
                case Category.Spritnite: {
                        SetSpritniteItem();
                        break;
                    }
                case Category.Invalid: {
                        break;
                    }
            }
        }

        private void SetEquipmentItem() {
            m_goWindowItem.SetActive(true);
            m_goWindowSpritnite.SetActive(false);

            // The row icon comes from (EquipmentIndex)i, while the item comes from Weapon for row
            // 0 and GuardMin for every other row.
            for (int i = 0; i < m_itemObjects.Length; i++) {
                m_itemObjects[i].SetActive(true);
                m_itemObjects[i].m_imgIcon.sprite = UiCommon.GetEquipmentItemIconSprite((EquipmentIndex)i, m_playerParameter.characterId);

                EquipmentIndex equipmentIndex = (i == 0) ? EquipmentIndex.Weapon : EquipmentIndex.GuardMin;
                Item item = m_playerParameter.GetEquipmentItem(equipmentIndex);

                if (item != null) {
                    m_itemObjects[i].m_imgIcon.gameObject.SetActive(true);
                    m_itemObjects[i].m_txtName.gameObject.SetActive(true);

                    m_itemObjects[i].m_txtName.text = MasterDataManager.instance.GetUniqueTextName(item.itemId, Language.Invalid, 0, true);
                    // Resizes the name box to the text's preferred width.
                    m_itemObjects[i].m_txtName.rectTransform.SetSizeDeltaX(m_itemObjects[i].m_txtName.preferredWidth);

                    int strengtheningCount = ItemCommon.GetStrengtheningCount(item);

                    // The strengthening badge shows only for a count above 0.
                    if (strengtheningCount > 0) {
                        m_itemObjects[i].m_goStrengthening.gameObject.SetActive(true);
                        m_itemObjects[i].m_txtStrengthening.text = strengtheningCount.ToString();
                    }
                    else {
                        m_itemObjects[i].m_goStrengthening.gameObject.SetActive(false);
                    }

                    if (m_itemObjects[i].m_goNothing != null) {
                        m_itemObjects[i].m_goNothing.gameObject.SetActive(false);
                    }
                }
                else {
                    m_itemObjects[i].m_imgIcon.gameObject.SetActive(false);
                    m_itemObjects[i].m_txtName.gameObject.SetActive(false);

                    m_itemObjects[i].m_goStrengthening.gameObject.SetActive(false);

                    if (m_itemObjects[i].m_goNothing != null) {
                        m_itemObjects[i].m_goNothing.gameObject.SetActive(true);
                    }
                }
            }
        }
        // 装備品の能力更新.
        private void UpdateEquipmentItemStatus() {
            // Labels default to weapon. Guard labels and the GuardMin item are used only when row
            // 1 has focus, and any other focus leaves item null.
            Item item = null;
            ItemCategory category = ItemCategory.Weapon;
            if (selectingUi == m_itemObjects[0].m_btn) {
                item = m_playerParameter.GetEquipmentItem(EquipmentIndex.Weapon);
            }
            else if (selectingUi == m_itemObjects[1].m_btn) {
                category = ItemCategory.Guard;
                item = m_playerParameter.GetEquipmentItem(EquipmentIndex.GuardMin);
            }

            string statusStaticTextKey = (category == ItemCategory.Weapon) ? "MNU0057" : "MNU0058";
            string statusValueStaticTextKey = (category == ItemCategory.Weapon) ? "MNU0059" : "MNU0060";
            m_txtStatus[0].text = MasterDataManager.instance.GetStaticTextData(statusStaticTextKey, false);
            m_txtStatus[1].text = MasterDataManager.instance.GetStaticTextData(statusValueStaticTextKey, false);

            if (item != null) {
                int maxHp = 0;
                int maxSp = 0;
                int atk = 0;
                int def = 0;
                // With an item, the value fields follow item.category, while the labels were
                // already chosen from the focused row.
                category = item.category;
                ItemCommon.GetEquipmentStatus(item, ref maxHp, ref maxSp, ref atk, ref def);

                // A weapon shows max HP and attack. Any other category shows max SP and defense.
                m_txtStatusValue[0].text = (category == ItemCategory.Weapon) ? maxHp.ToString() : maxSp.ToString();
                m_txtStatusValue[1].text = (category == ItemCategory.Weapon) ? atk.ToString() : def.ToString();

                UiCommon.SetColor(m_txtStatus[0], UiCommon.ColorType.White);
                UiCommon.SetColor(m_txtStatus[1], UiCommon.ColorType.White);
                UiCommon.SetColor(m_txtStatusValue[0], UiCommon.ColorType.White);
                UiCommon.SetColor(m_txtStatusValue[1], UiCommon.ColorType.White);
            }
            else {
                // An empty slot shows placeholder text in both value fields and greys the labels
                // and the values.
                string str = MasterDataManager.instance.GetStaticTextData("MNU0287", false);
                m_txtStatusValue[0].text = str;
                m_txtStatusValue[1].text = str;

                UiCommon.SetColor(m_txtStatus[0], UiCommon.ColorType.Gray);
                UiCommon.SetColor(m_txtStatus[1], UiCommon.ColorType.Gray);
                UiCommon.SetColor(m_txtStatusValue[0], UiCommon.ColorType.Gray);
                UiCommon.SetColor(m_txtStatusValue[1], UiCommon.ColorType.Gray);
            }
        }

        private void SetSpritniteItem() {
            m_goWindowItem.SetActive(false);
            m_goWindowSpritnite.SetActive(true);

            // Rows at or past the release number are hidden. If focus was on a hidden row, it
            // moves to row 0 in the same column. With 2 released rows, focus on row 2's Base
            // button goes to row 0's Base button.
            for (int i = 0; i < m_spritniteObjects.Length; i++) {
                // もし非表示ならば.
                if (i >= m_playerParameter.GetSpriniteReleaseNumber()) {
                    m_spritniteObjects[i].SetActive(false);
                    if (selectingUi == m_spritniteObjects[i].m_btnBase) {
                        SetSelectUi(m_spritniteObjects[0].m_btnBase, false);
                    }
                    else if (selectingUi == m_spritniteObjects[i].m_btnSetsuna) {
                        SetSelectUi(m_spritniteObjects[0].m_btnSetsuna, false);
                    }
                }
                else {
                    m_spritniteObjects[i].SetActive(true);
                    Item spritniteItemBase = m_playerParameter.GetSpritniteItem(i, SpritniteIndex.Base);

                    // 装備してるシュリケンアイテム.
                    ExcelDefine.SpritniteCategory spritniteCategory = ExcelDefine.SpritniteCategory.Command;
                    string spritniteName = string.Empty;
                    int sublimationNum = 0;
                    if (spritniteItemBase != null) {

                        spritniteCategory = BattleCommon.GetSpritniteCategory(spritniteItemBase);
                        ItemSpritniteParameter spritniteParameter = spritniteItemBase.GetParameter<ItemSpritniteParameter>();
                        
                        if(spritniteParameter != null){
                            // The name the player gave takes priority. An empty name falls back to
                            // the master-data name of the item.
                            spritniteName = spritniteParameter.name;

                            if (spritniteName.IsNullOrEmpty() == true) {
                                spritniteName = MasterDataManager.instance.GetUniqueTextName(spritniteItemBase.itemId, Language.Invalid, 0, true);
                            }
                            
                            // The badge counts every sublimation entry, duplicates included.
                            // OpenSublimation groups them by id instead.
                            sublimationNum = spritniteParameter.sublimationList.Count;
                        }

                        m_spritniteObjects[i].m_imgIconBase.sprite = UiCommon.GetSpritniteItemIconSprite(spritniteCategory);
                        m_spritniteObjects[i].m_txtBase.text = spritniteName;
                        m_spritniteObjects[i].m_txtBase.rectTransform.SetSizeDeltaX(m_spritniteObjects[i].m_txtBase.preferredWidth);
                        m_spritniteObjects[i].m_goSublimation.SetActive(sublimationNum > 0);
                        m_spritniteObjects[i].m_txtSublimationNum.gameObject.SetActive(sublimationNum > 0);
                        m_spritniteObjects[i].m_txtSublimationNum.text = sublimationNum.ToString();
                        

                        // If the parameter is missing, the row still shows an icon with an empty
                        // name and no badge.
                        m_spritniteObjects[i].m_txtBase.gameObject.SetActive(true);
                        m_spritniteObjects[i].m_imgIconBase.gameObject.SetActive(true);
                        
                        m_spritniteObjects[i].m_goNothingBase.gameObject.SetActive(false);
                    }
                    else {
                        m_spritniteObjects[i].m_txtBase.gameObject.SetActive(false);
                        m_spritniteObjects[i].m_imgIconBase.gameObject.SetActive(false);
                        m_spritniteObjects[i].m_goSublimation.SetActive(false);
                        m_spritniteObjects[i].m_txtSublimationNum.gameObject.SetActive(false);
                        m_spritniteObjects[i].m_goNothingBase.gameObject.SetActive(true);
                    }

                    // シュリケンソード.
                    Item spritniteItemSetsuna = m_playerParameter.GetSpritniteItem(i, SpritniteIndex.Setsuna);

                    // 装備してるシュリケンアイテム.
                    string setsunaName = string.Empty;
                    if (spritniteItemSetsuna != null) {

                        ItemSpritniteParameter spritniteParameter = spritniteItemSetsuna.GetParameter<ItemSpritniteParameter>();
                        
                        if(spritniteParameter != null){
                            setsunaName = spritniteParameter.name;

                            if (setsunaName.IsNullOrEmpty() == true) {
                                setsunaName = MasterDataManager.instance.GetUniqueTextName(spritniteItemSetsuna.itemId, Language.Invalid, 0, true);
                            }
                        }
                        
                        m_spritniteObjects[i].m_txtSetsuna.text = setsunaName;
                        m_spritniteObjects[i].m_txtSetsuna.gameObject.SetActive(true);
                        m_spritniteObjects[i].m_imgIconSetsuna.gameObject.SetActive(true);
                        m_spritniteObjects[i].m_goNothingSetsuna.gameObject.SetActive(false);
                    }
                    else {
                        m_spritniteObjects[i].m_txtSetsuna.gameObject.SetActive(false);
                        m_spritniteObjects[i].m_imgIconSetsuna.gameObject.SetActive(false);
                        m_spritniteObjects[i].m_goNothingSetsuna.gameObject.SetActive(true);
                    }
                }
            }
        }

        // 説明.
        public void OpenItemDescription(string itemId) {
            m_goDescription.SetActive(true);
            m_txtDescription.text = MasterDataManager.instance.GetUniqueTextDescription(itemId);
        }
        public void CloseItemDescription() {
            m_goDescription.SetActive(false);
        }
        /// <summary>
        /// Like the other Update* panel methods, this closes the panel when the focused slot is
        /// empty or nothing is focused.
        /// </summary>
        private void UpdateItemDescription() {
            Item item = GetSelectingItem();
            if (item == null) {
                CloseItemDescription();
            }
            else {
                OpenItemDescription(item.itemId);
            }
        }

        // 耐性.
        public void OpenResist(Item item, Item itemPrev = null) {
            // Only items with an ItemGuardParameter show resists. Weapons, slot items and null all
            // close the panel.
            if (item == null) {
                CloseResist();
                return;
            }

            ItemGuardParameter guardParameter = item.GetParameter<ItemGuardParameter>();
            if (guardParameter == null) {
                CloseResist();
                return;
            }

            m_goResist.SetActive(true);

            // Eight element values in a fixed order. The text loops run over the text arrays'
            // lengths, which must not exceed eight.
            float[] resists = new float[]{
                guardParameter.masterData.m_fireResist, guardParameter.masterData.m_waterResist, guardParameter.masterData.m_windResist, guardParameter.masterData.m_earthResist,
                guardParameter.masterData.m_thunderResist, guardParameter.masterData.m_holyResist, guardParameter.masterData.m_darkResist, guardParameter.masterData.m_chronoResist
            };
            float[] debuffResists = new float[]{
                guardParameter.masterData.m_slipResist, guardParameter.masterData.m_confuResist, guardParameter.masterData.m_timeCtrlResist, guardParameter.masterData.m_palsyResist,
                guardParameter.masterData.m_stoneResist, guardParameter.masterData.m_fearResist, guardParameter.masterData.m_sealedResist, guardParameter.masterData.m_chickenResist
            };

            // Without itemPrev, or when itemPrev has no guard parameter, every comparison value is
            // 0.
            ItemGuardParameter guardParameterPrev = null;
            if (itemPrev != null) {
                guardParameterPrev = itemPrev.GetParameter<ItemGuardParameter>();
            }
            float[] resistsPrev = new float[]{
                guardParameterPrev != null ? guardParameterPrev.masterData.m_fireResist : 0, guardParameterPrev != null ? guardParameterPrev.masterData.m_waterResist : 0, guardParameterPrev != null ? guardParameterPrev.masterData.m_windResist : 0, guardParameterPrev != null ? guardParameterPrev.masterData.m_earthResist : 0,
                guardParameterPrev != null ? guardParameterPrev.masterData.m_thunderResist : 0, guardParameterPrev != null ? guardParameterPrev.masterData.m_holyResist : 0, guardParameterPrev != null ? guardParameterPrev.masterData.m_darkResist : 0, guardParameterPrev != null ? guardParameterPrev.masterData.m_chronoResist : 0
            };
            float[] debuffResistsPrev = new float[]{
                guardParameterPrev != null ? guardParameterPrev.masterData.m_slipResist : 0, guardParameterPrev != null ? guardParameterPrev.masterData.m_confuResist : 0, guardParameterPrev != null ? guardParameterPrev.masterData.m_timeCtrlResist : 0, guardParameterPrev != null ? guardParameterPrev.masterData.m_palsyResist : 0,
                guardParameterPrev != null ? guardParameterPrev.masterData.m_stoneResist : 0, guardParameterPrev != null ? guardParameterPrev.masterData.m_fearResist : 0, guardParameterPrev != null ? guardParameterPrev.masterData.m_sealedResist : 0, guardParameterPrev != null ? guardParameterPrev.masterData.m_chickenResist : 0
            };

            for (int i = 0; i < m_txtElementResists.Length; i++) {
                m_txtElementResists[i].text = resists[i].ToString();
                switch (m_state) {
                    case State.SelectItem: {
                            UiCommon.SetColor(m_txtElementResists[i], UiCommon.ColorType.White);
                            break;
                        }
                    // In ItemList the colour compares with itemPrev: lower is red, higher is cyan,
                    // equal is white. A value of 10 against a previous 20 shows red. Any other
                    // state leaves the colour unchanged.
                    case State.ItemList: {
                            if (resists[i] < resistsPrev[i]) {
                                UiCommon.SetColor(m_txtElementResists[i], UiCommon.ColorType.Red);
                            }
                            else if (resists[i] > resistsPrev[i]) {
                                UiCommon.SetColor(m_txtElementResists[i], UiCommon.ColorType.Cyan);
                            }
                            else {
                                UiCommon.SetColor(m_txtElementResists[i], UiCommon.ColorType.White);
                            }
                            break;
                        }
                }
            }
            for (int i = 0; i < m_txtDebuffResists.Length; i++) {
                m_txtDebuffResists[i].text = debuffResists[i].ToString();
                switch (m_state) {
                    case State.SelectItem: {
                            UiCommon.SetColor(m_txtDebuffResists[i], UiCommon.ColorType.White);
                            break;
                        }
                    case State.ItemList: {
                            if (debuffResists[i] < debuffResistsPrev[i]) {
                                UiCommon.SetColor(m_txtDebuffResists[i], UiCommon.ColorType.Red);
                            }
                            else if (debuffResists[i] > debuffResistsPrev[i]) {
                                UiCommon.SetColor(m_txtDebuffResists[i], UiCommon.ColorType.Cyan);
                            }
                            else {
                                UiCommon.SetColor(m_txtDebuffResists[i], UiCommon.ColorType.White);
                            }
                            break;
                        }
                }
            }

            // The resist images are always hidden.
            for (int i = 0; i < m_imgElementResists.Length; i++) {
                m_imgElementResists[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < m_imgDebuffResists.Length; i++) {
                m_imgDebuffResists[i].gameObject.SetActive(false);
            }
        }
        public void CloseResist() {
            m_goResist.SetActive(false);
        }
        private void UpdateResist() {
            Item item = GetSelectingItem();
            if (item == null) {
                CloseResist();
            }
            else {
                OpenResist(item);
            }
        }

        // 特効属性.
        public void OpenSpecialEffect(Item item) {
            // Also closes when GameManager has special effects turned off.
            if (item == null || SingletonMonoBehaviour<GameManager>.instance.IsEnableShopSpecialEffect() == false) {
                CloseSpecialEffect();
                return;
            }

            // One id is read for each text slot, by slot index.
            string[] specialEffects = new string[m_txtSpecialEffects.Length];

            switch (item.category) {
                case ItemCategory.Weapon: {
                        m_transSpecialEffect.SetParent(m_transSpecialEffectParentWeapon, false);

                        ItemWeaponParameter weaponParameter = item.GetParameter<ItemWeaponParameter>();
                        for (int i = 0; i < specialEffects.Length; i++) {
                            specialEffects[i] = weaponParameter.GetSpecialEffectId(i);
                        }
                        break;
                    }
                case ItemCategory.Guard: {
                        m_transSpecialEffect.SetParent(m_transSpecialEffectParentGuard, false);

                        ItemGuardParameter guardParameter = item.GetParameter<ItemGuardParameter>();
                        for (int i = 0; i < specialEffects.Length; i++) {
                            specialEffects[i] = guardParameter.GetSpecialEffectId(i);
                        }
                        break;
                    }
                // Categories other than weapon and guard close the panel.
                default: {
                        CloseSpecialEffect();
                        return;
                    }
            }

            m_goSpecialEffect.SetActive(true);

            for (int i = 0; i < m_txtSpecialEffects.Length; i++) {
                string specialEffect = specialEffects[i];
                Text txtSpecialEffect = m_txtSpecialEffects[i];
                // An empty id shows placeholder text with grey text and icon.
                if (specialEffect.IsNullOrEmpty() == true) {
                    txtSpecialEffect.text = MasterDataManager.instance.GetStaticTextData("MNU0081", false);
                    UiCommon.SetColor(txtSpecialEffect, UiCommon.ColorType.Gray);
                    UiCommon.SetColor(m_imgSpecialEffects[i], UiCommon.ColorType.Gray);
                }
                else {
                    txtSpecialEffect.text = MasterDataManager.instance.GetUniqueTextName(specialEffect, Language.Invalid, 0, true);
                    UiCommon.SetColor(txtSpecialEffect, UiCommon.ColorType.White);
                    UiCommon.SetColor(m_imgSpecialEffects[i], UiCommon.ColorType.White);
                }
            }
        }
        public void CloseSpecialEffect() {
            m_goSpecialEffect.SetActive(false);
        }
        private void UpdateSpecialEffect() {
            Item item = GetSelectingItem();
            if (item == null || SingletonMonoBehaviour<GameManager>.instance.IsEnableShopSpecialEffect() == false) {
                CloseSpecialEffect();
            }
            else {
                OpenSpecialEffect(item);
            }
        }

        // 昇華.
        public void OpenSublimation(Item item) {
            // Only items with ItemSpritniteParameter show this panel.
            if (item == null) {
                CloseSublimation();
                return;
            }

            ItemSpritniteParameter spritniteParameter = item.GetParameter<ItemSpritniteParameter>();
            if (spritniteParameter == null) {
                CloseSublimation();
                return;
            }

            m_goSublimation.SetActive(true);
            ExcelDefine.SpritniteCategory category = spritniteParameter.GetSpritniteCategory();
            switch (category) {
                case ExcelDefine.SpritniteCategory.Command:
                case ExcelDefine.SpritniteCategory.Counter: {
                        m_goSublimationBase.SetActive(true);
                        m_goSublimationSetsuna.SetActive(false);

                        // Groups ids in first-seen order. The list [A, B, A] becomes A ×2 followed
                        // by B ×1.
                        List<SublimationInfo> sublimations = new List<SublimationInfo>();
                        for (int i = 0; i < spritniteParameter.sublimationList.Count; i++) {
                            string sublimationId = spritniteParameter.sublimationList[i];
                            SublimationInfo sublimation = sublimations.Find(x => x.m_id == sublimationId);
                            if (sublimation == null) {
                                sublimations.Add(new SublimationInfo(sublimationId));
                            }
                            else {
                                sublimation.m_num++;
                            }
                        }

                        for (int i = 0; i < m_sublimationObjects.Length; i++) {
                            SublimationObjects sublimationObjects = m_sublimationObjects[i];
                            if (i >= sublimations.Count) {
                                m_sublimationObjects[i].SetActive(false);
                                continue;
                            }

                            SublimationInfo sublimationInfo = sublimations[i];
                            sublimationObjects.SetActive(true);

                            sublimationObjects.m_txtName.text = MasterDataManager.instance.GetUniqueTextName(sublimationInfo.m_id, Language.Invalid, 0, true);
                            // The cross and number appear only when the same id occurs more than
                            // once.
                            if (sublimationInfo.m_num > 1) {
                                sublimationObjects.m_txtCross.gameObject.SetActive(true);
                                sublimationObjects.m_txtNum.gameObject.SetActive(true);
                                sublimationObjects.m_txtNum.text = sublimationInfo.m_num.ToString();
                            }
                            else {
                                sublimationObjects.m_txtCross.gameObject.SetActive(false);
                                sublimationObjects.m_txtNum.gameObject.SetActive(false);
                            }
                            sublimationObjects.m_goMax.SetActive(sublimationInfo.IsMax());
                        }

                        m_txtSublimationTitle.text = MasterDataManager.instance.GetStaticTextData("MNU0263", false);
                        break;
                    }
                // Setsuna shows one description taken from the master sublimation id, not the
                // item's own sublimation list.
                case ExcelDefine.SpritniteCategory.Setsuna: {
                        m_goSublimationBase.SetActive(false);
                        m_goSublimationSetsuna.SetActive(true);

                        m_txtSublimationTitle.text = MasterDataManager.instance.GetStaticTextData("MNU0264", false);
                        m_txtSublimationDescription.text = MasterDataManager.instance.GetUniqueTextDescription(spritniteParameter.masterData.m_sublimationId);
                        break;
                    }
            }
        }
        public void CloseSublimation() {
            m_goSublimation.SetActive(false);
        }
        private void UpdateSublimation() {
            Item item = GetSelectingItem();
            if (item == null) {
                CloseSublimation();
            }
            else {
                OpenSublimation(item);
            }
        }

        /// <summary>
        /// Weapon category: index 0 means either the weapon row or no row focused, and both read
        /// the Weapon slot. Any other row reads GuardMin. Spritnite returns null when focus is on
        /// no slot, and Invalid always returns null.
        /// </summary>
        private Item GetSelectingItem() {
            Item item = null;
            switch (m_category) {
                case Category.Weapon: {
                        int selectingItemButtonIndex = GetSelectingItemButtonIndex();
                        item = m_playerParameter.GetEquipmentItem((selectingItemButtonIndex == 0) ? EquipmentIndex.Weapon : EquipmentIndex.GuardMin);
                        break;
                    }
                case Category.Spritnite: {
                        for (int i = 0; i < m_spritniteObjects.Length; i++) {
                            if (selectingUi == m_spritniteObjects[i].m_btnBase) {
                                item = m_playerParameter.GetSpritniteItem(i, SpritniteIndex.Base);
                                break;
                            }
                            if (selectingUi == m_spritniteObjects[i].m_btnSetsuna) {
                                item = m_playerParameter.GetSpritniteItem(i, SpritniteIndex.Setsuna);
                                break;
                            }
                        }
                        break;
                    }
            }
            return item;
        }

        /// <summary>
        /// Returns 0 when nothing matches, which callers cannot tell apart from the weapon row.
        /// </summary>
        private int GetSelectingItemButtonIndex() {
            for (int i = 0; i < m_itemObjects.Length; i++) {
                if (selectingUi == m_itemObjects[i].m_btn) {
                    return i;
                }
            }
            return 0;
        }
        /// <summary>
        /// Returns the same row for either column, and 0 when nothing matches.
        /// </summary>
        private int GetSelectingSpritniteButtonIndex() {
            for (int i = 0; i < m_spritniteObjects.Length; i++) {
                if (selectingUi == m_spritniteObjects[i].m_btnBase) {
                    return i;
                }
                if (selectingUi == m_spritniteObjects[i].m_btnSetsuna) {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// m_characterIndex must be valid for both m_playerParameters and m_btnCharacters. The
        /// marker becomes the first child of the current face button.
        /// </summary>
        private void SetCharacter() {
            m_playerParameter = m_playerParameters[m_characterIndex];
            m_transSelectingCharacter.SetParent(m_btnCharacters[m_characterIndex].rectTransform, false);
            m_transSelectingCharacter.SetAsFirstSibling();
        }

        /// <summary>
        /// ボタンがアイテム操作ボタンかどうか.
        /// </summary>
        private bool IsSelectingItemButton() {
            // Checks both panels' buttons whatever m_category is.
            for (int i = 0; i < m_itemObjects.Length; i++) {
                if (selectingUi == m_itemObjects[i].m_btn) {
                    return true;
                }
            }
            for (int i = 0; i < m_spritniteObjects.Length; i++) {
                if (selectingUi == m_spritniteObjects[i].m_btnBase) {
                    return true;
                }
                if (selectingUi == m_spritniteObjects[i].m_btnSetsuna) {
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
