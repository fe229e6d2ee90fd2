/*
 * Holds command rows as a Unity asset in named Sheet lists. Each Param links an id and a source
 * skill to three lot type ids, one each for left, center and right, plus a sort priority.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstOriginalCommand0701Data : ScriptableObject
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

			public string m_lotTypeIdLeft;

			public string m_lotTypeIdCenter;

			public string m_lotTypeIdRight;

			public int m_sortPriority;

			public bool m_excludeRecordRate;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
