/*
 * Holds spritnite item rows in a Unity asset as named sheets; each row gives prices, sort order,
 * category, an int character id, skill, setsuna, counter setsuna and sublimation ids, and a record
 * exclusion switch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstItemSpritniteData : ScriptableObject
	{
		public List<MstItemSpritniteData.Sheet> m_sheets = new List<MstItemSpritniteData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstItemSpritniteData.Param> m_list = new List<MstItemSpritniteData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_priceBuy;

			public int m_priceSell;

			public int m_sortId;

			public int m_spritniteCategory;

			public int m_characterId;

			public string m_skillId;

			public string m_counterSetsunaId;

			public string m_setsunaId;

			public string m_sublimationId;

			public bool m_excludeRecordRate;
		}
	}
}
