/*
 * Holds command rows as a Unity asset in named Sheet lists. Each Param links an id to a source
 * skill and a standby skill, and gives a remove turn count. It also holds an integer trigger with
 * a string trigger param, a buff description key and a sort priority.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstOriginalCommand0201Data : ScriptableObject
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

			public string m_standbySkillId;

			public int m_removeTurn;

			public int m_trigger;

			public string m_triggerParam;

			public string m_keyBuffDescription;

			public int m_sortPriority;

			public bool m_excludeRecordRate;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
