/*
 * Runs a shop window for moving a special effect from one item to another, as a five-step flow:
 * pick a source item, pick one of its effects, pick a destination item, pick a slot on it, then
 * view the result. Update reads input for the current step and calls SetState to move forward or
 * back. SetState opens the matching item list and sets the cursor and description for each step.
 * The shared m_inherit fields carry the choices between steps, and UiShopWindow's inherit detail
 * calls OnCloseInherit when it closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiShopWindowInherit : UiBaseWindow
	{
		//==========================================================================================
		// UNITY
		//==========================================================================================
		protected override void Awake()
		{
			base.Awake();
			// The window starts hidden and shows only when Open is called. The Cross key is routed
			// to the close button, so a Cross press sets m_isClickedClose through
			// OnBtnCloseClicked.
			SetActive(false);
			AddInputToClickUi(KeyConfig.Cross, m_btnClose);
			AddClickUiAction(m_btnClose, OnBtnCloseClicked);
			m_btnClose.DisableSelect();
			m_btnClose.seIdClicked = 1;
		}

		//==========================================================================================
		protected override void Update()
		{
			// クリックした確認
			m_isClickedClose = false;

			// ウィンドウが開いている場合はなにもしない
			if (SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.showing) return;

			// アイテム詳細が開いているので続行しない
			if (m_uiShopWindow.IsShowingStrengtheningDetail()) return;

			// While an effect is being picked, the frame ends inside this switch and base.Update
			// never runs. Cross then backs out one step instead of acting as the close button.
			switch (m_state) {
				case State.SrcEffect: {
					int index = m_uiShopWindow.GetSelectedSpecialEffectIndex();
					if (index >= 0) {
						MstSpecialEffectData.Param param = ItemCommon.GetSpecialEffect(m_item, index);
						// A null param means the source item has no effect at the picked index, so
						// the choice is refused and the state stays as it is.
						if (param == null) {
							SingletonMonoBehaviour<SoundManager>.instance.PlaySe(3);
							return;
						}
						m_inheritSrcIndex = index;
						SetState(State.Dst);
						SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);
					} else if (SingletonMonoBehaviour<UiManager>.instance.IsInputButton(KeyConfig.Cross)) {
						// Resetting to -1 clears the source pick. SetState(Src) does not reopen
						// the list coming from SrcEffect, so the list and its scroll stay as they
						// were.
						m_inheritSrcIndex = -1;
						SetState(State.Src);
						SingletonMonoBehaviour<SoundManager>.instance.PlaySe(1);
					}
					return;
				}
				case State.DstEffect: {
					int index = m_uiShopWindow.GetSelectedSpecialEffectIndex();
					if (index >= 0) {
						MstSpecialEffectData.Param param = ItemCommon.GetSpecialEffect(m_inheritSrcItem, m_inheritSrcIndex);
						// The destination slot is checked against the source effect. A slot that
						// cannot take that effect keeps the player in DstEffect.
						if (!ItemCommon.IsEnableSetSpecialEffect(m_inheritDstItem, param, index)) {
							SingletonMonoBehaviour<SoundManager>.instance.PlaySe(3);
							return;
						}
						m_inheritDstIndex = index;
						SetState(State.Result);
						SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);
					} else if (SingletonMonoBehaviour<UiManager>.instance.IsInputButton(KeyConfig.Cross)) {
						m_inheritDstIndex = -1;
						SetState(State.Dst);
						SingletonMonoBehaviour<SoundManager>.instance.PlaySe(1);
					}
					return;
				}
			}

			// m_isClickedClose was cleared at the top of this frame, so only a close click
			// recorded during this base.Update call is acted on below.
			base.Update();

			if (m_isClickedClose) {
				// Close steps back from Dst to Src and closes the window from Src. In other states
				// the click is ignored, though the frame still returns.
				switch (m_state) {
					case State.Dst: {
						SetState(State.Src);
						break;
					}
					case State.Src: {
						Close();
						break;
					}
				}
				return;
			}

			UiShopWindowItemList.ShopItemInfo itemInfo = m_uiShopWindow.GetItemListClickedItem();
			if (itemInfo != null) {
				switch (m_state) {
					case State.Src: {
						m_inheritSrcItem = itemInfo.m_item;
						SetState(State.SrcEffect);
						break;
					}
					case State.Dst: {
						// Items flagged disabled in the destination list are refused before they
						// are stored, so m_inheritDstItem only holds items that could be picked.
						if (itemInfo.m_disable) {
							SingletonMonoBehaviour<SoundManager>.instance.PlaySe(3);
							return;
						}
						m_inheritDstItem = itemInfo.m_item;
						SetState(State.DstEffect);
						break;
					}
				}
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);
			}

			UpdateItemInformation();
		}

		//==========================================================================================
		void OnBtnCloseClicked(UiSelectableController clickedUi)
		{
			m_isClickedClose = true;
		}

		/// <summary>
		/// Callback passed to OpenInheritDetail. After a completed inherit, the flow restarts at
		/// Src and the list info is refreshed. Otherwise it returns to Dst, and because the old
		/// state is Result, the destination list is kept as is.
		/// </summary>
		void OnCloseInherit(bool isStrengthened)
		{
			SetActive(true);

			m_uiShopWindow.SetActiveItemList(true);

			if (isStrengthened) {
				SetState(State.Src);
				m_uiShopWindow.UpdateItemListSelectingItemInformations();
			} else {
				SetState(State.Dst);
			}
		}

		//==========================================================================================
		// MEMBER METHODS
		//==========================================================================================
		public override bool showing
		{
			get { return gameObject.activeSelf; }
		}

		//==========================================================================================
		public override void SetActive(bool active)
		{
			base.SetActive(active);
		}

		//==========================================================================================
		public void Open()
		{
			// A second Open call, or one during an animation, is ignored.
			if (showing || animCtrl != null && animCtrl.playing) {
				return;
			}

			// Clearing m_item makes UpdateItemInformation see a change and refresh the status
			// panel for whatever item is selected.
			m_item = null;

			SetActive(true);

			// Setting m_state before SetState makes oldState Src. This forces the source list to
			// open fresh and skips the scroll to a leftover m_inheritSrcItem from an earlier
			// session.
			m_state = State.Src;
			SetState(State.Src);

			m_uiShopWindow.SetActiveMoney(false, false, false);

			UpdateItemInformation();

			SingletonMonoBehaviour<UiManager>.instance.BackgroundBlurOn();
		}
		public void Close()
		{
			if (!showing || animCtrl != null && animCtrl.playing) {
				return;
			}

			m_item = null;

			SetActive(false);

			SetSelectUi(m_defaultSelectUi, false);

			m_uiShopWindow.CloseItemList();
			m_uiShopWindow.CloseEquipmentStatus();
			m_uiShopWindow.CloseSpecialEffectInformation();

			SingletonMonoBehaviour<UiManager>.instance.BackgroundBlurOff();

			// Updates are turned back on here because the effect-picking states turn them off, and
			// the shared list must not stay frozen for other shop windows.
			m_uiShopWindow.SetItemListEnableUpdate(true);

			m_uiShopWindowTop.Open(false);
		}

		private void SetState(State state)
		{
			State oldState = m_state;

			m_state = state;

			switch (m_state) {
				case State.Src: {
					// Coming from SrcEffect, the source list is still open, so it is reused. Any
					// other step closes the current list and opens the source list.
					if (oldState != State.SrcEffect) {
						m_uiShopWindow.CloseItemList();
						m_uiShopWindow.OpenItemList(UiShopWindowItemList.Type.InheritSrc);
					}
					m_uiShopWindow.EndSelectSpecialEffectIndex();
					m_uiShopWindow.SetItemListEnableUpdate(true);
					m_uiShopWindow.ChangeItemListCursor(0);
					// Coming back from Dst or Result, the list scrolls to the item picked earlier
					// so the player lands on it again.
					if (oldState == State.Dst || oldState == State.Result) {
						m_uiShopWindow.ScrollItemList(m_inheritSrcItem, false);
					}
					m_txtDescription.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0446", false);
					break;
				}
				case State.SrcEffect: {
					m_uiShopWindow.StartSelectSpecialEffectIndex();
					m_uiShopWindow.SetItemListEnableUpdate(false);
					m_uiShopWindow.ChangeItemListCursor(1);
					break;
				}
				case State.Dst: {
					// The destination list depends on the source item. Weapons get the weapon list
					// and anything else gets the guard list. It is reopened only when coming from
					// Src, not when backing out of DstEffect or Result.
					if (oldState != State.DstEffect && oldState != State.Result) {
						m_uiShopWindow.CloseItemList();
						if (m_inheritSrcItem.category == ItemCategory.Weapon) {
							m_uiShopWindow.OpenItemList(UiShopWindowItemList.Type.InheritDstWeapon);
						} else {
							m_uiShopWindow.OpenItemList(UiShopWindowItemList.Type.InheritDstGuard);
						}
					}
					m_uiShopWindow.EndSelectSpecialEffectIndex();
					m_uiShopWindow.SetItemListEnableUpdate(true);
					m_uiShopWindow.ChangeItemListCursor(0);
					m_txtDescription.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0447", false);
					break;
				}
				case State.DstEffect: {
					m_uiShopWindow.StartSelectSpecialEffectIndex();
					m_uiShopWindow.SetItemListEnableUpdate(false);
					m_uiShopWindow.ChangeItemListCursor(1);
					break;
				}
				case State.Result: {
					// Hands every chosen item and index to the detail view. Control comes back
					// only through the OnCloseInherit callback.
					m_uiShopWindow.OpenInheritDetail(m_inheritDstItem, m_inheritDstIndex, m_inheritSrcItem, m_inheritSrcIndex, OnCloseInherit);
					m_uiShopWindow.SetEnableUpdateSpecialEffectInformation(false);
					break;
				}
			}
		}

		private void UpdateItemInformation()
		{
			UiShopWindowItemList.ShopItemInfo itemInfo = m_uiShopWindow.GetItemListSelectingItem();
			if (itemInfo != null) {
				Item item = m_item;
				m_item = itemInfo.m_item;
				// The object casts force a reference comparison, which bypasses any overloaded
				// equality. The status panel is refreshed only when the selected item actually
				// changes.
				if ((object)item != (object)m_item) {
					SetItemStatus();
				}
			}
		}

		void SetItemStatus()
		{
			m_uiShopWindow.SetEquipmentStatusItem(m_item, true);
		}
		//==========================================================================================
		// VARIABLES
		//==========================================================================================
		[SerializeField] Text m_txtDescription;
		[SerializeField] UiSelectableController m_btnClose;

		[SerializeField] UiShopWindow m_uiShopWindow;
		[SerializeField] UiShopWindowTop m_uiShopWindowTop;

		//==========================================================================================
		State m_state;

		/// <summary>
		/// The item whose status is shown right now. This can differ from the chosen source or
		/// destination.
		/// </summary>
		Item m_item;

		Item m_inheritSrcItem;
		/// <summary>
		/// -1 when no effect is chosen. The index is set only after ItemCommon.GetSpecialEffect
		/// returns a non-null param.
		/// </summary>
		int m_inheritSrcIndex;
		Item m_inheritDstItem;
		int m_inheritDstIndex;

		bool m_isClickedClose;

		//==========================================================================================
		public enum State
		{
			/// <summary>
			/// Dst is first, so a new instance starts with m_state equal to Dst until Open sets it
			/// to Src.
			/// </summary>
			Dst,
			DstEffect,
			Src,
			SrcEffect,
			Result
		}
		//==========================================================================================
		public Item inheritSrcItem { get { return m_inheritSrcItem; } }
		public int inheritSrcIndex { get { return m_inheritSrcIndex; } }
		public Item inheritDstItem { get { return m_inheritDstItem; } }
	}
}
