/*
 * Stores glossary rows in a Unity asset as named sheets; each row holds a string id, a sort order,
 * a progress value and an enable flag string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstGlossaryData : ScriptableObject
	{
		public List<MstGlossaryData.Sheet> m_sheets = new List<MstGlossaryData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstGlossaryData.Param> m_list = new List<MstGlossaryData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_sortId;

			public int m_progress;

			public string m_enableFlag;
		}
	}
}
