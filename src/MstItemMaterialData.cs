/*
 * Stores material item rows in a Unity asset as named sheets; each row gives prices, sort order,
 * rarity, ingredient type, size bounds, rate values and a strengthening index, all as ints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstItemMaterialData : ScriptableObject
	{
		public List<MstItemMaterialData.Sheet> m_sheets = new List<MstItemMaterialData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstItemMaterialData.Param> m_list = new List<MstItemMaterialData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_priceBuy;

			public int m_priceSell;

			public int m_sortId;

			public int m_rarity;

			public int m_ingredientType;

			public int m_sizeMax;

			public int m_sizeMin;

			public int m_rateMaxSize;

			public int m_rateMax;

			public int m_strengtheningIndex;
		}
	}
}
