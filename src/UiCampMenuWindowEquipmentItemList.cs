/*
 * Drives the camp equipment list window, where a character picks a weapon, a body armor, or a
 * spritnite for one of two slot positions. Open stores the list type, the player parameter, the
 * currently equipped item and the slot index. It then fills the header for the equipped item, and
 * CreateItemList filters ItemManager's items into m_itemList. InitializeScrollView sizes the
 * infinite scroll view in rows and selects the first entry, and UpdateStatus fills two status rows
 * that compare the highlighted item with the equipped one. Each frame, Update handles sort
 * requests, wrap-around and page jumps, then refreshes the status rows. Confirming an item equips
 * it on the player parameter and returns the parent equipment window to its item-selection state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    /// <summary>
    /// キャンプの装備画面の装備品一覧ウィンドウの制御クラス
    /// </summary>
    public class UiCampMenuWindowEquipmentItemList : UiBaseWindow 
    {
        /// <summary>
        /// プレハブに仕掛けているステータスの制御クラス
        /// </summary>
        [System.Serializable]
        private class Status
        {
            /// <summary>
            /// ステータスのGameObject
            /// </summary>
            [SerializeField]
            private GameObject m_go = null;

            /// <summary>
            /// 項目テキスト
            /// </summary>
            [SerializeField]
            private Text m_txt = null;
            
            /// <summary>
            /// 装備用のGameObject
            /// </summary>
            [SerializeField]
            private GameObject m_goEquipment = null;

            /// <summary>
            /// 値テキスト(中止画面)
            /// </summary>
            [SerializeField]
            private Text m_txtValueEquipment = null;
            
            /// <summary>
            /// 値テキスト(比較画面)
            /// </summary>
            [SerializeField]
            private Text m_txtValueEquipmentPrev = null;
            
            /// <summary>
            /// スプリナイト用のGameObject
            /// </summary>
            [SerializeField]
            private GameObject m_goSpritnite = null;

            /// <summary>
            /// 値テキスト
            /// </summary>
            [SerializeField]
            private Text m_txtValueSpritnite = null;

            /// <summary>
            /// アクティブ設定
            /// </summary>
            /// <param name="isActive"></param>
            public void SetActive( bool isActive )
            {
                // Shows or hides the whole status row; the three Set*Text methods only switch
                // between the equipment sub-object and the spritnite sub-object inside it, so
                // callers must make the row visible separately.
                m_go.SetActive(isActive);
            }
            
            /// <summary>
            /// スキルスプリンナイト用のテキスト設定
            /// </summary>
            /// <param name="textId"></param>
            /// <param name="value"></param>
            public void SetSkillSpritniteText(string textId, int value )
            {
                // Switches the row to the single-value spritnite layout, hiding the pair of
                // current and equipped values; the label and the number are both drawn white.
                m_goEquipment.SetActive(false);
                m_goSpritnite.SetActive(true);
                m_txt.text = MasterDataManager.instance.GetStaticTextData( textId );
                UiCommon.SetColor(m_txt, UiCommon.ColorType.White );
                m_txtValueSpritnite.text = value.ToString();
                UiCommon.SetColor(m_txtValueSpritnite, UiCommon.ColorType.White );
            }

            /// <summary>
            /// Uses the same single-value layout as SetSkillSpritniteText, but greys out the label
            /// and puts a fixed text from master data in the value slot instead of a number; it is
            /// used wherever no number applies to the row.
            /// </summary>
            public void SetHyphenText(string textId )
            {
                m_goEquipment.SetActive(false);
                m_goSpritnite.SetActive(true);
                m_txt.text = MasterDataManager.instance.GetStaticTextData( textId );
                UiCommon.SetColor(m_txt, UiCommon.ColorType.Gray );
                // The value slot gets a static text entry, not a formatted integer, so this row
                // never shows a number.
                m_txtValueSpritnite.text = MasterDataManager.instance.GetStaticTextData( "MNU0287" );
                UiCommon.SetColor(m_txtValueSpritnite, UiCommon.ColorType.Gray );
            }

            /// <summary>
            /// テキスト設定
            /// </summary>
            /// <param name="textId"></param>
            /// <param name="value"></param>
            /// <param name="valuePrev"></param>
            public void SetText( string textId, int value, int valuePrev )
            {
                // Comparison layout: the value for the highlighted item sits next to the value for
                // the currently equipped item, and the spritnite sub-object is hidden.
                m_goEquipment.SetActive(true);
                m_goSpritnite.SetActive(false);
                m_txt.text = MasterDataManager.instance.GetStaticTextData( textId );
                UiCommon.SetColor(m_txt, UiCommon.ColorType.White );
                m_txtValueEquipment.text = value.ToString();
                m_txtValueEquipmentPrev.text = valuePrev.ToString();
                // Only the new value is colored: red when it is lower than the equipped value,
                // cyan when higher, white when equal. For example, value 12 against valuePrev 15
                // turns red, and 15 against 12 turns cyan. The previous-value text keeps whatever
                // color it already had.
                if( value < valuePrev )
                {
                    UiCommon.SetColor(m_txtValueEquipment, UiCommon.ColorType.Red );
                }
                else if( value > valuePrev )
                {
                    UiCommon.SetColor(m_txtValueEquipment, UiCommon.ColorType.Cyan );
                }
                else
                {
                    UiCommon.SetColor(m_txtValueEquipment, UiCommon.ColorType.White );
                }
            }
        }

        /// <summary>
        /// 装備のタイプ
        /// </summary>
        public enum Type
        {
            /// <summary>武器</summary>
            Weapon,
            
            /// <summary>防具</summary>
            Body,
            
            /// <summary>六道スプリンナイト</summary>
            SpritniteBase,
            
            /// <summary>刹那スプリンナイト</summary>
            SpritniteSetsuna,
        }

        /// <summary>
        /// ステータスのゲームオブジェクト
        /// </summary>
        [SerializeField]
        private Status[] m_statuses = null;
        /// <summary>
        /// 前回の装備品画像
        /// </summary>
        [SerializeField]
        private Image m_imgPrevItemIcon = null;
        /// <summary>
        /// 前回の装備品名前テキスト
        /// </summary>
        [SerializeField]
        private Text m_txtPrevItemName = null;
        /// <summary>
        /// 前回の装備品なしテキスト
        /// </summary>
        [SerializeField]
        private Text m_txtPrevItemNothing = null;
        /// <summary>
        /// Marker for the equipped item's sublimation count; Open shows it only when that count is
        /// above zero.
        /// </summary>
        [SerializeField]
        private GameObject m_goSublimation = null;
        /// <summary>
        /// Number next to that marker; Open toggles it together with m_goSublimation and always
        /// writes the count, even when hidden.
        /// </summary>
        [SerializeField]
        private Text m_txtSublimationNum = null;
        /// <summary>
        /// 前回の装備品の背景画像
        /// </summary>
        [SerializeField]
        private Sprite[] m_spritePrevItemBack = null;
        /// <summary>
        /// 前回の装備品の背景画像
        /// </summary>
        [SerializeField]
        private Image m_imgPrevItemBack = null;
        /// <summary>
        /// ユニークの所持テキスト
        /// </summary>
        [SerializeField]
        private Text m_txtUniquePossession = null;
        /// <summary>
        /// ユニークの所持数テキスト
        /// </summary>
        [SerializeField]
        private Text m_txtUniquePossessionNum = null;
        /// <summary>
        /// ユニークの所持上限テキスト
        /// </summary>
        [SerializeField]
        private Text m_txtUniquePossessionMax = null;
        
        /// <summary>
        /// キャンプメニューの装備ウィンドウ
        /// </summary>
        [SerializeField]
        private UiCampMenuWindowEquipment m_uiCampWindowEquipment = null;

        /// <summary>
        /// スクロールアイテムの基底クラス
        /// </summary>
        [SerializeField]
        private UiInfiniteScrollItemBase m_scrollItemBase = null;

        /// <summary>
        /// 選択中の項目に自動でスクロールする処理の制御クラス
        /// </summary>
        [SerializeField]
        private UiAutoScrollToSelectedItem m_uiAutoScrollToSelectedItem = null;

        /// <summary>
        /// Based on activeSelf, so Open and Close test whether this object itself is switched on,
        /// regardless of whether its parents are active.
        /// </summary>
        public override bool showing
        {
            get
            {
                return gameObject.activeSelf;
            }
        }
        
        /// <summary>
        /// プレイヤーのパラメータ
        /// </summary>
        private PlayerParameter m_playerParameter = null;

        /// <summary>
        /// 装備位置
        /// </summary>
        private int m_equipmentIndex = 0;
        
        /// <summary>
        /// 一覧のタイプ
        /// </summary>
        private Type m_type = Type.Weapon;

        /// <summary>
        /// 前回の選択状態
        /// </summary>
        private Item m_prevItem = null;
        
        /// <summary>
        /// 選択肢のリスト
        /// </summary>
        private System.Collections.Generic.List< Item > m_itemList = new System.Collections.Generic.List< Item >();

        /// <summary>
        /// 選択肢のリストを返す. 
        /// </summary>
        public System.Collections.Generic.List< Item > itemList
        {
            // Returns the field itself, so a caller holding it sees CreateItemList clear and
            // refill the same list on Open and after each sort.
            get
            {
                return m_itemList;
            }
        }

        /// <summary>
        /// 選択中の装備品アイテム
        /// </summary>
        public UiCampMenuEquipmentListItem selectingEquipmentItem
        {
            get
            {
                // Null when nothing is selected.
                if( selectingUi == null )
                {
                    return null;
                }

                // The as cast also yields null when the selected control belongs to a scroll item
                // of another type.
                UiCampMenuEquipmentListItem equipmentListItem = ( selectingUi.m_parentScrollItem as UiCampMenuEquipmentListItem );
                return equipmentListItem;
            }
        }

        /// <summary>
        /// 生成した時に通る
        /// </summary>
        protected override void Awake()
        {
            // Base setup runs first; the scroll view sizing and click hookup below follow it.
            base.Awake();


            // Row count is the ceiling of items divided by selectable controls per row; for
            // example, 7 items at 3 per row gives 3 rows. Before any Open, m_itemList is still the
            // new empty list, so this yields 0 rows.
            int itemRowMaxCount = Mathf.CeilToInt( ( float )m_itemList.Count / ( float )m_scrollItemBase.selectUiNum );
            m_infiniteScrollView.Initialize( itemRowMaxCount );
            // Any confirm on a control in the scroll view is routed to OnBtnItemClicked.
            SetScrollItemClickUiAction( OnBtnItemClicked );

            // The window starts hidden until Open activates it.
            SetActive(false);
        }
        
        /// <summary>
        /// 更新時に通る
        /// </summary>
        protected override void Update()
        {
            // 入力を受け付けない
            if (disableUpdateEvent)
            {
                return;
            }

            // 変更画面表示中は処理しない
            if (m_uiCampWindowEquipment.IsOpenedSortSelectWindow())
            {
                // While the sort choice window is open, the method returns before UpdateStatus, so
                // the status rows keep their last content.
                return;
            }
            
            // 変更画面表示中は処理しない
            if (m_uiCampWindowEquipment.IsOpenedChangeNameWindow())
            {
                return;
            }
            
            // 名前を変更したか
            if (m_uiCampWindowEquipment.isRename)
            {
                // リストを更新
                UiCampMenuEquipmentListItem item = ( selectingUi.m_parentScrollItem as UiCampMenuEquipmentListItem );
                // Only the row that holds the selected control is rebuilt after a rename, and the
                // flag is then cleared so the rebuild happens once per rename.
                item.ResetItem();
                m_uiCampWindowEquipment.isRename = false;
            }

            if( m_uiCampWindowEquipment.isClickedSort )
            {

                // A sort request plays the decide sound and opens the sort choice window with a
                // callback; this frame then returns early, so neither base input handling nor
                // UpdateStatus runs.
                SoundManager.instance.PlaySe( se_sys.DECIDE );

                // 変更先を開く
                m_uiCampWindowEquipment.OpenSortSelectWindow(
                    ( selectedIndex ) =>
                    {
                        // A negative index comes back when the choice is cancelled, and the list
                        // is left in its current order.
                        if ( selectedIndex < 0 )
                        {
                            // 所持数の整理はしない
                            return;
                        }

                        // Choice 0 sorts by item id; any other non-negative choice sorts by obtain
                        // order.
                        ItemSort itemSort = (selectedIndex == 0) ? ItemSort.Id : ItemSort.Obtain;

                        // 再ソート
                        // 現在のインデックスの保持
                        if (selectingUi == null)
                        {
                            // With nothing selected, the callback returns here before any sorting
                            // takes place.
                            return;
                        }

                        UiCampMenuEquipmentListItem item = ( selectingUi.m_parentScrollItem as UiCampMenuEquipmentListItem );
                        Item selectedItem = null;
                        if (item != null)
                        {
                            // The item under the cursor is captured before the list is rebuilt, so
                            // the cursor can follow that same item to its new position.
                            selectedItem = item.GetClickedItem(selectingUi);
                        }

                        // Both spritnite list types share the spritnite category, so either one
                        // re-sorts the same manager list.
                        switch( m_type )
                        {
                            case Type.Weapon:
                                ItemManager.instance.SortItemList( ItemCategory.Weapon, itemSort );
                                break;
                              
                            case Type.Body:
                                ItemManager.instance.SortItemList( ItemCategory.Guard, itemSort );
                                break;
                               
                            case Type.SpritniteBase:
                            case Type.SpritniteSetsuna:
                                ItemManager.instance.SortItemList( ItemCategory.Spritnite, itemSort );
                                break;
                        }

                        // The list must be refilled from the freshly sorted manager list before
                        // ResetScrollView resizes the rows and refreshes each visible row from it.
                        CreateItemList();
                        ResetScrollView();

                        // Matching is by reference against the rebuilt list; the result is -1 when
                        // the captured item is not in it, for example when it was null.
                        int selectIndex = m_itemList.FindIndex(x => x == selectedItem);

                        m_infiniteScrollView.Scroll( selectIndex, true );

                        // Searches only the scroll items that currently exist for one whose index
                        // equals that position, and selects that row's first control; if none
                        // matches, the selection is left unchanged.
                        for (int i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; i++)
                        {
                            if (selectIndex == m_infiniteScrollView.m_scrollItemList[i].index)
                            {
                                SetSelectUi(m_infiniteScrollView.m_scrollItemList[i].m_selectUis[0]);
                                break;
                            }
                        }
                        
                        // Forces the auto-scroller to bring the new selection into view straight
                        // away.
                        m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();

                    }
                );
                // Ends this frame without running UpdateStatus; the callback runs later, when a
                // choice is made.
                return;
            }
            else
            {

                // Button help matches the list type: sort help for weapon and body lists,
                // spritnite help for both spritnite lists.
                switch( m_type )
                {
                    case Type.Weapon:
                    case Type.Body:
                        UiManager.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.ListSort);
                        break;
                    case Type.SpritniteBase:
                    case Type.SpritniteSetsuna:
                        UiManager.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.CampEquipmentSelectSpriteItem);
                        break;

                }

                // The selection is remembered before base.Update processes navigation. If it is
                // unchanged afterwards, the up/down and page handling below takes over.
                UiSelectableController prevUi = selectingUi;
                base.Update();

                // Wrap-around and page jumps need at least two items; with zero or one item the
                // selection stays where base.Update left it.
                if (prevUi == selectingUi && itemList.Count >= 2)
                {
                    if (inputUp)
                    {
                        // Up with no movement wraps to the end: the selection is cleared, the view
                        // scrolls to the last row, and that row's first control is selected.
                        SetSelectUi(null);
                        m_infiniteScrollView.Scroll(m_infiniteScrollView.itemMaxCount - 1, true);
                        SetSelectUi(m_infiniteScrollView.GetScrollItem(m_infiniteScrollView.itemMaxCount - 1).m_selectUis[0], true);
                    }
                    else if (inputDown)
                    {
                        // Down with no movement wraps to the start, in the same way, at row 0.
                        SetSelectUi(null);
                        m_infiniteScrollView.Scroll(0, true);
                        SetSelectUi(m_infiniteScrollView.GetScrollItem(0).m_selectUis[0], true);
                    }

                    // R2, pressed or repeating, jumps forward by one screen of rows, clamped to
                    // the last row. For example, row 3 with displayItemNum 5 and itemMaxCount 6
                    // gives Min(8, 5) = 5.
                    if (inputR2 || repeatR2)
                    {
                        int selectIndex = selectingUi.m_parentScrollItem.index;
                        selectIndex += m_infiniteScrollView.displayItemNum;
                        selectIndex = Mathf.Min(selectIndex, m_infiniteScrollView.itemMaxCount - 1);
                        m_infiniteScrollView.Scroll(selectIndex, true);
                        SetSelectUi(m_infiniteScrollView.GetScrollItem(selectIndex).m_selectUis[0], true);
                        m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
                    }
                    else if (inputL2 || repeatL2)
                    {
                        // L2 jumps back by one screen, clamped to row 0. For example, row 3 with
                        // displayItemNum 5 gives Max(-2, 0) = 0.
                        int selectIndex = selectingUi.m_parentScrollItem.index;
                        selectIndex -= m_infiniteScrollView.displayItemNum;
                        selectIndex = Mathf.Max(selectIndex, 0);
                        m_infiniteScrollView.Scroll(selectIndex, true);
                        SetSelectUi(m_infiniteScrollView.GetScrollItem(selectIndex).m_selectUis[0], true);
                        m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
                    }
                }
            }

            //ステータス反映
            UpdateStatus();
        }
        
        /// <summary>
        /// 一覧内の決定ボタンが押されたことを通知
        /// </summary>
        /// <param name="clickedUi"></param>
        private void OnBtnItemClicked( UiSelectableController clickedUi )
        {
            // Resolves the confirmed control to its row and then to the item it shows; a row of
            // another type, or an empty slot, ends the click with no effect.
            UiCampMenuEquipmentListItem item = ( clickedUi.m_parentScrollItem as UiCampMenuEquipmentListItem );
            if( item == null )
            {
                return;
            }

            Item selectedItem = item.GetClickedItem( clickedUi );

            if (selectedItem == null)
            {
                return;
            }

            // Items bound to a character are never equipped from here; IsEnableListButton also
            // marks them unselectable.
            if (!selectedItem.characterId.IsNullOrEmpty())
            {
                return;
            }

            // Weapon and body go through SetEquipmentItem. The two spritnite types place the item
            // into slot m_equipmentIndex, at the Base or Setsuna position. Each branch plays its
            // own equip sound.
            switch( m_type )
            {
                case Type.Weapon:
                    m_playerParameter.SetEquipmentItem(selectedItem);
                    SoundManager.instance.PlaySe( se_sys.CAMP_EQUIP );
                    break;
                case Type.Body:
                    m_playerParameter.SetEquipmentItem(selectedItem);
                    SoundManager.instance.PlaySe( se_sys.CAMP_EQUIP );
                    break;
                case Type.SpritniteBase:
                    m_playerParameter.SetSpritniteItem( m_equipmentIndex, SpritniteIndex.Base, selectedItem );
                    SoundManager.instance.PlaySe( se_sys.CAMP_EQUIP_SPRITNITE );
                    break;
                case Type.SpritniteSetsuna:
                    m_playerParameter.SetSpritniteItem( m_equipmentIndex, SpritniteIndex.Setsuna, selectedItem );
                    SoundManager.instance.PlaySe( se_sys.CAMP_EQUIP_SPRITNITE );
                    break;
            }

            // After equipping, the stored equipped item is forgotten and the parent window is
            // switched back to its item-selection state.
            m_prevItem = null;

            m_uiCampWindowEquipment.SetState( UiCampMenuWindowEquipment.State.SelectItem );

        }

        /// <summary>
        /// アクティブ設定
        /// </summary>
        public override void SetActive( bool active  )
        {
            // Only forwards to the base implementation.
            base.SetActive( active );
        }

        /// <summary>
        /// ウィンドウを開く
        /// </summary>
        /// <param name="prevItem"></param>
        public void Open( Type type, PlayerParameter playerParameter, Item prevItem, int equipmentIndex = 0 )
        {
            // Ignored while already showing or while the open/close animation plays, so a second
            // call cannot overwrite the stored type and parameters while the window is on screen.
            if( showing || ( animCtrl && animCtrl.playing ) )
            {
                return;
            }

            // State is stored before the header, CreateItemList and UpdateStatus read it below.
            m_type = type;
            m_playerParameter = playerParameter;
            m_prevItem = prevItem;
            m_equipmentIndex = equipmentIndex;
            
            SetActive( true );
            
            // 前回の選んでいたアイテムの項目
            if( m_prevItem == null )
            {
                // With no equipped item, the name, icon and sublimation marker are hidden, and a
                // "nothing equipped" text picked by list type is shown instead.
                m_txtPrevItemName.text = string.Empty;
                m_goSublimation.SetActive(false);
                m_imgPrevItemIcon.gameObject.SetActive(false);    
                m_txtSublimationNum.gameObject.SetActive( false );
                string textIdStr = string.Empty;
                switch( type )
                {
                    case Type.Body:
                    {
                        textIdStr = "MNU0613";
                        break;
                    }
                    case Type.SpritniteBase:
                    {
                        textIdStr = "MNU0611";
                        break;
                    }
                    case Type.SpritniteSetsuna:
                    {
                        textIdStr = "MNU0612";
                        break;
                    }
                    
                }
                m_txtPrevItemNothing.text = MasterDataManager.instance.GetStaticTextData( textIdStr );
                m_txtPrevItemNothing.gameObject.SetActive(true);  
            }
            else
            {
                m_imgPrevItemIcon.gameObject.SetActive(true);
                m_txtPrevItemNothing.gameObject.SetActive(false);
             
                // Weapons and guards take the unique master name, and their count comes from the
                // strengthening count; for example, 2 shows the marker with "2", and 0 hides both.
                switch( m_prevItem.category )
                {
                    case ItemCategory.Weapon:
                    case ItemCategory.Guard:
                    {
                        m_txtPrevItemName.text = MasterDataManager.instance.GetUniqueTextName(m_prevItem.itemId);
                        int sublimationNum = ItemCommon.GetStrengtheningCount(m_prevItem);
                        m_goSublimation.SetActive(sublimationNum > 0);
                        m_txtSublimationNum.gameObject.SetActive( sublimationNum > 0 );
                        m_txtSublimationNum.text = sublimationNum.ToString();
                        break;
                    }
                    
                    case ItemCategory.Spritnite:
                    {
                        // Spritnites prefer the name stored in their parameter and fall back to
                        // the unique master name when it is empty; their count is the length of
                        // the sublimation list.
                        ItemSpritniteParameter parameter = m_prevItem.GetParameter< ItemSpritniteParameter >();
                        m_txtPrevItemName.text = parameter.name;

                        if( m_txtPrevItemName.text.IsNullOrEmpty() )
                        {
                            m_txtPrevItemName.text = MasterDataManager.instance.GetUniqueTextName(m_prevItem.itemId);
                        }

                        int sublimationNum = parameter.sublimationList.Count;
                        m_goSublimation.SetActive( sublimationNum > 0 );
                        m_txtSublimationNum.gameObject.SetActive( sublimationNum > 0 );
                        m_txtSublimationNum.text = sublimationNum.ToString();

                        break;
                    }

                }                
                // Resizes the name text rect to the text's preferred width, so following layout
                // sits right after the name.
                m_txtPrevItemName.rectTransform.SetSizeDeltaX(m_txtPrevItemName.preferredWidth); 
            }
            
            // アイテムの項目
            CreateItemList();
            
            // Must run after CreateItemList, because the row count and the first selection depend
            // on the filled list.
            InitializeScrollView();
            
            // ステータスを更新
            UpdateStatus();

            // 固有所持数
            ItemCategory uniqueCategory = ItemCategory.Invalid;
            // The possession label and counts come from the item category; both spritnite types
            // share one label and one count.
            string textId = string.Empty;
            switch( m_type )
            {
                case Type.Weapon:
                    uniqueCategory = ItemCategory.Weapon;
                    textId = "MNU0295";
                    break;
                case Type.Body:
                    uniqueCategory = ItemCategory.Guard;
                    textId = "MNU0296";
                    break;
                case Type.SpritniteBase:
                case Type.SpritniteSetsuna:
                    uniqueCategory = ItemCategory.Spritnite;
                    textId = "MNU0297";
                    break;
            }

            m_txtUniquePossession.text = MasterDataManager.instance.GetStaticTextData( textId );
            m_txtUniquePossessionNum.text = UiCommon.GetUniqueItemPossessionNumText( uniqueCategory );
            m_txtUniquePossessionMax.text = UiCommon.GetUniqueItemPossessionMaxText( uniqueCategory );
        }

        /// <summary>
        /// ウィンドウを閉じる
        /// </summary>
        public void Close()
        {
            // Ignored when already hidden or while the animation plays.
            if( !showing ||
                ( animCtrl && animCtrl.playing ) )
            {
                return;
            }
            
            SetActive( false );
        }

        /// <summary>
        /// アイテムの項目を作る
        /// </summary>
        private void CreateItemList()
        {
            // Besides refilling the list, each branch also sets the header icon and background for
            // the list type, so every rebuild refreshes them too.
            m_itemList.Clear();
            
            switch( m_type )
            {
                case Type.Weapon:
                {
                    // Weapon icon for this character's weapon slot; no background image is used
                    // for equipment lists.
                    m_imgPrevItemIcon.sprite = UiCommon.GetEquipmentItemIconSprite(EquipmentIndex.Weapon, m_playerParameter.characterId);
                    m_imgPrevItemBack.gameObject.SetActive(false);
                    System.Collections.Generic.List< Item > itemList = ItemManager.instance.GetItemList( ItemCategory.Weapon );
                    for( int i = 0; i < itemList.Count; ++i )
                    {
                        Item item = itemList[ i ];
                        
                        // Skips items bound to another character; unbound items and items bound to
                        // this character go on to the equip check.
                        if( !item.characterId.IsNullOrEmpty() &&
                            item.characterId != m_playerParameter.characterId)
                        {
                            continue;
                        }
                        
                        // 他の武器で使用していたらダメ
                        bool bEnable = ItemCommon.IsEnableEquipment(m_playerParameter.characterId, EquipmentIndex.Weapon, item);
                        // Items that IsEnableEquipment rejects for this character's weapon slot
                        // are left out.
                        if( !bEnable )
                        {
                            continue;
                        }
                        
                        m_itemList.Add( item );
                    }
                    break;
                }
                
                case Type.Body:
                {
                    // Body lists use EquipmentIndex.GuardMin for both the header icon and the
                    // equip check.
                    m_imgPrevItemIcon.sprite = UiCommon.GetEquipmentItemIconSprite(EquipmentIndex.GuardMin, m_playerParameter.characterId);
                    m_imgPrevItemBack.gameObject.SetActive(false);
                    System.Collections.Generic.List< Item > itemList = ItemManager.instance.GetItemList( ItemCategory.Guard );
                    for( int i = 0; i < itemList.Count; ++i )
                    {
                        Item item = itemList[ i ];
                        
                        if( !item.characterId.IsNullOrEmpty() &&
                            item.characterId != m_playerParameter.characterId)
                        {
                            continue;
                        }
                        
                        // 他の防具で使用していたらダメ
                        bool bEnable = ItemCommon.IsEnableEquipment(m_playerParameter.characterId, EquipmentIndex.GuardMin, item);
                        // Items rejected for that guard slot are left out.
                        if( !bEnable )
                        {
                            continue;
                        }
                        
                        m_itemList.Add( item );
                    }
                    
                    break;
                }
                
                case Type.SpritniteBase:
                {
                    // The icon follows the equipped spritnite's category, or the Command category
                    // when nothing is equipped. Background sprite 0 is used here and sprite 1 for
                    // Setsuna, so m_spritePrevItemBack needs at least two entries.
                    m_imgPrevItemIcon.sprite = m_prevItem != null ?
                        UiCommon.GetSpritniteItemIconSprite( BattleCommon.GetSpritniteCategory( m_prevItem ) ) :
                        UiCommon.GetSpritniteItemIconSprite( ExcelDefine.SpritniteCategory.Command );
                    m_imgPrevItemBack.gameObject.SetActive(true);
                    m_imgPrevItemBack.sprite = m_spritePrevItemBack[0];
                    
                    System.Collections.Generic.List< Item > itemList = ItemManager.instance.GetItemList( ItemCategory.Spritnite );
                    for( int i = 0; i < itemList.Count; ++i )
                    {
                        Item item = itemList[ i ];
                        
                        if( !item.characterId.IsNullOrEmpty() &&
                            item.characterId != m_playerParameter.characterId)
                        {
                            continue;
                        }
                        
                        // 他のスプリンナイトで使用していたらダメ
                        if( !ItemCommon.IsEnableEquipment( m_playerParameter.characterId, ExcelDefine.SpritniteCategory.Command, SpritniteIndex.Base, item ) &&
                            !ItemCommon.IsEnableEquipment( m_playerParameter.characterId, ExcelDefine.SpritniteCategory.Counter, SpritniteIndex.Base, item ) )
                        {
                            // An item stays in the Base list if it can go there as either a
                            // Command or a Counter spritnite; it is skipped only when both checks
                            // fail.
                            continue;
                        }
                        
                        m_itemList.Add( item );
                    }
                    break;
                }
                
                case Type.SpritniteSetsuna:
                {
                    m_imgPrevItemIcon.sprite = UiCommon.GetSpritniteItemIconSprite( ExcelDefine.SpritniteCategory.Setsuna );
                    m_imgPrevItemBack.gameObject.SetActive(true);
                    m_imgPrevItemBack.sprite = m_spritePrevItemBack[1];

                    System.Collections.Generic.List< Item > itemList = ItemManager.instance.GetItemList( ItemCategory.Spritnite );
                    for( int i = 0; i < itemList.Count; ++i )
                    {
                        Item item = itemList[ i ];
                        
                        if( !item.characterId.IsNullOrEmpty() &&
                            item.characterId != m_playerParameter.characterId)
                        {
                            continue;
                        }
                        
                        // 他のスプリンナイトで使用していたらダメ
                        if( !ItemCommon.IsEnableEquipment( m_playerParameter.characterId, ExcelDefine.SpritniteCategory.Setsuna, SpritniteIndex.Setsuna, item ) )
                        {
                            // The Setsuna list accepts only items that pass the Setsuna-category
                            // check for the Setsuna position.
                            continue;
                        }
                        
                        m_itemList.Add( item );
                    }
                    break;
                }
            }
        }
        
        /// <summary>
        /// スクロールビューの初期化
        /// </summary>
        private void InitializeScrollView()
        {
            // Same row formula as Awake; with 0 items it gives 0 rows, and the selection is
            // cleared below.
            int itemRowMaxCount = Mathf.CeilToInt( ( float )m_itemList.Count / ( float )m_scrollItemBase.selectUiNum );
            m_infiniteScrollView.Initialize( itemRowMaxCount );

            if (m_itemList.Count > 0)
            {
                // Selects the first control of the first row, so UpdateStatus immediately has an
                // item to show.
                SetSelectUi( m_infiniteScrollView.m_scrollItemList[ 0 ].m_selectUis[ 0 ] );
            }
            else
            {
                SetSelectUi(null);
            }
        }

        /// <summary>
        /// Unlike InitializeScrollView, keeps the view and only changes its row count, then
        /// rebuilds every existing row from the refilled list; the caller chooses the selection
        /// afterwards.
        /// </summary>
        private void ResetScrollView()
        {
            int itemRowMaxCount = Mathf.CeilToInt( ( float )m_itemList.Count / ( float )m_scrollItemBase.selectUiNum );
            m_infiniteScrollView.SetItemMaxCount( itemRowMaxCount );
            
            for (int i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; i++)
            {
                UiCampMenuEquipmentListItem item = ( m_infiniteScrollView.m_scrollItemList[i] as UiCampMenuEquipmentListItem );
                if (item != null)
                {
                    item.ResetItem();
                }
            }

        }
        
        
        /// <summary>
        /// ステータスを更新
        /// </summary>
        private void UpdateStatus()
        {
            // The item under the cursor; it stays null when nothing is selected, when the row is
            // of another type, or when the control has no item.
            Item item = null;
            if (selectingUi != null)
            {
                UiCampMenuEquipmentListItem equipmentListItem = ( selectingUi.m_parentScrollItem as UiCampMenuEquipmentListItem );
                if (equipmentListItem != null)
                {
                    item = equipmentListItem.GetClickedItem(selectingUi);
                }
            }
            
            if( item != null )
            {
                // The parent window's panels show the highlighted item's description, its
                // resistances compared with m_prevItem, its special effect and its sublimation.
                m_uiCampWindowEquipment.OpenItemDescription(item.itemId);
                m_uiCampWindowEquipment.OpenResist( item, m_prevItem );
                m_uiCampWindowEquipment.OpenSpecialEffect( item );
                m_uiCampWindowEquipment.OpenSublimation( item );

                switch( item.category )
                {
                    case ItemCategory.Weapon:
                    {
                        int physicalAttack = 0;
                        int physicalDefense = 0;
                        int magicalAttack = 0;
                        int magicalDefense = 0;
                        // GetEquipmentStatus fills four values for each item; weapon rows compare
                        // physical attack and magical attack against the equipped item.
                        ItemCommon.GetEquipmentStatus( item, ref physicalAttack, ref physicalDefense, ref magicalAttack, ref magicalDefense );
                        
                        int prevPhysicalAttack = 0;
                        int prevPhysicalDefense = 0;
                        int prevMagicalAttack = 0;
                        int prevMagicalDefense = 0;
                        ItemCommon.GetEquipmentStatus( m_prevItem, ref prevPhysicalAttack, ref prevPhysicalDefense, ref prevMagicalAttack, ref prevMagicalDefense );
                        
                        // Rows are written only when at least two status rows are configured;
                        // otherwise the panels above still update.
                        if( m_statuses.Length >= 2 )
                        {
                            m_statuses[ 0 ].SetActive(true);
                            m_statuses[ 0 ].SetText( "MNU0057", physicalAttack, prevPhysicalAttack );
                            m_statuses[ 1 ].SetActive(true);
                            m_statuses[ 1 ].SetText( "MNU0059", magicalAttack, prevMagicalAttack );
                        }

                        break;
                    }
                    
                    case ItemCategory.Guard:
                    {
                        int physicalAttack = 0;
                        int physicalDefense = 0;
                        int magicalAttack = 0;
                        int magicalDefense = 0;
                        // Guard rows compare physical and magical defense instead of attack.
                        ItemCommon.GetEquipmentStatus( item, ref physicalAttack, ref physicalDefense, ref magicalAttack, ref magicalDefense );
                        
                        int prevPhysicalAttack = 0;
                        int prevPhysicalDefense = 0;
                        int prevMagicalAttack = 0;
                        int prevMagicalDefense = 0;
                        ItemCommon.GetEquipmentStatus( m_prevItem, ref prevPhysicalAttack, ref prevPhysicalDefense, ref prevMagicalAttack, ref prevMagicalDefense );
                        
                        if( m_statuses.Length >= 2 )
                        {
                            m_statuses[ 0 ].SetActive(true);
                            m_statuses[ 0 ].SetText( "MNU0058", physicalDefense, prevPhysicalDefense );
                            m_statuses[ 1 ].SetActive(true);
                            m_statuses[ 1 ].SetText( "MNU0060", magicalDefense, prevMagicalDefense );
                        }

                        break;
                    }
                    
                    case ItemCategory.Spritnite:
                    {
                        // コマンドスプリンナイトの時はステータスを表示する
                        if( BattleCommon.GetSpritniteCategory( item ) == ExcelDefine.SpritniteCategory.Command )
                        {
                            // Command spritnites show their skill's MP cost and cool turn from
                            // skill master data; when no skill data is found, both rows keep their
                            // previous content.
                            ItemSpritniteParameter itemSpritniteParameter = item.GetParameter< ItemSpritniteParameter >();
                            
                            MstSkillData.Param skillParam = MasterDataManager.instance.GetSkillData( itemSpritniteParameter.masterData.m_skillId );
                            if( skillParam != null )
                            {
                                if( m_statuses.Length >= 2 )
                                {
                                    m_statuses[ 0 ].SetActive(true);
                                    m_statuses[ 0 ].SetSkillSpritniteText( "MNU0190", skillParam.m_costMp );
                                    m_statuses[ 1 ].SetActive(true);
                                    m_statuses[ 1 ].SetSkillSpritniteText( "MNU0191", skillParam.m_coolTurn );
                                }
                            }
                        }
                        else if( m_statuses.Length >= 2 )
                        {
                            // Other spritnite categories get placeholder rows; SetActive is not
                            // called here, so the rows keep their current visibility.
                            m_statuses[ 0 ].SetHyphenText( "MNU0190" );
                            m_statuses[ 1 ].SetHyphenText( "MNU0191" );
                        }
                        
                        break;
                    }
                }
            }
            else
            {
                // With no item under the cursor, the four panels close and both rows show
                // placeholders labeled for the list type.
                m_uiCampWindowEquipment.CloseItemDescription();
                m_uiCampWindowEquipment.CloseResist();
                m_uiCampWindowEquipment.CloseSpecialEffect();
                m_uiCampWindowEquipment.CloseSublimation();
                switch( m_type )
                {
                    case Type.Weapon:
                        if( m_statuses.Length >= 2 )
                        {
                            m_statuses[ 0 ].SetActive(true);
                            m_statuses[ 0 ].SetHyphenText( "MNU0057" );
                            m_statuses[ 1 ].SetActive(true);
                            m_statuses[ 1 ].SetHyphenText( "MNU0059" );
                        }

                        break;

                    case Type.Body:
                        if( m_statuses.Length >= 2 )
                        {
                            m_statuses[ 0 ].SetActive(true);
                            m_statuses[ 0 ].SetHyphenText( "MNU0058" );
                            m_statuses[ 1 ].SetActive(true);
                            m_statuses[ 1 ].SetHyphenText( "MNU0060" );
                        }

                        break;

                    case Type.SpritniteBase:
                    case Type.SpritniteSetsuna:
                        if( m_statuses.Length >= 2 )
                        {
                            m_statuses[ 0 ].SetActive(true);
                            m_statuses[ 0 ].SetHyphenText( "MNU0190" );
                            m_statuses[ 1 ].SetActive(true);
                            m_statuses[ 1 ].SetHyphenText( "MNU0191" );
                        }
                        break;
                }
            }
        }
        
        
        /// <summary>
        /// Index is a position in m_itemList, not a row; any index at or past the end is not
        /// selectable.
        /// </summary>
        public bool IsEnableListButton( int index )
        {
            if( index >= m_itemList.Count )
            {
                return false;
            }
            
            // ボタンを選択不可にする
            bool isSelectableItem = true;
            // Starts selectable; each rule below can only turn that off.
            Item item = m_itemList[ index ];
            switch( item.category )
            {
                case ItemCategory.Spritnite:
                {
                    // 装備中のアイテムを表示している場合はボタンを選択不可にする
                    if( item == m_prevItem )
                    {
                        // The spritnite that is currently equipped is shown but cannot be picked.
                        isSelectableItem = false;
                    }

                    // 装備中のスプリンナイト( 六道)を表示している場合はボタンを選択不可にする
                    if( m_prevItem == null || item.itemId != m_prevItem.itemId )
                    {
                        // Unless the item shares the equipped item's itemId, it is blocked when
                        // any released slot holds a Base spritnite with the same itemId. For
                        // example, a release number of 3 checks slots 0, 1 and 2.
                        int releaseItemCount = m_playerParameter.GetSpriniteReleaseNumber();
                        for( int setItemIndex = 0; setItemIndex < releaseItemCount; ++setItemIndex )
                        {
                            Item setItem = m_playerParameter.GetSpritniteItem( setItemIndex, SpritniteIndex.Base );
                            if( setItem != null &&
                                item.itemId == setItem.itemId )
                            {
                                isSelectableItem = false;
                                break;
                            }
                        }
                    }


                    // Character-bound items are unselectable in every category, matching the early
                    // return in OnBtnItemClicked.
                    if (!item.characterId.IsNullOrEmpty())
                    {
                        isSelectableItem = false;
                    }

                    break;
                }

                default:
                {
                    if (!item.characterId.IsNullOrEmpty())
                    {
                        isSelectableItem = false;
                    }

                    break;
                }
            }

            // True only if no rule above disabled the row.
            return isSelectableItem;
        }
    }
}
