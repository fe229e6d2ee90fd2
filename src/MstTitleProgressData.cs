using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// ScriptableObject holding named sheets of Param rows, each tying an int id to a min and max
	/// progress value and an enable flag string.
	/// </summary>
	public class MstTitleProgressData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public int m_id;

			public int m_minProgress;

			public int m_maxProgress;

			public string m_enableFlag;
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
