/*
 * Shows a read-only panel of one item's special effects, with the description of the selected
 * effect slot. Open stores the item and fills the information panel before showing the window.
 * Update wraps up/down navigation between the first and last effect buttons and refreshes the
 * description only when the selection changes. Close clears the item.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiShopWindowSpecialEffectDetail : UiBaseWindow
	{
		[SerializeField]
		private UiSelectableController m_btnClose;
		[SerializeField]
		private UiSelectableController[] m_btnEffects;
		[SerializeField]
		private Text m_txtDescription;
		[SerializeField]
		private UiShopSpecialEffectInformation m_uiShopSpecialEffectInformation;
		private Item m_item;

		public override bool showing
		{
			get
			{
				return base.gameObject.activeSelf;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			SetActive(false);
			AddInputToClickUi(KeyConfig.Cross, m_btnClose);
			AddClickUiAction(m_btnClose, OnBtnCloseClicked);
			m_btnClose.DisableSelect();

			for (int i = 0; i < m_btnEffects.Length; i++)
			{
				m_btnEffects[i].DisableClick();
			}
			m_btnClose.seIdClicked = 1;
		}

		protected override void Update()
		{
			// A selection unchanged after base navigation means the input hit an edge, so Up wraps
			// to the last effect button and Down to the first.
			UiSelectableController uiSelectableController = selectingUi;
			base.Update();
			if (selectingUi == uiSelectableController)
			{
				if (inputUp)
				{
					SetSelectUi(m_btnEffects[m_btnEffects.Length - 1]);
				}
				else if (inputDown)
				{
					SetSelectUi(m_btnEffects[0]);
				}
			}

			if (selectingUi != uiSelectableController)
			{
				UpdateDescriptionText();
			}
		}

		private void OnBtnCloseClicked(UiSelectableController clickedUi)
		{
			Close();
		}

		public override void SetActive(bool active)
		{
			base.SetActive(active);
		}

		public void Open(Item item)
		{
			if (showing
			    || animCtrl != null
			    && animCtrl.playing)
			{
				return;
			}
			
			m_item = item;
			m_uiShopSpecialEffectInformation.SetItem(m_item);
			SetSelectUi(m_defaultSelectUi, false);
			UpdateDescriptionText();
			SetActive(true);
		}

		public void Close()
		{
			if (!showing
			    || animCtrl != null
			    && animCtrl.playing)
			{
				return;
			}
			
			m_item = null;
			SetActive(false);
			SetSelectUi(m_defaultSelectUi, false);
		}

		private void UpdateDescriptionText()
		{
			if (m_item == null)
			{
				m_txtDescription.text = string.Empty;
				return;
			}

			for (int i = 0; i < m_btnEffects.Length; i++)
			{
				if (selectingUi == m_btnEffects[i])
				{
					// Button i maps to effect slot i of the item. A slot without an effect ID
					// shows empty text, and so does the panel when there is no item at all.
					string label = ItemCommon.GetSpecialEffectId(m_item, i);
					m_txtDescription.text = (!label.IsNullOrEmpty()) ? MasterDataManager.instance.GetUniqueTextDescription(label) : string.Empty;
					break;
				}
			}
		}
	}
}
