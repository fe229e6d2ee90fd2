/*
 * Shows the confirm-and-result panel for strengthening an item with a material, or for moving one
 * special effect from one item to another. OpenStrengthening or OpenInherit stores the items, slot
 * indices and an onClose callback, fills the destination column (and, for inheritance, the source
 * column), lays them out and shows the shop's decide button. Update waits for the circle key or
 * the decide button, applies the operation through ItemCommon, redraws status and slots, and shows
 * the complete image. While that image is visible, the next circle press closes with true. Close
 * hides the window, passes the result to the callback and clears the stored items.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// ショップウィンドウ強化詳細
	/// </summary>
	public class UiShopWindowStrengtheningDetail : UiBaseWindow
	{
		#region シリアライズ項目.

		[SerializeField] private UiSelectableController m_btnClose;

		[SerializeField] private UiShopWindow m_uiShopWindow;
		[SerializeField] private UiShopWindowStrengthening m_uiShopWindowStrengthening;
		[SerializeField] private UiShopWindowSpecialEffect m_uiShopWindowSpecialEffect;

		[SerializeField] private Image		m_imgSpecialEffect;
		[SerializeField] private Text		m_txtSpecialEffect;
		[SerializeField] private Image		m_imgArrow;
		[SerializeField] private Image		m_imgComplete;
		[SerializeField] private ItemDetail	m_dstItemDetail;
		[SerializeField] private ItemDetail	m_srcItemDetail;
		/// <summary>
		/// Index 0 is the background for ordinary slots and index 1 for the slot that takes part in
		/// inheritance, so the array needs at least two sprites.
		/// </summary>
		[SerializeField] public Sprite[]	m_spriteSpecialEffectBack;

		#endregion シリアライズ項目.

		#region メンバ.
		public enum Type
		{
			Strengthening,
			Inherit
		}
		private Type					m_type;
		/// <summary>
		/// Gets true when Update closes from the completed state; the close button passes false.
		/// </summary>
		private System.Action<bool>		m_onClose;
		private Item		m_item;
		private Item		m_materialItem;
		/// <summary>
		/// Destination slot index that receives the effect; it also picks which destination slot
		/// gets the highlight sprite.
		/// </summary>
		private int			m_inheritDstIndex;
		private Item		m_inheritSrcItem;
		/// <summary>
		/// Source slot index that gives the effect; it is highlighted, and in the preview it is
		/// shown as empty.
		/// </summary>
		private int			m_inheritSrcIndex;
		#endregion メンバ.

		[System.Serializable]
		private class SpecialEffectSlot
		{
			[SerializeField] public Image	m_imgNum;
			[SerializeField] public Text	m_txtEffect;
			[SerializeField] public Image	m_imgBackground;
			private MstSpecialEffectData.Param	m_param;
			public void SetEffect(MstSpecialEffectData.Param param, Sprite sprite)
			{
				m_param = param;
				m_imgBackground.sprite = sprite;

				UpdateSpecialEffectName();

				UiCommon.ColorType type = m_param != null ? UiCommon.ColorType.White : UiCommon.ColorType.Gray;
				UiCommon.SetColor(m_imgNum, type);
				UiCommon.SetColor(m_txtEffect, type);
			}
			private void UpdateSpecialEffectName()
			{
				if(m_param == null)
				{
					m_txtEffect.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0081");
				}
				else
				{
					m_txtEffect.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(m_param.m_id);
					// If master data has no name for the id, the raw id is shown, so the row isn't
					// left blank.
					if(m_txtEffect.text.IsNullOrEmpty())
					{
						m_txtEffect.text = m_param.m_id;
					}
				}
			}
		}

		[System.Serializable]
		private class ItemDetail
		{
			[SerializeField] public RectTransform	m_transRoot;
			[SerializeField] public RectTransform	m_transItenName;
			[SerializeField] public Text	m_txtItemName;
			[SerializeField] public RectTransform	m_transItenDescription;
			[SerializeField] public Text	m_txtItemDescription;
			[SerializeField] public UiShopEquipmentStatus	m_uiShopEquipmentStatus;
			[SerializeField] public RectTransform	m_transSpecialEffects;
			[SerializeField] public SpecialEffectSlot[]	m_specialEffectSlots;
			[SerializeField] public RectTransform	m_transArrow;
			[SerializeField] public RectTransform	m_transSpecialEffectResults;
			[SerializeField] public SpecialEffectSlot[]	m_specialEffectResultSlots;

			/// <summary>
			/// Stacks the sections from the top: each active section is placed at -y and y grows by
			/// its height, inactive ones take no space, and the root is sized to the total.
			/// Example: name 40, description 80, status hidden, effects 120, arrow and results
			/// hidden gives positions 0, -40, -120 and a root height of 240.
			/// </summary>
			public void UpdateLayout()
			{
				float y = 0;
				m_transItenName.SetAnchoredPositionY(-y);
				y += m_transItenName.sizeDelta.y;
				m_transItenDescription.SetAnchoredPositionY(-y);
				y += m_transItenDescription.sizeDelta.y;
				if(m_uiShopEquipmentStatus.gameObject.activeSelf)
				{
					m_uiShopEquipmentStatus.rectTransform.SetAnchoredPositionY(-y);
					y += m_uiShopEquipmentStatus.height;
				}
				if(m_transSpecialEffects.gameObject.activeSelf)
				{
					m_transSpecialEffects.SetAnchoredPositionY(-y);
					y += m_transSpecialEffects.sizeDelta.y;
				}
				if(m_transArrow.gameObject.activeSelf)
				{
					m_transArrow.SetAnchoredPositionY(-y);
					y += m_transArrow.sizeDelta.y;
				}
				if(m_transSpecialEffectResults.gameObject.activeSelf)
				{
					m_transSpecialEffectResults.SetAnchoredPositionY(-y);
					y += m_transSpecialEffectResults.sizeDelta.y;
				}
				m_transRoot.SetSizeDeltaY(y);
			}
		}

		#region プロパティ.

		public override bool showing
		{
			get
			{
				return gameObject.activeSelf;
			}
		}

		#endregion プロパティ.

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
			// All input is ignored while the shop's decide animation plays.
			if(m_uiShopWindow.isPlayingDecideAnimation)
			{
				return;
			}

			// The selection is read before base.Update, so a change made there can be detected in
			// the else branch below.
			var selectingUi = this.selectingUi;
			base.Update();

			// A visible complete image means the operation has already run. The decide button is
			// disabled and only circle is handled, closing with isStrengthened true.
			if(m_imgComplete.isActiveAndEnabled)
			{
				m_uiShopWindow.SetEnableDecideButton(false);
				if(SingletonMonoBehaviour<GameManager>.instance.IsInputButton(KeyConfig.Circle))
				{
					SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);
					Close(true);
				}
				return;
			}

			if(SingletonMonoBehaviour<GameManager>.instance.IsInputButton(KeyConfig.Circle) || m_uiShopWindow.isBtnDecideClicked)
			{
				// Strengthening must run before UpdateStatus and the slot refresh so they draw the
				// changed item; UpdateStatus(false) redraws with its isStrengthening flag off.
				Strengthening();
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(9);
				SetSelectUi(null);
				UpdateStatus(false);
				UpdateSpecialEffectSlot();
				m_imgComplete.gameObject.SetActive(true);
				m_imgArrow.gameObject.SetActive(false);
				switch(m_type)
				{
				case Type.Strengthening:
					SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.ShopStrengtheningResult);
					break;
				case Type.Inherit:
					SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.ShopInheritResult);
					// The inherited effect is now in the item itself, so the arrow and preview
					// rows are hidden and only the refreshed current slots remain.
					m_dstItemDetail.m_transArrow.gameObject.SetActive(false);
					m_dstItemDetail.m_transSpecialEffectResults.gameObject.SetActive(false);
					m_srcItemDetail.m_transArrow.gameObject.SetActive(false);
					m_srcItemDetail.m_transSpecialEffectResults.gameObject.SetActive(false);
					break;
				}
				m_uiShopWindow.SetEnableClickDecideButton(false);
			}
			else if(this.selectingUi != selectingUi)
			{
				UpdateSpecialEffectSlot();
			}
		}

		#endregion unity.

		#region イベント.

		/// <summary>
		/// x選択.
		/// </summary>
		private void OnBtnCloseClicked(UiSelectableController clickedUi)
		{
			// Once complete, the close button does nothing, so this path can't report false after
			// the change was applied.
			if(m_imgComplete.isActiveAndEnabled)
			{
				return;
			}
			SingletonMonoBehaviour<SoundManager>.instance.PlaySe(1);
			Close(false);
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
		public void OpenStrengthening(Item item, Item materialItem, System.Action<bool> onClose = null)
		{
			// Ignored while shown or animating, so a second call can't overwrite the stored items
			// mid-operation.
			if(showing || (animCtrl != null && animCtrl.playing)) return;

			m_item		= item;
			m_type		= Type.Strengthening;
			m_materialItem	= materialItem;
			m_onClose			= onClose;

			m_dstItemDetail.m_txtItemName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(m_item.itemId);
			m_dstItemDetail.m_txtItemDescription.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription(m_item.itemId);
			// Strengthening mode hides the source column, the arrow and both slot sections, and
			// shows the material's name in the special-effect label instead.
			m_dstItemDetail.m_transArrow.gameObject.SetActive(false);
			m_srcItemDetail.m_transRoot.gameObject.SetActive(false);
			m_imgSpecialEffect.gameObject.SetActive(true);

			switch(m_type)
			{
			case Type.Strengthening:
				SetSelectUi(null);
				m_txtSpecialEffect.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(m_materialItem.itemId);
				break;
			}
			m_dstItemDetail.m_transSpecialEffects.gameObject.SetActive(false);
			m_dstItemDetail.m_transSpecialEffectResults.gameObject.SetActive(false);
			UpdateStatus();
			UpdateSpecialEffectSlot();
			UpdateLayout();

			m_imgComplete.gameObject.SetActive(false);
			m_imgArrow.gameObject.SetActive(true);

			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();

			// The window is activated only after contents and layout are set; the decide button
			// then gets its label text id and is enabled.
			SetActive(true);

			m_uiShopWindow.SetActiveDecideButton(true, "MNU0080");
			m_uiShopWindow.SetEnableDecideButton(true);
		}

		/// <summary>
		/// 開く;
		/// </summary>
		public void OpenInherit(Item inheritDstItem, int inheritDstIndex, Item inheritSrcItem, int inheritSrcIndex, System.Action<bool> onClose = null)
		{
			if(showing || (animCtrl != null && animCtrl.playing)) return;

			m_item		= inheritDstItem;
			m_inheritDstIndex	= inheritDstIndex;
			m_inheritSrcItem	= inheritSrcItem;
			m_inheritSrcIndex	= inheritSrcIndex;
			m_type			= Type.Inherit;
			m_onClose		= onClose;

			SetSelectUi(null);
			m_dstItemDetail.m_txtItemName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(m_item.itemId);
			m_dstItemDetail.m_txtItemDescription.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription(m_item.itemId);
			// The result sections are activated before UpdateLayout so their heights are counted,
			// and the slots are filled before layout runs.
			m_dstItemDetail.m_transSpecialEffects.gameObject.SetActive(true);
			m_dstItemDetail.m_transSpecialEffectResults.gameObject.SetActive(true);
			m_dstItemDetail.m_transArrow.gameObject.SetActive(true);
			m_srcItemDetail.m_transRoot.gameObject.SetActive(true);
			m_srcItemDetail.m_txtItemName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(inheritSrcItem.itemId);
			m_srcItemDetail.m_txtItemDescription.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription(m_inheritSrcItem.itemId);		
			m_srcItemDetail.m_transSpecialEffectResults.gameObject.SetActive(true);
			m_srcItemDetail.m_transArrow.gameObject.SetActive(true);

			SetSpecialEffectSlot(m_item);
			UpdateStatus();
			UpdateSpecialEffectSlot();
			UpdateLayout();

			// Inheritance uses the slot rows instead of the material label and big arrow, so both
			// are hidden.
			m_imgSpecialEffect.gameObject.SetActive(false);
			m_imgComplete.gameObject.SetActive(false);
			m_imgArrow.gameObject.SetActive(false);

			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();

			SetActive(true);
			
			m_uiShopWindow.SetActiveDecideButton(true, "MNU0029");
			m_uiShopWindow.SetEnableDecideButton(true);
		}

		/// <summary>
		/// 閉じる；
		/// </summary>
		public void Close(bool isStrengthened = false)
		{
			if(!showing || (animCtrl != null && animCtrl.playing)) return;

			// The callback runs after this window is hidden and before the stored items are
			// cleared.
			m_uiShopWindow.SetActiveDecideButton(false);
			SetActive(false);
			SetSelectUi(m_defaultSelectUi);
			m_onClose.Call(isStrengthened);

			m_item			= null;
			m_materialItem			= null;
			m_inheritSrcItem		= null;
			m_onClose		= null;
		}

		/// <summary>
		/// 強化.
		/// </summary>
		private void Strengthening()
		{
			// Applies the operation to the stored items. For Inherit, the slots are filled again
			// from the changed m_item so the current rows show the result.
			switch(m_type)
			{
			case Type.Strengthening:
				ItemCommon.Strengthening(m_item, m_materialItem);
				break;
			case Type.Inherit:
				ItemCommon.Inherit(m_inheritSrcItem, m_inheritSrcIndex, m_item, m_inheritDstIndex);
				SetSpecialEffectSlot(m_item);
				break;
			}
		}

		/// <summary>
		/// ステータス表示更新.
		/// </summary>
		private void UpdateStatus(bool isStrengthening = true)
		{
			// In Inherit mode both status panels are made inactive but still receive their items,
			// and UpdateLayout then gives them no space.
			switch(m_type)
			{
			case Type.Strengthening:
				m_dstItemDetail.m_uiShopEquipmentStatus.SetActive(true);
				m_dstItemDetail.m_uiShopEquipmentStatus.SetItem(m_item, isStrengthening, true);
				break;
			case Type.Inherit:
				m_dstItemDetail.m_uiShopEquipmentStatus.SetActive(false);
				m_dstItemDetail.m_uiShopEquipmentStatus.SetItem(m_item, false, true);
				m_srcItemDetail.m_uiShopEquipmentStatus.SetActive(false);
				m_srcItemDetail.m_uiShopEquipmentStatus.SetItem(m_inheritSrcItem, false, true);
				break;
			}
		}

		/// <summary>
		/// エフェクトスロット表示.
		/// </summary>
		private void SetSpecialEffectSlot(Item item)
		{
			// Only Inherit fills anything. First the current effects of both items are shown with
			// the chosen index highlighted, then a preview where the destination's chosen slot
			// shows the source's effect and the source's chosen slot shows empty. Example: dst
			// index 2, src index 0 puts source slot 0's effect into dst result slot 2 and shows
			// src result slot 0 as empty; all other slots keep their own effect.
			switch(m_type)
			{
			case Type.Inherit:
				for(int i = 0;i < m_dstItemDetail.m_specialEffectSlots.Length;i++)
				{
					var sprite = i != m_inheritDstIndex ? m_spriteSpecialEffectBack[0] : m_spriteSpecialEffectBack[1];
					m_dstItemDetail.m_specialEffectSlots[i].SetEffect(ItemCommon.GetSpecialEffect(item, i), sprite);
				}
				for(int i = 0;i < m_srcItemDetail.m_specialEffectSlots.Length;i++)
				{
					var sprite = i != m_inheritSrcIndex ? m_spriteSpecialEffectBack[0] : m_spriteSpecialEffectBack[1];
					m_srcItemDetail.m_specialEffectSlots[i].SetEffect(ItemCommon.GetSpecialEffect(m_inheritSrcItem, i), sprite);
				}

				// 継承結果.
				for(int i = 0;i < m_dstItemDetail.m_specialEffectResultSlots.Length;i++)
				{
					var sprite = m_spriteSpecialEffectBack[0];
					var param = ItemCommon.GetSpecialEffect(item, i);
					if(i == m_inheritDstIndex)
					{
						sprite = m_spriteSpecialEffectBack[1];
						param = ItemCommon.GetSpecialEffect(m_inheritSrcItem, m_inheritSrcIndex);
					}
					m_dstItemDetail.m_specialEffectResultSlots[i].SetEffect(param, sprite);
				}
				for(int i = 0;i < m_srcItemDetail.m_specialEffectResultSlots.Length;i++)
				{
					var sprite = m_spriteSpecialEffectBack[0];
					var param = ItemCommon.GetSpecialEffect(m_inheritSrcItem, i);
					if(i == m_inheritSrcIndex)
					{
						sprite = m_spriteSpecialEffectBack[1];
						param = null;
					}
					m_srcItemDetail.m_specialEffectResultSlots[i].SetEffect(param, sprite);
				}
				break;
			}
		}

		/// <summary>
		/// エフェクトスロット更新.
		/// </summary>
		private void UpdateSpecialEffectSlot()
		{
		}

		/// <summary>
		/// 強化詳細ステータスレイアウト更新.
		/// </summary>
		private void UpdateLayout()
		{
			m_dstItemDetail.UpdateLayout();
			// The source column is laid out only in Inherit mode, the only mode where it is
			// active.
			switch(m_type)
			{
			case Type.Inherit:
				m_srcItemDetail.UpdateLayout();
				break;
			}
		}
	}
}
