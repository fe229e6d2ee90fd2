/*
 * Holds command rows as a Unity asset in named Sheet lists. In place of a single source skill,
 * each Param lists skill ids in the m_recipeSkillId array, plus a sort priority.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstOriginalCommand0501Data : ScriptableObject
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

			public string[] m_recipeSkillId;

			public int m_sortPriority;

			public bool m_excludeRecordRate;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
