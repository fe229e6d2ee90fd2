/*
 * Runs the shop's main window. It keeps the shop id, derives the shop type from it, and offers
 * pass-through methods to its child panels: item list, strengthening and inherit detail, equipment
 * status, item description, material and special-effect information and detail, and the material
 * and special-effect detail screens. Sub-windows such as the buy window drive the shop through
 * these methods. Open resets talk and inn state, closes every child panel, then plays the open
 * animation; Close hides only after the close animation ends. The decide button is shared by all
 * screens: a click sets a read-once flag and starts a flash. Each information panel that opens or
 * closes makes the window restack the active panels under one of three parents.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    /// <summary>
    /// ショップウィンドウUI.
    /// </summary>
    public class UiShopWindow : UiBaseWindow
    {
        /// <summary>
        /// ポーズコントローラ.
        /// </summary>
        [SerializeField]
        private UiPauseController m_pauseCtrl = null;
        /// <summary>
        /// 宿屋での行動.
        /// </summary>
        public enum InnAction
        {
            /// <summary>
            /// Invalid is the value Open assigns at the start of every visit, before any inn choice
            /// is made.
            /// </summary>
            Invalid,
            Stay,
            Cancel,
            ToNight,
        }

        /// <summary>
        /// ショップの種類.
        /// </summary>
        public enum Type
        {
            Item,       // アイテム.
            Equipment,  // 装備.
            General,    // 金物屋.
            Food,       // 食品屋.
            Magic,      // 魔法屋.
            Inn,        // 宿屋.
        }

        /// <summary>
        /// ウィンドウが表示されているかどうか.
        /// </summary>
        public override bool showing
        {
            get
            {
                return m_goShopWindow.activeSelf;
            }
        }

        /// <summary>
        /// Root object whose active state is what showing reports; the SetActive override toggles
        /// it together with the base window state.
        /// </summary>
        [SerializeField]
        private GameObject m_goShopWindow = null;
        [SerializeField]
        private GameObject m_goTotalPrice = null;
        [SerializeField]
        private Text m_txtTotalPrice = null;
        [SerializeField]
        private GameObject m_goMoney = null;
        /// <summary>
        /// Two alternative parents for the total-price and money displays; SetActiveMoney moves
        /// both displays to one of them according to its isTop argument.
        /// </summary>
        [SerializeField]
        private RectTransform m_transMoneyParent = null;
        [SerializeField]
        private RectTransform m_transMoneyParentWhenTop = null;
        [SerializeField]
        private Text m_txtMoney = null;
        /// <summary>
        /// The three information parents are alternatives; UpdateItemInformationsPosition moves
        /// every active information panel under one of them according to the screen being shown.
        /// </summary>
        [SerializeField]
        private RectTransform m_transInformationParent = null;
        [SerializeField]
        private RectTransform m_transInformationParentWhenStrengthening = null;
        [SerializeField]
        private RectTransform m_transInformationParentWhenInherit = null;
        [SerializeField]
        private UiSelectableController m_btnDecide = null;
        [SerializeField]
        private Text m_txtDecide = null;
        [SerializeField]
        private Image m_imgDecideButton = null;
        [SerializeField]
        private Image m_imgDecideIcom = null;
        [SerializeField]
        private UiShopWindowTop m_uiShopWindowTop = null;
        [SerializeField]
        private UiShopWindowSpecialEffect m_uiShopWindowSpecialEffect = null;
        [SerializeField]
        private UiShopWindowItemList m_uiShopWindowItemList = null;
        [SerializeField]
        private UiShopWindowInherit m_uiShopWindowInherit = null;
        [SerializeField]
        private UiShopWindowStrengtheningDetail m_uiShopWindowStrengtheningDetail = null;
        [SerializeField]
        private UiShopEquipmentStatus m_uiShopEquipmentStatus = null;
        [SerializeField]
        private UiItemDescription m_uiItemDescription = null;
        [SerializeField]
        private UiShopMaterialInformation m_uiShopMaterialInformation = null;
        [SerializeField]
        private UiShopWindowMaterialDetail m_uiShopWindowMaterialDetail = null;
        [SerializeField]
        private UiShopSpecialEffectInformation m_uiShopSpecialEffectInformation = null;
        [SerializeField]
        private UiShopWindowSpecialEffectDetail m_uiShopWindowSpecialEffectDetail = null;
        /// <summary>
        /// May be left unassigned; code that reads or plays it checks for null first, and the flash
        /// is only started from such a checked path.
        /// </summary>
        [SerializeField]
        private AnimationController m_animCtrlDecideButton = null;


        /// <summary>
        /// Backing field for isBtnDecideClicked. It is set by a click and cleared on every read of
        /// the property.
        /// </summary>
        private bool m_isBtnDecideClicked = false;


        /// <summary>
        /// ショップの種類.
        /// </summary>
        public Type type
        {
            // Written only by Open, from substrings of the shop id.
            get;
            private set;
        }

        /// <summary>
        /// 会話を選択したか.
        /// </summary>
        public bool isSelectedTalk
        {
            // Open clears this; while it is true, Close leaves the shop name window open.
            get;
            set;
        }
        /// <summary>
        /// 店内行動.
        /// </summary>
        public InnAction innAction
        {
            get;
            set;
        }

        /// <summary>
        /// ショップID.
        /// </summary>
        public string shopId
        {
            get;
            private set;
        }

        /// <summary>
        /// 決定ボタンをクリックしたか.
        /// </summary>
        public bool isBtnDecideClicked
        {
            get
            {
                // Reading consumes the click because the flag is cleared on every get. A caller
                // must read it once per frame and keep the result. For example, after one click
                // the first read returns true and the next returns false.
                bool result = m_isBtnDecideClicked;
                m_isBtnDecideClicked = false;
                return result;
            }

            protected set
            {
                m_isBtnDecideClicked = value;
            }
        }

        /// <summary>
        /// 決定ボタンのアニメーション中か.
        /// </summary>
        public bool isPlayingDecideAnimation
        {
            get
            {
                // With no controller assigned this is always false, so callers that wait on the
                // flash never block.
                if (m_animCtrlDecideButton != null && m_animCtrlDecideButton.playing == true)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// アニメーションを再生しているかどうか（子を含む）.
        /// </summary>
        public bool isPlayingAnimationSelfOrChildren
        {
            get
            {
                // Only this window's own animCtrl is checked.
                if (animCtrl != null && animCtrl.playing == true)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// 相伝元アイテム.
        /// </summary>
        public Item inheritSrcItem
        {
            get
            {
                // The inherit properties forward to the inherit panel, which holds the chosen
                // source item, source index and destination item.
                return m_uiShopWindowInherit.inheritSrcItem;
            }
        }

        /// <summary>
        /// 相伝元インデックス
        /// </summary>
        public int inheritSrcIndex
        {
            get
            {
                return m_uiShopWindowInherit.inheritSrcIndex;
            }
        }

        /// <summary>
        /// 相伝先アイテム.
        /// </summary>
        public Item inheritDstItem
        {
            get
            {
                return m_uiShopWindowInherit.inheritDstItem;
            }
        }

        /// <summary>
        /// Unity Awake.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            m_pauseCtrl.SetIgnorePauseFlag(PauseFlag.Menu);

            // Starts hidden and stays hidden until Open or another caller of SetActive shows it.
            SetActive(false);
            // The Circle key and a tap both end in OnBtnDecideClicked, so keyboard and touch share
            // one decide path.
            AddInputToClickUi(KeyConfig.Circle, m_btnDecide);
            AddClickUiAction(m_btnDecide, OnBtnDecideClicked);
        }
        
        protected override void Update()
        {
            // ステータス表示中は入力処理を受け付けない
            if(IsShowingMaterialDetail())
            {
                return;
            }

            // While the material detail screen is showing, the whole base frame update is skipped,
            // not just one handler.
            base.Update();
        }

        /// <summary>
        /// 決定ボタンタップ時の受け取り関数
        /// </summary>
        /// <param name="clickedUi">タップしたUi</param>
        public void OnBtnDecideClicked(UiSelectableController clickedUi)
        {
            // The flag is set on every click, even while the flash is already playing; only
            // restarting the flash is suppressed, so a click during the flash still counts.
            isBtnDecideClicked = true;
            if (m_animCtrlDecideButton != null && !m_animCtrlDecideButton.playing)
            {
                PlayAnimationDecideFlash();
            }
        }

        /// <summary>
        /// 入力受け付けのクリア
        /// </summary>
        protected override void ClearSelectInput()
        {
            base.ClearSelectInput();
            // Goes through the setter, so a pending decide click is discarded along with the other
            // cleared input.
            isBtnDecideClicked = false;
        }

        /// <summary>
        /// 決定ボタンの表示・非表示設定.
        /// </summary>
        /// <param name="isActive">true:表示 false:非表示.</param>
        public void SetActiveDecideButton(bool isActive)
        {
            m_btnDecide.gameObject.SetActive(isActive);
            // Click sound follows visibility, so a hidden button makes no sound.
            m_btnDecide.isEnableSe = isActive;
        }

        /// <summary>
        /// 決定ボタンの表示・非表示設定.
        /// </summary>
        /// <param name="isActive">true:表示 false:非表示.</param>
        /// <param name="textId">テキストID.</param>
        public void SetActiveDecideButton(bool isActive, string textId)
        {
            SetActiveDecideButton(isActive);
            // The label is set after visibility; SetDecideButtonText also resizes the label to fit
            // the new text.
            SetDecideButtonText(textId);
        }

        /// <summary>
        /// 決定ボタンのクリック可否.
        /// </summary>
        /// <param name="isEnable">true:クリック可能 false:クリック不可.</param>
        public void SetEnableClickDecideButton(bool isEnable)
        {
            if(isEnable)
            {
                m_btnDecide.EnableClick();
            }
            else
            {
                m_btnDecide.DisableClick();
            }
        }

        /// <summary>
        /// 決定ボタンの表示・非表示、クリック可否の設定（アニメーション中は設定しない）.
        /// </summary>
        /// <param name="isActive">true:表示・クリック可能 false:非表示・クリック不可.</param>
        public void SetEnableDecideButton(bool isActive)
        {
            // 決定ボタンのアニメーション中は処理を実行しない.
            if (m_animCtrlDecideButton != null && m_animCtrlDecideButton.playing)
            {
                // While the flash plays, the button keeps its current state. The buy window calls
                // this every frame, so the button stays visible until the flash ends even if the
                // condition has turned false meanwhile.
                return;
            }

            // Visibility and clickability always receive the same value here; the separate methods
            // above are for callers that need them to differ.
            SetActiveDecideButton(isActive);
            SetEnableClickDecideButton(isActive);
        }

        /// <summary>
        /// 決定ボタンのテキストを設定.
        /// </summary>
        /// <param name="textId">テキストID.</param>
        public void SetDecideButtonText(string textId)
        {
            m_txtDecide.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(textId);
            // The label width is set to the text's preferred width, so each text from the master
            // data gets a box sized to its own content.
            m_txtDecide.rectTransform.SetSizeDeltaX(m_txtDecide.preferredWidth);
        }

        /// <summary>
        /// ウィンドウの表示有無を設定する.
        /// </summary>
        /// <param name="active">ウィンドウを表示するか.</param>
        public override void SetActive(bool active)
        {
            base.SetActive(active);

            // The base window state and the root object are toggled together; showing reads only
            // the root object.
            m_goShopWindow.SetActive(active);
        }

        /// <summary>
        /// 開く.
        /// </summary>
        /// <param name="id">ショップID.</param>
        public void Open(string id)
        {
            // A repeated Open while the window is shown or animating is ignored, so shopId, type
            // and the per-visit flags of the current visit are not overwritten.
            if (showing || animCtrl.playing)
            {
                return;
            }

            // Per-visit state is reset first. The type checks that follow run in a fixed order,
            // the first substring match wins, and Contains matches anywhere in the id. An id
            // containing both the item and equipment heads becomes Item, and an id matching none
            // leaves type at its previous value.
            shopId = id;
            isSelectedTalk = false;
            innAction = InnAction.Invalid;

            // ショップの種類を設定.
            if (shopId.Contains(UiCommon.SHOP_ID_ITEM_HEAD))
            {
                type = Type.Item;
            }
            else if(shopId.Contains(UiCommon.SHOP_ID_EQUIPMENT_HEAD))
            {
                type = Type.Equipment;
            }
            else if(shopId.Contains(UiCommon.SHOP_ID_GENERAL_HEAD))
            {
                type = Type.General;
            }
            else if(shopId.Contains(UiCommon.SHOP_ID_MAGIC_HEAD))
            {
                type = Type.Magic;
            }
            else if(shopId.Contains(UiCommon.SHOP_ID_FOOD_HEAD))
            {
                type = Type.Food;
            }
            else if(shopId.Contains(UiCommon.SHOP_ID_INN))
            {
                type = Type.Inn;
            }

            // Every child panel is closed before the window is shown, so panels left open from an
            // earlier visit do not reappear. Each information-panel close also restacks whatever
            // remains active.
            CloseStrengtheningDetail();
            CloseEquipmentStatus();
            CloseItemList();
            CloseMaterialInformation();
            CloseSpecialEffectInformation();
            SetActive(true);

            // The top menu opens first, and the money text is refreshed from the save data before
            // the open animation starts.
            m_uiShopWindowTop.Open(false);

            ResetMoneyText();

            // The completion callback is empty; only the animCtrl.playing checks in Open and
            // IsEnableClose depend on the animation finishing.
            PlayAnimation("open", () => { });
        }

        /// <summary>
        /// 閉じる.
        /// </summary>
        public void Close()
        {
            // A close is refused while the window is hidden or animating, which also keeps a
            // second close animation from starting on top of the first.
            if(!IsEnableClose())
            {
                return;
            }

            if (!isSelectedTalk)
            {
                SingletonMonoBehaviour<UiManager>.instance.uiShopNameWindow.Close();
            }

            PlayAnimation(
                "close",
                () =>
                {
                    // Hiding and restoring the default selection wait for the close animation, so
                    // showing stays true and Open stays blocked until the animation ends.
                    SetActive(false);

                    // 選択対象を戻しておく
                    SetSelectUi(m_defaultSelectUi, false);
                });
        }

        /// <summary>
        /// 所持金と合計金額の表示の切り替え.
        /// </summary>
        /// <param name="isActiveTotal">合計金額の表示.</param>
        /// <param name="isActivePossession">所持金の表示.</param>
        /// <param name="isTop">上側の表示か.</param>
        public void SetActiveMoney(bool isActiveTotal, bool isActivePossession, bool isTop = false)
        {
            m_goTotalPrice.SetActive(isActiveTotal);
            m_goMoney.SetActive(isActivePossession);
            // Both displays move together to one parent. SetParent with false keeps their local
            // positions, so they take the same relative layout under either parent.
            RectTransform parent = (isTop == false) ? m_transMoneyParent : m_transMoneyParentWhenTop;
            
            m_goTotalPrice.transform.SetParent(parent, false);
            m_goMoney.transform.SetParent(parent, false);
        }

        public void ResetMoneyText()
        {
            // Reads money from the save data at call time; any code that changes money must call
            // this to update the display, as the buy window does after a purchase.
            m_txtMoney.text = SingletonMonoBehaviour<SaveDataManager>.instance.money.ToString();
        }

        /// <summary>
        /// 合計金額の表示を変更.
        /// </summary>
        /// <param name="totalPrice">合計金額.</param>
        /// <param name="isBuy">true:総額算出が購入時のもの.</param>
        public void SetTotalPriceText(int totalPrice, bool isBuy = false)
        {
            m_txtTotalPrice.text = totalPrice.ToString();

            // Red only when buying something the player cannot afford. With money 500, a buy total
            // of 800 turns red, while a buy total of exactly 500, or any sell total, stays white.
            if(isBuy && totalPrice > SingletonMonoBehaviour<SaveDataManager>.instance.money)
            {
                UiCommon.SetColor(m_txtTotalPrice, UiCommon.ColorType.Red);
            }
            else
            {
                UiCommon.SetColor(m_txtTotalPrice, UiCommon.ColorType.White);
            }
        }

        /// <summary>
        /// 合計金額の表示を更新（購入時の金額）.
        /// </summary>
        public void UpdateTotalPriceBuy()
        {
            // The buy and sell updates differ only in which total they fetch and whether the
            // affordability colour check applies.
            SetTotalPriceText(GetTotalPriceBuy(), true);
        }

        /// <summary>
        /// 合計金額の表示を更新（売却時の金額）.
        /// </summary>
        public void UpdateTotalPriceSell()
        {
            SetTotalPriceText(GetTotalPriceSell(), false);
        }

        /// <summary>
        /// アイテム一覧を開く.
        /// </summary>
        /// <param name="type">タイプ.</param>
        public void OpenItemList(UiShopWindowItemList.Type type)
        {
            m_uiShopWindowItemList.Open(type);
        }

        /// <summary>
        /// アイテム一覧を閉じる.
        /// </summary>
        public void CloseItemList()
        {
            m_uiShopWindowItemList.Close();
        }

        /// <summary>
        /// アイテム一覧の表示・非表示.
        /// </summary>
        /// <param name="isActive">表示・非表示.</param>
        public void SetActiveItemList(bool isActive)
        {
            m_uiShopWindowItemList.SetActive(isActive);
        }

        /// <summary>
        /// アイテム一覧でクリックしたアイテムの情報を取得.
        /// </summary>
        /// <returns>アイテムの情報.</returns>
        public UiShopWindowItemList.ShopItemInfo GetItemListClickedItem()
        {
            return m_uiShopWindowItemList.clickedItemInfo;
        }

        /// <summary>
        /// アイテム一覧で選択しているアイテムの情報を取得.
        /// </summary>
        /// <returns>アイテムの情報.</returns>
        public UiShopWindowItemList.ShopItemInfo GetItemListSelectingItem()
        {
            return m_uiShopWindowItemList.GetSelectingItemInfo();
        }

        /// <summary>
        /// アイテム一覧で選択しているアイテムの情報リストを取得.
        /// </summary>
        /// <returns>アイテムの情報リスト.</returns>
        public List<UiShopWindowItemList.ShopItemInfo> GetItemListSelectedItemList()
        {
            return m_uiShopWindowItemList.GetSelectedItemInfoList();
        }

        /// <summary>
        /// アイテム情報を削除.
        /// </summary>
        /// <param name="list">削除するアイテム情報のリスト.</param>
        public void RemoveItemListInfo(List<UiShopWindowItemList.ShopItemInfo> list)
        {
            // Callers pass only the entries to drop; the buy window passes the limited items it
            // has just bought.
            m_uiShopWindowItemList.RemoveItemInfo(list);
        }

        /// <summary>
        /// アイテムリストを初期化.
        /// </summary>
        public void InitializeItemList()
        {
            // Rebuilds the list through the item list panel; the texts and totals read afterwards
            // come from the rebuilt entries.
            m_uiShopWindowItemList.CreateItemList();
        }

        /// <summary>
        /// アイテム一覧のテキストを最新の情報に更新.
        /// </summary>
        public void UpdateItemListText()
        {
            m_uiShopWindowItemList.UpdateItemListText();
        }

        /// <summary>
        /// 選択中アイテムの情報を更新.
        /// </summary>
        public void UpdateItemListSelectingItemInformations()
        {
            m_uiShopWindowItemList.UpdateInformations();
        }

        /// <summary>
        /// 購入時の合計金額を取得.
        /// </summary>
        /// <returns>購入時の合計金額.</returns>
        public int GetTotalPriceBuy()
        {
            return m_uiShopWindowItemList.GetTotalPriceBuy();
        }

        /// <summary>
        /// 売却時の合計金額を取得.
        /// </summary>
        /// <returns>売却時の合計金額.</returns>
        public int GetTotalPriceSell()
        {
            return m_uiShopWindowItemList.GetTotalPriceSell();
        }

        /// <summary>
        /// 選択している取引数の合計を取得.
        /// </summary>
        /// <returns>選択している取引数の合計.</returns>
        public int GetTotalNumTrade()
        {
            return m_uiShopWindowItemList.GetTotalNumTrade();
        }

        /// <summary>
        /// 所持数を更新.
        /// </summary>
        public void UpdatePossessionText()
        {
            m_uiShopWindowItemList.UpdatePossession();
        }

        /// <summary>
        /// アイテム一覧の更新設定.
        /// </summary>
        /// <param name="isEnable">設定.</param>
        public void SetItemListEnableUpdate(bool isEnable)
        {
            if(isEnable)
            {
                // Toggles whether the item list runs its update event, letting a caller freeze the
                // list while another panel takes input.
                m_uiShopWindowItemList.EnableUpdateEvent();
            }
            else
            {
                m_uiShopWindowItemList.DisableUpdateEvent();
            }
        }

        /// <summary>
        /// アイテム一覧をスクロール
        /// </summary>
        /// <param name="item">アイテムデータ</param>
        /// <param name="isPlaySe">効果音を鳴らすフラグ</param>
        public void ScrollItemList(Item item, bool isPlaySe = false)
        {
            // The item list does the scrolling and plays the sound effect only when isPlaySe is
            // true.
            m_uiShopWindowItemList.Scroll(item, isPlaySe);
        }

        /// <summary>
        /// アイテム一覧のカーソルを変更.
        /// </summary>
        /// <param name="index"></param>
        public void ChangeItemListCursor(int index)
        {
            m_uiShopWindowItemList.ChangeCursor(index);
        }

        /// <summary>
        /// アイテム詳細（強化・相伝）を開く.
        /// </summary>
        /// <param name="item">アイテムデータ</param>
        /// <param name="onClose">閉じた後のイベント.</param>
        public void OpenStrengtheningDetail(Item item, Item materialItem, Action<bool> onClose = null)
        {
            // Strengthening and inherit share one detail panel; the inherit overload also passes
            // the destination and source indices.
            m_uiShopWindowStrengtheningDetail.OpenStrengthening(item, materialItem, onClose);
        }

        /// <summary>
        /// アイテム詳細（強化・相伝）を開く.
        /// </summary>
        /// <param name="inheritDstItem">相伝先のアイテムデータ</param>
        /// <param name="inheritDstIndex">相伝先のインデックス.</param>
        /// <param name="inheritSrcItem">相伝元のアイテムデータ</param>
        /// <param name="inheritSrcIndex">相伝元のインデックス.</param>
        /// <param name="onClose">閉じた後のイベント.</param>
        public void OpenInheritDetail(
            Item inheritDstItem,
            int inheritDstIndex,
            Item inheritSrcItem,
            int inheritSrcIndex,
            Action<bool> onClose = null)
        {
            m_uiShopWindowStrengtheningDetail.OpenInherit(inheritDstItem, inheritDstIndex, inheritSrcItem, inheritSrcIndex, onClose);
        }

        /// <summary>
        /// アイテム詳細を閉じる.
        /// </summary>
        public void CloseStrengtheningDetail()
        {
            m_uiShopWindowStrengtheningDetail.Close(false);
        }

        /// <summary>
        /// アイテム詳細の表示・非表示.
        /// </summary>
        /// <param name="isActive">表示・非表示.</param>
        public void SetActiveStrengtheningDetail(bool isActive)
        {
            m_uiShopWindowStrengtheningDetail.SetActive(isActive);
        }

        /// <summary>
        /// アイテム詳細を表示中か.
        /// </summary>
        /// <returns>アイテム詳細を表示中か.</returns>
        public bool IsShowingStrengtheningDetail()
        {
            // The panel's own showing state is the source of truth; this window keeps no separate
            // flag for it.
            return m_uiShopWindowStrengtheningDetail.showing;
        }

        /// <summary>
        /// 装備状態を開く.
        /// </summary>
        public void OpenEquipmentStatus()
        {
            m_uiShopEquipmentStatus.SetActive(true);
            // Every open or close of an information panel restacks the panels, because each one's
            // position depends on which panels above it are active.
            UpdateItemInformationsPosition();
        }

        /// <summary>
        /// 装備状態を閉じる.
        /// </summary>
        public void CloseEquipmentStatus()
        {
            m_uiShopEquipmentStatus.SetActive(false);
            UpdateItemInformationsPosition();
        }

        /// <summary>
        /// 装備状態に表示するアイテムを設定.
        /// </summary>
        /// <param name="item">アイテム.</param>
        public void SetEquipmentStatusItem(Item item, bool isShowResist = true)
        {
            m_uiShopEquipmentStatus.SetItem(item, false, isShowResist);
        }

        /// <summary>
        /// アイテムの説明を開く.
        /// </summary>
        /// <param name="item">アイテムデータ.</param>
        public void OpenItemDescription(Item item, bool isInheritSrc = false, bool isBuy = false)
        {
            m_uiItemDescription.SetActive(true);
            // The panel is activated before SetItem, and restacking runs after it, so the stack
            // reads the panel's height once its content is set.
            m_uiItemDescription.SetItem(item, isInheritSrc, isBuy);
            UpdateItemInformationsPosition();
        }

        /// <summary>
        /// アイテムの説明を閉じる.
        /// </summary>
        public void CloseItemDescription()
        {
            m_uiItemDescription.SetActive(false);
            UpdateItemInformationsPosition();
        }

        /// <summary>
        /// 素材情報を開く.
        /// </summary>
        /// <param name="param">パラメータ.</param>
        public void OpenMaterialInformation(List<MstPresentData.Param> param)
        {
            // Each overload activates and restacks first, then sets its parameter on the material
            // information panel.
            OpenMaterialInformation();
            SetMaterialInformationPresentParameter(param);
        }

        /// <summary>
        /// 素材情報を開く.
        /// </summary>
        /// <param name="param">パラメータ.</param>
        public void OpenMaterialInformation(MstShopData.Param param)
        {
            OpenMaterialInformation();
            SetMaterialInformationShopParameter(param);
        }

        /// <summary>
        /// 素材情報を開く.
        /// </summary>
        public void OpenMaterialInformation()
        {
            m_uiShopMaterialInformation.SetActive(true);
            UpdateItemInformationsPosition();
        }

        /// <summary>
        /// 素材情報を閉じる.
        /// </summary>
        public void CloseMaterialInformation()
        {
            m_uiShopMaterialInformation.SetActive(false);
            UpdateItemInformationsPosition();
        }

        /// <summary>
        /// 素材情報のプレゼントパラメータを設定.
        /// </summary>
        /// <param name="param">パラメータ.</param>
        public void SetMaterialInformationPresentParameter(List<MstPresentData.Param> param)
        {
            m_uiShopMaterialInformation.SetParameter(param);
        }

        /// <summary>
        /// 素材情報のショップパラメータを設定.
        /// </summary>
        /// <param name="param">パラメータ.</param>
        public void SetMaterialInformationShopParameter(MstShopData.Param param)
        {
            m_uiShopMaterialInformation.SetParameter(param);
        }

        /// <summary>
        /// 素材情報の表示テキストを更新.
        /// </summary>
        public void UpdateMaterialInformationText()
        {
            m_uiShopMaterialInformation.UpdateText();
        }

        /// <summary>
        /// 素材リスト詳細画面を開く.
        /// </summary>
        /// <param name="shopParam">パラメータ.</param>
        public void OpenMaterialDetail(MstShopData.Param shopParam)
        {
            m_uiShopWindowMaterialDetail.Open(shopParam);
        }

        /// <summary>
        /// 素材リスト詳細画面を開く.
        /// </summary>
        /// <param name="presentList">パラメータ.</param>
        public void OpenMaterialDetail(List<MstPresentData.Param> presentList)
        {
            m_uiShopWindowMaterialDetail.Open(presentList);
        }

        /// <summary>
        /// 素材リスト詳細画面を閉じる.
        /// </summary>
        public void CloseMaterialDetail()
        {
            m_uiShopWindowMaterialDetail.Close();
        }

        /// <summary>
        /// 素材リスト詳細画面を表示しているかどうか
        /// </summary>
        /// <returns></returns>
        public bool IsShowingMaterialDetail()
        {
            return m_uiShopWindowMaterialDetail.showing;
        }

        /// <summary>
        /// 特殊効果情報を開く.
        /// </summary>
        public void OpenSpecialEffectInformation()
        {
            // 特殊効果が無効なら。
            if (SingletonMonoBehaviour<GameManager>.instance.IsEnableShopSpecialEffect() == false)
            {
                // When the game disables shop special effects, an open request becomes a close, so
                // the panel is hidden and the stack reflowed rather than left in an earlier state.
                CloseSpecialEffectInformation();
                return;
            }

            m_uiShopSpecialEffectInformation.SetActive(true);
            UpdateItemInformationsPosition();
        }

        /// <summary>
        /// 特殊効果情報を閉じる.
        /// </summary>
        public void CloseSpecialEffectInformation()
        {
            m_uiShopSpecialEffectInformation.SetActive(false);
            UpdateItemInformationsPosition();
        }

        /// <summary>
        /// 特殊効果情報に表示するアイテムを設定.
        /// </summary>
        /// <param name="item">アイテム.</param>
        /// <param name="inheritSrcSpecialEffect"> 相伝元特殊効果.</param>
        public void SetSpecialEffectInformationItem(Item item, MstSpecialEffectData.Param inheritSrcSpecialEffect = null)
        {
            m_uiShopSpecialEffectInformation.SetItem(item, inheritSrcSpecialEffect);
        }

        /// <summary>
        /// 特殊効果情報のテキストを更新.
        /// </summary>
        public void UpdateSpecialEffectInformation()
        {
            m_uiShopSpecialEffectInformation.UpdateText();
        }

        /// <summary>
        /// 特殊効果情報の特殊効果選択を開始.
        /// </summary>
        public void StartSelectSpecialEffectIndex()
        {
            // Selection mode belongs to the information panel. Callers bracket it with
            // StartSelectSpecialEffectIndex and EndSelectSpecialEffectIndex and read the result
            // with GetSelectedSpecialEffectIndex.
            m_uiShopSpecialEffectInformation.StartSelectSpecialEffect();
        }

        /// <summary>
        /// 特殊効果情報の特殊効果選択を終了.
        /// </summary>
        public void EndSelectSpecialEffectIndex()
        {
            m_uiShopSpecialEffectInformation.EndSelectSpecialEffect();
        }

        /// <summary>
        /// 特殊効果情報で選択された特殊効果のインデックスを取得.
        /// </summary>
        /// <returns>特殊効果のインデックス.</returns>
        public int GetSelectedSpecialEffectIndex()
        {
            return m_uiShopSpecialEffectInformation.selectedIndex;
        }

        /// <summary>
        /// 特殊効果情報の更新設定.
        /// </summary>
        /// <param name="isEnable">設定.</param>
        public void SetEnableUpdateSpecialEffectInformation(bool isEnable)
        {
            if(isEnable)
            {
                m_uiShopSpecialEffectInformation.EnableUpdateEvent();
            }
            else
            {
                m_uiShopSpecialEffectInformation.DisableUpdateEvent();
            }
        }

        /// <summary>
        /// 特殊効果詳細の表示.
        /// </summary>
        /// <param name="item">対象アイテム.</param>
        public void OpenSpecialEffectDetail(Item item)
        {
            // The special-effect detail panel opens for the given item and keeps its own showing
            // state.
            m_uiShopWindowSpecialEffectDetail.Open(item);
        }

        /// <summary>
        /// 特殊効果詳細の非表示.
        /// </summary>
        public void CloseSpecialEffectDetail()
        {
            m_uiShopWindowSpecialEffectDetail.Close();
        }

        /// <summary>
        /// 特殊効果詳細を開いているかどうか.
        /// </summary>
        /// <returns>開いているか.</returns>
        public bool IsShowingSpecialEffectDetail()
        {
            return m_uiShopWindowSpecialEffectDetail.showing;
        }

        /// <summary>
        /// アイテム情報の位置を更新.
        /// </summary>
        private void UpdateItemInformationsPosition()
        {

            // The default parent applies unless the special-effect window is showing, which takes
            // priority. Only when that window is hidden can one of the three inherit list types
            // select the inherit parent.
            RectTransform parent = m_transInformationParent;

            // 特殊効果か相続の場合変更する
            if (m_uiShopWindowSpecialEffect.showing)
            {
                parent = m_transInformationParentWhenStrengthening;
            }
            else
            {
                // Any list type other than the three inherit types falls through the switch and
                // keeps the default parent.
                switch(m_uiShopWindowItemList.type)
                {
                    case UiShopWindowItemList.Type.InheritSrc:
                    case UiShopWindowItemList.Type.InheritDstWeapon:
                    case UiShopWindowItemList.Type.InheritDstGuard:
                        {
                            parent = m_transInformationParentWhenInherit;
                        }
                        break;
                }
            }

            // Panels stack downward in a fixed order: description, equipment status, material
            // information, special effect information. Each active panel is placed at the running
            // Y, which then drops by its height. With description 120, equipment 200 and material
            // active, they sit at 0, -120 and -320. An inactive panel takes no space and is not
            // reparented.
            float anchoredPositionY = 0;
            // アイテム説明.
            if (m_uiItemDescription.isActiveAndEnabled)
            {
                m_uiItemDescription.rectTransform.SetParent(parent, false);
                m_uiItemDescription.rectTransform.SetAnchoredPositionY(anchoredPositionY);
                anchoredPositionY -= m_uiItemDescription.height;
            }

            // 装備状態.
            if (m_uiShopEquipmentStatus.isActiveAndEnabled)
            {
                m_uiShopEquipmentStatus.rectTransform.SetParent(parent, false);
                m_uiShopEquipmentStatus.rectTransform.SetAnchoredPositionY(anchoredPositionY);
                anchoredPositionY -= m_uiShopEquipmentStatus.height;
            }

            // 素材情報.
            if (m_uiShopMaterialInformation.isActiveAndEnabled)
            {
                m_uiShopMaterialInformation.rectTransform.SetParent(parent, false);
                m_uiShopMaterialInformation.rectTransform.SetAnchoredPositionY(anchoredPositionY);
                // Material and special-effect panels take their height from the RectTransform's
                // sizeDelta.y, while the first two use their own height property.
                anchoredPositionY -= m_uiShopMaterialInformation.rectTransform.sizeDelta.y;
            }

            // 特殊効果情報.
            if (m_uiShopSpecialEffectInformation.isActiveAndEnabled)
            {
                m_uiShopSpecialEffectInformation.rectTransform.SetParent(parent, false);
                m_uiShopSpecialEffectInformation.rectTransform.SetAnchoredPositionY(anchoredPositionY);
                anchoredPositionY -= m_uiShopSpecialEffectInformation.rectTransform.sizeDelta.y;
            }
        }

        /// <summary>
        /// 閉じることが可能かどうか
        /// </summary>
        /// <returns></returns>
        public bool IsEnableClose()
        {
            // The inverse of the condition Open refuses on: closing needs the window shown and its
            // animation idle.
            if (!showing || animCtrl.playing)
            {
                return false;
            }

            return true;
        }

        private void PlayAnimationDecideFlash()
        {
            // The same empty handler is passed in both callback positions, so the flash's end runs
            // nothing. Other code detects the flash only through isPlayingDecideAnimation.
            m_animCtrlDecideButton.Play("Button_Decide@Flash", false, 0, 1, 0, null,
                OnFinishOrCancelDecide, OnFinishOrCancelDecide);
        }
        private void OnFinishOrCancelDecide()
        {
            // nop
        }
    }
}
