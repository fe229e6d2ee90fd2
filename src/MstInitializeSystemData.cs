/*
 * Holds starting money and items in a Unity asset as named sheets of Param rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstInitializeSystemData : ScriptableObject
	{
		public List<MstInitializeSystemData.Sheet> m_sheets = new List<MstInitializeSystemData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstInitializeSystemData.Param> m_list = new List<MstInitializeSystemData.Param>();
		}

		[Serializable]
		public class Param
		{
			public int m_money;

			/// <summary>
			/// m_itemId and m_itemNum are separate arrays; nothing here ties their lengths
			/// together.
			/// </summary>
			public string[] m_itemId;

			public int[] m_itemNum;
		}
	}
}
