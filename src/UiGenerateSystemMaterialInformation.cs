/*
 * Shows the materials a recipe needs, with one MaterialInfo slot per entry of presentParam. Each
 * slot shows the required count against the amount held, and is dimmed when the material falls
 * short. SetParameter stores the list and refreshes. UpdateText shows one slot per list entry,
 * hides the rest, and fills each shown slot from ItemManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiGenerateSystemMaterialInformation : UiBaseMonoBehaviour
	{
		public List<MstPresentData.Param> presentParam{get; private set;}
		[System.Serializable]
		public struct MaterialInfo
		{
			/// <summary>
			/// m_goMaterial is the slot's root and is toggled per entry; the texts hold the name,
			/// the required count, a separator and the count held.
			/// </summary>
			public GameObject m_goMaterial;
			public Image	m_image;
			public Text		m_txtName;
			public Text		m_txtSlash;
			public Text		m_txtNum;
			public Text		m_txtPossession;
		}

		[SerializeField]	MaterialInfo[] m_materialInfos;
		[SerializeField]	private Sprite m_sprite;
		[SerializeField]	private Sprite m_spriteDisable;
		/// <summary>
		/// Read when names are built, so set it before SetParameter or UpdateText for it to take
		/// effect.
		/// </summary>
		public bool	enableQuestion	{get; set;}

		void Awake()
		{
			// presentParam is normally still null at this point, which hides every slot.
			UpdateText();
		}

		public void SetActive(bool isActive)
		{
			gameObject.SetActive(isActive);
		}

		public void SetParameter(List<MstPresentData.Param> param)
		{
			// The same list reference returns without a refresh; after changing a list in place,
			// call UpdateText directly.
			if(presentParam == param)
			{
				return;
			}
			presentParam = param;
			UpdateText();
		}
		
		public void UpdateText()
		{
			if(presentParam == null)
			{
				for(int i = 0; i < m_materialInfos.Length; ++i)
				{
					m_materialInfos[i].m_goMaterial.SetActive(false);
				}
				return;
			}
			
			for(int i=0; i<m_materialInfos.Length; ++i)
			{
				// Slots beyond presentParam.Count are hidden; for example, 2 entries and 4 slots
				// show only slots 0 and 1.
				if(i < presentParam.Count && presentParam.IsNullOrEmpty() == false)
				{
					m_materialInfos[i].m_goMaterial.SetActive(true);
					UpdateText(i);
				}
				else
				{
					m_materialInfos[i].m_goMaterial.SetActive(false);
				}
			}
		}

		void UpdateText(int index)
		{
			if(index >= presentParam.Count
			|| index >= m_materialInfos.Length)
			{
				return;
			}
			
			Item item = SingletonMonoBehaviour<ItemManager>.instance.GetItem(presentParam[index].m_itemId);
			if(item == null)
			{
				// An item id the ItemManager does not know leaves the slot visible with its
				// earlier content.
				return;
			}
			m_materialInfos[index].m_txtName.text = UiCommon.GetItemNameText(presentParam[index].m_itemId, enableQuestion);
			// Dimmed when the item's isNew is false or when more are required than held, for
			// example 3 required and 2 held.
			if(item.isNew == false || presentParam[index].m_itemNum > item.possessionNumber)
			{
				m_materialInfos[index].m_image.sprite = m_spriteDisable;
				UiCommon.SetColor(m_materialInfos[index].m_image, UiCommon.ColorType.White, 0.5f);
				UiCommon.SetColor(m_materialInfos[index].m_txtName, UiCommon.ColorType.Gray);
				UiCommon.SetColor(m_materialInfos[index].m_txtNum, UiCommon.ColorType.Gray);
				UiCommon.SetColor(m_materialInfos[index].m_txtSlash, UiCommon.ColorType.Gray);
				UiCommon.SetColor(m_materialInfos[index].m_txtPossession, UiCommon.ColorType.Gray);
			}
			else
			{
				m_materialInfos[index].m_image.sprite = m_sprite;
				UiCommon.SetColor(m_materialInfos[index].m_image, UiCommon.ColorType.White, 1.0f);
				UiCommon.SetColor(m_materialInfos[index].m_txtName, UiCommon.ColorType.Black);
				UiCommon.SetColor(m_materialInfos[index].m_txtNum, UiCommon.ColorType.White);
				UiCommon.SetColor(m_materialInfos[index].m_txtSlash, UiCommon.ColorType.White);
				UiCommon.SetColor(m_materialInfos[index].m_txtPossession, UiCommon.ColorType.White);
			}
			// Both counts are written whether the slot is dimmed or not.
			m_materialInfos[index].m_txtNum.text = presentParam[index].m_itemNum.ToString();
			m_materialInfos[index].m_txtPossession.text = item.possessionNumber.ToString();
		}
	}
}
