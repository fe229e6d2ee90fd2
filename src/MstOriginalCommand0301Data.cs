/*
 * Holds command rows as a Unity asset in named Sheet lists. Each Param has only an id, a source
 * skill id, a sort priority and the exclude-record-rate switch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstOriginalCommand0301Data : ScriptableObject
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

			public string m_sourceSkillId;

			public int m_sortPriority;

			public bool m_excludeRecordRate;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
