/*
 * ScriptableObject holding named sheets of minimal Param rows, each with an id, a progress value
 * and an enable flag string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstSummaryData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_progress;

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
