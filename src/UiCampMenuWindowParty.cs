/*
 * Runs the camp party screen, where characters move between a party column and a reserve column by
 * reparenting their entries under two transforms. CreateCharacterList then reads each column's
 * hierarchy order back into the parent menu's partyCharacterList and subCharacterList. Open
 * reorders those lists so fixed members come first, builds both columns, shows as many add slots
 * as can be filled and wires cursor navigation. Close writes each member's characterIndex and
 * machinery flag before returning to the top menu. A move takes two clicks, tracked by three
 * pending fields and a marker object reparented under the picked button. After every move the code
 * runs CreateCharacterList, HideAddMemberButton, moves the remove slot last and only then
 * ResetAdjacentButton, because navigation reads the new lists and which add slots are active.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Garveto
{
    /// <summary>
    /// 仲間メニューウィンドウ.
    /// </summary>
    public class UiCampMenuWindowParty : UiBaseWindow
    {
        /// <summary>
        /// Closes the window, or cancels a pending exchange; Awake binds it to the Cross key and
        /// gives it the cancel sound.
        /// </summary>
        [SerializeField]
        private UiSelectableController m_btnClose = null;

        /// <summary>
        /// Toggles the selected character's saved machinery choice; Awake binds it to the Triangle
        /// key.
        /// </summary>
        [SerializeField]
        private UiSelectableController m_btnChangeMachineryState = null;

        /// <summary>
        /// One entry per playable character; each is found by its GameObject name containing the
        /// character id, and is reparented between the two columns.
        /// </summary>
        [SerializeField]
        private UiCampCharacterInformation[] m_uiCampCharacterInformation = null;

        /// <summary>
        /// Parent camp menu that owns partyCharacterList and subCharacterList, which this window
        /// clears and refills after every move.
        /// </summary>
        [SerializeField]
        private UiCampMenuWindow m_uiCampMenuWindow = null;

        /// <summary>
        /// Empty-slot buttons shown under the party. Open requires exactly Party.MAX_MEMBER - 1 of
        /// them, and several methods index slots 0 to 2 directly.
        /// </summary>
        [SerializeField]
        private UiSelectableController[] m_btnAddParty = null;

        /// <summary>
        /// Slot under the reserve column for sending a party member to reserve; it is clickable
        /// only while the party has more than one member.
        /// </summary>
        [SerializeField]
        private UiSelectableController m_btnRemoveParty = null;

        /// <summary>
        /// Container whose active children, in sibling order, define the party list.
        /// </summary>
        [SerializeField]
        private Transform m_transPartyCharacter = null;

        /// <summary>
        /// Container whose active children, in sibling order, define the reserve list.
        /// </summary>
        [SerializeField]
        private Transform m_transSubCharacter = null;

        /// <summary>
        /// Marker shown under whichever button was picked as the first half of an exchange; it is
        /// hidden again whenever the exchange ends.
        /// </summary>
        [SerializeField]
        private Transform m_transChangingUi = null;

        /// <summary>
        /// Entry picked as the first half of an exchange, or null when none is picked.
        /// </summary>
        private UiCampCharacterInformation m_changingCharacterInfo = null;

        /// <summary>
        /// Parent object of the add slot picked first, waiting for a reserve character to fill it.
        /// </summary>
        private GameObject m_changingButtonAdd = null;

        /// <summary>
        /// Parent object of the remove slot picked first, waiting for a party character to move.
        /// </summary>
        private GameObject m_changingButtonRemove = null;

        private int m_dispCharacterNum = 0;

        /// <summary>
        /// Seconds between switches of the debuff icon shown on each entry.
        /// </summary>
        private readonly float STATUS_UPDATE_TIME = 2.0f;
        private float m_secondCnt = 0.0f;

        /// <summary>
        /// Machinery state read from save data when the window opens; Close writes it back only
        /// when machinery switching is disabled.
        /// </summary>
        private MachineryState m_prevMachineryState;

        /// <summary>
        /// ウィンドウ表示中か
        /// </summary>
        public override bool showing
        {
            // False before the first Open and again after the close animation; Open and Close each
            // check it before acting.
            get { return gameObject.activeSelf; }
        }

        /// <summary>
        /// アニメーション中か
        /// </summary>
        public bool playingAnimation
        {
            // True while animCtrl plays; Open and Close refuse to act in that state.
            get { return animCtrl.playing == true; }
        }

        /// <summary>
        /// All bindings are made once here: Cross and Triangle click the close and machinery
        /// buttons, every entry routes to OnBtnCharacterClicked, and the three add slots share one
        /// handler.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            m_btnClose.DisableSelect();
            m_btnChangeMachineryState.DisableSelect();

            // The window starts hidden; it becomes active only through Open.
            SetActive(false);

            AddInputToClickUi(KeyConfig.Cross, m_btnClose);
            AddInputToClickUi(KeyConfig.Triangle, m_btnChangeMachineryState);

            AddClickUiAction(m_btnClose, OnBtnCloseClicked);
            AddClickUiAction(m_btnChangeMachineryState, OnBtnChangeMachineryStateClicked);
            for (int i = 0; i < m_uiCampCharacterInformation.Length; ++i)
            {
                AddClickUiAction(m_uiCampCharacterInformation[i].button, OnBtnCharacterClicked);
            }

            // Slots 0 to 2 are registered by index, so m_btnAddParty needs at least three
            // elements.
            AddClickUiAction(m_btnAddParty[0], OnBtnAddPartyCharacterClicked);
            AddClickUiAction(m_btnAddParty[1], OnBtnAddPartyCharacterClicked);
            AddClickUiAction(m_btnAddParty[2], OnBtnAddPartyCharacterClicked);
            AddClickUiAction(m_btnRemoveParty, OnBtnRemoveSubCharacterClicked);

            m_btnClose.seIdClicked = se_sys.CANCEL;
        }

        protected override void Update()
        {
            // Skipped entirely while the parent menu plays a child animation, so input, the icon
            // timer and the help window all pause.
            if (m_uiCampMenuWindow.isPlayingChildAnimation)
            {
                return;
            }

            // Remembered so the code below can tell whether base.Update moved the cursor; the
            // wrap-around moves apply only when it did not, which happens at the end of a column.
            UiSelectableController prevSelectUi = selectingUi;

            base.Update();

            if (prevSelectUi == selectingUi)
            {
                if ( inputUp )
                {
                    // Up from the top party entry wraps to the bottom of the party column: the
                    // last shown add slot, found as the slot before the first hidden one. With
                    // slots 0 and 1 shown, slot 2 is the first hidden, so slot 1 is chosen. If
                    // slot 0 is hidden the last party entry is chosen; if all three are shown, the
                    // cursor does not move.
                    if ( selectingUi == GetCharacterInfo( m_uiCampMenuWindow.partyCharacterList[0] ).button )
                    {
                        for ( int i = 0; i < m_btnAddParty.Length; ++i )
                        {
                            if ( m_btnAddParty[i].gameObject.activeSelf == false )
                            {
                                if ( i == 0 )
                                {
                                    SetSelectUi( GetCharacterInfo( m_uiCampMenuWindow.partyCharacterList[m_uiCampMenuWindow.partyCharacterList.Count - 1]).button , true );
                                }
                                else
                                {
                                    SetSelectUi( m_btnAddParty[i - 1] , true );
                                }
                                break;
                            }
                        }
                    }
                    else if ( IsSubListButton( selectingUi ) )
                    {
                        // Up from the top of the reserve column wraps to the remove slot at its
                        // bottom.
                        SetSelectUi( m_btnRemoveParty , true );
                    }
                }
                else if ( inputDown )
                {
                    // Down from the bottom of a column wraps to its top. The party column, entries
                    // and add slots alike, goes to the first party entry. The reserve column goes
                    // to the first reserve entry, or to the remove slot when the reserve is empty.
                    if ( IsPartyListButton( selectingUi ) )
                    {
                        SetSelectUi( GetCharacterInfo( m_uiCampMenuWindow.partyCharacterList[0] ).button , true );
                    }
                    else if ( IsSubListButton( selectingUi ) )
                    {
                        if ( m_uiCampMenuWindow.subCharacterList.Count > 0 )
                        {
                            SetSelectUi( GetCharacterInfo( m_uiCampMenuWindow.subCharacterList[0]).button , true );
                        }
                        else
                        {
                            SetSelectUi( m_btnRemoveParty , true );
                        }
                    }
                }
            }

            // 一定時間ごとにステータスアイコン出力切り替え
            m_secondCnt += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
            // The counter resets to zero rather than subtracting the interval, so any overshoot in
            // the frame that crosses 2.0 seconds is dropped.
            if (STATUS_UPDATE_TIME <= m_secondCnt)
            {
                m_secondCnt = 0.0f;
                for (int i = 0; i < m_uiCampCharacterInformation.Length; ++i)
                {
                    m_uiCampCharacterInformation[i].NextDebuffIcon();
                }
            }

            // GetCharacterInfo returns null for the add, remove and close buttons, so the help
            // type stays Invalid while one of them is selected.
            UiCampCharacterInformation selectingCharacterInformation = GetCharacterInfo( selectingUi );
            UiButtonHelpWindow.Type helpType = UiButtonHelpWindow.Type.Invalid;
            // The default help appears only under these conditions. No exchange may be pending,
            // the selected character must have machinery, and the game must currently allow
            // switching; these match the conditions the Triangle toggle checks, plus
            // isHaveMachinery.
            if ( m_changingCharacterInfo == null &&
                 m_changingButtonAdd == null &&
                 m_changingButtonRemove == null &&
                 selectingCharacterInformation != null &&
                 selectingCharacterInformation.playerParameter.isHaveMachinery &&
                 SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinerySwitch() )
            {
                helpType = UiButtonHelpWindow.Type.CampPartyDefault;
            }

            // Called every frame, passing Invalid when no hint applies.
            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open( helpType );
        }


        /// <summary>
        /// 閉じるボタンが押されたときのコールバック.
        /// </summary>
        /// <param name="clickedUi">押されたボタン</param>
        private void OnBtnCloseClicked(UiSelectableController clickedUi)
        {
            // Any pending exchange is cancelled first and the window stays open. The lists were
            // not changed, so only the marker, the add slots and clickability need restoring.
            if ( m_changingCharacterInfo != null || m_changingButtonAdd != null || m_changingButtonRemove != null )
            {
                m_changingCharacterInfo = null;
                m_changingButtonAdd = null;
                m_changingButtonRemove = null;
                m_transChangingUi.gameObject.SetActive(false);
                HideAddMemberButton();

                // Remove stays disabled with a single party member, matching the guard in
                // OnBtnRemoveSubCharacterClicked.
                if ( m_uiCampMenuWindow.partyCharacterList.Count <= 1 )
                {
                    DisableClick( m_btnRemoveParty );
                }
                else
                {
                    EnableClick( m_btnRemoveParty );
                }

                int addPartyButtonIndex = 0;
                // Re-enables 4 - party count add slots from index 0. For example, a party of 2
                // enables slots 0 and 1, and a full party of four runs no iterations.
                for ( int i = m_uiCampMenuWindow.partyCharacterList.Count - 1; i < 3; ++i )
                {
                    EnableClick( m_btnAddParty[addPartyButtonIndex] );
                    ++addPartyButtonIndex;
                }
                return;
            }

            if ( m_changingCharacterInfo != null )
            {
                SetSelectUi( m_changingCharacterInfo.button , false );

                m_changingCharacterInfo = null;
                m_transChangingUi.gameObject.SetActive(false);

                HideAddMemberButton();
                m_btnRemoveParty.transform.parent.SetAsLastSibling();
                return;
            }

            // With nothing pending, the window closes and the top menu reopens.
            Close( true );
        }

        /// <summary>
        /// メカニム切り替えボタンが押されたときのコールバック.
        /// </summary>
        /// <param name="clickedUi">押されたボタン</param>
        private void OnBtnChangeMachineryStateClicked(UiSelectableController clickedUi)
        {
            // Ignored during an exchange, or when the game disallows machinery switching.
            if ( m_changingCharacterInfo == null && m_changingButtonAdd == null && m_changingButtonRemove == null &&
                 SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinerySwitch() )
            {
                UiSelectableController selectingUi = this.selectingUi;
                if ( selectingUi != null && selectingUi == this.selectingUi )
                {
                    UiCampCharacterInformation selectingCharacterInformation = GetCharacterInfo( this.selectingUi );
                    if ( selectingCharacterInformation != null )
                    {
                        // Flips the saved choice: isMachinery becomes true only if the character
                        // has machinery and the saved flag was false, and that result becomes the
                        // new saved flag. For example, with machinery and saved false, both become
                        // true; without machinery, both end false.
                        selectingCharacterInformation.playerParameter.isMachinery = (selectingCharacterInformation.playerParameter.isHaveMachinery && !selectingCharacterInformation.playerParameter.isMachinerySave);
                        selectingCharacterInformation.playerParameter.isMachinerySave = selectingCharacterInformation.playerParameter.isMachinery; 

                        // The displayed flag is then replaced by what GetMachineryState returns
                        // for the parameter, while isMachinerySave keeps the player's choice.
                        selectingCharacterInformation.playerParameter.isMachinery =
                            SingletonMonoBehaviour<GameManager>.instance.GetMachineryState( selectingCharacterInformation.playerParameter , false );

                        // Redraws the entry; GetPlayerFace reads isMachinerySave, so the face
                        // follows the new choice.
                        selectingCharacterInformation.SetCharacter( selectingCharacterInformation.playerParameter , GetPlayerFace(selectingCharacterInformation.playerParameter) );

                        SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.DECIDE);
                    }
                }
            }
        } 

        /// <summary>
        /// ボタンがクリックされたときのコールバック.
        /// </summary>
        /// <param name="clickedUi">クリックされたボタン</param>
        private void OnBtnCharacterClicked(UiSelectableController clickedUi)
        {
            // A second click with an entry already picked makes the two entries trade parent and
            // sibling position, then rebuilds the lists from the hierarchy. For example, A at
            // party index 1 and B at reserve index 0 end with B at party index 1 and A at reserve
            // index 0.
            if ( m_changingCharacterInfo != null )
            {
                // Both indices are read before any reparenting, because moving one entry shifts
                // the sibling indices of the others.
                int selectingSiblingIndex = m_changingCharacterInfo.transform.GetSiblingIndex();
                int targetSiblingIndex = GetCharacterInfo( clickedUi ).transform.GetSiblingIndex();

                // Each side's destination is the other one's column. When both entries are in the
                // same column, they stay in it and swap places.
                Transform selectingChangeTransform = GetCharacterInfo( clickedUi ).transform.parent;
                Transform targetChangeTransform = m_changingCharacterInfo.transform.parent;

                m_changingCharacterInfo.transform.SetParent( selectingChangeTransform );
                m_changingCharacterInfo.transform.SetSiblingIndex( targetSiblingIndex );

                GetCharacterInfo( clickedUi ).transform.SetParent( targetChangeTransform );
                GetCharacterInfo( clickedUi ).transform.SetSiblingIndex( selectingSiblingIndex );

                // The rebuild must come before HideAddMemberButton and ResetAdjacentButton, which
                // both read the new list counts.
                CreateCharacterList();

                HideAddMemberButton();
                // The add slots and then the remove slot are pushed to the end of their
                // containers, so they stay below the characters.
                m_btnRemoveParty.transform.parent.SetAsLastSibling();

                ResetAdjacentButton();

                // The cursor follows the entry that was picked first, now in its new place.
                SetSelectUi( m_changingCharacterInfo.button, false );

                m_changingCharacterInfo = null;
                m_transChangingUi.gameObject.SetActive(false);
                return;
            }

            // With an add slot picked first, only a reserve entry completes the move; clicks on
            // party entries are ignored and the slot stays picked.
            if ( m_changingButtonAdd != null )
            {
                if ( GetCharacterInfo( clickedUi ).transform.parent == m_transSubCharacter )
                {
                    m_changingCharacterInfo = GetCharacterInfo( clickedUi );
                    // The member takes the place of the add button's entry, in that entry's column
                    // (the party's).
                    int selectingSiblingIndex = m_changingButtonAdd.transform.GetSiblingIndex();
                    Transform targetChangeTransform = m_changingButtonAdd.transform.parent;
                    m_changingCharacterInfo.transform.SetParent( targetChangeTransform );
                    m_changingCharacterInfo.transform.SetSiblingIndex( selectingSiblingIndex );

                    CreateCharacterList();

                    HideAddMemberButton();
                    m_btnRemoveParty.transform.parent.SetAsLastSibling();

                    ResetAdjacentButton();

                    SetSelectUi( m_changingCharacterInfo.button, false );

                    m_changingCharacterInfo = null;
                    // Clearing both picks ends add mode.
                    m_changingButtonAdd = null;
                    m_transChangingUi.gameObject.SetActive(false);
                }
                return;
            }

            if ( m_changingButtonRemove != null )
            {
                // With the remove slot picked first, only a party entry completes the move. That
                // entry goes into the container opposite the one holding the remove slot's parent
                // object, at that object's sibling index.
                if ( GetCharacterInfo( clickedUi ).transform.parent == m_transPartyCharacter )
                {
                    m_changingCharacterInfo = GetCharacterInfo( clickedUi );
                    int selectingSiblingIndex = m_changingButtonRemove.transform.GetSiblingIndex();
                    Transform targetChangeTransform = ( m_changingButtonRemove.transform.parent == m_transPartyCharacter ) ? m_transSubCharacter : m_transPartyCharacter;
                    m_changingCharacterInfo.transform.SetParent( targetChangeTransform );
                    m_changingCharacterInfo.transform.SetSiblingIndex( selectingSiblingIndex );

                    CreateCharacterList();

                    HideAddMemberButton();
                    m_btnRemoveParty.transform.parent.SetAsLastSibling();

                    ResetAdjacentButton();

                    SetSelectUi( m_changingCharacterInfo.button, false );

                    m_changingCharacterInfo = null;
                    m_changingButtonRemove = null;
                    m_transChangingUi.gameObject.SetActive(false);
                }
                return;
            }

            // With no exchange pending, this click picks the entry and shows the marker on its
            // button.
            m_changingCharacterInfo = GetCharacterInfo( clickedUi );
            m_transChangingUi.gameObject.SetActive(true);

            m_transChangingUi.SetParent( m_changingCharacterInfo.button.transform, false );
            // As the first sibling, the marker is drawn before the button's other children, so it
            // sits behind them.
            m_transChangingUi.SetAsFirstSibling();

            ResetAdjacentButton();

            Transform selectingTransform = m_changingCharacterInfo.transform.parent;

            // Remove is usable only when a party entry is picked and the party has more than one
            // member.
            if ( selectingTransform == m_transSubCharacter )
            {
                DisableClick( m_btnRemoveParty );
            }
            else
            {
                if ( m_uiCampMenuWindow.partyCharacterList.Count <= 1 )
                {
                    DisableClick( m_btnRemoveParty );
                }
                else
                {
                    EnableClick( m_btnRemoveParty );
                }
            }

            // Add slots are usable only when a reserve entry is picked and the reserve is
            // non-empty, and then only 4 - party count of them from index 0; a party of 3 enables
            // only slot 0.
            if ( selectingTransform == m_transPartyCharacter )
            {
                for ( int i = 0; i < m_btnAddParty.Length; ++i )
                {
                    DisableClick( m_btnAddParty[i] );
                }
            }
            else
            {
                if ( m_uiCampMenuWindow.subCharacterList.Count <= 0 )
                {
                    for ( int i = 0; i < m_btnAddParty.Length; ++i )
                    {
                        DisableClick( m_btnAddParty[i] );
                    }
                }
                else
                {
                    int addPartyIndex = 0;
                    for ( int i = m_uiCampMenuWindow.partyCharacterList.Count - 1; i < m_btnAddParty.Length; ++i )
                    {
                        EnableClick( m_btnAddParty[addPartyIndex] );
                        ++addPartyIndex;
                    }
                }
            }
        }

        /// <summary>
        /// With an entry already picked, the clicked add slot appends that entry to the party.
        /// Otherwise the slot itself is picked and waits for a reserve entry, which
        /// OnBtnCharacterClicked handles.
        /// </summary>
        private void OnBtnAddPartyCharacterClicked(UiSelectableController clickedUi)
        {
            // A fixed limit of four members; a full party ignores the click.
            if ( m_uiCampMenuWindow.partyCharacterList.Count >= 4 )
            {
                return;
            }

            if ( m_changingCharacterInfo != null )
            {
                m_changingCharacterInfo.transform.SetParent( m_transPartyCharacter );
                // The entry goes last among the current children; HideAddMemberButton then moves
                // the add slots after it.
                m_changingCharacterInfo.transform.SetAsLastSibling();

                CreateCharacterList();

                HideAddMemberButton();
                m_btnRemoveParty.transform.parent.SetAsLastSibling();

                ResetAdjacentButton();

                SetSelectUi(m_changingCharacterInfo.button, false);

                m_changingCharacterInfo = null;
                m_transChangingUi.gameObject.SetActive(false);

                // このボタンを押したら消灯
                for ( int i = 0; i < m_btnAddParty.Length; ++i )
                {
                    m_btnAddParty[i].m_goSelectUi.SetActive(false);
                }
                return;
            }

            // A pending remove slot blocks picking an add slot, and picking one disables remove,
            // so the add and remove modes are never active together.
            if ( m_changingButtonRemove == null )
            {
                // The slot's parent object is stored because OnBtnCharacterClicked later needs its
                // sibling index and container.
                m_changingButtonAdd = clickedUi.transform.parent.gameObject;
                m_transChangingUi.gameObject.SetActive(true);

                m_transChangingUi.SetParent( clickedUi.transform , false );
                m_transChangingUi.SetAsFirstSibling();

                ResetAdjacentButton();

                DisableClick( m_btnRemoveParty );
            }
        }

        /// <summary>
        /// ボタンがクリックされたときのコールバック.
        /// </summary>
        /// <param name="clickedUi">クリックされたボタン</param>
        private void OnBtnRemoveSubCharacterClicked(UiSelectableController clickedUi)
        {
            // A party of one cannot lose its last member, so the click is ignored.
            if ( m_uiCampMenuWindow.partyCharacterList.Count <= 1 )
            {
                return;
            }

            // With an entry already picked, it is appended to the reserve column.
            if ( m_changingCharacterInfo != null )
            {
                m_changingCharacterInfo.transform.SetParent( m_transSubCharacter );
                m_changingCharacterInfo.transform.SetAsLastSibling();

                CreateCharacterList();

                HideAddMemberButton();
                m_btnRemoveParty.transform.parent.SetAsLastSibling();

                ResetAdjacentButton();

                SetSelectUi(m_changingCharacterInfo.button, false);

                m_changingCharacterInfo = null;
                m_transChangingUi.gameObject.SetActive(false);

                // このボタンを押したら消灯
                m_btnRemoveParty.m_goSelectUi.SetActive(false);
                return;
            }

            // Otherwise the remove slot is picked, unless an add slot already is; every add slot
            // is disabled while remove waits for a party entry.
            if ( m_changingButtonAdd == null )
            {
                m_changingButtonRemove = clickedUi.transform.parent.gameObject;
                m_transChangingUi.gameObject.SetActive(true);

                m_transChangingUi.SetParent( clickedUi.transform , false );
                m_transChangingUi.SetAsFirstSibling();

                ResetAdjacentButton();

                for ( int i = 0; i < m_btnAddParty.Length; ++i )
                {
                    DisableClick( m_btnAddParty[i] );
                }
            }
        }

        /// <summary>
        /// アクティブ状態設定
        /// </summary>
        public override void SetActive(bool active)
        {
            base.SetActive(active);
        }
        
        /// <summary>
        /// ウィンドウを開く
        /// </summary>
        public void Open()
        {
            // Ignored while already showing or during an animation.
            if (showing == true || (animCtrl && animCtrl.playing == true ) )
            {
                // 表示中 or アニメーション中なので表示しない
                return;
            }

            if ( m_btnAddParty.Length != Party.MAX_MEMBER - 1 )
            {
                // パーティー： Party.MAX_MEMBER 人
                // メインキャラを上記に加えるので仲間キャラ以外のボタンは Party.MAX_MEMBER - 1 個
                // それ以外なら不具合発生
                return;
            }

            SetActive(true);

            // Machinery state is forced to Default while the menu is open; the previous value is
            // kept for Close.
            m_prevMachineryState = SingletonMonoBehaviour<SaveDataManager>.instance.machineryState;
            SingletonMonoBehaviour<GameManager>.instance.SetMachineryState(MachineryState.Default);

            // 現在配置しているキャラクターを非表示にする
            for ( int i = 0; i < m_uiCampCharacterInformation.Length; ++i )
            {
                m_uiCampCharacterInformation[i].gameObject.SetActive(false);
            }

            // メインキャラクター/サブキャラクターリスト配置
            SetupFixedCharacterList();

            // Entries are activated and appended in list order, so sibling order in each container
            // matches the reordered lists; characters in neither list stay hidden.
            for (int i = 0; i < m_uiCampMenuWindow.partyCharacterList.Count; ++i)
            {
                UiCampCharacterInformation charaInfo = GetCharacterInfo( m_uiCampMenuWindow.partyCharacterList[i] );
                if ( charaInfo != null )
                {
                    charaInfo.SetCharacter( m_uiCampMenuWindow.partyCharacterList[i] , GetPlayerFace( m_uiCampMenuWindow.partyCharacterList[i] ) );
                    charaInfo.gameObject.SetActive(true);

                    charaInfo.transform.SetParent( m_transPartyCharacter );
                    charaInfo.transform.SetAsLastSibling();
                }
            }

            for (int i = 0; i < m_uiCampMenuWindow.subCharacterList.Count; ++i)
            {
                UiCampCharacterInformation charaInfo = GetCharacterInfo( m_uiCampMenuWindow.subCharacterList[i] );
                if ( charaInfo != null )
                {
                    charaInfo.SetCharacter( m_uiCampMenuWindow.subCharacterList[i] , GetPlayerFace( m_uiCampMenuWindow.subCharacterList[i] ) );
                    charaInfo.gameObject.SetActive(true);

                    charaInfo.transform.SetParent( m_transSubCharacter );
                    charaInfo.transform.SetAsLastSibling();
                }
            }

            // Add slots are shown and moved after the characters before navigation is built,
            // because ResetAdjacentButton reads which slots are active.
            HideAddMemberButton();
            m_btnRemoveParty.transform.parent.SetAsLastSibling();

            // The cursor starts on the first party entry, or on m_defaultSelectUi when the party
            // is empty.
            if ( m_uiCampMenuWindow.partyCharacterList.Count > 0 )
            {
                UiSelectableController selectingButton = GetCharacterInfo( m_uiCampMenuWindow.partyCharacterList[0] ).button;
                if ( selectingButton != null )
                {
                    SetSelectUi( selectingButton , false );
                }
            }
            else
            {
                SetSelectUi( m_defaultSelectUi , false );
            }

            ResetAdjacentButton();

            // Clears any entry picked in an earlier session, since Close clears only the add and
            // remove picks.
            m_changingCharacterInfo = null;
            m_transChangingUi.gameObject.SetActive(false);

            m_uiCampMenuWindow.OpenMenuName(UiCampMenuWindow.Menu.Party);
            m_uiCampMenuWindow.CloseCharacterInformation();

            SingletonMonoBehaviour<UiManager>.instance.uiEnergyWindow.Open();
            m_uiCampMenuWindow.CloseOtherInformation();

            PlayAnimationOpen();
        }

        /// <summary>
        /// ウィンドウを閉じる
        /// </summary>
        public void Close(bool isOpenTop = true)
        {
            if (showing == false || (animCtrl && animCtrl.playing == true ) )
            {
                // 表示していない or アニメーション中なので閉じない
                return;
            }

            // Pending add and remove picks are dropped even if the close below is refused.
            m_changingButtonAdd = null;
            m_changingButtonRemove = null;

            // 行動できない状態でメニューを閉じて行動してしまうと
            // メインクエストが進行不能になってしまうケース対応
            for ( int i = 0; i < m_uiCampMenuWindow.subCharacterList.Count; ++i )
            {
                // A single fixed member in reserve refuses the whole close: no indices are written
                // and no animation plays.
                if ( m_uiCampMenuWindow.subCharacterList[i].isFixedPartyMember == true )
                {
                    return;
                }
            }

            // The saved machinery state is restored only when switching is disabled; otherwise the
            // Default set in Open stays.
            if ( SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinerySwitch() == false )
            {
                SingletonMonoBehaviour<GameManager>.instance.SetMachineryState( m_prevMachineryState );
            }

            // ここで擬似フラグ値を保管する
            for (int i = 0; i < m_uiCampMenuWindow.partyCharacterList.Count; ++i)
            {
                // Party members get indices 0 to count - 1, in display order.
                m_uiCampMenuWindow.partyCharacterList[i].characterIndex = i;

                PlayerParameter param = m_uiCampMenuWindow.partyCharacterList[i];
                bool isMachinery = SingletonMonoBehaviour<GameManager>.instance.GetMachineryState(param, false);
                // With switching enabled, each member's isMachinery is brought in line with
                // GetMachineryState.
                if (SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinerySwitch() == true)
                {
                    if (param.isMachinery != isMachinery)
                    {
                        param.isMachinery = isMachinery;
                    }
                }
            }
            for (int i = 0; i < m_uiCampMenuWindow.subCharacterList.Count; ++i)
            {
                // Reserve indices start after the party range, so the two ranges never overlap;
                // when MAX_MEMBER is 4, the first reserve member gets 4.
                m_uiCampMenuWindow.subCharacterList[i].characterIndex = i + Party.MAX_MEMBER;

                PlayerParameter param = m_uiCampMenuWindow.subCharacterList[i];
                bool isMachinery = SingletonMonoBehaviour<GameManager>.instance.GetMachineryState(param, false);
                if (SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinerySwitch() == true)
                {
                    if (param.isMachinery != isMachinery)
                    {
                        param.isMachinery = isMachinery;
                    }
                }
            }


            // Reopens the top menu with its Party button focused, unless the caller passes false.
            if ( isOpenTop == true )
            {
                m_uiCampMenuWindow.uiCampMenuWindowTop.Open( UiCampMenuWindowTop.MenuButton.Party );
            }

            PlayAnimationClose();
        }

        private void PlayAnimationOpen()
        {
            animCtrl.Play("MenuParty@open", false, 0, 1, 0, null, OnFinishOrCancelOpen, OnFinishOrCancelOpen);
        }

        private void OnFinishOrCancelOpen()
        {
        }

        private void PlayAnimationClose()
        {
            // Finish and cancel share OnFinishOrCancelClose, so the window is hidden either way.
            animCtrl.Play("MenuParty@close", false, 0, 1, 0, null, OnFinishOrCancelClose, OnFinishOrCancelClose);
        }

        private void OnFinishOrCancelClose()
        {
            // The window is deactivated only here, after the close animation, so showing stays
            // true while it plays.
            SetActive(false);

            SetSelectUi( m_defaultSelectUi , false );
        }

        /// <summary>
        /// Linear search by button; returns null for buttons that belong to no entry, such as add,
        /// remove or close.
        /// </summary>
        public PlayerParameter GetPlayerParameter(UiSelectableController button)
        {
            for (int i = 0; i < m_uiCampCharacterInformation.Length; ++i)
            {
                if (m_uiCampCharacterInformation[i].button == button)
                {
                    return m_uiCampCharacterInformation[i].playerParameter;
                }
            }

            return null;
        }

        /// <summary>
        /// キャラクター情報を取得
        /// </summary>
        public UiCampCharacterInformation GetCharacterInfo(UiSelectableController button)
        {
            // The same search, returning the entry itself; many callers rely on the null result
            // for non-character buttons.
            for (int i = 0; i < m_uiCampCharacterInformation.Length; ++i)
            {
                if (m_uiCampCharacterInformation[i].button == button)
                {
                    return m_uiCampCharacterInformation[i];
                }
            }

            return null;
        }

        public Sprite GetPlayerFace( PlayerParameter param )
        {
            // The normal face is used when the character has no machinery or the IS_SHOW_MACHINERY
            // event value is above zero; otherwise the machinery face appears only when
            // isMachinerySave is set.
            if ( param.isHaveMachinery == false || SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue((int)EventValue.IS_SHOW_MACHINERY) > 0 )
            {
                return UiCommon.GetFaceImageSprite( param.characterId );
            }

            return ( param.isMachinerySave == false ) ? UiCommon.GetFaceImageSprite( param.characterId ) : UiCommon.GetMachineryFaceImageSprite( param.characterId );
        }

        public void SetEnableButton( bool isEnable )
        {
            for ( int i = 0; i < m_uiCampCharacterInformation.Length; ++i )
            {
                // An entry is disabled when buttons are being turned off, when it is hidden, or
                // when its character is a fixed party member; disabling also turns off its
                // button's selection.
                if ( isEnable == false || m_uiCampCharacterInformation[i].isActiveAndEnabled == false || m_uiCampCharacterInformation[i].playerParameter.isFixedPartyMember == true )
                {
                    DisableClick( m_uiCampCharacterInformation[i] );
                    m_uiCampCharacterInformation[i].button.DisableSelect();
                }
                else
                {
                    EnableClick( m_uiCampCharacterInformation[i] );
                    m_uiCampCharacterInformation[i].button.EnableSelect();
                }
            }

            if ( isEnable )
            {
                // Enabling moves the cursor to the first entry in the array; disabling clears the
                // selection.
                SetSelectUi( m_uiCampCharacterInformation[0].button , false );
            }
            else
            {
                SetSelectUi( null , false );
            }
        }

        public void SetClickAction( System.Action<UiSelectableController> action )
        {
            for ( int i = 0; i < m_uiCampCharacterInformation.Length; ++i )
            {
                // RemoveClickUiAction is called before action is registered on each entry button,
                // for every entry, hidden ones included.
                RemoveClickUiAction( m_uiCampCharacterInformation[i].button );
                AddClickUiAction( m_uiCampCharacterInformation[i].button , action );
            }
        }

        private void HideAddMemberButton()
        {
            for ( int i = 0; i < m_btnAddParty.Length; ++i )
            {
                // All slots are hidden first, then slots from 0 onward are shown, one per reserve
                // character that could still join. A party of 2 with a reserve of 1 gives
                // min(MAX_MEMBER, 3) - 2 = 1 slot; a party of 2 with a reserve of 5 and a
                // MAX_MEMBER of 4 gives 2.
                m_btnAddParty[i].gameObject.SetActive( false );
            }

            int displayCharacterCount = Mathf.Min( Party.MAX_MEMBER , m_uiCampMenuWindow.partyCharacterList.Count + m_uiCampMenuWindow.subCharacterList.Count );

            if ( m_uiCampMenuWindow.partyCharacterList.Count < Party.MAX_MEMBER )
            {
                for ( int i = 0; i < displayCharacterCount - m_uiCampMenuWindow.partyCharacterList.Count; ++i )
                {
                    m_btnAddParty[i].gameObject.SetActive( true );
                }
            }

            for ( int i = 0; i < m_btnAddParty.Length; ++i )
            {
                // Each slot's parent moves to the end in index order, so the slots sit below the
                // characters as 0, 1, 2; callers then move the remove slot's parent last.
                m_btnAddParty[i].transform.parent.SetAsLastSibling();
            }
        }

        /// <summary>
        /// キャラクター情報の更新
        /// </summary>
        public void UpdateInformation()
        {
            for (int i = 0; i < m_uiCampCharacterInformation.Length; ++i)
            {
                m_uiCampCharacterInformation[i].UpdateStatus();
            }
        }

        /// <summary>
        /// デバフアイコン情報更新
        /// </summary>
        public void UpdateDebuff()
        {
            for (int i = 0; i < m_uiCampCharacterInformation.Length; ++i)
            {
                m_uiCampCharacterInformation[i].SetDebuffIcon();
            }
        }

        private UiCampCharacterInformation GetCharacterInfo( PlayerParameter parameter )
        {
            for ( int i = 0; i < m_uiCampCharacterInformation.Length; ++i )
            {
                // Matches by substring of the GameObject name and returns the first entry in array
                // order; null when no name contains the id.
                if ( m_uiCampCharacterInformation[i].name.Contains( parameter.characterId ) )
                {
                    return m_uiCampCharacterInformation[i];
                }
            }

            return null;
        }

        private bool IsPartyListButton( UiSelectableController button )
        {
            // The party column means the party entries plus every add slot, shown or not.
            List<PlayerParameter> partyCharacterList = m_uiCampMenuWindow.partyCharacterList;

            for ( int i = 0; i < partyCharacterList.Count; ++i )
            {
                if ( GetCharacterInfo( partyCharacterList[i] ).button == button )
                {
                    return true;
                }
            }

            for ( int i = 0; i < m_btnAddParty.Length; ++i )
            {
                if ( m_btnAddParty[i] == button )
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsSubListButton( UiSelectableController button )
        {
            // The reserve column means the reserve entries plus the remove slot.
            List<PlayerParameter> subCharacterList = m_uiCampMenuWindow.subCharacterList;

            for ( int i = 0; i < subCharacterList.Count; ++i )
            {
                if ( GetCharacterInfo( subCharacterList[i] ).button == button )
                {
                    return true;
                }
            }

            if ( m_btnRemoveParty == button )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Rebuilds four-way navigation as two side-by-side columns, with the add slots under the
        /// party and the remove slot under the reserve. Its reads of the first and last party
        /// member expect a non-empty party list.
        /// </summary>
        private void ResetAdjacentButton()
        {
            for ( int i = 0; i < m_uiCampMenuWindow.partyCharacterList.Count; ++i )
            {
                UiSelectableController button = GetCharacterInfo( m_uiCampMenuWindow.partyCharacterList[i] ).button;
                if ( button == null )
                {
                    continue;
                }

                // In the party column, up and down link neighbours, and the top entry has no up
                // link. The last member leads down into add slot 0, and slots 0 to 2 are chained.
                button.m_upUi = ( ( i - 1 < 0 ) ? null : GetCharacterInfo( m_uiCampMenuWindow.partyCharacterList[i - 1]).button );

                if ( i + 1 < m_uiCampMenuWindow.partyCharacterList.Count )
                {
                    button.m_downUi = GetCharacterInfo( m_uiCampMenuWindow.partyCharacterList[i + 1] ).button;
                }
                else
                {
                    button.m_downUi = m_btnAddParty[0];
                    m_btnAddParty[0].m_upUi = button;
                    m_btnAddParty[0].m_downUi = m_btnAddParty[1];
                    m_btnAddParty[1].m_upUi = m_btnAddParty[0];
                    m_btnAddParty[1].m_downUi = m_btnAddParty[2];
                    m_btnAddParty[2].m_upUi = m_btnAddParty[1];
                }

                // Right goes to the reserve entry in the same row. Rows with no reserve entry go
                // right to the remove slot when it is active, else to close when the reserve is
                // empty, else to the last reserve entry.
                if ( i < m_uiCampMenuWindow.subCharacterList.Count )
                {
                    button.m_rightUi = GetCharacterInfo( m_uiCampMenuWindow.subCharacterList[i] ).button;
                }
                else
                {
                    if ( m_btnRemoveParty.gameObject.activeSelf )
                    {
                        button.m_rightUi = m_btnRemoveParty;
                    }
                    else
                    {
                        if ( m_uiCampMenuWindow.subCharacterList.Count <= 0 )
                        {
                            button.m_rightUi = m_btnClose;
                        }
                        else
                        {
                            button.m_rightUi = GetCharacterInfo( m_uiCampMenuWindow.subCharacterList[m_uiCampMenuWindow.subCharacterList.Count - 1] ).button;
                        }
                    }
                }

                // Left is cleared because nothing lies to the left of the party column.
                button.m_leftUi = null;
            }

            for ( int i = 0; i < m_uiCampMenuWindow.subCharacterList.Count; ++i )
            {
                UiSelectableController button = GetCharacterInfo( m_uiCampMenuWindow.subCharacterList[i] ).button;
                if ( button == null )
                {
                    continue;
                }

                // The reserve chain ends at the remove slot, which links back up to the last
                // reserve entry; right always goes to close.
                button.m_upUi = ( ( i - 1 < 0 ) ? null : GetCharacterInfo( m_uiCampMenuWindow.subCharacterList[i - 1]).button );

                if ( i + 1 < m_uiCampMenuWindow.subCharacterList.Count )
                {
                    button.m_downUi = GetCharacterInfo( m_uiCampMenuWindow.subCharacterList[i + 1] ).button;
                }
                else
                {
                    button.m_downUi = m_btnRemoveParty;
                    m_btnRemoveParty.m_upUi = button;
                }

                button.m_rightUi = m_btnClose;

                // Left is the party entry in the same row. Rows below the party go to an add slot
                // at the matching offset when any slot is shown, else to the last party member.
                if ( i < m_uiCampMenuWindow.partyCharacterList.Count )
                {
                    button.m_leftUi = GetCharacterInfo( m_uiCampMenuWindow.partyCharacterList[i] ).button;
                }
                else
                {
                    if ( m_btnAddParty[0].gameObject.activeSelf || m_btnAddParty[1].gameObject.activeSelf || m_btnAddParty[2].gameObject.activeSelf )
                    {
                        // For example, a party of 2 and a reserve of 4, with slots 0 and 1 shown:
                        // reserve row 2 maps to min(0, 1), slot 0, and row 3 maps to min(1, 1),
                        // slot 1.
                        button.m_leftUi = m_btnAddParty[Mathf.Min( (i - m_uiCampMenuWindow.partyCharacterList.Count) , Mathf.Max( 0 , 3 - m_uiCampMenuWindow.partyCharacterList.Count ) )];
                    }
                    else
                    {
                        button.m_leftUi = GetCharacterInfo( m_uiCampMenuWindow.partyCharacterList[m_uiCampMenuWindow.partyCharacterList.Count - 1] ).button;
                    }
                }
            }

            int displayCharacterCount = Mathf.Min( Party.MAX_MEMBER , m_uiCampMenuWindow.partyCharacterList.Count + m_uiCampMenuWindow.subCharacterList.Count );

            // When the reserve is longer than the party, each shown add slot points right at the
            // reserve entry in its own row, clamped to the last one. A party of 2 and a reserve of
            // 4 link slot 0 to reserve 2 and slot 1 to reserve 3.
            if ( m_uiCampMenuWindow.partyCharacterList.Count < m_uiCampMenuWindow.subCharacterList.Count )
            {
                for ( int i = 0; i < displayCharacterCount - m_uiCampMenuWindow.partyCharacterList.Count; ++i )
                {
                    m_btnAddParty[i].m_rightUi = GetCharacterInfo( m_uiCampMenuWindow.subCharacterList[Mathf.Min( m_uiCampMenuWindow.partyCharacterList.Count + i , m_uiCampMenuWindow.subCharacterList.Count - 1 )] ).button;
                }
            }
            else
            {
                // Otherwise every slot goes right to the remove slot when it is active, to close
                // when the reserve is empty, or to reserve entry i + 1 clamped to the last one.
                if ( m_btnRemoveParty.gameObject.activeSelf )
                {
                    for ( int i = 0; i < m_btnAddParty.Length; ++i )
                    {
                        m_btnAddParty[i].m_rightUi = m_btnRemoveParty;
                    }
                }
                else
                {
                    if ( m_uiCampMenuWindow.subCharacterList.Count <= 0 )
                    {
                        for ( int i = 0; i < m_btnAddParty.Length; ++i )
                        {
                            m_btnAddParty[i].m_rightUi = m_btnClose;
                        }
                    }
                    else
                    {
                        for ( int i = 0; i < m_btnAddParty.Length; ++i )
                        {
                            m_btnAddParty[i].m_rightUi = GetCharacterInfo( m_uiCampMenuWindow.subCharacterList[Mathf.Min( i + 1 , m_uiCampMenuWindow.subCharacterList.Count - 1 )] ).button;
                        }
                    }
                }
            }

            // When the party is longer, left from remove goes to the party entry in the row just
            // below the last reserve entry; a party of 3 and a reserve of 1 give party index 1.
            // Otherwise it goes to the lowest shown add slot, or to the last party member.
            if ( m_uiCampMenuWindow.subCharacterList.Count < m_uiCampMenuWindow.partyCharacterList.Count )
            {
                m_btnRemoveParty.m_leftUi = GetCharacterInfo( m_uiCampMenuWindow.partyCharacterList[m_uiCampMenuWindow.subCharacterList.Count] ).button;
            }
            else
            {
                if ( m_btnAddParty[2].gameObject.activeSelf )
                {
                    m_btnRemoveParty.m_leftUi = m_btnAddParty[2];
                }
                else if ( m_btnAddParty[1].gameObject.activeSelf )
                {
                    m_btnRemoveParty.m_leftUi = m_btnAddParty[1];
                }
                else if ( m_btnAddParty[0].gameObject.activeSelf )
                {
                    m_btnRemoveParty.m_leftUi = m_btnAddParty[0];
                }
                else
                {
                    m_btnRemoveParty.m_leftUi = GetCharacterInfo( m_uiCampMenuWindow.partyCharacterList[m_uiCampMenuWindow.partyCharacterList.Count - 1] ).button;
                }
            }
            
            // With no reserve entries nothing lies above the remove slot, so an up link set by an
            // earlier call is cleared.
            if( m_uiCampMenuWindow.subCharacterList.Count <= 0 )
            {
                m_btnRemoveParty.m_upUi = null;
            }

            // Close goes left to the first reserve entry, the remove slot, or the first party
            // entry, in that order of preference.
            if ( m_uiCampMenuWindow.subCharacterList.Count > 0 )
            {
                m_btnClose.m_leftUi = GetCharacterInfo( m_uiCampMenuWindow.subCharacterList[0] ).button;
            }
            else if ( m_btnRemoveParty.gameObject.activeSelf )
            {
                m_btnClose.m_leftUi = m_btnRemoveParty;
            }
            else
            {
                m_btnClose.m_leftUi = GetCharacterInfo( m_uiCampMenuWindow.partyCharacterList[0] ).button;
            }

            // Clickability is recomputed last. Remove needs more than one party member. Add slots
            // from index 0 are enabled, Length - party count + 1 of them, which is four minus the
            // party count with three slots.
            if ( m_uiCampMenuWindow.partyCharacterList.Count <= 1 )
            {
                DisableClick( m_btnRemoveParty );
            }
            else
            {
                EnableClick( m_btnRemoveParty );
            }

            int addPartyButtonIndex = 0;
            for ( int i = m_uiCampMenuWindow.partyCharacterList.Count - 1; i < m_btnAddParty.Length; ++i )
            {
                EnableClick( m_btnAddParty[addPartyButtonIndex] );
                ++addPartyButtonIndex;
            }
        }

        /// <summary>
        /// Rebuilds both lists from each container's active children in sibling order. Children
        /// whose names contain no character id, such as the add and remove slots, are skipped. Each
        /// child is matched against the id array in order, and the first hit wins.
        /// </summary>
        private void CreateCharacterList()
        {
            m_uiCampMenuWindow.partyCharacterList.Clear();
            m_uiCampMenuWindow.subCharacterList.Clear();

            for ( int i = 0; i < m_transPartyCharacter.childCount; ++i )
            {
                Transform tranChildren = m_transPartyCharacter.GetChild(i);
                if ( tranChildren.gameObject.activeSelf == false )
                {
                    continue;
                }

                for ( int j = 0; j < Common.m_playerCharacterIdArray.Length; ++j )
                {
                    if ( tranChildren.name.Contains( Common.m_playerCharacterIdArray[j] ) )
                    {
                        // The list holds the parameter object that SaveDataManager returns for
                        // that id.
                        PlayerParameter param = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter( Common.m_playerCharacterIdArray[j] );
                        m_uiCampMenuWindow.partyCharacterList.Add( param );

                        // Fixed members in the party column are locked against clicks; other party
                        // members are enabled.
                        if ( param.isFixedPartyMember == true )
                        {
                            DisableClick( GetCharacterInfo( param ) );
                        }
                        else
                        {
                            EnableClick( GetCharacterInfo( param ) );
                        }

                        break;
                    }
                }
            }

            for ( int i = 0; i < m_transSubCharacter.childCount; ++i )
            {
                Transform tranChildren = m_transSubCharacter.GetChild(i);
                if ( tranChildren.gameObject.activeSelf == false )
                {
                    continue;
                }

                for ( int j = 0; j < Common.m_playerCharacterIdArray.Length; ++j )
                {
                    if ( tranChildren.name.Contains( Common.m_playerCharacterIdArray[j] ) )
                    {
                        PlayerParameter param = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(Common.m_playerCharacterIdArray[j]);
                        m_uiCampMenuWindow.subCharacterList.Add( param );

                        if ( param.isFixedPartyMember == true )
                        {
                            EnableClick( GetCharacterInfo( param ) );
                        }
                        else
                        {
                            EnableClick( GetCharacterInfo( param ) );
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reorders the lists before display. Fixed members, in id-array order, take the first
        /// party slots, the previous party fills what is left, and the rest go to reserve. With
        /// four slots, party A,B,C,D and reserve E, where E is fixed, becomes party E,A,B,C and
        /// reserve D.
        /// </summary>
        private void SetupFixedCharacterList()
        {
            // Copies are taken because the originals are cleared and refilled below.
            List<PlayerParameter> fixedPartyCharacterList = new List<PlayerParameter>( m_uiCampMenuWindow.partyCharacterList );
            List<PlayerParameter> fixedSubCharacterList = new List<PlayerParameter>( m_uiCampMenuWindow.subCharacterList );

            m_uiCampMenuWindow.partyCharacterList.Clear();
            m_uiCampMenuWindow.subCharacterList.Clear();

            for ( int i = 0; i < Common.m_playerCharacterIdArray.Length; ++i )
            {
                PlayerParameter param = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter( Common.m_playerCharacterIdArray[i] );

                // Every entry is enabled before the capacity check, so even characters skipped
                // once the party is full become clickable.
                EnableClick( GetCharacterInfo( param ) ); // 全員選択可能にしておく
                if ( m_uiCampMenuWindow.partyCharacterList.Count >= Party.MAX_MEMBER ) // 既にパーティーメンバーは配置数分揃っている
                {
                    continue;
                }

                if ( param.isFixedPartyMember == true )
                {
                    m_uiCampMenuWindow.partyCharacterList.Add( param );
                    fixedPartyCharacterList.Remove( param );
                    // Removing the member from both copies keeps a fixed member from being added a
                    // second time.
                    fixedSubCharacterList.Remove( param );

                    DisableClick( GetCharacterInfo( param ) );
                }
            }

            // Remaining slots are filled from the previous party, in its order.
            for ( int i = m_uiCampMenuWindow.partyCharacterList.Count; i < Party.MAX_MEMBER; ++i )
            {
                if ( fixedPartyCharacterList.Count == 0 )
                {
                    break;
                }

                m_uiCampMenuWindow.partyCharacterList.Add( fixedPartyCharacterList[0] );
                fixedPartyCharacterList.RemoveAt( 0 );
            }

            // Previous reserve members come first in the reserve, followed by party members that
            // no longer fit.
            for ( int i = 0; i < fixedSubCharacterList.Count; ++i )
            {
                m_uiCampMenuWindow.subCharacterList.Add( fixedSubCharacterList[i] );
            }

            for ( int i = 0; i < fixedPartyCharacterList.Count; ++i )
            {
                m_uiCampMenuWindow.subCharacterList.Add( fixedPartyCharacterList[i] );
            }
        }

        /// <summary>
        /// For character entries, enables the button's click and the entry's selection; null is
        /// ignored, which covers ids that have no entry.
        /// </summary>
        private void EnableClick( UiCampCharacterInformation charaInfo )
        {
            if ( charaInfo == null )
            {
                return;
            }

            charaInfo.button.EnableClick();
            charaInfo.EnableSelect();
        }

        private void DisableClick( UiCampCharacterInformation charaInfo )
        {
            if ( charaInfo == null )
            {
                return;
            }

            charaInfo.button.DisableClick();
            charaInfo.DisableSelect();
        }

        /// <summary>
        /// For plain buttons, enables click and tints the button's Image and the first Text found
        /// on it or its children white.
        /// </summary>
        private void EnableClick( UiSelectableController selectUi )
        {
            if ( selectUi == null )
            {
                return;
            }

            selectUi.EnableClick();

            Image srcImage = selectUi.gameObject.GetComponent<Image>();
            Text srcText = selectUi.gameObject.GetComponentInChildren<Text>();

            if ( srcImage != null )
            {
                srcImage.SetColor( UiCommon.ColorType.White );
            }

            if ( srcText != null )
            {
                srcText.SetColor( UiCommon.ColorType.White );
            }
        }

        /// <summary>
        /// Disables click and tints the same Image and Text gray.
        /// </summary>
        private void DisableClick( UiSelectableController selectUi )
        {
            if ( selectUi == null )
            {
                return;
            }

            selectUi.DisableClick();

            Image srcImage = selectUi.gameObject.GetComponent<Image>();
            Text srcText = selectUi.gameObject.GetComponentInChildren<Text>();

            if ( srcImage != null )
            {
                srcImage.SetColor( UiCommon.ColorType.Gray );
            }

            if ( srcText != null )
            {
                srcText.SetColor( UiCommon.ColorType.Gray );
            }
        }
    }
}
