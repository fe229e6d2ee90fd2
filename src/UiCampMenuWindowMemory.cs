/*
 * Runs the camp menu's memory window. It lists the placements stored in the currently chosen saved
 * floor-passive list and lets the player switch each one on or off, sort the list, move between
 * saved lists and rename the list. Open builds the list through InitializeScrollView and plays the
 * open animation. Update then polls input every frame: click callbacks only raise flags, which
 * Update reads after base.Update runs. Toggles are written straight into the save data, while a
 * sort reaches the saved lists only through ApplySortSaveData, which runs when switching lists or
 * closing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiCampMenuWindowMemory : UiBaseWindow
	{
		/// <summary>
		/// The sort select window's index is cast straight to this enum, so the member order must
		/// match that window's entries; a value other than Id or ArtifactId falls through
		/// UpdateSort's switch and leaves the order as it is.
		/// </summary>
		private enum Sort
		{
			Id,
			ArtifactId,
			Max
		}

		//長押しで名前変更
		private const float BUTTON_PRESS_TIME_NAME_CHANGE	= 2.0f;

		[SerializeField]
		private UiSelectableController				m_btnBack			= null;
		[SerializeField]
		private UiSelectableController				m_btnSort			= null;
		[SerializeField]
		private UiCampMenuWindow					m_uiCampMenuWindow	= null;
		[SerializeField]
		private Text								m_txtDescription	= null;
		[SerializeField]
		private UiCampMenuMemoryMap					m_uiCampMenuMemoryMap	= null;

		[SerializeField]
		private Text								m_txtName			= null;
		[SerializeField]
		private UiSelectableController				m_btnName			= null;
		[SerializeField]
		private UiSelectableController				m_btnListLeft		= null;
		[SerializeField]
		private UiSelectableController				m_btnListRight		= null;
		[SerializeField]
		private Image[]								m_imgPages			= null;
		[SerializeField]
		private UiSortSelectWindow					m_uiSortSelectWindow= null;
		[SerializeField]
		private UiInfiniteScrollItemBase			m_scrollItemBase	= null;
		[SerializeField]
		private UiAutoScrollToSelectedItem			m_uiAutoScrollToSelectedItem = null;
		
		private bool								m_isWaitUpdate			= false;
		private UiSelectableController				m_clickedUi				= null;
		private UiCampMenuMemoryFloorPassiveListItem m_clickedItem			= null;
		/// <summary>
		/// The last entry whose description was shown. UpdateDescription compares against it so the
		/// text, tone and map highlight are rebuilt only when the selection moves to another entry.
		/// </summary>
		private FloorPassiveInfo					m_prevFloorPassive		= null;
		/// <summary>
		/// Entries of the current saved list, in display order. Update, UpdateDescription and the
		/// click handler look entries up by the selected scroll item's index. InitializeScrollView
		/// replaces the list, UpdateSort reorders it in place, and Close clears it.
		/// </summary>
		private List<FloorPassiveInfo>				m_floorPassiveList		= new List<FloorPassiveInfo>();
		/// <summary>
		/// Seconds the name button has been held, summed from the game's delta time; it is reset on
		/// release and on Open.
		/// </summary>
		private float								m_nameButtonPressedTime	= 0.0f;

		/// <summary>
		/// Set by UpdateSort and cleared by ApplySortSaveData, so the saved lists are rewritten
		/// only if a sort happened since the last save.
		/// </summary>
		private bool								m_isSorted				= false;
		/// <summary>
		/// Raised by the click callbacks during base.Update and read later in the same Update.
		/// </summary>
		private bool								m_isInputListLeft		= false;
		private bool								m_isInputListRight		= false;
		private bool								m_isInputBack			= false;
		private bool								m_isInputSort			= false;

		public override bool showing{ get{ return gameObject.activeSelf; } }
		public List<FloorPassiveInfo> floorPassiveList{ get{ return m_floorPassiveList; } }
		public bool playingAnimation{ get{ return animCtrl.playing == true; } }

		/// <summary>
		/// One displayed entry: its key in the save dictionary, its saved on/off state, whether its
		/// area currently allows it, and the artifact master data used for the description and for
		/// sorting.
		/// </summary>
		public class FloorPassiveInfo
		{
			public string				m_placementId;
			public bool					m_enable;
			public bool					m_enableArea;
			public MstArtifactData.Param	m_artifactParam;
		}

		protected override void Awake()
		{
			base.Awake();

			m_btnBack.DisableSelect();
			m_btnSort.DisableSelect();
			m_btnName.DisableSelect();
			m_btnListLeft.DisableSelect();
			m_btnListRight.DisableSelect();

			AddInputToClickUi(KeyConfig.L1, m_btnListLeft );
			AddInputToClickUi(KeyConfig.R1, m_btnListRight );
			AddInputToClickUi(KeyConfig.Cross, m_btnBack );
			AddInputToClickUi(KeyConfig.Triangle, m_btnSort );

			AddClickUiAction(m_btnName, OnBtnNameClicked);
			AddClickUiAction(m_btnListLeft, OnBtnListLeftClicked);
			AddClickUiAction(m_btnListRight, OnBtnListRightClicked);
			AddClickUiAction(m_btnBack, OnBtnBackClicked);
			AddClickUiAction(m_btnSort, OnBtnSortClicked);

			//スクロールビューの初期化
			int itemNum	= Mathf.CeilToInt((float)m_floorPassiveList.Count / m_scrollItemBase.selectUiNum);
			// The list is still empty at this point, so the scroll view starts with zero items;
			// InitializeScrollView sizes it again on Open.
			m_infiniteScrollView.Initialize(itemNum);
			SetScrollItemClickUiAction(OnBtnFloorPassiveClicked);

			// The window starts hidden, and Open shows it.
			SetActive(false);

			m_btnBack.seIdClicked		= 1;
			m_btnListLeft.seIdClicked	= 4;
			m_btnListRight.seIdClicked	= 4;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
		}

		protected override void Update()
		{
			// The flags are cleared before any of the early returns below, so a flag raised in an
			// earlier frame cannot act in a later one.
			m_isInputListLeft	= false;
			m_isInputListRight	= false;
			m_isInputBack		= false;
			m_isInputSort		= false;

			// While text input is active, the help window is hidden and no input is handled;
			// NameChangeFlow relies on this to block the window during renaming.
			if(SingletonMonoBehaviour<UiManager>.instance.isInputText == true)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
				return;
			}

			if(m_uiSortSelectWindow.showing == true) { return; }
			if(m_uiCampMenuWindow.isPlayingChildAnimation == true) { return; }

			// The help type stays on the plain variant unless a list entry is selected and its
			// area allows it. In that case it shows the enable or disable variant, depending on
			// the entry's current state.
			UiButtonHelpWindow.Type buttonHelpType = UiButtonHelpWindow.Type.CampMemoryFloorPassive;
			if(selectingUi != null)
			{
				UiCampMenuMemoryFloorPassiveListItem item = selectingUi.m_parentScrollItem as UiCampMenuMemoryFloorPassiveListItem;
				if(item != null)
				{
					FloorPassiveInfo	info = m_floorPassiveList[item.index];
					if(info.m_enableArea == true)
					{
						if(info.m_enable == true)
						{
							buttonHelpType	= UiButtonHelpWindow.Type.CampMemoryFloorPassiveEnable;
						}
						else
						{
							buttonHelpType	= UiButtonHelpWindow.Type.CampMemoryFloorPassiveDisable;
						}
					}
				}
			}
			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(buttonHelpType);
			
			if(m_isWaitUpdate == true)
			{
				m_isWaitUpdate = false;
				return;
			}

			// Holding the button builds up time toward the 2-second threshold. At 60 frames per
			// second, with a delta of about 0.0167, the threshold is reached around the 120th held
			// frame.
			if(m_btnName.pressed )
			{
				m_nameButtonPressedTime += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
			}
			else
			{
				m_nameButtonPressedTime = 0.0f;
			}

			if(SingletonMonoBehaviour<UiManager>.instance.IsInputButton(KeyConfig.Square ) == true ||
				m_nameButtonPressedTime >= BUTTON_PRESS_TIME_NAME_CHANGE)
			{
				// Square or a long hold starts the rename flow and ends this frame. The dialog
				// then keeps Update blocked through isInputText until it closes.
				StartCoroutine(NameChangeFlow());
				return;
			}

			// Saved so the wrap-around and page-jump code below runs only when base.Update did not
			// already move the selection.
			UiSelectableController prevUi = selectingUi;

			base.Update();

			// Back, right and left each end the frame, so sort and the description refresh are
			// skipped in that frame.
			if(m_isInputBack == true)
			{
				Close();
				return;
			}
			else if(m_isInputListRight == true )
			{
				AddListIndex();
				return;
			}
			else if(m_isInputListLeft == true )
			{
				SubListIndex();
				return;
			}
			else if(prevUi == selectingUi && floorPassiveList.Count > 1 )
			{
				// Reached when a vertical or page key left the selection where it was, which
				// happens at an edge of the list, and only when there is more than one entry.
				if(inputDown == true ||
					inputUp == true ||
					inputR2 == true ||
					repeatR2 == true ||
					inputL2 == true ||
					repeatL2 == true )
				{
					// Finds the selected button's column within its row, so the wrap can keep the
					// same column.
					int	 	tmpSelectIndex	= 0;
					for(int i = 0; i < selectingUi.m_parentScrollItem.m_selectUis.Length; ++i)
					{
						if(selectingUi == selectingUi.m_parentScrollItem.m_selectUis[i])
						{
							tmpSelectIndex	= i;
							break;
						}
					}

					//端まで来たら反対側へ
					if(inputDown == true)
					{
						// Pressing down at the bottom wraps to row 0, in the same column.
						if(m_infiniteScrollView != null)
						{
							m_infiniteScrollView.Scroll(0, true);
							UiCampMenuMemoryFloorPassiveListItem firstItem = m_infiniteScrollView.GetScrollItem(0) as UiCampMenuMemoryFloorPassiveListItem;
							if(firstItem != null)
							{
								SetSelectUi(firstItem.m_selectUis[tmpSelectIndex], true);
							}
						}
					}
					else if(inputUp == true && m_infiniteScrollView != null)
					{
						// Index of the last row. For example, 7 entries at 3 per row give (7-1)/3
						// = 2.
						int	lastItemIndex	= (floorPassiveList.Count - 1) / m_scrollItemBase.selectUiNum;
						m_infiniteScrollView.Scroll(lastItemIndex, true);
						UiCampMenuMemoryFloorPassiveListItem lastItem = m_infiniteScrollView.GetScrollItem(lastItemIndex) as UiCampMenuMemoryFloorPassiveListItem;
						if(lastItem != null)
						{
							// The last row may be only partly filled, so the code searches
							// leftward from the same column for the first active button. With 7
							// entries at 3 per row, only column 0 of row 2 is active, so a cursor
							// in column 2 lands on column 0.
							for(int i = tmpSelectIndex; i >= 0; --i)
							{
								if(lastItem.m_selectUis[i].isActiveAndEnabled == true)
								{
									SetSelectUi(lastItem.m_selectUis[i], true);
									break;
								}
							}
						}
					}

					//ページ送り
					if(inputR2 == true || repeatR2 == true)
					{
						// Paging forward moves by the number of visible rows and clamps to the
						// last row. For example, at row 3 with 5 visible rows out of 6, 3+5=8 is
						// clamped to 5. The first button of the target row is selected.
						int	nextIndex	= selectingUi.m_parentScrollItem.index;
						nextIndex		+= m_infiniteScrollView.displayItemNum;
						nextIndex		= Mathf.Min(nextIndex, m_infiniteScrollView.itemMaxCount - 1);
						m_infiniteScrollView.Scroll(nextIndex, true);
						SetSelectUi(m_infiniteScrollView.GetScrollItem(nextIndex).m_selectUis[0], true);
						m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
					}
					else if(inputL2 == true || repeatL2 == true)
					{
						// Paging back moves by the number of visible rows and clamps to row 0,
						// again selecting the row's first button.
						int	nextIndex	= selectingUi.m_parentScrollItem.index;
						nextIndex		-= m_infiniteScrollView.displayItemNum;
						nextIndex		= Mathf.Max(nextIndex, 0);
						m_infiniteScrollView.Scroll(nextIndex, true);
						SetSelectUi(m_infiniteScrollView.GetScrollItem(nextIndex).m_selectUis[0], true);
						m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
					}
				}
			}

			if(m_isInputSort == true)
			{
				// A negative index from the sort window means the window was cancelled, and the
				// order is left alone.
				m_uiSortSelectWindow.Open((index) =>
					{
						if(index < 0) { return; }
						UpdateSort((Sort)index);
					}
				);
			}

			// Runs on every frame that gets this far; the m_prevFloorPassive check keeps it cheap
			// while the selection stays the same.
			UpdateDescription();
		}

		private void OnBtnBackClicked(UiSelectableController clickedUi)
		{
			m_isInputBack	= true;
		}

		private void OnBtnSortClicked(UiSelectableController clickedUi)
		{
			m_isInputSort	= true;
		}

		private void OnBtnNameClicked(UiSelectableController clickedUi)
		{
		}

		private void OnBtnListLeftClicked(UiSelectableController clickedUi)
		{
			m_isInputListLeft	= true;
		}

		private void OnBtnListRightClicked(UiSelectableController clickedUi)
		{
			m_isInputListRight	= true;
		}

		/// <summary>
		/// Toggles the clicked entry and writes the new state straight into the current saved
		/// list's dictionary, so unlike a sort it needs no later save step. It then refreshes the
		/// description tone, the map highlight and the rows.
		/// </summary>
		private void OnBtnFloorPassiveClicked(UiSelectableController clickedUi)
		{
			UiCampMenuMemoryFloorPassiveListItem item = clickedUi.m_parentScrollItem as UiCampMenuMemoryFloorPassiveListItem;
			if(item == null) { return; }

			FloorPassiveInfo info = m_floorPassiveList[item.index];
			info.m_enable = !info.m_enable;

			//セーブ
			SaveDataManager.FloorPassive floorPassive = SingletonMonoBehaviour<SaveDataManager>.instance.GetFloorPassive(SingletonMonoBehaviour<SaveDataManager>.instance.floorPassiveIndex);
			floorPassive.m_enableDic[info.m_placementId] = info.m_enable;

			// The description is greyed unless the entry is both switched on and allowed in its
			// area.
			SetEnableToneDownDescription(!( info.m_enable && info.m_enableArea) );

			SetSelectedFloorPassive(info.m_placementId);

			UpdateScrollView();
		}

		public override void SetActive(bool active)
		{
			base.SetActive(active);
		}

		public void Open()
		{
			// Ignored while already shown or while an animation is playing, so repeated presses
			// cannot restart it.
			if(showing == true || animCtrl != null && animCtrl.playing == true ){ return;}

			//安全用
			m_isInputSort	= false;

			m_prevFloorPassive	= null;
			m_nameButtonPressedTime = 0.0f;
			// The name button accepts clicks only while the window is open; Close disables it
			// again.
			m_btnName.EnableClick();

			m_isSorted	= false;

			//初期化
			SetActive(true);
			m_uiCampMenuMemoryMap.Open();
			InitializeScrollView();
			UpdatePage();

			m_uiCampMenuWindow.OpenMenuName(UiCampMenuWindow.Menu.Memory);
			m_uiCampMenuWindow.CloseCharacterInformation();
			SingletonMonoBehaviour<UiManager>.instance.uiEnergyWindow.Close();
			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
			m_uiCampMenuWindow.CloseOtherInformation();

			PlayAnimationOpen();
		}

		public void Close(bool isOpenTop = true)
		{
			if( showing == false || (animCtrl != null && animCtrl.playing == true ) ){return;}

			// These recalculations run on every close, whether or not anything was toggled.
			SingletonMonoBehaviour<GameManager>.instance.UpdateArtifactEnable();
			SingletonMonoBehaviour<FieldPartyManager>.instance.UpdateWeaponCalcCorrectParameter();
			SingletonMonoBehaviour<FieldPartyManager>.instance.UpdateGuardCalcCorrectParameter();

			//ソート結果の保存
			ApplySortSaveData();

			//初期化
			m_floorPassiveList.Clear();
			m_btnName.DisableClick();
			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();

			//安全用
			m_isInputSort	= false;
			
			//キャンプトップへ
			if(isOpenTop == true)
			{
				// Passing false closes the window without reopening the camp top menu.
				m_uiCampMenuWindow.uiCampMenuWindowTop.Open(UiCampMenuWindowTop.MenuButton.Memory);
			}
			
			// The window stays active until the close animation finishes or is cancelled;
			// OnFinishOrCancelClose then hides it.
			PlayAnimationClose();
		}

		private void PlayAnimationOpen()
		{
			// The same callback is passed for both finish and cancel, so both outcomes end the
			// same way.
			animCtrl.Play("MenuMemory@open", false, 0.0f, 1.0f, 0.0f, null, OnFinishOrCancelOpen, OnFinishOrCancelOpen);
		}

		private void OnFinishOrCancelOpen()
		{
		}

		private void PlayAnimationClose()
		{
			animCtrl.Play("MenuMemory@close", false, 0.0f, 1.0f, 0.0f, null, OnFinishOrCancelClose, OnFinishOrCancelClose);
		}

		private void OnFinishOrCancelClose()
		{
			SetActive(false);
		}

		private void InitializeScrollView()
		{
			bool isEnable = true;

			//リスト名表示
			UpdateListNameText();

			// Reads the list chosen by floorPassiveIndex, which is why AddListIndex and
			// SubListIndex change that index before calling this method.
			SaveDataManager.FloorPassive floorPassive = SingletonMonoBehaviour<SaveDataManager>.instance.GetFloorPassive(SingletonMonoBehaviour<SaveDataManager>.instance.floorPassiveIndex );

			// The display order follows the dictionary's enumeration order, which
			// ApplySortSaveData rewrites to keep a sort.
			List<string> placementIdList = new List<string>(floorPassive.m_enableDic.Keys);

			List<FloorPassiveInfo> tmpFloorPassivedList = new List<FloorPassiveInfo>();
			for(int i = 0 ; i < placementIdList.Count ; i ++ )
			{
				string	placementId		= placementIdList[i];
				// Placements with no artifact id are skipped, so the displayed list can be shorter
				// than the saved dictionary.
				string	artifactId = SingletonMonoBehaviour<SaveDataManager>.instance.GetLostPointArtifactId(placementId);
				//LostPointのartifactを現仕様では合致しないモードがあるのでスキップ（暫定仕様）
				if(artifactId.IsNullOrEmpty())
					continue;

				FloorPassiveInfo info = new FloorPassiveInfo();
				info.m_placementId	= placementId;
				info.m_artifactParam= SingletonMonoBehaviour<MasterDataManager>.instance.GetArtifactData(artifactId);
				info.m_enable		= floorPassive.m_enableDic[placementId];

				//エリア有効判定
				MstLostPointPlacementData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetLostPointPlacementDataFromId(info.m_placementId );
				// An entry counts as area-enabled only if its placement master data exists and the
				// generator allows its area under the current dungeon, colosseum and moon-area
				// state.
				info.m_enableArea	= param != null &&
										SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableFloorPassive(param.m_areaId, ExDungeonDataManager.IsExDungeon(), ColosseumDataManager.IsColosseum(), SingletonMonoBehaviour<GameManager>.instance.IsMoonAreaId()) == isEnable;

				tmpFloorPassivedList.Add( info);
			}

			m_floorPassiveList	= tmpFloorPassivedList;

			//スクロールビューの初期化
			int itemNum	= Mathf.CeilToInt((float)m_floorPassiveList.Count / m_scrollItemBase.selectUiNum);
			// The row count rounds up. For example, 7 entries at 3 per row give ceil(7/3) = 3
			// rows.
			m_infiniteScrollView.Initialize(itemNum);
			SetDefaultSelectUi();

			UpdateDescription();
		}

		private void UpdateScrollView()
		{
			//スクロールビューの更新
			int nextItemNum	= Mathf.CeilToInt((float)m_floorPassiveList.Count / m_scrollItemBase.selectUiNum);
			// Recomputes the row count the same way as at initialization, then redraws every
			// pooled row at its current index so that toggles and a new order appear.
			m_infiniteScrollView.SetItemMaxCount(nextItemNum);

			//更新
			for(int i = 0 ; i < m_infiniteScrollView.m_scrollItemList.Count; ++ i)
			{
				UiCampMenuMemoryFloorPassiveListItem item = m_infiniteScrollView.m_scrollItemList[i] as UiCampMenuMemoryFloorPassiveListItem;
				if(item != null)
				{
					item.UpdateItem(item.index);
				}
			}
		}

		private void SetDefaultSelectUi(FloorPassiveInfo item = null)
		{
			// With an empty list, the default UI is selected instead of a row.
			if(floorPassiveList.Count <= 0)
			{
				SetSelectUi(m_defaultSelectUi, false );
				return;
			}

			if(item == null)
			{
				item = floorPassiveList[0];
			}
			SetSelectScrollItem(item);
		}

		private UiCampMenuMemoryFloorPassiveListItem GetScrollItem(FloorPassiveInfo item)
		{
			// An entry's row is its list position divided by the number of entries per row; for
			// example, position 7 at 3 per row is row 2.
			UiCampMenuMemoryFloorPassiveListItem scrollItem = m_infiniteScrollView.GetScrollItem(m_floorPassiveList.IndexOf(item) / m_scrollItemBase.selectUiNum) as UiCampMenuMemoryFloorPassiveListItem;
			if(scrollItem == null) { return null; }
			return scrollItem;
		}

		private void SetSelectScrollItem(FloorPassiveInfo item)
		{
			UiCampMenuMemoryFloorPassiveListItem scrollItem = GetScrollItem(item);

			//アイテムに収まっている場合
			if(scrollItem != null)
			{
				SetSelectUi(scrollItem.m_selectUis[0], false);
			}
			//収まっていない場合リセットをかける
			else
			{
				// If the row is not available, the view is scrolled to it and the lookup is tried
				// again. Both branches select the row's first button, not the entry's own column.
				m_infiniteScrollView.Scroll(m_floorPassiveList.IndexOf(item) / m_scrollItemBase.selectUiNum, true);
				scrollItem = GetScrollItem(item);
				if(scrollItem != null)
				{
					SetSelectUi(scrollItem.m_selectUis[0], false);
				}
			}
			m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
			m_infiniteScrollView.UpdateItems(false);
		}

		private void SetSelectScrollItem(int index)
		{
			// Out-of-range indexes are clamped to the first or last entry.
			index	= Mathf.Clamp(index, 0, floorPassiveList.Count - 1);
			SetSelectScrollItem(floorPassiveList[index]);
		}

		private void UpdateDescription()
		{
			//アイテムを選択していない
			if(selectingUi == null )
			{
				// Clearing the cache makes the description rebuild the next time a row is
				// selected.
				m_prevFloorPassive	= null;
				SetDescription(string.Empty);
				return;
			}

			UiCampMenuMemoryFloorPassiveListItem item	= selectingUi.m_parentScrollItem as UiCampMenuMemoryFloorPassiveListItem;

			if(item != null)
			{
				FloorPassiveInfo floorPassive = floorPassiveList[item.index];

				// Only a change of entry rebuilds the text, tone and highlight, which is why the
				// click handler refreshes the tone itself after a toggle.
				if(m_prevFloorPassive != floorPassive)
				{
					//説明
					string description	= UiCommon.GetArtifactDescriptionText(floorPassive.m_artifactParam.m_id, false);
					SetDescription(description );

					//薄く表示させる
					SetEnableToneDownDescription(!( floorPassive.m_enable && floorPassive.m_enableArea) );

					//LostPoint(MemoryMap)側にも反映
					SetSelectedFloorPassive(floorPassive.m_placementId);

					m_prevFloorPassive	= floorPassive;
				}
			}
		}

		private void SetDescription(string text)
		{
			m_txtDescription.text	= text;
		}

		/// <summary>
		/// True shows the text in grey, and false shows it in white.
		/// </summary>
		private void SetEnableToneDownDescription(bool isEnable)
		{
			if(isEnable)
			{
				UiCommon.SetColor(m_txtDescription, UiCommon.ColorType.Gray);
			}
			else
			{
				UiCommon.SetColor(m_txtDescription, UiCommon.ColorType.White);
			}
		}

		private bool IsEnableSort()
		{
			return true;
		}

		/// <summary>ソート</summary>
		private void UpdateSort(Sort sort)
		{
			// Each entry is paired with its current position, so ties in the compare functions
			// fall back to the old order. This keeps the sort stable even though List.Sort is not.
			List<KeyValuePair<int,FloorPassiveInfo>> floorPassiveInfoList = new List<KeyValuePair<int, FloorPassiveInfo>>();
			for(int i = 0; i < m_floorPassiveList.Count; ++i)
			{
				KeyValuePair<int,FloorPassiveInfo> pair = new KeyValuePair<int,FloorPassiveInfo>(i, m_floorPassiveList[i]);
				floorPassiveInfoList.Add(pair);
			}

			switch(sort)
			{
				case Sort.Id:
					floorPassiveInfoList.Sort(SortId);
					break;

				case Sort.ArtifactId:
					floorPassiveInfoList.Sort(SortArtifactId);
					break;
			}

			for(int i = 0; i < m_floorPassiveList.Count; ++i)
			{
				// Sorted values are written back into the same list object, so the list keeps its
				// count and identity.
				m_floorPassiveList[i]	= floorPassiveInfoList[i].Value;
			}

			UpdateScrollView();
			m_isSorted	= true;	//ソート
		}

		/// <summary>ソート</summary>
		private int SortId(KeyValuePair<int, FloorPassiveInfo> a, KeyValuePair<int, FloorPassiveInfo> b)
		{
			// Placement ids are compared as strings with culture-sensitive CompareTo, so an id of
			// "10" sorts before "9".
			int retVal	= a.Value.m_placementId.CompareTo(b.Value.m_placementId);
			if(retVal == 0)
			{
				return a.Key.CompareTo(b.Key);
			}
			return retVal;
		}

		/// <summary>ソート</summary>
		private int SortArtifactId(KeyValuePair<int, FloorPassiveInfo> a, KeyValuePair<int, FloorPassiveInfo> b)
		{
			// Entries with equal artifact ids, such as two placements holding the same artifact,
			// keep their previous relative order.
			int retVal = a.Value.m_artifactParam.m_id.CompareTo(b.Value.m_artifactParam.m_id);
			if(retVal == 0)
			{
				return a.Key.CompareTo(b.Key);
			}
			return retVal;
		}

		private void ApplySortSaveData()
		{
			//ソートした順番すべてのリストを保存する
			if(m_isSorted == true)
			{
				// Rewrites every saved list, not just the current one, in the current display
				// order; each list's own on/off values are kept, only key order changes. Ids a
				// list lacks are passed over, and ids not in the display list keep their entries
				// after the sorted ones.
				for(int i = 0; i < 3; ++i)
				{
					SaveDataManager.FloorPassive floorPassive = SingletonMonoBehaviour<SaveDataManager>.instance.GetFloorPassive(i);
					Dictionary<string,bool>	tmpEnableDic	= new Dictionary<string, bool>();

					for(int j = 0; j < m_floorPassiveList.Count; ++j)
					{
						string placementId	= m_floorPassiveList[j].m_placementId;
						bool enable;
						if(floorPassive.m_enableDic.TryGetValue(placementId, out enable))
						{
							tmpEnableDic.Add(placementId, enable);
						}
					}

					foreach(KeyValuePair<string,bool> pair in floorPassive.m_enableDic)
					{
						if(!tmpEnableDic.ContainsKey(pair.Key))
						{
							tmpEnableDic.Add(pair.Key, pair.Value);
						}
					}

					floorPassive.m_enableDic	= tmpEnableDic;
				}
				// Cleared so the saved lists are rewritten again only after another sort.
				m_isSorted	= false;
			}
		}

		private void UpdateListNameText()
		{
			m_txtName.text = UiCommon.GetFloorPassiveListName();
		}

		private IEnumerator NameChangeFlow()
		{
			SingletonMonoBehaviour<UiManager>.instance.InputFloorPassiveName();
			SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);

			// Suspends the coroutine until the text input ends, then refreshes the displayed list
			// name.
			yield return new WaitWhile(()=> { return SingletonMonoBehaviour<UiManager>.instance.isInputText == true; });

			//リスト名表示
			UpdateListNameText();
			yield break;
		}
		
		private void AddListIndex()
		{
			//ページ数が1の場合、処理しない
			if( SingletonMonoBehaviour<GameManager>.instance.GetFloorPassiveListNumber() <= 1 ) { return; }

			//ソート結果の保存
			ApplySortSaveData();
			
			// Wraps forward: at the last list index it returns to 0; for example, with 3 lists,
			// index 2 goes to 0.
			if(SingletonMonoBehaviour<SaveDataManager>.instance.floorPassiveIndex >= SingletonMonoBehaviour<GameManager>.instance.GetFloorPassiveListNumber() -1 )
			{
				SingletonMonoBehaviour<SaveDataManager>.instance.floorPassiveIndex = 0;
			}
			else
			{
				++SingletonMonoBehaviour<SaveDataManager>.instance.floorPassiveIndex;
			}

			// Rebuilds the display from the newly chosen list, replacing the current entries and
			// moving the selection to the first entry.
			InitializeScrollView();
			UpdatePage();
		}

		private void SubListIndex()
		{
			//ページ数が1の場合、処理しない
			if( SingletonMonoBehaviour<GameManager>.instance.GetFloorPassiveListNumber() <= 1 ) { return; }

			//ソート結果の保存
			ApplySortSaveData();

			// Wraps backward: from index 0 it goes to the last list; for example, with 3 lists it
			// goes to index 2.
			if(SingletonMonoBehaviour<SaveDataManager>.instance.floorPassiveIndex <= 0 )
			{
				SingletonMonoBehaviour<SaveDataManager>.instance.floorPassiveIndex = SingletonMonoBehaviour<GameManager>.instance.GetFloorPassiveListNumber() -1;
			}
			else
			{
				--SingletonMonoBehaviour<SaveDataManager>.instance.floorPassiveIndex;
			}

			InitializeScrollView();
			UpdatePage();
		}

		private void UpdatePage()
		{
			// With exactly one list, no page markers are shown. Otherwise, markers up to the list
			// count are shown, with the current list's marker in white and the rest in grey, and
			// any extra marker images are hidden.
			if(SingletonMonoBehaviour<GameManager>.instance.GetFloorPassiveListNumber() == 1)
			{
				for(int i = 0; i < m_imgPages.Length; ++i)
				{
					m_imgPages[i].gameObject.SetActive(false);
				}
				return;
			}

			for(int i = 0; i < m_imgPages.Length; ++i)
			{
				Image img = m_imgPages[i];
				if(i >= SingletonMonoBehaviour<GameManager>.instance.GetFloorPassiveListNumber())
				{
					img.gameObject.SetActive(false);
					continue;
				}
				img.gameObject.SetActive(true);

				if(i == SingletonMonoBehaviour<SaveDataManager>.instance.floorPassiveIndex)
				{
					UiCommon.SetColor(img, UiCommon.ColorType.White);
				}
				else
				{
					UiCommon.SetColor(img, UiCommon.ColorType.Gray);
				}
			}
		}

		public void SetSelectedFloorPassive(string placementId)
		{
			// Called by the click handler and by UpdateDescription, so the map's highlighted lost
			// point follows the selected entry.
			m_uiCampMenuMemoryMap.SetSelectedLostPoint(placementId);
		}
	}
}
