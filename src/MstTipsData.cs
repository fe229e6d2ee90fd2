/*
 * ScriptableObject holding named sheets of Param rows, each with an id, a progress value, an
 * enable flag and an integer m_sortId stored apart from the row's position in m_list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstTipsData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_progress;

			public string m_enableFlag;

			public int m_sortId;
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
