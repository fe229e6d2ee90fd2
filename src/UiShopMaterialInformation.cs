using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// Materials that a shop offer or a list of presents takes: each material's name, the number
	/// needed and the number owned, red when too few are owned.
	/// </summary>
	public class UiShopMaterialInformation : UiBaseMonoBehaviour
	{
		[Serializable]
		private class MaterialObjects
		{
			[SerializeField] public GameObject m_go;
			[SerializeField] public Text m_txtName;
			[SerializeField] public Text m_txtNum;
			[SerializeField] public Text m_txtPossession;
		}

		[SerializeField] private MaterialObjects[] m_materials = null;

		private List<string> m_itemIds = new List<string>();
		private List<int> m_itemNums = new List<int>();

		public void SetActive(bool isActive)
		{
			gameObject.SetActive(isActive);
		}

		public void SetParameter(MstShopData.Param param)
		{
			m_itemIds.Clear();
			m_itemNums.Clear();
			for (int i = 0; param != null && i < param.m_materialItemId.Length && i < param.m_materialItemNum.Length; ++i)
			{
				if (!param.m_materialItemId[i].IsNullOrEmpty())
				{
					m_itemIds.Add(param.m_materialItemId[i]);
					m_itemNums.Add(param.m_materialItemNum[i]);
				}
			}
			UpdateText();
		}

		public void SetParameter(List<MstPresentData.Param> param)
		{
			m_itemIds.Clear();
			m_itemNums.Clear();
			for (int i = 0; param != null && i < param.Count; ++i)
			{
				m_itemIds.Add(param[i].m_itemId);
				m_itemNums.Add(param[i].m_itemNum);
			}
			UpdateText();
		}

		/// <summary>
		/// Owned numbers change after a trade or a strengthening, so they are read again here.
		/// </summary>
		public void UpdateText()
		{
			for (int i = 0; i < m_materials.Length; ++i)
			{
				m_materials[i].m_go.SetActive(i < m_itemIds.Count);
				if (i >= m_itemIds.Count)
				{
					continue;
				}
				Item item = SingletonMonoBehaviour<ItemManager>.instance.GetItem(m_itemIds[i]);
				int possessionNumber = item != null ? item.possessionNumber : 0;
				m_materials[i].m_txtName.text = UiCommon.GetItemNameText(m_itemIds[i]);
				m_materials[i].m_txtNum.text = m_itemNums[i].ToString();
				m_materials[i].m_txtPossession.text = possessionNumber.ToString();
				UiCommon.SetColor(m_materials[i].m_txtPossession, possessionNumber < m_itemNums[i] ? UiCommon.ColorType.Red : UiCommon.ColorType.White);
			}
		}
	}
}
