/*
 * Drives the scrolling item list inside a shop window for buying, selling, trading, strengthening
 * and equipment inheritance. CreateItemList fills one ShopItemInfo list per Category, from the
 * shop lineup or from the player's inventory depending on the mode, and keeps the tabs that apply.
 * SetCategory then points m_itemList and the infinite scroll view at the selected tab. Each frame,
 * Update reads input to move the selection, change the chosen quantity through AddItem and
 * SubItem, and refresh the side panels through UpdateInformations. Quantities live on the
 * ShopItemInfo objects in every tab, so totals, unique-capacity checks and trade limits sum all
 * lists, not just the visible one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// List window that is opened in one Type mode at a time; the mode set by Open decides which
	/// categories, data sources and quantity rules apply until the next Open.
	/// </summary>
	public class UiShopWindowItemList : UiBaseWindow
	{
		/// <summary>
		/// Mode of the list. It selects the category set in CreateItemList, the quantity rules in
		/// AddItem and SubItem, and which information panels UpdateInformations shows.
		/// </summary>
		public enum Type
		{
			Buy,
			Sell,
			Strengthening,
			InheritSrc,
			InheritDstWeapon,
			InheritDstGuard,
			Trade,
		}

		/// <summary>
		/// Tab categories. Each value from Consumption to SpritniteSetsuna is also an index into
		/// m_itemLists, which is sized 9 to match Max. Invalid is never added to m_categories, so
		/// lookups with it fail the Contains check.
		/// </summary>
		public enum Category
		{
			Invalid = -1,
			Consumption, // 消費
			Material, // 鍛錬素材
			Ingredient, // 食材
			Weapon, // 武器
			Guard, // 防具
			SpritniteAll, // スプリクリスタル
			SpritniteCommand, // 指揮
			SpritniteCounter, // 反応
			SpritniteSetsuna, // 刹那
			Max,
		}

		/// <summary>
		/// Tab order for buying in a shop of type Item. The arrays below are copied into
		/// m_categories in this order, and button i shows m_categories[i].
		/// </summary>
		static readonly Category[] m_categoriesBuyItem = new Category[]
		{
			Category.Consumption,
			Category.Ingredient,
		};
		static readonly Category[] m_categoriesBuyEquipment = new Category[]
		{
			Category.Weapon,
			Category.Guard,
			Category.Material,
		};
		/// <summary>
		/// General shops list every buyable category; the spritnite categories appear only in the
		/// sell and magic-trade sets.
		/// </summary>
		static readonly Category[] m_categoriesBuyGeneral = new Category[]
		{
			Category.Consumption,
			Category.Material,
			Category.Ingredient,
			Category.Weapon,
			Category.Guard,
		};
		/// <summary>
		/// Selling shows all owned spritnite under one SpritniteAll tab, while the magic trade
		/// splits them into three sub-category tabs.
		/// </summary>
		static readonly Category[] m_categoriesSell = new Category[]
		{
			Category.Consumption,
			Category.Material,
			Category.Ingredient,
			Category.Weapon,
			Category.Guard,
			Category.SpritniteAll,
		};
		static readonly Category[] m_categoriesTradeMagic = new Category[]
		{
			Category.SpritniteCommand,
			Category.SpritniteCounter,
			Category.SpritniteSetsuna,
		};
		static readonly Category[] m_categoriesTradeFood = new Category[]
		{
			Category.Consumption,
		};
		/// <summary>
		/// Shared by Strengthening and InheritSrc; the InheritDst modes each add a single category
		/// directly instead.
		/// </summary>
		static readonly Category[] m_categoriesStrengthening = new Category[]
		{
			Category.Weapon,
			Category.Guard,
		};

		/// <summary>
		/// One row of the list: an item, its shop entry (null for inventory-based modes, since only
		/// the buy and trade builders set it), a percentage used when selling, and the quantity the
		/// player has chosen so far.
		/// </summary>
		public class ShopItemInfo
		{
			// 新着
			public bool m_isNew;
			/// <summary>
			/// For buy and trade rows this is a fresh Item initialised from the master id, not the
			/// inventory instance, so owned counts are always looked up through ItemManager by id.
			/// </summary>
			public Item m_item;
			public MstShopData.Param m_shopData;
			// マスター/セールス値引き率(%)
			public int priceRate;
			// 個数
			public int m_num;
			// 装備済み等で選択不可
			public bool m_disable;

			public ItemCategory GetCategory()
			{
				return m_item.category;
			}
			/// <summary>
			/// Total purchase price for the chosen quantity; the per-unit price comes from
			/// ItemCommon using both the item and its shop entry.
			/// </summary>
			public int GetPriceBuy()
			{
				return GetPriceBuy(m_num);
			}
			public int GetPriceBuy(int num)
			{
				return ItemCommon.GetPriceBuy(m_item, m_shopData) * num;
			}
			public int GetPriceSell()
			{
				return GetPriceSell(m_num);
			}
			/// <summary>
			/// Sell price for num units, scaled by priceRate as a percentage when it is positive.
			/// Example: unit price 30 and num 3 give 90; with priceRate 80, Round(90 * 80 * 0.01)
			/// is 72. A priceRate of 0 leaves the price unscaled.
			/// </summary>
			public int GetPriceSell(int num)
			{
				int price = ItemCommon.GetPriceSell(m_item) * num;
				if (priceRate > 0)
				{
					price = (int)UnityEngine.Mathf.Round(price * priceRate * 0.01f);
				}
				return price;
			}
			public int GetNum()
			{
				return m_num;
			}
			public void SetNum(int num)
			{
				m_num = num;
			}
			public void ResetNum()
			{
				m_num = 0;
			}
			/// <summary>
			/// Raises the chosen quantity for buying. The cap is the item's possession max minus
			/// what is already owned, or 1 for limited entries. A held (repeat) input clamps at the
			/// cap; a single press past the cap wraps to 0. Example: possession max 99, 97 owned,
			/// so cap 2; a press at 2 gives 0, while holding stays at 2.
			/// </summary>
			public void AddNumBuy(bool isRepeat = false, int add = 1)
			{
				m_num += add;
				int max = m_item.possessionMax - GetPossessionNumberBuy();
				if (m_shopData.m_isLimited)
				{
					max = 1;
				}
				if (isRepeat)
				{
					m_num = UnityEngine.Mathf.Min(m_num, max);
				}
				else if (m_num > max)
				{
					m_num = 0;
				}
			}
			/// <summary>
			/// Mirror of AddNumBuy: a held input stops at 0, while a single press below 0 wraps to
			/// the cap (1 for limited entries, otherwise possession max minus owned).
			/// </summary>
			public void SubNumBuy(bool isRepeat = false, int sub = 1)
			{
				m_num -= sub;
				if (isRepeat)
				{
					m_num = UnityEngine.Mathf.Max(m_num, 0);
				}
				else if (m_num < 0)
				{
					if (m_shopData.m_isLimited)
					{
						m_num = 1;
					}
					else
					{
						m_num = m_item.possessionMax - GetPossessionNumberBuy();
					}
				}
			}
			/// <summary>
			/// Selling caps at the owned count from GetPossessionNumberSell. Holding clamps at that
			/// count, and a single press past it wraps to 0.
			/// </summary>
			public void AddNumSell(bool isRepeat = false, int add = 1)
			{
				m_num += add;
				if (isRepeat)
				{
					m_num = UnityEngine.Mathf.Min(m_num, GetPossessionNumberSell());
				}
				else if (m_num > GetPossessionNumberSell())
				{
					m_num = 0;
				}
			}
			/// <summary>
			/// A held input stops at 0; a single press below 0 wraps up to the full owned count.
			/// </summary>
			public void SubNumSell(bool isRepeat = false, int sub = 1)
			{
				m_num -= sub;
				if (isRepeat)
				{
					m_num = UnityEngine.Mathf.Max(m_num, 0);
				}
				else if (m_num < 0)
				{
					m_num = GetPossessionNumberSell();
				}
			}
			/// <summary>
			/// Passes false so that, for unique items, copies held by characters outside the party
			/// are left out of the displayed count.
			/// </summary>
			public string GetPossessionNumberTextBuy()
			{
				return GetPossessionNumberBuy(false).ToString();
			}
			public string GetPossessionNumberTextSell()
			{
				return GetPossessionNumberSell().ToString();
			}
			/// <summary>
			/// Owned count for buy checks. Unique items exist as separate inventory entries, so
			/// this counts entries with the same itemId. With isEgnoreEquiped false, entries
			/// assigned to a character whose PlayerParameter is found and is not in the party are
			/// skipped. Non-unique items read possessionNumber from the single inventory entry, or
			/// 0 if none is held.
			/// </summary>
			public int GetPossessionNumberBuy(bool isEgnoreEquiped = true)
			{
				int possessionNumber = 0;
				if (m_item.isUnique)
				{
					// 装備済みでもすでに所持していれば選択は可能
					List<Item> items = SingletonMonoBehaviour<ItemManager>.instance.GetItemList(m_item.category);
					for (int i = 0; i < items.Count; i++)
					{
						if (items[i].itemId == m_item.itemId)
						{
							if (!isEgnoreEquiped && !items[i].characterId.IsNullOrEmpty())
							{
								PlayerParameter param = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(items[i].characterId);
								if (param != null && !param.isPartyIn)
								{
									continue;
								}
							}
							possessionNumber++;
						}
					}
				}
				else
				{
					Item itemPossession = SingletonMonoBehaviour<ItemManager>.instance.GetItem(m_item.itemId);
					if (itemPossession != null)
					{
						possessionNumber = itemPossession.possessionNumber;
					}
				}
				return possessionNumber;
			}
			/// <summary>
			/// Unique items count as 1 here regardless of how many copies exist, which caps each
			/// unique sell row at one unit.
			/// </summary>
			public int GetPossessionNumberSell()
			{
				int possessionNumber = 0;
				if (m_item.isUnique)
				{
					possessionNumber = 1;
				}
				else
				{
					Item itemPossession = SingletonMonoBehaviour<ItemManager>.instance.GetItem(m_item.itemId);
					if (itemPossession != null)
					{
						possessionNumber = itemPossession.possessionNumber;
					}
				}
				return possessionNumber;
			}
			/// <summary>
			/// Unique items report a max of 1. Otherwise the max comes from the inventory entry, so
			/// an item not yet owned reports 0.
			/// </summary>
			public int GetPossessionMax()
			{
				int possessionMax = 0;
				if (m_item.isUnique)
				{
					possessionMax = 1;
				}
				else
				{
					Item itemPossession = SingletonMonoBehaviour<ItemManager>.instance.GetItem(m_item.itemId);
					if (itemPossession != null)
					{
						possessionMax = itemPossession.possessionMax;
					}
				}
				return possessionMax;
			}
			public bool IsEnableBuy()
			{
				return ItemCommon.IsEnableBuy(m_item, m_shopData);
			}
			public bool IsEnableTrade()
			{
				return ItemCommon.IsEnableTrade(m_item, m_shopData);
			}
			public bool IsStrengthenedMax()
			{
				return ItemCommon.IsStrengthenedMax(m_item);
			}
			/// <summary>
			/// Commits a trade for the chosen quantity. It adds the items (unique items one call
			/// per unit so each becomes its own entry), subtracts materials, deducts the buy price
			/// and records spending, counts crafted spritnite, and finally resets the quantity.
			/// ResetNum must stay last because every earlier step reads GetNum or GetPriceBuy.
			/// </summary>
			public void Trade()
			{
				// アイテム加算
				if (m_item.isUnique)
				{
					for (int i = 0; i < GetNum(); ++i)
					{
						SingletonMonoBehaviour<ItemManager>.instance.AddItem(m_item.itemId, 1, true);
					}
				}
				else
				{
					SingletonMonoBehaviour<ItemManager>.instance.AddItem(m_item.itemId, GetNum(), true);
				}
				// 交換素材減算
				for (int i = 0; i < m_shopData.m_materialItemId.Length; ++i)
				{
					// Material ids and counts are parallel arrays; the loop stops at the shorter
					// one so that an id never pairs with a missing count.
					if (i >= m_shopData.m_materialItemNum.Length)
					{
						break;
					}
					// Materials the player does not hold are skipped rather than subtracted. Each
					// held material loses its per-unit count times the traded quantity, for
					// example 3 per unit with 4 traded removes 12.
					Item materialItem = SingletonMonoBehaviour<ItemManager>.instance.GetItem(m_shopData.m_materialItemId[i]);
					if (materialItem == null)
					{
						continue;
					}
					SingletonMonoBehaviour<ItemManager>.instance.SubItem(materialItem.itemId, m_shopData.m_materialItemNum[i] * GetNum());
				}
				// お金減算
				SingletonMonoBehaviour<SaveDataManager>.instance.money -= GetPriceBuy();
				SingletonMonoBehaviour<GameManager>.instance.AddShopBuyMoney(GetPriceBuy());
				// スプリクリスタル作成数加算
				if (ItemCategory.Spritnite == m_item.category)
				{
					SingletonMonoBehaviour<GameManager>.instance.AddSpritniteCreateCount(GetNum());
				}
				ResetNum();
			}
		}

		/// <summary>
		/// Inspector references follow. The four m_transListParent variants are alternative parents
		/// for m_transList, chosen by whether tabs are shown and whether the mode is an inheritance
		/// mode.
		/// </summary>
		[SerializeField]
		UiShopWindow m_uiShopWindow;
		[SerializeField]
		UiInfiniteScrollItemBase m_scrollItemBase;
		[SerializeField]
		UiSelectableController[] m_btnCategory;
		[SerializeField]
		UnityEngine.UI.Image[] m_imgCategory;
		[SerializeField]
		UiSelectableController m_btnCategoryLeft;
		[SerializeField]
		UiSelectableController m_btnCategoryRight;
		[SerializeField]
		Transform m_transSelectedCategoryUi;
		[SerializeField]
		UnityEngine.UI.Image m_imgSelectedCategoryUi;
		[SerializeField]
		UnityEngine.UI.Text m_txtCategoryName;
		[SerializeField]
		UnityEngine.UI.Text m_txtPossession;
		[SerializeField]
		UnityEngine.UI.Text m_txtPossessionSlash;
		[SerializeField]
		UnityEngine.UI.Text m_txtPossessionMax;
		[SerializeField]
		UnityEngine.GameObject m_goUniquePossession;
		[SerializeField]
		UnityEngine.UI.Text m_txtUniquePossession;
		[SerializeField]
		UnityEngine.UI.Text m_txtUniquePossessionNum;
		[SerializeField]
		UnityEngine.UI.Text m_txtUniquePossessionMax;
		[SerializeField]
		RectTransform m_transList;
		[SerializeField]
		RectTransform m_transListParent;
		[SerializeField]
		RectTransform m_transListParentNoTab;
		[SerializeField]
		RectTransform m_transListParentInherit;
		[SerializeField]
		RectTransform m_transListParentNoTabInherit;
		[SerializeField]
		UiAutoScrollToSelectedItem m_uiAutoScrollToSelectedItem;
		/// <summary>
		/// Cursor objects toggled by ChangeCursor, where only the one at the given index stays
		/// active.
		/// </summary>
		[SerializeField]
		UnityEngine.GameObject[] m_goCursors;

		/// <summary>
		/// One quantity-bearing list per Category, indexed by (int)Category. Counts chosen on other
		/// tabs persist here, which is why totals and capacity checks iterate all nine lists.
		/// </summary>
		List<ShopItemInfo>[] m_itemLists = new List<ShopItemInfo>[9];
		/// <summary>
		/// Categories shown as tabs for the current mode, in display order; m_categoryIndex indexes
		/// this list, and tab button i maps to entry i.
		/// </summary>
		List<Category> m_categories = new List<Category>();
		/// <summary>
		/// Alias of the m_itemLists entry for the current tab, set by SetCategory. Scroll item
		/// indexes are used directly as positions in it.
		/// </summary>
		List<ShopItemInfo> m_itemList;

		/// <summary>
		/// Row under the cursor this frame, and the row from the previous change. Update compares
		/// the two to detect a new selection, refresh the panels and mark the old row as seen.
		/// </summary>
		ShopItemInfo m_itemInfo;
		ShopItemInfo m_itemInfoPrev;
		/// <summary>
		/// Set by a click on a row and cleared when read through clickedItemInfo.
		/// </summary>
		ShopItemInfo m_clickedItemInfo;

		Type m_type;
		int m_categoryIndex;
		/// <summary>
		/// 0 or 1. While selling guards with special effects enabled, Square toggles it to switch
		/// between the equipment status and special effect panels. SetCategory resets it to 0.
		/// </summary>
		int m_informationIndex;

		public override bool showing
		{
			get
			{
				return gameObject.activeSelf;
			}
		}
		public Type type
		{
			get
			{
				return m_type;
			}
		}
		public List<ShopItemInfo> itemList
		{
			get
			{
				return m_itemList;
			}
		}

		/// <summary>
		/// Reading consumes the value: the getter returns the last clicked row and clears it, so a
		/// second read in the same frame gets null.
		/// </summary>
		public ShopItemInfo clickedItemInfo
		{
			get
			{
				ShopItemInfo info = m_clickedItemInfo;
				m_clickedItemInfo = null;
				return info;
			}
		}

		public UiShopWindow uiShopWindow
		{
			get
			{
				return m_uiShopWindow;
			}
		}

		/// <summary>
		/// Allocates the nine per-category lists before anything can index them, and initialises
		/// the scroll view empty. It then wires L1/R1 to the category arrows and binds row,
		/// left/right and tab button clicks. The buttons are made non-selectable so the cursor
		/// stays on rows.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			for (int i = 0; i < m_itemLists.Length; ++i)
			{
				m_itemLists[i] = new List<ShopItemInfo>();
			}

			// 仮で 0 でスクロールビュー初期化
			m_infiniteScrollView.Initialize(0);
			SetActive(false);

			AddInputToClickUi(KeyConfig.L1, m_btnCategoryLeft);
			AddInputToClickUi(KeyConfig.R1, m_btnCategoryRight);
			AddClickUiAction(m_btnCategoryLeft, OnBtnCategoryLeftClicked);
			AddClickUiAction(m_btnCategoryRight, OnBtnCategoryRightClicked);
			m_btnCategoryLeft.DisableSelect();
			m_btnCategoryRight.DisableSelect();

			SetScrollItemClickUiAction(OnBtnItemClicked);
			for (int i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; ++i)
			{
				UiShopItemListItem item = m_infiniteScrollView.m_scrollItemList[i] as UiShopItemListItem;
				AddClickUiAction(item.m_btnLeft, OnBtnItemLeftClicked);
				AddClickUiAction(item.m_btnRight, OnBtnItemRightClicked);
				item.m_btnLeft.DisableSelect();
				item.m_btnRight.DisableSelect();
			}

			for (int i = 0; i < m_btnCategory.Length; ++i)
			{
				m_btnCategory[i].DisableSelect();
				AddClickUiAction(m_btnCategory[i], OnBtnCategoryClicked);
			}

			m_btnCategoryLeft.seIdClicked = se_sys.FEED_PAGE;
			m_btnCategoryRight.seIdClicked = se_sys.FEED_PAGE;
		}

		/// <summary>
		/// Per-frame input handling. It does nothing while updates are disabled, while a
		/// strengthening detail is shown or while the decide animation plays. The material detail
		/// popup gets its own help bar and blocks list input. Otherwise it picks the help bar for
		/// the mode, then handles the Square toggle, list wrap and paging, quantity changes,
		/// selection change and the Triangle material detail, in that order.
		/// </summary>
		protected override void Update()
		{
			if (disableUpdateEvent)
			{
				return;
			}
			if (m_uiShopWindow.IsShowingStrengtheningDetail())
			{
				return;
			}
			if (m_uiShopWindow.isPlayingDecideAnimation)
			{
				return;
			}
			if (m_uiShopWindow.IsShowingMaterialDetail())
			{
				SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.ShopMaterialDetail);
				return;
			}
			switch (m_type)
			{
				case Type.Buy:
					// With a single tab there is nothing to switch, so the plain list help bar is
					// shown instead of the category-switch one.
					if (m_categories.Count > 1)
					{
						SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.ShopListSwitchCategory);
					}
					else
					{
						SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.List);
					}
					break;
				case Type.Sell:
					if (SingletonMonoBehaviour<GameManager>.instance.IsEnableShopSpecialEffect() && m_categories[m_categoryIndex] == Category.Guard)
					{
						SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.ShopListSwitchCategoryGuard);
						break;
					}
					else
					{
						SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.ShopListSwitchCategory);
					}
					break;
				case Type.Trade:
					if (m_categories.Count > 1)
					{
						SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.ShopTrade);
					}
					else
					{
						SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.MaterialInfo);
					}
					break;
				case Type.InheritDstWeapon:
				case Type.InheritDstGuard:
					SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.List);
					break;
				default:
					SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.ShopListSwitchCategory);
					break;
			}
			// The help bar is still updated while a talk window is open, but no list input is
			// processed.
			if (SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.showing)
			{
				return;
			}
			// Square toggles m_informationIndex only on the Guard tab while selling and when the
			// shop special effect is enabled. The frame ends there so the same press is not also
			// handled as navigation.
			if (Type.Sell == m_type && Category.Guard == m_categories[m_categoryIndex])
			{
				if (SingletonMonoBehaviour<GameManager>.instance.IsEnableShopSpecialEffect())
				{
					if (SingletonMonoBehaviour<UiManager>.instance.IsInputButton(KeyConfig.Square))
					{
						m_informationIndex = (0 == m_informationIndex) ? 1 : 0;
						UpdateInformations();
						SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.FEED_PAGE);
						return;
					}
				}
			}
			// The selection is captured before base.Update so that an unchanged selection after an
			// up or down press can be detected as hitting the end of the list.
			UiSelectableController old = selectingUi;
			base.Update();
			// 最初か最後の項目なら押下でループ動作
			if (old == selectingUi && selectingUi != null)
			{
				// Pressing up at the top jumps to the last scroll item, and pressing down at the
				// bottom jumps to the first. The selection is cleared first so that SetSelectUi
				// applies to the new row.
				if (inputUp)
				{
					m_infiniteScrollView.Scroll(m_infiniteScrollView.itemMaxCount - 1);
					SetSelectUi(null);
					SetSelectUi(m_infiniteScrollView.GetScrollItem(m_infiniteScrollView.itemMaxCount - 1).m_selectUis[0], true);
				}
				else if (inputDown)
				{
					m_infiniteScrollView.Scroll(0);
					SetSelectUi(null);
					SetSelectUi(m_infiniteScrollView.GetScrollItem(0).m_selectUis[0], true);
				}
				// R2 and L2 page by the number of visible items, clamped to the list ends.
				// Example: at index 3 with 8 visible and 10 items, 3 + 8 = 11 clamps to 9.
				if (inputR2 || repeatR2)
				{
					int index = selectingUi.m_parentScrollItem.index;
					index += m_infiniteScrollView.displayItemNum;
					index = UnityEngine.Mathf.Min(index, m_infiniteScrollView.itemMaxCount - 1);
					m_infiniteScrollView.Scroll(index);
					SetSelectUi(m_infiniteScrollView.GetScrollItem(index).m_selectUis[0], true);
					m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
				}
				else if (inputL2 || repeatL2)
				{
					int index = selectingUi.m_parentScrollItem.index;
					index -= m_infiniteScrollView.displayItemNum;
					index = UnityEngine.Mathf.Max(index, 0);
					m_infiniteScrollView.Scroll(index);
					SetSelectUi(m_infiniteScrollView.GetScrollItem(index).m_selectUis[0], true);
					m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
				}
			}
			// Right and left change the quantity of the row under the cursor; holding passes the
			// repeat flag so limits clamp instead of wrapping.
			m_itemInfo = GetSelectingItemInfo();
			// 数変更
			if (inputRight || repeatRight)
			{
				AddItem(m_itemInfo, repeatRight);
			}
			else if (inputLeft || repeatLeft)
			{
				SubItem(m_itemInfo, repeatLeft);
			}
			// 選択項目変更
			if (m_itemInfo != m_itemInfoPrev)
			{
				UpdateInformations();
				SetBrowsed();
				m_itemInfoPrev = m_itemInfo;
			}
			// 入手先
			if (m_itemInfo != null)
			{
				// In trade mode Triangle opens the material detail for the selected entry; Update
				// shows that popup's help bar and returns early on later frames while it is open.
				switch (m_type)
				{
					case Type.Trade:
						if (SingletonMonoBehaviour<UiManager>.instance.IsInputButton(KeyConfig.Triangle))
						{
							m_uiShopWindow.OpenMaterialDetail(m_itemInfo.m_shopData);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Row clicks only record the row; callers read and clear it through clickedItemInfo.
		/// </summary>
		void OnBtnItemClicked(UiSelectableController clickedUi)
		{
			UiShopItemListItem item = clickedUi.m_parentScrollItem as UiShopItemListItem;
			if (item == null)
			{
				return;
			}
			m_clickedItemInfo = m_itemList[item.index];
		}

		/// <summary>
		/// The mouse equivalents of left and right input. They always pass a non-repeat change, so
		/// limits wrap instead of clamping.
		/// </summary>
		void OnBtnItemLeftClicked(UiSelectableController clickedUi)
		{
			UiShopItemListItem item = clickedUi.m_parentScrollItem as UiShopItemListItem;
			if (item == null)
			{
				return;
			}
			ShopItemInfo info = m_itemList[item.index];
			SubItem(info);
		}

		void OnBtnItemRightClicked(UiSelectableController clickedUi)
		{
			UiShopItemListItem item = clickedUi.m_parentScrollItem as UiShopItemListItem;
			if (item == null)
			{
				return;
			}
			ShopItemInfo info = m_itemList[item.index];
			AddItem(info);
		}

		/// <summary>
		/// Tab button i corresponds to m_categories[i], because CreateItemList activates buttons in
		/// the same order.
		/// </summary>
		void OnBtnCategoryClicked(UiSelectableController clickedUi)
		{
			if (!IsEnableChangeCategory())
			{
				return;
			}
			for (int i = 0; i < m_btnCategory.Length; ++i)
			{
				if (clickedUi == m_btnCategory[i])
				{
					SetCategory(m_categories[i]);
					break;
				}
			}
		}

		/// <summary>
		/// Moves one tab to the left and wraps to the last one; with 3 tabs, index 0 becomes 2. The
		/// right arrow wraps from the last tab back to 0.
		/// </summary>
		void OnBtnCategoryLeftClicked(UiSelectableController clickedUi)
		{
			if (!IsEnableChangeCategory())
			{
				return;
			}
			--m_categoryIndex;
			if (m_categoryIndex < 0)
			{
				m_categoryIndex = m_categories.Count - 1;
			}
			SetCategory();
		}

		void OnBtnCategoryRightClicked(UiSelectableController clickedUi)
		{
			if (!IsEnableChangeCategory())
			{
				return;
			}
			++m_categoryIndex;
			if (m_categoryIndex >= m_categories.Count)
			{
				m_categoryIndex = 0;
			}
			SetCategory();
		}

		public override void SetActive(bool active)
		{
			base.SetActive(active);
		}

		/// <summary>
		/// Ignored while already shown or while the open/close animation plays. m_type must be set
		/// before CreateItemList, which reads it to pick categories and sources. m_itemInfoPrev is
		/// cleared so that the first Update sees a selection change and refreshes the panels.
		/// </summary>
		public void Open(Type type)
		{
			if (showing || (animCtrl != null && animCtrl.playing))
			{
				return;
			}
			m_type = type;
			m_clickedItemInfo = null;
			SetActive(true);
			ChangeCursor(0);
			CreateItemList();
			m_itemInfo = GetSelectingItemInfo();
			m_itemInfoPrev = null;
			UpdateInformations();
		}

		/// <summary>
		/// Marks the last highlighted row as seen before hiding, then drops the selection.
		/// </summary>
		public void Close()
		{
			if (!showing || (animCtrl != null && animCtrl.playing))
			{
				return;
			}
			SetBrowsed();
			SetActive(false);
			SetSelectUi(null);
		}

		/// <summary>
		/// Sizes the scroll view to ceil(item count / selectable UIs per scroll item); for example
		/// 7 items at 2 per scroll item give 4. The first row is selected, or nothing when the list
		/// is empty.
		/// </summary>
		void InitializeScrollView()
		{
			int itemCount = (m_itemList == null) ? 0 : m_itemList.Count;
			int scrollCount = UnityEngine.Mathf.CeilToInt((float)itemCount / m_scrollItemBase.selectUiNum);
			m_infiniteScrollView.Initialize(scrollCount);
			if (itemCount > 0)
			{
				SetSelectUi(m_infiniteScrollView.m_scrollItemList[0].m_selectUis[0], false);
			}
			else
			{
				SetSelectUi(null);
			}
		}

		/// <summary>
		/// Jumps to a given weapon or guard, matched by reference in its category list. Other
		/// categories map to Invalid and return at once, as do items missing from the current tabs
		/// or list.
		/// </summary>
		public void Scroll(Item item, bool isPlaySe = false)
		{
			Category category = Category.Invalid;
			switch (item.category)
			{
				case ItemCategory.Weapon:
					category = Category.Weapon;
					break;
				case ItemCategory.Guard:
					category = Category.Guard;
					break;
			}
			if (!m_categories.Contains(category))
			{
				return;
			}
			var index = m_itemLists[(int)category].FindIndex(0, (x) => { return x.m_item == item; });
			if (index < 0)
			{
				return;
			}
			SetCategory(category);
			m_infiniteScrollView.Scroll(index);
			SetSelectUi(m_infiniteScrollView.GetScrollItem(index).m_selectUis[0], isPlaySe);
			m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
			m_itemInfo = GetSelectingItemInfo();
			UpdateInformations();
		}

		/// <summary>
		/// Rebuilds everything for the current m_type. It clears all lists and tabs, chooses the
		/// category set (Buy and Trade also depend on the shop window type) and fills the lists.
		/// For Buy and Trade it then drops empty tabs, shows or hides the tab controls, reparents
		/// the list and selects the first tab.
		/// </summary>
		public void CreateItemList()
		{
			int i;
			for (i = 0; i < m_itemLists.Length; ++i)
			{
				m_itemLists[i].Clear();
			}
			m_categories.Clear();
			switch (m_type)
			{
				case Type.Buy:
					switch (m_uiShopWindow.type)
					{
						case UiShopWindow.Type.Item:
							m_categories.AddRange(m_categoriesBuyItem);
							break;
						case UiShopWindow.Type.Equipment:
							m_categories.AddRange(m_categoriesBuyEquipment);
							break;
						case UiShopWindow.Type.General:
							m_categories.AddRange(m_categoriesBuyGeneral);
							break;
					}
					CreateItemListBuy();
					break;
				case Type.Sell:
					m_categories.AddRange(m_categoriesSell);
					CreateItemListSell();
					break;
				case Type.Trade:
					switch (m_uiShopWindow.type)
					{
						case UiShopWindow.Type.Magic:
							m_categories.AddRange(m_categoriesTradeMagic);
							break;
						case UiShopWindow.Type.Food:
							m_categories.AddRange(m_categoriesTradeFood);
							break;
					}
					CreateItemListTrade();
					break;
				case Type.Strengthening:
					m_categories.AddRange(m_categoriesStrengthening);
					// Strengthening shows owned weapons and guards except those held by characters
					// known to be outside the party; items with no character, or whose character
					// is not found, are kept.
					List<Item> items_weapon = SingletonMonoBehaviour<ItemManager>.instance.GetItemList(ItemCategory.Weapon);
					List<Item> items_guard = SingletonMonoBehaviour<ItemManager>.instance.GetItemList(ItemCategory.Guard);
					for (i = 0; i < items_weapon.Count; ++i)
					{
						Item item = items_weapon[i];
						if (item.possessionNumber <= 0)
						{
							// 1つも持っていない物は表示しない
							continue;
						}
						if (!item.characterId.IsNullOrEmpty())
						{
							PlayerParameter param = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(item.characterId);
							if (param != null)
							{
								if (!param.isPartyIn)
								{
									// パーティーにインしていない人の装備はスキップ
									continue;
								}
							}
						}
						ShopItemInfo info = new ShopItemInfo();
						info.m_item = item;
						m_itemLists[(int)Category.Weapon].Add(info);
					}
					for (i = 0; i < items_guard.Count; ++i)
					{
						Item item = items_guard[i];
						if (item.possessionNumber <= 0)
						{
							// 1つも持っていない物は表示しない
							continue;
						}
						if (!item.characterId.IsNullOrEmpty())
						{
							PlayerParameter param = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(item.characterId);
							if (param != null)
							{
								if (!param.isPartyIn)
								{
									// パーティーにインしていない人の装備はスキップ
									continue;
								}
							}
						}
						ShopItemInfo info = new ShopItemInfo();
						info.m_item = item;
						m_itemLists[(int)Category.Guard].Add(info);
					}
					break;
				case Type.InheritSrc:
					m_categories.AddRange(m_categoriesStrengthening);
					List<Item> inheritSrcItemsWeapon = SingletonMonoBehaviour<ItemManager>.instance.GetItemList(ItemCategory.Weapon);
					List<Item> inheritSrcItemsGuard = SingletonMonoBehaviour<ItemManager>.instance.GetItemList(ItemCategory.Guard);
					// Same filters as strengthening, plus ItemCommon.IsEnableInheritSrc.
					for (i = 0; i < inheritSrcItemsWeapon.Count; ++i)
					{
						Item item = inheritSrcItemsWeapon[i];
						if (item.possessionNumber <= 0)
						{
							// 1つも持っていない物は表示しない
							continue;
						}
						if (!item.characterId.IsNullOrEmpty())
						{
							PlayerParameter param = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(item.characterId);
							if (param != null)
							{
								if (!param.isPartyIn)
								{
									// パーティーにインしていない人の装備はスキップ
									continue;
								}
							}
						}
						if (!ItemCommon.IsEnableInheritSrc(item))
						{
							continue;
						}
						ShopItemInfo info = new ShopItemInfo();
						info.m_item = item;
						m_itemLists[(int)Category.Weapon].Add(info);
					}
					for (i = 0; i < inheritSrcItemsGuard.Count; ++i)
					{
						// Unlike the weapon loop, guards here are filtered only by owned count and
						// IsEnableInheritSrc, with no party check.
						Item item = inheritSrcItemsGuard[i];
						if (item.possessionNumber <= 0)
						{
							// 1つも持っていない物は表示しない
							continue;
						}
						if (!ItemCommon.IsEnableInheritSrc(item))
						{
							continue;
						}
						ShopItemInfo info = new ShopItemInfo();
						info.m_item = item;
						m_itemLists[(int)Category.Guard].Add(info);
					}
					break;
				case Type.InheritDstWeapon:
					{
						m_categories.Add(Category.Weapon);
						List<Item> items = SingletonMonoBehaviour<ItemManager>.instance.GetItemList(ItemCategory.Weapon);
						for (i = 0; i < items.Count; ++i)
						{
							Item item = items[i];
							if (item.possessionNumber <= 0)
							{
								// 1つも持っていない物は表示しない
								continue;
							}
							if (!item.characterId.IsNullOrEmpty())
							{
								PlayerParameter param = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(item.characterId);
								if (param != null)
								{
									if (!param.isPartyIn)
									{
										// パーティーにインしていない人の装備はスキップ
										continue;
									}
								}
							}
							ShopItemInfo info = new ShopItemInfo();
							info.m_item = item;
							// The item already chosen as the inheritance source stays listed but
							// is flagged as unselectable, compared by reference.
							info.m_disable = (item == m_uiShopWindow.inheritSrcItem);
							m_itemLists[(int)Category.Weapon].Add(info);
						}
					}
					break;
				case Type.InheritDstGuard:
					{
						m_categories.Add(Category.Guard);
						List<Item> items = SingletonMonoBehaviour<ItemManager>.instance.GetItemList(ItemCategory.Guard);
						for (i = 0; i < items.Count; ++i)
						{
							Item item = items[i];
							if (item.possessionNumber <= 0)
							{
								// 1つも持っていない物は表示しない
								continue;
							}
							if (!item.characterId.IsNullOrEmpty())
							{
								PlayerParameter param = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(item.characterId);
								if (param != null)
								{
									if (!param.isPartyIn)
									{
										// パーティーにインしていない人の装備はスキップ
										continue;
									}
								}
							}
							ShopItemInfo info = new ShopItemInfo();
							info.m_item = item;
							info.m_disable = (item == m_uiShopWindow.inheritSrcItem);
							m_itemLists[(int)Category.Guard].Add(info);
						}
					}
					break;
			}
			// Only shop-sourced modes hide empty tabs; inventory modes keep every tab even when it
			// has no rows.
			switch (m_type)
			{
				case Type.Buy:
				case Type.Trade:
					// 0 アイテムはタブを表示しない
					m_categories.RemoveAll((x) => { return m_itemLists[(int)x].Count <= 0; });
					break;
			}
			for (i = 0; i < m_btnCategory.Length; ++i)
			{
				m_btnCategory[i].gameObject.SetActive(false);
			}
			// With one tab or none, the arrows are hidden and silenced, and the list moves to a
			// parent laid out without a tab row.
			if (m_categories.Count <= 1)
			{
				m_btnCategoryLeft.gameObject.SetActive(false);
				m_btnCategoryRight.gameObject.SetActive(false);
				m_btnCategoryLeft.isEnableSe = false;
				m_btnCategoryRight.isEnableSe = false;
				switch (m_type)
				{
					case Type.InheritSrc:
					case Type.InheritDstWeapon:
					case Type.InheritDstGuard:
						m_transList.SetParent(m_transListParentNoTabInherit, false);
						break;
					default:
						m_transList.SetParent(m_transListParentNoTab, false);
						break;
				}
			}
			else
			{
				m_btnCategoryLeft.gameObject.SetActive(true);
				m_btnCategoryRight.gameObject.SetActive(true);
				m_btnCategoryLeft.isEnableSe = true;
				m_btnCategoryRight.isEnableSe = true;
				for (i = 0; i < m_categories.Count; ++i)
				{
					// Extra categories beyond the number of tab buttons get no button.
					if (i >= m_btnCategory.Length)
					{
						continue;
					}
					m_btnCategory[i].gameObject.SetActive(true);
					m_imgCategory[i].sprite = GetCategoryIcon(i);
				}
				switch (m_type)
				{
					case Type.InheritSrc:
					case Type.InheritDstWeapon:
					case Type.InheritDstGuard:
						m_transList.SetParent(m_transListParentInherit, false);
						break;
					default:
						m_transList.SetParent(m_transListParent, false);
						break;
				}
			}
			// SetCategory returns early when m_categories is empty, so InitializeScrollView still
			// runs here to resize the view in that case.
			SetCategory(0);
			InitializeScrollView();
		}

		void CreateItemListBuy()
		{
			for (int i = 0; i < m_categories.Count; ++i)
			{
				CreateItemListBuy(m_categories[i]);
			}
		}

		/// <summary>
		/// Builds buy rows from the shop lineup for this shop and category; categories that have no
		/// item category here, and shops with no lineup, leave the list empty.
		/// </summary>
		void CreateItemListBuy(Category category)
		{
			m_itemLists[(int)category].Clear();
			// ショップから
			ItemCategory itemCategory = ItemCategory.Invalid;
			switch (category)
			{
				case Category.Consumption:
					itemCategory = ItemCategory.Consumption;
					break;
				case Category.Material:
					itemCategory = ItemCategory.Material;
					break;
				case Category.Ingredient:
					itemCategory = ItemCategory.Ingredient;
					break;
				case Category.Weapon:
					itemCategory = ItemCategory.Weapon;
					break;
				case Category.Guard:
					itemCategory = ItemCategory.Guard;
					break;
			}
			if (itemCategory == ItemCategory.Invalid)
			{
				return;
			}
			List<MstShopData.Param> shop = SingletonMonoBehaviour<GameManager>.instance.GetShopLineup(m_uiShopWindow.shopId, itemCategory);
			if (shop == null)
			{
				return;
			}
			for (int i = 0; i < shop.Count; i++)
			{
				ShopItemInfo info = new ShopItemInfo();
				info.m_shopData = shop[i];
				info.m_item = new Item();
				info.m_item.Initialize(shop[i].m_itemId);
				SaveDataManager.ShopItem saveDataShopItem = SingletonMonoBehaviour<SaveDataManager>.instance.GetShopItem(shop[i].m_itemId);
				// A row is new unless the save data records that this item was already shown in
				// this shop.
				if (saveDataShopItem != null && saveDataShopItem.IsLineup(m_uiShopWindow.shopId))
				{
					// 既出
					info.m_isNew = false;
				}
				else
				{
					// 新商品
					info.m_isNew = true;
				}
				m_itemLists[(int)category].Add(info);
			}
		}

		void CreateItemListSell()
		{
			for (int i = 0; i < m_categories.Count; ++i)
			{
				CreateItemListSell(m_categories[i]);
			}
		}

		/// <summary>
		/// Builds sell rows from the inventory, keeping items that ItemCommon.IsEnableSell allows.
		/// priceRateDic maps item id to a sell percentage; CreateItemListSell passes none, so
		/// priceRate stays 0 and prices are unscaled.
		/// </summary>
		void CreateItemListSell(Category category, Dictionary<string, int> priceRateDic = null)
		{
			m_itemLists[(int)category].Clear();
			// 所持するアイテム
			ItemCategory itemCategory = ItemCategory.Invalid;
			switch (category)
			{
				case Category.Consumption:
					itemCategory = ItemCategory.Consumption;
					break;
				case Category.Material:
					itemCategory = ItemCategory.Material;
					break;
				case Category.Ingredient:
					itemCategory = ItemCategory.Ingredient;
					break;
				case Category.Weapon:
					itemCategory = ItemCategory.Weapon;
					break;
				case Category.Guard:
					itemCategory = ItemCategory.Guard;
					break;
				case Category.SpritniteAll:
					itemCategory = ItemCategory.Spritnite;
					break;
			}
			if (itemCategory == ItemCategory.Invalid)
			{
				return;
			}
			List<Item> items = SingletonMonoBehaviour<ItemManager>.instance.GetItemList(itemCategory);
			for (int i = 0; i < items.Count; ++i)
			{
				if (!ItemCommon.IsEnableSell(items[i]))
				{
					continue;
				}
				ShopItemInfo info = new ShopItemInfo();
				info.m_item = items[i];
				if (priceRateDic != null && priceRateDic.ContainsKey(info.m_item.itemId))
				{
					info.priceRate = priceRateDic[info.m_item.itemId];
				}
				m_itemLists[(int)category].Add(info);
			}
		}

		void CreateItemListTrade()
		{
			for (int i = 0; i < m_categories.Count; ++i)
			{
				CreateItemListTrade(m_categories[i]);
			}
		}

		/// <summary>
		/// Builds trade rows from the shop lineup. Spritnite tabs share one lineup, which is
		/// filtered by each entry's master spritnite sub-category, so an entry lands only on its
		/// own tab.
		/// </summary>
		void CreateItemListTrade(Category category)
		{
			m_itemLists[(int)category].Clear();
			// ショップから
			ItemCategory itemCategory = ItemCategory.Invalid;
			switch (category)
			{
				case Category.Consumption:
					itemCategory = ItemCategory.Consumption;
					break;
				case Category.SpritniteCommand:
				case Category.SpritniteCounter:
				case Category.SpritniteSetsuna:
					itemCategory = ItemCategory.Spritnite;
					break;
			}
			if (itemCategory == ItemCategory.Invalid)
			{
				return;
			}
			List<MstShopData.Param> shop = SingletonMonoBehaviour<GameManager>.instance.GetShopLineup(m_uiShopWindow.shopId, itemCategory);
			if (shop == null)
			{
				return;
			}
			if (itemCategory == ItemCategory.Spritnite)
			{
				ExcelDefine.SpritniteCategory spritniteCategory = ExcelDefine.SpritniteCategory.None;
				switch (category)
				{
					case Category.SpritniteCommand:
						spritniteCategory = ExcelDefine.SpritniteCategory.Command;
						break;
					case Category.SpritniteCounter:
						spritniteCategory = ExcelDefine.SpritniteCategory.Counter;
						break;
					case Category.SpritniteSetsuna:
						spritniteCategory = ExcelDefine.SpritniteCategory.Setsuna;
						break;
				}
				List<MstShopData.Param> shopSpritnite = new List<MstShopData.Param>();
				for (int i = 0; i < shop.Count; i++)
				{
					MstItemSpritniteData.Param spritnite = SingletonMonoBehaviour<MasterDataManager>.instance.GetItemSpritniteData(shop[i].m_itemId);
					// Lineup entries with no spritnite master data are dropped from every
					// spritnite tab.
					if (spritnite == null)
					{
						continue;
					}
					if (spritnite.m_spritniteCategory == (int)spritniteCategory)
					{
						shopSpritnite.Add(shop[i]);
					}
				}
				shop = shopSpritnite;
			}
			for (int i = 0; i < shop.Count; i++)
			{
				ShopItemInfo info = new ShopItemInfo();
				info.m_shopData = shop[i];
				info.m_item = new Item();
				info.m_item.Initialize(shop[i].m_itemId);
				SaveDataManager.ShopItem saveDataShopItem = SingletonMonoBehaviour<SaveDataManager>.instance.GetShopItem(shop[i].m_itemId);
				if (saveDataShopItem != null && saveDataShopItem.IsLineup(m_uiShopWindow.shopId))
				{
					// 既出
					info.m_isNew = false;
				}
				else
				{
					// 新商品
					info.m_isNew = true;
				}
				m_itemLists[(int)category].Add(info);
			}
		}

		/// <summary>
		/// Applies m_categoryIndex, which must be a valid index into m_categories and into the tab
		/// buttons. It resets the info toggle, moves the selected-tab marker under its button,
		/// switches m_itemList, sets the tab name and icon, rebuilds the scroll view and refreshes
		/// the category totals. Does nothing when no tabs exist.
		/// </summary>
		void SetCategory()
		{
			if (m_categories.Count <= 0)
			{
				return;
			}
			m_informationIndex = 0;
			Category category = m_categories[m_categoryIndex];
			m_transSelectedCategoryUi.SetParent(m_btnCategory[m_categoryIndex].transform, false);
			m_itemList = m_itemLists[(int)category];
			string typeText = string.Empty;
			switch (category)
			{
				case Category.Consumption:
					if (m_uiShopWindow.type == UiShopWindow.Type.Food && m_type == Type.Trade)
					{
						typeText = "MNU0610"; // 食料
					}
					else
					{
						typeText = "MNU0600"; // 消費
					}
					break;
				case Category.Material:
					typeText = "MNU0602"; // 素材
					break;
				case Category.Ingredient:
					typeText = "MNU0603"; // 食材
					break;
				case Category.Weapon:
					typeText = "MNU0605"; // 武器
					break;
				case Category.Guard:
					typeText = "MNU0606"; // 防具
					break;
				case Category.SpritniteAll:
					typeText = "MNU0607"; // スプリクリスタル
					break;
				case Category.SpritniteCommand:
					typeText = "MNU0276"; // 指揮
					break;
				case Category.SpritniteCounter:
					typeText = "MNU0277"; // 反応
					break;
				case Category.SpritniteSetsuna:
					typeText = "MNU0278"; // 刹那
					break;
			}
			m_txtCategoryName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(typeText);
			InitializeScrollView();
			m_imgSelectedCategoryUi.sprite = GetCategoryIcon(m_categoryIndex);
			UpdateCategoryPossessionText();
		}

		void SetCategory(int index)
		{
			m_categoryIndex = index;
			SetCategory();
		}

		/// <summary>
		/// If the category is not among the current tabs, the index is left unchanged and the
		/// current tab is simply reapplied.
		/// </summary>
		void SetCategory(Category category)
		{
			for (int i = 0; i < m_categories.Count; ++i)
			{
				if (m_categories[i] == category)
				{
					m_categoryIndex = i;
				}
			}
			SetCategory();
		}

		bool IsEnableChangeCategory()
		{
			if (m_uiShopWindow.IsShowingStrengtheningDetail())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns null for indexes past the tab count. The three spritnite sub-categories return
		/// their own icon early; every other tab uses its item category's icon.
		/// </summary>
		Sprite GetCategoryIcon(int index)
		{
			if (index >= m_categories.Count)
			{
				return null;
			}
			ItemCategory itemCategory = ItemCategory.Invalid;
			switch (m_categories[index])
			{
				case Category.Consumption:
					itemCategory = ItemCategory.Consumption;
					break;
				case Category.Material:
					itemCategory = ItemCategory.Material;
					break;
				case Category.Ingredient:
					itemCategory = ItemCategory.Ingredient;
					break;
				case Category.Weapon:
					itemCategory = ItemCategory.Weapon;
					break;
				case Category.Guard:
					itemCategory = ItemCategory.Guard;
					break;
				case Category.SpritniteAll:
					itemCategory = ItemCategory.Spritnite;
					break;
				case Category.SpritniteCommand:
					return UiCommon.GetSpritniteItemIconSprite(ExcelDefine.SpritniteCategory.Command);
				case Category.SpritniteCounter:
					return UiCommon.GetSpritniteItemIconSprite(ExcelDefine.SpritniteCategory.Counter);
				case Category.SpritniteSetsuna:
					return UiCommon.GetSpritniteItemIconSprite(ExcelDefine.SpritniteCategory.Setsuna);
			}
			return UiCommon.GetItemCategoryIconSprite(itemCategory);
		}

		/// <summary>
		/// Lowers a row's quantity, then enforces the mode's limits by stepping further down. For
		/// Buy and Trade it drops until the total over all tabs fits the player's money and, for
		/// unique items, until the category capacity is not exceeded. Each loop is bounded by the
		/// count at its start. A sound plays only if the count changed, and visible rows are
		/// redrawn.
		/// </summary>
		void SubItem(ShopItemInfo info, bool isRepeatInput = false)
		{
			if (info == null)
			{
				return;
			}
			int numBeforeInput = info.GetNum();
			switch (m_type)
			{
				case Type.Buy:
					info.SubNumBuy(isRepeatInput);
					// 所持金以上の価格になるまで減らす
					for (int i = info.GetNum(); i >= 0; --i)
					{
						if (GetTotalPriceBuy() <= SingletonMonoBehaviour<SaveDataManager>.instance.money)
						{
							break;
						}
						info.SubNumBuy(false);
					}
					// ユニークアイテムの場合はケース数以上の数を選択しないようにする
					if (info.m_item.isUnique)
					{
						// すでに所持しているコアも含めたケース数よりも多くなるまで減らす
						for (int i = info.GetNum(); i >= 0; --i)
						{
							if (!IsOverCapacityUniqueItem(info.m_item.category))
							{
								break;
							}
							info.SubNumBuy(false);
						}
					}
					m_uiShopWindow.UpdateTotalPriceBuy();
					break;
				case Type.Sell:
					info.SubNumSell(isRepeatInput);
					m_uiShopWindow.UpdateTotalPriceSell();
					break;
				case Type.Trade:
					info.SubNumBuy(isRepeatInput);
					// 最大量も考慮に入れる
					int max = GetMaxTradeNum(info);
					if (max < info.GetNum())
					{
						info.SetNum(max);
					}
					// 所持金以上の価格になるまで減らす
					for (int i = info.GetNum(); i >= 0; --i)
					{
						if (GetTotalPriceBuy() <= SingletonMonoBehaviour<SaveDataManager>.instance.money)
						{
							break;
						}
						info.SubNumBuy(false);
					}
					// ユニークアイテムの場合はケース数以上の数を選択しないようにする
					if (info.m_item.isUnique)
					{
						// すでに所持しているコアも含めたケース数よりも多くなるまで減らす
						for (int i = info.GetNum(); i >= 0; --i)
						{
							if (!IsOverCapacityUniqueItem(info.m_item.category))
							{
								break;
							}
							info.SubNumBuy(false);
						}
					}
					m_uiShopWindow.UpdateTotalPriceBuy();
					break;
			}
			if (numBeforeInput != info.GetNum())
			{
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.CURSOR_MOVE);
			}
			UpdateItemListText();
		}

		/// <summary>
		/// Raises a row's quantity and undoes the step if it breaks a limit. When holding, it
		/// restores the previous count so the value stops at the limit; a single press resets to 0,
		/// which gives wrap-around. Buy checks unique capacity then money; Trade first checks the
		/// material limit, where a held input clamps to the max and a press sets 0.
		/// </summary>
		void AddItem(ShopItemInfo info, bool isRepeatInput = false)
		{
			if (info == null)
			{
				return;
			}
			int numBeforeInput = info.GetNum();
			switch (m_type)
			{
				case Type.Buy:
					info.AddNumBuy(isRepeatInput);
					// ユニークな最大数を超えないように
					if (info.m_item.isUnique)
					{
						// すでに所持しているコアも含めたケース数よりも多い場合は0
						if (IsOverCapacityUniqueItem(info.m_item.category))
						{
							// Example: capacity 2 with 2 already selected. Holding right keeps the
							// count where it was, while a single press drops this row to 0.
							if (isRepeatInput)
							{
								info.SetNum(numBeforeInput);
							}
							else
							{
								info.ResetNum();
							}
						}
					}
					// 所持金以上の価格になったら0
					if (GetTotalPriceBuy() > SingletonMonoBehaviour<SaveDataManager>.instance.money)
					{
						if (isRepeatInput)
						{
							info.SetNum(numBeforeInput);
						}
						else
						{
							info.ResetNum();
						}
					}
					m_uiShopWindow.UpdateTotalPriceBuy();
					break;
				case Type.Sell:
					info.AddNumSell(isRepeatInput);
					m_uiShopWindow.UpdateTotalPriceSell();
					break;
				case Type.Trade:
					info.AddNumBuy(isRepeatInput);
					// 最大量を超えないように
					int max = GetMaxTradeNum(info);
					if (max < info.GetNum())
					{
						if (isRepeatInput)
						{
							info.SetNum(max);
						}
						else
						{
							info.SetNum(0);
						}
					}
					// ユニークな最大数を超えないように
					if (info.m_item.isUnique)
					{
						// すでに所持しているコアも含めたケース数よりも多い場合は0
						if (IsOverCapacityUniqueItem(info.m_item.category))
						{
							if (isRepeatInput)
							{
								info.SetNum(numBeforeInput);
							}
							else
							{
								info.ResetNum();
							}
						}
					}
					// 所持金以上の価格になったら0
					if (GetTotalPriceBuy() > SingletonMonoBehaviour<SaveDataManager>.instance.money)
					{
						if (isRepeatInput)
						{
							info.SetNum(numBeforeInput);
						}
						else
						{
							info.ResetNum();
						}
					}
					m_uiShopWindow.UpdateTotalPriceBuy();
					break;
			}
			if (numBeforeInput != info.GetNum())
			{
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.CURSOR_MOVE);
			}
			UpdateItemListText();
		}

		/// <summary>
		/// Counts the entries in this category's inventory list whose category reads Invalid, and
		/// compares that count with the total quantity selected for the category across every tab.
		/// The result is true when the selection is greater, or greater-or-equal with orEqual.
		/// Categories that are not unique never report over.
		/// </summary>
		public bool IsOverCapacityUniqueItem(ItemCategory category, bool orEqual = false)
		{
			if (!ItemCommon.IsUnique(category))
			{
				return false;
			}
			List<Item> items = SingletonMonoBehaviour<ItemManager>.instance.GetItemList(category);
			int capacity = 0;
			for (int i = 0; i < items.Count; ++i)
			{
				if (items[i].category == ItemCategory.Invalid)
				{
					capacity++;
				}
			}
			int num = 0;
			List<ShopItemInfo> list = GetSelectedItemInfoList();
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i].m_item.category == category)
				{
					num += list[i].GetNum();
				}
			}
			if (orEqual)
			{
				return (num >= capacity);
			}
			else
			{
				return (num > capacity);
			}
		}

		/// <summary>
		/// Redraws every pooled scroll item at its current index so that quantity changes show at
		/// once.
		/// </summary>
		public void UpdateItemListText()
		{
			for (int i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; ++i)
			{
				UiShopItemListItem item = m_infiniteScrollView.m_scrollItemList[i] as UiShopItemListItem;
				if (item != null)
				{
					item.UpdateItem(item.index);
				}
			}
		}

		/// <summary>
		/// Refreshes the side panels for m_itemInfo. The description opens in every mode; equipment
		/// status shows for weapons and guards except in the inheritance modes and except guards
		/// while selling with the toggle at 1. With the special effect feature on, the effect panel
		/// follows the mode, and the inheritance targets preview the source item's chosen effect.
		/// Trade shows the materials; possession text is refreshed last.
		/// </summary>
		public void UpdateInformations()
		{
			// 情報更新
			if (m_itemInfo == null)
			{
				// With nothing selected, every panel is closed and possession shows zero.
				m_uiShopWindow.CloseItemDescription();
				m_uiShopWindow.CloseEquipmentStatus();
				m_uiShopWindow.CloseMaterialInformation();
				m_uiShopWindow.CloseSpecialEffectInformation();
				UpdatePossession();
				return;
			}
			m_uiShopWindow.OpenItemDescription(m_itemInfo.m_item, false, (m_type == Type.Buy || m_type == Type.Trade));
			switch (m_itemInfo.m_item.category)
			{
				case ItemCategory.Weapon:
					switch (m_type)
					{
						case Type.InheritSrc:
						case Type.InheritDstWeapon:
						case Type.InheritDstGuard:
							m_uiShopWindow.CloseEquipmentStatus();
							break;
						default:
							m_uiShopWindow.OpenEquipmentStatus();
							m_uiShopWindow.SetEquipmentStatusItem(m_itemInfo.m_item, true);
							break;
					}
					break;
				case ItemCategory.Guard:
					switch (m_type)
					{
						case Type.InheritSrc:
						case Type.InheritDstWeapon:
						case Type.InheritDstGuard:
							m_uiShopWindow.CloseEquipmentStatus();
							break;
						// While selling guards, the equipment status and special effect panels
						// share space; m_informationIndex 0 shows the status and 1 shows the
						// effect.
						case Type.Sell:
							if (0 == m_informationIndex)
							{
								m_uiShopWindow.OpenEquipmentStatus();
								m_uiShopWindow.SetEquipmentStatusItem(m_itemInfo.m_item, true);
							}
							else
							{
								m_uiShopWindow.CloseEquipmentStatus();
							}
							break;
						default:
							m_uiShopWindow.OpenEquipmentStatus();
							m_uiShopWindow.SetEquipmentStatusItem(m_itemInfo.m_item, true);
							break;
					}
					break;
				default:
					m_uiShopWindow.CloseEquipmentStatus();
					break;
			}
			if (SingletonMonoBehaviour<GameManager>.instance.IsEnableShopSpecialEffect())
			{
				switch (type)
				{
					case UiShopWindowItemList.Type.Sell:
						switch (m_itemInfo.m_item.category)
						{
							case ItemCategory.Weapon:
								m_uiShopWindow.OpenSpecialEffectInformation();
								m_uiShopWindow.SetSpecialEffectInformationItem(m_itemInfo.m_item);
								break;
							case ItemCategory.Guard:
								if (0 == m_informationIndex)
								{
									m_uiShopWindow.CloseSpecialEffectInformation();
								}
								else
								{
									m_uiShopWindow.OpenSpecialEffectInformation();
									m_uiShopWindow.SetSpecialEffectInformationItem(m_itemInfo.m_item);
								}
								break;
							default:
								m_uiShopWindow.CloseSpecialEffectInformation();
								break;
						}
						break;
					case UiShopWindowItemList.Type.Strengthening:
					case UiShopWindowItemList.Type.InheritSrc:
						switch (m_itemInfo.m_item.category)
						{
							case ItemCategory.Weapon:
							case ItemCategory.Guard:
								m_uiShopWindow.OpenSpecialEffectInformation();
								m_uiShopWindow.SetSpecialEffectInformationItem(m_itemInfo.m_item);
								break;
							default:
								m_uiShopWindow.CloseSpecialEffectInformation();
								break;
						}
						break;
					case UiShopWindowItemList.Type.InheritDstWeapon:
					case UiShopWindowItemList.Type.InheritDstGuard:
						switch (m_itemInfo.m_item.category)
						{
							case ItemCategory.Weapon:
							case ItemCategory.Guard:
								MstSpecialEffectData.Param specialEffect = ItemCommon.GetSpecialEffect(m_uiShopWindow.inheritSrcItem, m_uiShopWindow.inheritSrcIndex);
								m_uiShopWindow.OpenSpecialEffectInformation();
								m_uiShopWindow.SetSpecialEffectInformationItem(m_itemInfo.m_item, specialEffect);
								break;
							default:
								m_uiShopWindow.CloseSpecialEffectInformation();
								break;
						}
						break;
					default:
						m_uiShopWindow.CloseSpecialEffectInformation();
						break;
				}
			}
			switch (m_type)
			{
				case Type.Trade:
					m_uiShopWindow.OpenMaterialInformation(m_itemInfo.m_shopData);
					break;
				default:
					m_uiShopWindow.CloseMaterialInformation();
					break;
			}

			UpdatePossession();
		}

		/// <summary>
		/// Sell and Strengthening show the inventory count (1 for unique items); the other modes
		/// show the buy count, which skips unique copies held by characters outside the party. The
		/// "/ max" part is hidden for unique items.
		/// </summary>
		public void UpdatePossession()
		{
			if (m_itemInfo == null)
			{
				m_txtPossession.text = 0.ToString();
				m_txtPossessionMax.text = 0.ToString();
				m_txtPossessionMax.gameObject.SetActive(false);
				m_txtPossessionSlash.gameObject.SetActive(false);
				return;
			}
			// 選択中のアイテムの所持数
			if (m_type == Type.Sell || m_type == Type.Strengthening)
			{
				m_txtPossession.text = m_itemInfo.GetPossessionNumberTextSell();
			}
			else
			{
				m_txtPossession.text = m_itemInfo.GetPossessionNumberTextBuy();
			}
			m_txtPossessionMax.text = m_itemInfo.GetPossessionMax().ToString();
			m_txtPossessionMax.gameObject.SetActive(!m_itemInfo.m_item.isUnique);
			m_txtPossessionSlash.gameObject.SetActive(!m_itemInfo.m_item.isUnique);
			// カテゴリーアイテム合計
			UpdateCategoryPossessionText();
		}

		/// <summary>
		/// Weapon, guard and every spritnite tab show a total for the unique category; other tabs
		/// hide that block. It assumes m_categoryIndex is valid for m_categories.
		/// </summary>
		void UpdateCategoryPossessionText()
		{
			string textId = string.Empty;
			ItemCategory itemCategory = ItemCategory.Invalid;
			switch (m_categories[m_categoryIndex])
			{
				case Category.Weapon:
					textId = "MNU0295";
					itemCategory = ItemCategory.Weapon;
					break;
				case Category.Guard:
					textId = "MNU0296";
					itemCategory = ItemCategory.Guard;
					break;
				case Category.SpritniteAll:
				case Category.SpritniteCommand:
				case Category.SpritniteCounter:
				case Category.SpritniteSetsuna:
					textId = "MNU0297";
					itemCategory = ItemCategory.Spritnite;
					break;
			}
			if (itemCategory == ItemCategory.Invalid)
			{
				m_goUniquePossession.SetActive(false);
				return;
			}
			m_goUniquePossession.SetActive(true);
			m_txtUniquePossession.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(textId);
			m_txtUniquePossessionNum.text = UiCommon.GetUniqueItemPossessionNumText(itemCategory);
			m_txtUniquePossessionMax.text = UiCommon.GetUniqueItemPossessionMaxText(itemCategory);
		}

		/// <summary>
		/// Maps the selected UI back to its row through the parent scroll item's index; it returns
		/// null when nothing is selected or the UI does not belong to a shop row.
		/// </summary>
		public ShopItemInfo GetSelectingItemInfo()
		{
			if (selectingUi == null)
			{
				return null;
			}
			UiShopItemListItem item = selectingUi.m_parentScrollItem as UiShopItemListItem;
			if (item != null)
			{
				return m_itemList[item.index];
			}
			return null;
		}

		/// <summary>
		/// Marks the row being left as shown in this shop and clears its NEW flag. Sell,
		/// Strengthening and the inheritance target modes return at once; the others continue only
		/// when the item has a save record. The row is redrawn only if it is still in the current
		/// list and its scroll item is in view.
		/// </summary>
		void SetBrowsed()
		{
			// 購入と交換のみ「NEW!!」表示
			switch (type)
			{
				case Type.Sell:
				case Type.Strengthening:
				case Type.InheritDstWeapon:
				case Type.InheritDstGuard:
					return;
			}
			if (m_itemInfoPrev == null)
			{
				return;
			}
			SaveDataManager.ShopItem saveDataShopItem = SingletonMonoBehaviour<SaveDataManager>.instance.GetShopItem(m_itemInfoPrev.m_item.itemId);
			if (saveDataShopItem != null)
			{
				// NEW
				if (!saveDataShopItem.IsLineup(m_uiShopWindow.shopId) || m_itemInfoPrev.m_isNew)
				{
					// 表示済にする
					saveDataShopItem.SetLineup(m_uiShopWindow.shopId);
					m_itemInfoPrev.m_isNew = false;
					int index = m_itemList.FindIndex((x) => { return x == m_itemInfoPrev; });
					if (index >= 0)
					{
						UiShopItemListItem item = m_infiniteScrollView.GetScrollItem(index) as UiShopItemListItem;
						if (item != null)
						{
							item.UpdateItem(index);
						}
					}
				}
			}
		}

		/// <summary>
		/// Collects every row with a positive quantity across all nine lists, so selections on
		/// hidden tabs are included.
		/// </summary>
		public List<ShopItemInfo> GetSelectedItemInfoList()
		{
			List<ShopItemInfo> returnItems = new List<ShopItemInfo>();
			for (int i = 0; i < m_itemLists.Length; ++i)
			{
				returnItems.AddRange(GetSelectedItemInfoList(m_itemLists[i]));
			}
			return returnItems;
		}

		List<ShopItemInfo> GetSelectedItemInfoList(List<ShopItemInfo> list)
		{
			return list.FindAll((x) => { return x.GetNum() > 0; });
		}

		/// <summary>
		/// Sums the buy price of every row in every list; rows at quantity 0 add nothing.
		/// </summary>
		public int GetTotalPriceBuy()
		{
			int price = 0;
			for (int i = 0; i < m_itemLists.Length; ++i)
			{
				price += GetTotalPriceBuy(m_itemLists[i]);
			}
			return price;
		}

		int GetTotalPriceBuy(List<ShopItemInfo> list)
		{
			int price = 0;
			for (int i = 0; i < list.Count; i++)
			{
				price += list[i].GetPriceBuy();
			}
			return price;
		}

		/// <summary>
		/// Sums chosen quantities over the tabs a trade shop of this window type uses: the three
		/// spritnite tabs for Magic and Consumption for Food. Any other window type gives 0.
		/// </summary>
		public int GetTotalNumTrade()
		{
			var num = 0;
			switch (m_uiShopWindow.type)
			{
				case UiShopWindow.Type.Magic:
					for (int i = 0; i < m_itemLists[(int)Category.SpritniteCommand].Count; ++i)
					{
						num += m_itemLists[(int)Category.SpritniteCommand][i].GetNum();
					}
					for (int i = 0; i < m_itemLists[(int)Category.SpritniteCounter].Count; ++i)
					{
						num += m_itemLists[(int)Category.SpritniteCounter][i].GetNum();
					}
					for (int i = 0; i < m_itemLists[(int)Category.SpritniteSetsuna].Count; ++i)
					{
						num += m_itemLists[(int)Category.SpritniteSetsuna][i].GetNum();
					}
					break;
				case UiShopWindow.Type.Food:
					for (int i = 0; i < m_itemLists[(int)Category.Consumption].Count; ++i)
					{
						num += m_itemLists[(int)Category.Consumption][i].GetNum();
					}
					break;
			}
			return num;
		}

		public int GetTotalPriceSell()
		{
			int price = 0;
			for (int i = 0; i < m_itemLists.Length; ++i)
			{
				price += GetTotalPriceSell(m_itemLists[i]);
			}
			return price;
		}

		int GetTotalPriceSell(List<ShopItemInfo> list)
		{
			int price = 0;
			for (int i = 0; i < list.Count; i++)
			{
				price += list[i].GetPriceSell();
			}
			return price;
		}

		/// <summary>
		/// Largest quantity of this trade entry that the owned materials can cover. Owned counts
		/// are gathered per material slot up to the first empty id, and the amounts used by other
		/// selected rows sharing a material are taken away. Units are then subtracted one at a time
		/// until a material goes negative or the item's possession max is passed. Example: 10
		/// owned, 2 used elsewhere, 3 per unit leaves 8, which allows 2.
		/// </summary>
		public int GetMaxTradeNum(ShopItemInfo item)
		{
			if (item == null)
			{
				return 0;
			}
			// 素材所持数列挙
			List<int> materialTotalNums = new List<int>();
			for (int i = 0; i < item.m_shopData.m_materialItemId.Length; ++i)
			{
				string id = item.m_shopData.m_materialItemId[i];
				// An empty id ends the material slots; later slots are ignored.
				if (id.IsNullOrEmpty())
				{
					break;
				}
				Item itemMaterial = SingletonMonoBehaviour<ItemManager>.instance.GetItem(id);
				if (itemMaterial == null)
				{
					continue;
				}
				materialTotalNums.Add(itemMaterial.possessionNumber);
			}
			// 現状リストのアイテム交換素材を考慮に入れる
			List<ShopItemInfo> list = GetSelectedItemInfoList();
			for (int i = 0; i < list.Count; ++i)
			{
				ShopItemInfo info = list[i];
				if (info == item)
				{
					continue;
				}
				for (int j = 0; j < info.m_shopData.m_materialItemId.Length; ++j)
				{
					string id = info.m_shopData.m_materialItemId[j];
					int num = info.m_shopData.m_materialItemNum[j] * info.GetNum();
					if (id.IsNullOrEmpty())
					{
						continue;
					}
					for (int k = 0; k < item.m_shopData.m_materialItemId.Length; ++k)
					{
						if (id == item.m_shopData.m_materialItemId[k])
						{
							// Another row's use of a shared material reduces the budget for the
							// matching slot of this entry.
							materialTotalNums[k] -= num;
							break;
						}
					}
				}
			}
			// 素材所持数で最大交換数を算出
			int max = 0;
			// Each pass reserves one more unit; max counts the passes that stayed non-negative.
			for (; max <= item.m_item.possessionMax; ++max)
			{
				bool isOver = false;
				for (int j = 0; j < materialTotalNums.Count; ++j)
				{
					materialTotalNums[j] -= item.m_shopData.m_materialItemNum[j];
					if (materialTotalNums[j] < 0)
					{
						isOver = true;
					}
				}
				if (isOver)
				{
					break;
				}
			}
			return max;
		}

		/// <summary>
		/// Removes rows from the lists while keeping the cursor sensible. It snapshots the current
		/// list, removes each row from whichever list holds it, resizes the scroll view and
		/// redraws. It then reselects the same row, or the first later row from the snapshot that
		/// survived, or else the last row. When the target is out of view it scrolls there first.
		/// </summary>
		public void RemoveItemInfo(List<ShopItemInfo> infoList)
		{
			ShopItemInfo selectingInfo = GetSelectingItemInfo();
			List<ShopItemInfo> listBeforeRemove = new List<ShopItemInfo>();
			listBeforeRemove.AddRange(m_itemList);
			for (int i = 0; i < infoList.Count; ++i)
			{
				RemoveItemInfo(infoList[i]);
			}
			int scrollCount = UnityEngine.Mathf.CeilToInt((float)m_itemList.Count / m_scrollItemBase.selectUiNum);
			m_infiniteScrollView.SetItemMaxCount(scrollCount);
			UpdateItemListText();
			// 選択項目再設定
			if (selectingInfo == null || m_itemList.Count <= 0)
			{
				// 0なので選択項目なし
				SetSelectUi(null);
				return;
			}
			int index = m_itemList.FindIndex((x) => { return x == selectingInfo; });
			if (index < 0)
			{
				// リストから消えたので次の項目を探す
				int predictionNextIndex = listBeforeRemove.FindIndex((x) => { return x == selectingInfo; });
				for (int i = predictionNextIndex + 1; i < listBeforeRemove.Count; ++i)
				{
					index = m_itemList.FindIndex((x) => { return x == listBeforeRemove[i]; });
					if (index >= 0)
					{
						break;
					}
				}
				if (index < 0)
				{
					// 見つからない場合は末尾項目を選択
					index = m_itemList.Count - 1;
				}
			}
			UiShopItemListItem item = m_infiniteScrollView.GetScrollItem(index) as UiShopItemListItem;
			if (item != null)
			{
				// そのまま表示できる場所にいるならそこを選択
				SetSelectUi(item.m_selectUis[0], false);
			}
			else
			{
				// いないなら再度スクロール
				m_infiniteScrollView.Scroll(index);
				item = m_infiniteScrollView.GetScrollItem(index) as UiShopItemListItem;
				if (item != null)
				{
					SetSelectUi(item.m_selectUis[0], false);
				}
			}
		}

		/// <summary>
		/// A row object belongs to one list, so the search stops after the first successful
		/// removal.
		/// </summary>
		void RemoveItemInfo(ShopItemInfo info)
		{
			for (int i = 0; i < m_itemLists.Length; ++i)
			{
				if (m_itemLists[i].Remove(info))
				{
					break;
				}
			}
		}

		/// <summary>
		/// Shows only the cursor at index; an index outside the array hides all of them.
		/// </summary>
		public void ChangeCursor(int index)
		{
			for (int i = 0; i < m_goCursors.Length; ++i)
			{
				m_goCursors[i].SetActive(i == index);
			}
		}
	}
}
