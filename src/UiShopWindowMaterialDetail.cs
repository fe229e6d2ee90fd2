/*
 * Shows a read-only detail panel listing either the materials of a shop entry or the items of a
 * present list, with a description of whichever material button is selected. Open stores one of
 * the two sources, hands it to the information panel and fills the description before showing the
 * window. Update wraps up/down navigation across the filled material buttons and refreshes the
 * description only when the selection changes. Close clears both sources. Open and Close do
 * nothing while an animation is playing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiShopWindowMaterialDetail : UiBaseWindow
	{
		[SerializeField]
		private UiSelectableController m_btnClose;
		[SerializeField]
		private UiSelectableController[] m_btnMaterials;
		[SerializeField]
		private Text m_txtDescription;
		[SerializeField]
		private UiShopMaterialInformation m_uiShopMaterialInformation;
		private MstShopData.Param m_shopParam;
		private List<MstPresentData.Param> m_presentList;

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
			// The close button is reachable only through Cross, so directional input stays on the
			// material buttons; those are made non-clickable and serve only as selection targets
			// for the description.
			m_btnClose.DisableSelect();
			
			for (int i = 0; i < m_btnMaterials.Length; i++)
			{
				m_btnMaterials[i].DisableClick();
			}
			m_btnClose.seIdClicked = 1;
		}

		protected override void Update()
		{
			UiSelectableController uiSelectableController = selectingUi;
			base.Update();
			if (selectingUi == uiSelectableController)
			{
				// A selection unchanged after base navigation means the input hit an edge. The
				// shop branch applies only when a second material ID exists. Up wraps to the last
				// non-empty material slot, so IDs [a, b, empty] select button 1, and Down wraps to
				// button 0.
				if (m_shopParam != null && !m_shopParam.m_materialItemId[1].IsNullOrEmpty())
				{
					if (inputUp)
					{
						for (int i = m_shopParam.m_materialItemId.Length - 1; i >= 0; i--)
						{
							if (!m_shopParam.m_materialItemId[i].IsNullOrEmpty())
							{
								SetSelectUi(m_btnMaterials[i], true);
								break;
							}
						}
					}
					else if (inputDown)
					{
						SetSelectUi(m_btnMaterials[0], true);
					}
				}
				else if (m_presentList != null
				         && 0 < m_presentList.Count)
				{
					if (inputUp)
					{
						SetSelectUi(m_btnMaterials[m_presentList.Count - 1], true);
					}
					else if (inputDown)
					{
						SetSelectUi(m_btnMaterials[0], true);
					}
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

		public void Open(MstShopData.Param shopParam)
		{
			if (showing
			    || animCtrl != null
			    && animCtrl.playing)
			{
				return;
			}

			m_shopParam = shopParam;
			m_uiShopMaterialInformation.SetParameter(m_shopParam);

			SetSelectUi(m_defaultSelectUi, false);
			UpdateDescriptionText();
			SetActive(true);
		}

		public void Open(List<MstPresentData.Param> presentList)
		{
			if (showing
			    || animCtrl != null
			    && animCtrl.playing)
			{
				return;
			}

			m_presentList = presentList;
			m_uiShopMaterialInformation.SetParameter(m_presentList);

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

			m_shopParam = null;
			m_presentList = null;
			SetActive(false);
			SetSelectUi(m_defaultSelectUi, false);
		}

		private void UpdateDescriptionText()
		{
			for (int i = 0; i < m_btnMaterials.Length; i++)
			{
				if (selectingUi == m_btnMaterials[i])
				{
					if (m_shopParam != null
					    && i < m_shopParam.m_materialItemId.Length
					    && i < m_shopParam.m_materialItemNum.Length)
					{
						m_txtDescription.text = UiCommon.GetItemDescriptionText(m_shopParam.m_materialItemId[i]);
					}

					// If both sources were set, the present list is checked second and its text
					// wins.
					if (m_presentList != null
					    && i < m_presentList.Count)
					{
						m_txtDescription.text = UiCommon.GetItemDescriptionText(m_presentList[i].m_itemId);
					}

					break;
				}
			}
		}
	}
}
