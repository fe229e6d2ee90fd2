using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// Special effect slots of the equipment chosen in the shop. While an inherit chooses a slot,
	/// the slots can be selected, and those that cannot take the inherited effect are gray.
	/// </summary>
	public class UiShopSpecialEffectInformation : UiBaseWindow
	{
		[SerializeField] private UiSelectableController[] m_btnSlots = null;
		[SerializeField] private Text[] m_txtEffects = null;

		private Item m_item;
		private MstSpecialEffectData.Param m_inheritSrcSpecialEffect;
		private bool m_isSelecting;
		private int m_selectedIndex = -1;

		public override bool showing
		{
			get
			{
				return gameObject.activeSelf;
			}
		}

		/// <summary>
		/// The slot clicked while selecting, or -1. Reading this clears it, so each click is handed over only once.
		/// </summary>
		public int selectedIndex
		{
			get
			{
				int index = m_selectedIndex;
				m_selectedIndex = -1;
				return index;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			for (int i = 0; i < m_btnSlots.Length; ++i)
			{
				AddClickUiAction(m_btnSlots[i], OnBtnSlotClicked);
			}
		}

		protected override void Update()
		{
			if (m_isSelecting)
			{
				base.Update();
			}
		}

		public void SetItem(Item item, MstSpecialEffectData.Param inheritSrcSpecialEffect = null)
		{
			m_item = item;
			m_inheritSrcSpecialEffect = inheritSrcSpecialEffect;
			UpdateText();
		}

		public void UpdateText()
		{
			for (int i = 0; i < m_txtEffects.Length; ++i)
			{
				MstSpecialEffectData.Param param = ItemCommon.GetSpecialEffect(m_item, i);
				m_txtEffects[i].text = param != null
					? SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(param.m_id)
					: SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0081");
				bool isValid = m_inheritSrcSpecialEffect != null ? ItemCommon.IsEnableSetSpecialEffect(m_item, m_inheritSrcSpecialEffect, i) : param != null;
				UiCommon.SetColor(m_txtEffects[i], isValid ? UiCommon.ColorType.White : UiCommon.ColorType.Gray);
			}
		}

		public void StartSelectSpecialEffect()
		{
			m_isSelecting = true;
			m_selectedIndex = -1;
			EnableUpdateEvent();
			SetSelectUi(m_btnSlots[0], false);
		}

		public void EndSelectSpecialEffect()
		{
			m_isSelecting = false;
			m_selectedIndex = -1;
			SetSelectUi(null);
		}

		private void OnBtnSlotClicked(UiSelectableController clickedUi)
		{
			m_selectedIndex = System.Array.IndexOf(m_btnSlots, clickedUi);
		}
	}
}
