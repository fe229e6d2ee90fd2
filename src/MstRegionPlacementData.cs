/*
 * ScriptableObject holding named sheets of Param rows, each pairing a string id with an integer
 * m_machineryCondition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstRegionPlacementData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_machineryCondition;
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
