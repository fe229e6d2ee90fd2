/*
 * Stores memory item rows in a Unity asset as named sheets; each row gives a string id, buy and
 * sell prices, a sort order and an enemy id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstItemMemoryData : ScriptableObject
	{
		public List<MstItemMemoryData.Sheet> m_sheets = new List<MstItemMemoryData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstItemMemoryData.Param> m_list = new List<MstItemMemoryData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_priceBuy;

			public int m_priceSell;

			public int m_sortId;

			public string m_enemyId;
		}
	}
}
