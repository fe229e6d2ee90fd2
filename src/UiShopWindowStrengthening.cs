/*
 * Drives the strengthening screen between the shop's item list and the special-effect view. Open
 * records the mode, hides the money display and turns background blur on. Each frame, Update
 * watches the list for a click and hands the clicked item to UiShopWindowSpecialEffect with a
 * mode-specific close callback, then hides this window and the list. That callback shows both
 * again and, when the item was changed, refreshes the list, material and status texts. Close
 * undoes Open's panels and returns to the shop top window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// ショップウィンドウ強化
	/// </summary>
	public class UiShopWindowStrengthening : UiBaseWindow
	{
		#region シリアライズ項目.

		[SerializeField] private UiSelectableController m_btnClose;
		[SerializeField] private UiShopWindow m_uiShopWindow;
		[SerializeField] private UiShopWindowTop m_uiShopWindowTop;
		[SerializeField] private UiShopWindowSpecialEffect m_uiShopWindowSpecialEffect;

		#endregion シリアライズ項目.

		/// <summary>
		/// Picks the special-effect mode Update uses for a clicked item, and which close callback
		/// runs afterwards.
		/// </summary>
		public enum Type
		{
			SpecialEffect,
			Inherit,
		}
		private Type	m_type;
		/// <summary>
		/// Holds the list's last selected item, compared by reference in UpdateItemInformation so
		/// SetItemStatus runs only when the selection changes. Open and Close set it to null, so
		/// the next refresh with a non-null selected item rewrites the status.
		/// </summary>
		private Item	m_item;
		/// <summary>
		/// Written when a click in Inherit mode opens the effect view, then passed to it as the
		/// item to work on.
		/// </summary>
		private Item	m_inheritDstItem;

		public override bool showing
		{
			get
			{
				return gameObject.activeSelf;
			}
		}

		#region unity.

		protected override void Awake()
		{
			base.Awake();

			SetActive(false);

			AddInputToClickUi(KeyConfig.Cross, m_btnClose);
			AddClickUiAction(m_btnClose, OnBtnCloseClicked);
			m_btnClose.DisableSelect();
			m_btnClose.seIdClicked = 1;
		}
		protected override void Update()
		{
			// All input is skipped while a talk window or the strengthening detail is up, so the
			// close key and list clicks don't reach this window underneath.
			if(SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.showing)
			{
				return;
			}
			if(m_uiShopWindow.IsShowingStrengtheningDetail())
			{
				return;
			}

			base.Update();

			var clickedItem = m_uiShopWindow.GetItemListClickedItem();
			if(clickedItem != null)
			{
				switch(m_type)
				{
				case Type.SpecialEffect:
					m_uiShopWindowSpecialEffect.Open(clickedItem.m_item, UiShopWindowSpecialEffect.Type.Strengthning, OnCloseSpecialEffect);
					m_uiShopWindow.CloseSpecialEffectInformation();
					break;
				case Type.Inherit:
					m_inheritDstItem = clickedItem.m_item;
					m_uiShopWindowSpecialEffect.Open(m_inheritDstItem, UiShopWindowSpecialEffect.Type.Inherit, OnCloseInherit);
					break;
				}
				// This window and the list stay hidden until OnCloseSpecialEffect or
				// OnCloseInherit activates them again.
				SetActive(false);
				m_uiShopWindow.SetActiveItemList(false);
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);
			}
			// Runs every frame, even on a click frame, so the status panel follows the cursor in
			// the list.
			UpdateItemInformation();
		}

		#endregion unity.

		#region イベント.

		/// <summary>
		/// x選択.
		/// </summary>
		private void OnBtnCloseClicked(UiSelectableController clickedUi)
		{
			Close();
		}

		/// <summary>
		/// エフェクト表示閉;
		/// </summary>
		private void OnCloseSpecialEffect(bool isStrengthened)
		{
			// When isStrengthened is true the item changed, so list text, material counts, status
			// and effect info are rebuilt; the selected-item info is refreshed either way.
			SetActive(true);
			m_uiShopWindow.SetActiveItemList(true);

			m_uiShopWindow.OpenSpecialEffectInformation();
			m_uiShopWindow.OpenEquipmentStatus();

			if(isStrengthened)
			{
				m_uiShopWindow.UpdateItemListText();
				m_uiShopWindow.UpdateMaterialInformationText();
				SetItemStatus();
				m_uiShopWindow.UpdateSpecialEffectInformation();
			}

			m_uiShopWindow.UpdateItemListSelectingItemInformations();
		}

		/// <summary>
		/// 引継表示閉;
		/// </summary>
		private void OnCloseInherit(bool isStrengthened)
		{
			SetActive(true);
			m_uiShopWindow.SetActiveItemList(true);
			// After an inheritance the whole list is rebuilt, not only its text.
			if(isStrengthened)
			{
				m_uiShopWindow.InitializeItemList();
				m_uiShopWindow.UpdateMaterialInformationText();
				m_uiShopWindow.UpdateSpecialEffectInformation();
			}
		}

		#endregion イベント.

		/// <summary>
		/// アクティブ指定.
		/// </summary>
		public override void SetActive(bool active)
		{
			base.SetActive(active);
		}

		/// <summary>
		/// 開く;
		/// </summary>
		public void Open(Type type)
		{
			// Ignored while already shown or while an open or close animation plays, so repeated
			// presses can't run the setup twice.
			if(showing || (animCtrl != null && animCtrl.playing)) return;

			m_type = type;

			m_item		= null;

			SetActive(true);
			switch(m_type)
			{
			case Type.SpecialEffect:
				// Only SpecialEffect mode opens the item list here; Inherit leaves the list as it
				// is.
				m_uiShopWindow.OpenItemList(UiShopWindowItemList.Type.Strengthening);
				break;
			case Type.Inherit:
				break;
			}
			m_uiShopWindow.SetActiveMoney(false, false, false);
			UpdateItemInformation();
			SingletonMonoBehaviour<UiManager>.instance.BackgroundBlurOn();
		}

		/// <summary>
		/// 閉じる；
		/// </summary>
		public void Close()
		{
			// Ignored while hidden or animating; otherwise closes the list, status and effect
			// panels, turns the blur off and reopens the shop top window.
			if(!showing || (animCtrl != null && animCtrl.playing)) return;

			m_item		= null;

			SetActive(false);
			SetSelectUi(m_defaultSelectUi, false);
			m_uiShopWindow.CloseItemList();
			m_uiShopWindow.CloseEquipmentStatus();
			m_uiShopWindow.CloseSpecialEffectInformation();
			SingletonMonoBehaviour<UiManager>.instance.BackgroundBlurOff();
			m_uiShopWindowTop.Open(false);
		}

		/// <summary>
		/// 装備アイテム情報更新.
		/// </summary>
		private void UpdateItemInformation()
		{
			var selectingItem = m_uiShopWindow.GetItemListSelectingItem();
			if(selectingItem != null)
			{
				Item old = m_item;
				m_item = selectingItem.m_item;
				if(old != m_item)
				{
					SetItemStatus();
				}
			}
		}

		/// <summary>
		/// ステータス設定.
		/// </summary>
		private void SetItemStatus()
		{
			m_uiShopWindow.SetEquipmentStatusItem(m_item, true);
		}
	}
}
