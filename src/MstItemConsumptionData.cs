/*
 * Holds consumable item rows in a Unity asset as named sheets; each row gives an id, buy and sell
 * prices, a sort order, a skill id, a buff id array and a graphic id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstItemConsumptionData : ScriptableObject
	{
		public List<MstItemConsumptionData.Sheet> m_sheets = new List<MstItemConsumptionData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstItemConsumptionData.Param> m_list = new List<MstItemConsumptionData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_priceBuy;

			public int m_priceSell;

			public int m_sortId;

			public string m_skillId;

			public string[] m_buffId;

			public string m_graphicId;
		}
	}
}
