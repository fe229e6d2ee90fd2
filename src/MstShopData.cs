/*
 * ScriptableObject holding named sheets of Param rows, each naming an item with material lists,
 * progress, flags, a time zone, three rate ints and an m_isLimited bool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstShopData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_itemId;

			/// <summary>
			/// m_materialItemId and m_materialItemNum are independent arrays, so nothing in this
			/// type keeps their lengths equal.
			/// </summary>
			public string[] m_materialItemId;

			public int[] m_materialItemNum;

			public int m_progress;

			public string m_enableFlag;

			public string m_disableFlag;

			public int m_timeZone;

			public int m_appearRate;

			public int m_priceRate;

			public int m_priceRateTimeZone;

			public bool m_isLimited;
		}

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<Param> m_list = new List<Param>();
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
