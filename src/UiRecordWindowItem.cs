/*
 * Drives the item page of the record screen. It shows a scrollable list of the entries handed to
 * Open, and each frame it follows the cursor to update the description, detail, stat, resistance
 * and fish-size panes on the shared UiRecordWindow. A Normal/Viewer state lets weapon entries
 * enter a viewer mode that hides the text panes, and the back input either leaves that mode or
 * closes the page. When the cursor leaves an entry, or the page closes, that entry is marked
 * browsed in save data and in the record window's cached lists, so its list item can redraw. Open
 * must run before Update, because Update reads itemInfoList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Garveto.ExcelDefine;

namespace Garveto
{
	public class UiRecordWindowItem : UiBaseWindow
	{
		/// <summary>
		/// Normal shows the description and stat panes. Viewer is entered through the viewer button
		/// on a weapon and hides those panes until back is pressed.
		/// </summary>
		private enum State
		{
			Normal,
			Viewer
		}

		[SerializeField]
		private UiSelectableController m_btnViewer;

		[SerializeField]
		private GameObject m_goStatus;

		[SerializeField]
		private Text[] m_txtStatus;

		[SerializeField]
		private Text[] m_txtStatusValue;

		[SerializeField]
		private GameObject m_goEquipmentResist;

		[SerializeField]
		private Text[] m_txtResistElements;

		[SerializeField]
		private Text[] m_txtResistDebuffs;

		[SerializeField]
		private GameObject m_goFishSize;

		[SerializeField]
		private Text m_txtFishSize;

		[SerializeField]
		private UiInfiniteScrollItemBase m_scrollItemBase;

		[SerializeField]
		private UiRecordWindow m_uiRecordWindow;

		[SerializeField]
		private UiAutoScrollToSelectedItem m_uiAutoScrollToSelectedItem;

		private UiRecordWindowItem.State m_state;

		private Action m_onClose;

		/// <summary>
		/// Id of the entry under the cursor; empty means nothing is selected and makes
		/// UpdateDescription hide every pane. Open clears it so that the first frame's selection
		/// always counts as a change.
		/// </summary>
		private string m_selectingId;

		/// <summary>
		/// The viewer button callback sets this during base.Update, and the state switch later in
		/// the same Update reads it. It is reset at the start of every frame, so a click counts
		/// only once.
		/// </summary>
		private bool m_isClickedViewer;

		/// <summary>
		/// List index selected at the end of the previous frame, or -1. Comparing it with the
		/// current index tells Update when the cursor has left an entry that should be marked
		/// browsed.
		/// </summary>
		private int m_selectedIndex = -1;

		/// <summary>
		/// True only while the described entry is a weapon. Update uses it to pick which button
		/// help to show.
		/// </summary>
		private bool m_enableViewerMode;

		public override bool showing
		{
			get
			{
				return base.gameObject.activeSelf;
			}
		}

		public List<UiRecordWindow.ItemInfo> itemInfoList
		{
			get;
			private set;
		}

		public string selectingId
		{
			get
			{
				return this.m_selectingId;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			base.SetActive(false);
			// Triangle presses go to the viewer button. The button is made unselectable so cursor
			// movement skips it, and UpdateDescription enables its click only for weapons.
			base.AddInputToClickUi(KeyConfig.Triangle, this.m_btnViewer);
			base.AddClickUiAction(this.m_btnViewer, new Action<UiSelectableController>(this.OnBtnViewerClicked));
			this.m_btnViewer.DisableSelect();
			base.SetScrollItemClickUiAction(new Action<UiSelectableController>(this.OnBtnListItemClicked));
			// The list starts empty; Open fills it with the real entry count.
			this.m_infiniteScrollView.Initialize(0);
		}

		protected override void Update()
		{
			// Cleared before anything else, so only a click raised by this frame's base.Update
			// reaches the state switch below.
			this.m_isClickedViewer = false;
			// While the camp menu plays a child animation, no input, selection change or browsed
			// tracking is processed.
			if (SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.isPlayingChildAnimation)
			{
				return;
			}
			// Remembered so the wrap and page inputs below act only when base.Update did not move
			// the cursor this frame.
			UiSelectableController selectingUiPrev = base.selectingUi;
			base.Update();
			// The help bar shows the viewer-mode prompts for weapons and the category-switch
			// prompt otherwise.
			if (this.m_enableViewerMode)
			{
				if (this.m_state != UiRecordWindowItem.State.Viewer)
				{
					SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.RecordViewMode);
				}
				else
				{
					SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.RecordViewModeEnd);
				}
			}
			else
			{
				SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.ListSwitchCategory);
			}
			if (base.selectingUi != null)
			{
				UiRecordItemListItem uiRecordItemListItem = base.selectingUi.m_parentScrollItem as UiRecordItemListItem;
				if (uiRecordItemListItem != null)
				{
					// The index guard skips scroll items that point past the current list.
					if (uiRecordItemListItem.index < this.itemInfoList.Count)
					{
						string id = this.itemInfoList[uiRecordItemListItem.index].m_id;
						// UpdateDescription runs only when the selected id changes, not every
						// frame.
						if (id != this.m_selectingId)
						{
							this.m_selectingId = id;
							this.UpdateDescription();
						}
					}
				}
			}
			if (selectingUiPrev == base.selectingUi)
			{
				if (this.itemInfoList.Count > 1)
				{
					// With the cursor unmoved, a down press wraps to the first entry and an up
					// press wraps to the last. A list of one entry has nothing to wrap.
					if (this.inputDown)
					{
						this.m_infiniteScrollView.Scroll(0, true);
						UiRecordItemListItem firstListItem = this.m_infiniteScrollView.GetScrollItem(0) as UiRecordItemListItem;
						if (firstListItem != null)
						{
							base.SetSelectUi(firstListItem.m_selectUis[0], true);
						}
					}
					else if (this.inputUp)
					{
						int lastIndex = this.itemInfoList.Count - 1;
						this.m_infiniteScrollView.Scroll(lastIndex, true);
						UiRecordItemListItem lastListItem = this.m_infiniteScrollView.GetScrollItem(lastIndex) as UiRecordItemListItem;
						if (lastListItem != null)
						{
							base.SetSelectUi(lastListItem.m_selectUis[0], true);
						}
					}
					if (this.inputR2 || this.repeatR2)
					{
						// Pages forward by one visible screenful, clamped to the last item. For
						// example, with 8 items shown and 20 in total, index 3 goes to 11 and
						// index 15 goes to 19.
						int nextPageIndex = base.selectingUi.m_parentScrollItem.index;
						nextPageIndex += this.m_infiniteScrollView.displayItemNum;
						nextPageIndex = Mathf.Min(nextPageIndex, this.m_infiniteScrollView.itemMaxCount - 1);
						this.m_infiniteScrollView.Scroll(nextPageIndex, true);
						base.SetSelectUi(this.m_infiniteScrollView.GetScrollItem(nextPageIndex).m_selectUis[0], true);
						this.m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
					}
					else if (this.inputL2 || this.repeatL2)
					{
						// Pages back the same way, clamped at 0. For example, with 8 items shown,
						// index 5 goes to 0.
						int prevPageIndex = base.selectingUi.m_parentScrollItem.index;
						prevPageIndex -= this.m_infiniteScrollView.displayItemNum;
						prevPageIndex = Mathf.Max(prevPageIndex, 0);
						this.m_infiniteScrollView.Scroll(prevPageIndex, true);
						base.SetSelectUi(this.m_infiniteScrollView.GetScrollItem(prevPageIndex).m_selectUis[0], true);
						this.m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
					}
				}
			}
			switch (this.m_state)
			{
			case UiRecordWindowItem.State.Normal:
				// In Normal, back closes the page. The return skips this frame's browsed tracking
				// because Close does it itself.
				if (this.m_uiRecordWindow.isClickedBack)
				{
					SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.CANCEL);
					this.Close(false);
					return;
				}
				// The viewer click switches to Viewer and redraws the panes for that state.
				if (this.m_isClickedViewer)
				{
					this.m_state = UiRecordWindowItem.State.Viewer;
					this.UpdateDescription();
					SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.DECIDE);
					return;
				}
				break;
			case UiRecordWindowItem.State.Viewer:
				// In Viewer, back returns to Normal instead of closing the page.
				if (this.m_uiRecordWindow.isClickedBack)
				{
					this.m_state = UiRecordWindowItem.State.Normal;
					this.UpdateDescription();
					SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.CANCEL);
					return;
				}
				break;
			}
			// When the cursor has moved, or nothing is selected, the entry selected last frame is
			// marked browsed. An entry therefore counts as browsed once the cursor leaves it.
			if (base.selectingUi == null || this.m_selectedIndex != base.selectingUi.m_parentScrollItem.index)
			{
				this.UpdateBrowsed();
			}
			// Unity's implicit bool check treats a missing controller as no selection, which is
			// stored as -1.
			this.m_selectedIndex = ((!base.selectingUi) ? -1 : base.selectingUi.m_parentScrollItem.index);
		}

		private void OnBtnListItemClicked(UiSelectableController clickedUi)
		{
		}

		private void OnBtnViewerClicked(UiSelectableController clickedUi)
		{
			this.m_isClickedViewer = true;
		}

		/// <summary>
		/// Does nothing when the page is already showing. Passing isInit as false keeps the current
		/// scroll list and selection instead of rebuilding them. Clearing the selected id and index
		/// makes the first Update treat its selection as new, and UpdateDescription here hides
		/// every pane until then.
		/// </summary>
		public void Open(List<UiRecordWindow.ItemInfo> infoList, Action onClose = null, bool isInit = true)
		{
			if (this.showing)
			{
				return;
			}
			this.itemInfoList = infoList;
			this.m_state = UiRecordWindowItem.State.Normal;
			this.m_onClose = onClose;
			base.SetActive(true);
			if (isInit)
			{
				this.InitializeScrollView(0);
			}
			this.m_enableViewerMode = false;
			this.m_selectedIndex = -1;
			this.m_selectingId = string.Empty;
			this.UpdateDescription();
		}

		/// <summary>
		/// Marks the entry under the cursor browsed before hiding, then runs the close callback
		/// unless disableOnClose is set. The callback is then dropped so it runs at most once per
		/// Open.
		/// </summary>
		public void Close(bool disableOnClose = false)
		{
			if (!this.showing)
			{
				return;
			}
			this.UpdateBrowsed();
			base.SetActive(false);
			if (!disableOnClose)
			{
				this.m_onClose.Call();
			}
			this.m_onClose = null;
		}

		/// <summary>
		/// Toggles the scroll view, and whether the first selectable of each pooled list item can
		/// be selected and clicked.
		/// </summary>
		private void SetActiveScrollView(bool isActive)
		{
			this.m_scrollRect.gameObject.SetActive(isActive);
			for (int i = 0; i < this.m_infiniteScrollView.m_scrollItemList.Count; i++)
			{
				UiSelectableController uiSelectableController = this.m_infiniteScrollView.m_scrollItemList[i].m_selectUis[0];
				if (isActive)
				{
					uiSelectableController.EnableSelect();
					uiSelectableController.EnableClick();
				}
				else
				{
					uiSelectableController.DisableSelect();
					uiSelectableController.DisableClick();
				}
			}
		}

		/// <summary>
		/// Rebuilds the list for itemInfoList and selects the pooled item at selectIndex, which
		/// must exist in m_scrollItemList. An empty list clears the selection.
		/// </summary>
		private void InitializeScrollView(int selectIndex = 0)
		{
			this.SetActiveScrollView(true);
			this.m_infiniteScrollView.Initialize(this.itemInfoList.Count);
			if (this.itemInfoList.Count > 0)
			{
				base.SetSelectUi(this.m_infiniteScrollView.m_scrollItemList[selectIndex].m_selectUis[0], false);
			}
			else
			{
				base.SetSelectUi(null, false);
			}
		}

		/// <summary>
		/// Redraws every pane for m_selectingId and m_state. The first switch picks the detail,
		/// status, resistance and fish panes by item category. The second decides whether the
		/// viewer button and viewer mode are available, which only weapons get.
		/// </summary>
		private void UpdateDescription()
		{
			if (string.IsNullOrEmpty(this.m_selectingId))
			{
				this.m_btnViewer.gameObject.SetActive(false);
				this.m_btnViewer.DisableClick();
				this.m_uiRecordWindow.CloseDescription();
				this.m_uiRecordWindow.CloseDetail();
				this.m_goStatus.SetActive(false);
				this.m_goEquipmentResist.SetActive(false);
				this.CloseFishSize();
				return;
			}
			// The item is built from its id to read its category and parameters.
			Item item = new Item();
			item.Initialize(this.m_selectingId);
			// The description pane is shown only outside Viewer.
			if (this.m_state != UiRecordWindowItem.State.Viewer)
			{
				this.m_uiRecordWindow.OpenDescription(this.m_selectingId, true);
			}
			else
			{
				this.m_uiRecordWindow.CloseDescription();
			}
			switch (item.category)
			{
			case ItemCategory.Weapon:
				// Weapons show detail and attack stats in Normal and hide them in Viewer.
				switch (this.m_state)
				{
				case UiRecordWindowItem.State.Normal:
					this.m_uiRecordWindow.OpenDetail(this.m_selectingId);
					this.UpdateStatus(item);
					break;
				case UiRecordWindowItem.State.Viewer:
					this.m_uiRecordWindow.CloseDetail();
					this.m_goStatus.SetActive(false);
					break;
				}
				this.m_goEquipmentResist.SetActive(false);
				this.CloseFishSize();
				break;
			case ItemCategory.Guard:
				// Guard detail, status and resistances are opened only in Normal.
				if (this.m_state == UiRecordWindowItem.State.Normal)
				{
					this.m_uiRecordWindow.OpenDetail(this.m_selectingId);
					this.m_goEquipmentResist.SetActive(true);
					this.UpdateStatus(item);
				}
				this.CloseFishSize();
				break;
			case ItemCategory.Ingredient:
				this.m_goStatus.SetActive(false);
				this.m_goEquipmentResist.SetActive(false);
				this.m_uiRecordWindow.CloseDetail();
				{
					ItemIngredientParameter ingredientParameter = item.GetParameter<ItemIngredientParameter>();
					// Fish ingredients show the best recorded fish size from the save data.
					if ((IngredientType)ingredientParameter.masterData.m_ingredientType == IngredientType.Fish)
					{
						this.OpenFishSize(this.m_selectingId);
					}
					else
					{
						this.CloseFishSize();
					}
				}
				break;
			case ItemCategory.Consumption:
				this.m_uiRecordWindow.CloseDetail();
				this.m_goStatus.SetActive(false);
				this.m_goEquipmentResist.SetActive(false);
				this.CloseFishSize();
				break;
			// Spritnite detail opens in either state; UpdateStatus decides whether the status pane
			// stays visible.
			case ItemCategory.Spritnite:
				this.m_uiRecordWindow.OpenDetail(this.m_selectingId);
				this.UpdateStatus(item);
				this.m_goEquipmentResist.SetActive(false);
				this.CloseFishSize();
				break;
			default:
				this.m_uiRecordWindow.CloseDetail();
				this.m_goStatus.SetActive(false);
				this.m_goEquipmentResist.SetActive(false);
				this.CloseFishSize();
				break;
			}
			switch (item.category)
			{
			case ItemCategory.Weapon:
				this.m_btnViewer.gameObject.SetActive(true);
				this.m_btnViewer.EnableClick();
				this.m_enableViewerMode = true;
				break;
			case ItemCategory.Guard:
				this.m_btnViewer.gameObject.SetActive(false);
				this.m_btnViewer.DisableClick();
				this.m_enableViewerMode = false;
				break;
			default:
				this.m_btnViewer.gameObject.SetActive(false);
				this.m_enableViewerMode = false;
				this.m_btnViewer.DisableClick();
				break;
			}
		}

		/// <summary>
		/// Fills the two-row status pane, with label texts from static text data and values from
		/// the item's master data. Weapons show minimum physical and magical attack. Guards show
		/// minimum physical and magical defence plus eight element and eight debuff resistances, so
		/// those text arrays need at least eight entries each. Other categories fall to the empty
		/// default case.
		/// </summary>
		private void UpdateStatus(Item item)
		{
			switch (item.category)
			{
			case ItemCategory.Weapon:
				this.m_goStatus.SetActive(true);
				this.m_txtStatus[0].text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0057", false);
				this.m_txtStatus[1].text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0059", false);
				{
					ItemWeaponParameter weaponParameter = item.GetParameter<ItemWeaponParameter>();
					if (weaponParameter == null)
					{
						return;
					}
					this.m_txtStatusValue[0].text = weaponParameter.masterData.m_physicalAttackMin.ToString();
					this.m_txtStatusValue[1].text = weaponParameter.masterData.m_magicalAttackMin.ToString();
				}
				break;
			case ItemCategory.Guard:
				this.m_goStatus.SetActive(true);
				this.m_txtStatus[0].text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0058", false);
				this.m_txtStatus[1].text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0060", false);
				{
					ItemGuardParameter guardParameter = item.GetParameter<ItemGuardParameter>();
					if (guardParameter == null)
					{
						return;
					}
					this.m_txtStatusValue[0].text = guardParameter.masterData.m_physicalDefenceMin.ToString();
					this.m_txtStatusValue[1].text = guardParameter.masterData.m_magicalDefenceMin.ToString();
					this.m_txtResistElements[0].text = guardParameter.masterData.m_fireResist.ToString();
					this.m_txtResistElements[1].text = guardParameter.masterData.m_waterResist.ToString();
					this.m_txtResistElements[2].text = guardParameter.masterData.m_windResist.ToString();
					this.m_txtResistElements[3].text = guardParameter.masterData.m_earthResist.ToString();
					this.m_txtResistElements[4].text = guardParameter.masterData.m_thunderResist.ToString();
					this.m_txtResistElements[5].text = guardParameter.masterData.m_holyResist.ToString();
					this.m_txtResistElements[6].text = guardParameter.masterData.m_darkResist.ToString();
					this.m_txtResistElements[7].text = guardParameter.masterData.m_chronoResist.ToString();
					this.m_txtResistDebuffs[0].text = guardParameter.masterData.m_slipResist.ToString();
					this.m_txtResistDebuffs[1].text = guardParameter.masterData.m_confuResist.ToString();
					this.m_txtResistDebuffs[2].text = guardParameter.masterData.m_timeCtrlResist.ToString();
					this.m_txtResistDebuffs[3].text = guardParameter.masterData.m_palsyResist.ToString();
					this.m_txtResistDebuffs[4].text = guardParameter.masterData.m_stoneResist.ToString();
					this.m_txtResistDebuffs[5].text = guardParameter.masterData.m_fearResist.ToString();
					this.m_txtResistDebuffs[6].text = guardParameter.masterData.m_sealedResist.ToString();
					this.m_txtResistDebuffs[7].text = guardParameter.masterData.m_chickenResist.ToString();
				}
				break;
			default:
				break;
			case ItemCategory.Spritnite:
				this.m_txtStatus[0].text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0190", false);
				this.m_txtStatus[1].text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0191", false);
				{
					ItemSpritniteParameter spritniteParameter = item.GetParameter<ItemSpritniteParameter>();
					// Only a command spritnite with skill data shows a status, giving the skill's
					// MP cost and cool turns; any other case hides the pane.
					if (spritniteParameter == null || spritniteParameter.GetSpritniteCategory() != SpritniteCategory.Command)
					{
						this.m_goStatus.SetActive(false);
						return;
					}
					MstSkillData.Param skillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(spritniteParameter.masterData.m_skillId);
					if (skillData == null)
					{
						this.m_goStatus.SetActive(false);
						return;
					}
					this.m_goStatus.SetActive(true);
					this.m_txtStatusValue[0].text = skillData.m_costMp.ToString();
					this.m_txtStatusValue[1].text = skillData.m_coolTurn.ToString();
				}
				break;
			}
		}

		public void OpenFishSize(string itemId)
		{
			this.m_goFishSize.SetActive(true);
			this.m_txtFishSize.text = SingletonMonoBehaviour<SaveDataManager>.instance.GetFishSizeMax(itemId).ToString();
		}

		public void CloseFishSize()
		{
			this.m_goFishSize.SetActive(false);
		}

		/// <summary>
		/// Marks the entry at m_selectedIndex browsed. It does nothing for an out-of-range index or
		/// an entry already flagged. Otherwise the save flag is written through SetRecordBrowsed,
		/// and the same flag is set on the record window's cached list for that category at the
		/// same m_selectedIndex, so the window's copy agrees.
		/// </summary>
		private void UpdateBrowsed()
		{
			if (this.m_selectedIndex < 0 || this.itemInfoList.Count <= this.m_selectedIndex)
			{
				return;
			}
			string id = this.itemInfoList[this.m_selectedIndex].m_id;
			Item item = new Item();
			item.Initialize(id);
			if (this.itemInfoList[this.m_selectedIndex].m_isBrowsed)
			{
				return;
			}
			switch (item.category)
			{
			case ItemCategory.Weapon:
				{
					ItemWeaponParameter weaponParameter = item.GetParameter<ItemWeaponParameter>();
					// Weapons are recorded only when the window keeps a list for the weapon's
					// character id. Otherwise only the local flag set at the end changes.
					if (this.m_uiRecordWindow.weaponInfoDic.ContainsKey(weaponParameter.masterData.m_characterId))
					{
						SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(this.itemInfoList[this.m_selectedIndex].m_id);
						this.m_uiRecordWindow.weaponInfoDic[weaponParameter.masterData.m_characterId][this.m_selectedIndex].m_isBrowsed = true;
					}
					break;
				}
			case ItemCategory.Guard:
				SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(this.itemInfoList[this.m_selectedIndex].m_id);
				this.m_uiRecordWindow.guardInfoList[this.m_selectedIndex].m_isBrowsed = true;
				break;
			case ItemCategory.Consumption:
				{
					ItemConsumptionParameter consumptionParameter = item.GetParameter<ItemConsumptionParameter>();
					// Consumption items go to the food list or the consumption list, depending on
					// isFoodItem.
					if (consumptionParameter.isFoodItem)
					{
						this.m_uiRecordWindow.foodInfoList[this.m_selectedIndex].m_isBrowsed = true;
					}
					else
					{
						this.m_uiRecordWindow.consumptionInfoList[this.m_selectedIndex].m_isBrowsed = true;
					}
					SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(this.itemInfoList[this.m_selectedIndex].m_id);
					break;
				}
			case ItemCategory.Ingredient:
				{
					ItemIngredientParameter ingredientParameter = item.GetParameter<ItemIngredientParameter>();
					// Ingredients are recorded only when the window keeps a list for the
					// ingredient's type.
					if (this.m_uiRecordWindow.ingredientInfoDic.ContainsKey((IngredientType)ingredientParameter.masterData.m_ingredientType))
					{
						SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(this.itemInfoList[this.m_selectedIndex].m_id);
						this.m_uiRecordWindow.ingredientInfoDic[(IngredientType)ingredientParameter.masterData.m_ingredientType][this.m_selectedIndex].m_isBrowsed = true;
					}
					break;
				}
			case ItemCategory.Spritnite:
				{
					ItemSpritniteParameter spritniteParameter = item.GetParameter<ItemSpritniteParameter>();
					switch (spritniteParameter.GetSpritniteCategory())
					{
					case SpritniteCategory.Command:
						// For CP_0007 and CP_0009, after the selected character's entry is marked,
						// the other one's list is searched by id and any match is flagged, since
						// its position there may differ. Any other character is marked only when
						// the dictionary holds a list for it.
						if (this.m_uiRecordWindow.selectSpritniteChara == CharacterId.CP_0007)
						{
							SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(this.itemInfoList[this.m_selectedIndex].m_id);
							this.m_uiRecordWindow.spritniteSkillInfoDic[this.m_uiRecordWindow.selectSpritniteChara][this.m_selectedIndex].m_isBrowsed = true;
							List<UiRecordWindow.ItemInfo> cp0009SkillInfoList = this.m_uiRecordWindow.spritniteSkillInfoDic[CharacterId.CP_0009];
							for (int i = 0; i < cp0009SkillInfoList.Count; i++)
							{
								if (this.itemInfoList[this.m_selectedIndex].m_id == cp0009SkillInfoList[i].m_id)
								{
									cp0009SkillInfoList[i].m_isBrowsed = true;
								}
							}
						}
						else if (this.m_uiRecordWindow.selectSpritniteChara == CharacterId.CP_0009)
						{
							SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(this.itemInfoList[this.m_selectedIndex].m_id);
							this.m_uiRecordWindow.spritniteSkillInfoDic[this.m_uiRecordWindow.selectSpritniteChara][this.m_selectedIndex].m_isBrowsed = true;
							List<UiRecordWindow.ItemInfo> cp0007SkillInfoList = this.m_uiRecordWindow.spritniteSkillInfoDic[CharacterId.CP_0007];
							for (int j = 0; j < cp0007SkillInfoList.Count; j++)
							{
								if (this.itemInfoList[this.m_selectedIndex].m_id == cp0007SkillInfoList[j].m_id)
								{
									cp0007SkillInfoList[j].m_isBrowsed = true;
								}
							}
						}
						else if (this.m_uiRecordWindow.spritniteSkillInfoDic.ContainsKey(this.m_uiRecordWindow.selectSpritniteChara))
						{
							SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(this.itemInfoList[this.m_selectedIndex].m_id);
							this.m_uiRecordWindow.spritniteSkillInfoDic[this.m_uiRecordWindow.selectSpritniteChara][this.m_selectedIndex].m_isBrowsed = true;
						}
						break;
					case SpritniteCategory.Counter:
						// Counter spritnites pair CP_0007 and CP_0009 in the same way as command
						// ones.
						if (this.m_uiRecordWindow.selectSpritniteChara == CharacterId.CP_0007)
						{
							SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(this.itemInfoList[this.m_selectedIndex].m_id);
							this.m_uiRecordWindow.spritniteCounterInfoDic[this.m_uiRecordWindow.selectSpritniteChara][this.m_selectedIndex].m_isBrowsed = true;
							List<UiRecordWindow.ItemInfo> cp0009CounterInfoList = this.m_uiRecordWindow.spritniteCounterInfoDic[CharacterId.CP_0009];
							for (int k = 0; k < cp0009CounterInfoList.Count; k++)
							{
								if (this.itemInfoList[this.m_selectedIndex].m_id == cp0009CounterInfoList[k].m_id)
								{
									cp0009CounterInfoList[k].m_isBrowsed = true;
								}
							}
						}
						else if (this.m_uiRecordWindow.selectSpritniteChara == CharacterId.CP_0009)
						{
							SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(this.itemInfoList[this.m_selectedIndex].m_id);
							this.m_uiRecordWindow.spritniteCounterInfoDic[this.m_uiRecordWindow.selectSpritniteChara][this.m_selectedIndex].m_isBrowsed = true;
							List<UiRecordWindow.ItemInfo> cp0007CounterInfoList = this.m_uiRecordWindow.spritniteCounterInfoDic[CharacterId.CP_0007];
							for (int l = 0; l < cp0007CounterInfoList.Count; l++)
							{
								if (this.itemInfoList[this.m_selectedIndex].m_id == cp0007CounterInfoList[l].m_id)
								{
									cp0007CounterInfoList[l].m_isBrowsed = true;
								}
							}
						}
						else if (this.m_uiRecordWindow.spritniteCounterInfoDic.ContainsKey(this.m_uiRecordWindow.selectSpritniteChara))
						{
							SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(this.itemInfoList[this.m_selectedIndex].m_id);
							this.m_uiRecordWindow.spritniteCounterInfoDic[this.m_uiRecordWindow.selectSpritniteChara][this.m_selectedIndex].m_isBrowsed = true;
						}
						break;
					case SpritniteCategory.Setsuna:
						SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(this.itemInfoList[this.m_selectedIndex].m_id);
						this.m_uiRecordWindow.spritniteSetsunaInfoList[this.m_selectedIndex].m_isBrowsed = true;
						break;
					}
					break;
				}
			case ItemCategory.Material:
				SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(this.itemInfoList[this.m_selectedIndex].m_id);
				this.m_uiRecordWindow.materialInfoList[this.m_selectedIndex].m_isBrowsed = true;
				break;
			case ItemCategory.Valuable:
				SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(this.itemInfoList[this.m_selectedIndex].m_id);
				this.m_uiRecordWindow.valuableInfoList[this.m_selectedIndex].m_isBrowsed = true;
				break;
			case ItemCategory.Memory:
				SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordBrowsed(this.itemInfoList[this.m_selectedIndex].m_id);
				this.m_uiRecordWindow.memoryItemInfoList[this.m_selectedIndex].m_isBrowsed = true;
				break;
			}
			// The local flag is set for every category, including ones with no case above. The
			// list item for the index is then redrawn if GetScrollItem returns one of this type.
			this.itemInfoList[this.m_selectedIndex].m_isBrowsed = true;
			UiRecordItemListItem uiRecordItemListItem = this.m_infiniteScrollView.GetScrollItem(this.m_selectedIndex) as UiRecordItemListItem;
			if (uiRecordItemListItem != null)
			{
				uiRecordItemListItem.UpdateItem(this.m_selectedIndex);
			}
		}
	}
}
