/*
 * Holds rows as a Unity asset in named Sheet lists. Each Param has an integer category, an
 * m_eatParam string array and an m_eatStar integer array, and nothing here requires the two
 * lengths to match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstOriginalCommand0602Data : ScriptableObject
	{
		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<Param> m_list = new List<Param>();
		}

		[Serializable]
		public class Param
		{
			public int m_category;

			public string[] m_eatParam;

			public int[] m_eatStar;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
