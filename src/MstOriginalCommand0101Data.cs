/*
 * Holds command rows as a Unity asset in named Sheet lists. Each Param links an id to a source
 * skill and a member, with an integer unlock flag and a sort priority. It also holds an array of
 * override collision ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstOriginalCommand0101Data : ScriptableObject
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

			public string m_memberId;

			public int m_unlockFlag;

			public int m_sortPriority;

			public string[] m_overrideCollisionId;

			public bool m_excludeRecordRate;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
