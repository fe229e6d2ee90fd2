/*
 * ScriptableObject holding named sheets of Param rows. Unity serializes the public lists, and the
 * inline initializers mean a newly created object or Sheet starts with empty lists rather than
 * null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstPresentData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_id;

			/// <summary>
			/// m_lotteryMin and m_lotteryMax are two independent ints, and nothing here requires
			/// min to be at most max.
			/// </summary>
			public int m_lotteryMin;

			public int m_lotteryMax;

			public int m_recordId;

			public string m_enableFlag;

			public string m_itemId;

			public int m_itemNum;

			public int m_itemRate;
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
