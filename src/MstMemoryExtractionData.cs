/*
 * Holds rows as a Unity asset in named Sheet lists under m_sheets. Each Param links an id to a
 * present id and two flag names, and the class adds no logic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstMemoryExtractionData : ScriptableObject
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
			public string m_id;

			public string m_presentId;

			public string m_enableFlag;

			public string m_startupFlag;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
