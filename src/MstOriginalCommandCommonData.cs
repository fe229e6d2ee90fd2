/*
 * Holds rows as a Unity asset in named Sheet lists. Each Param gives an id an energy cost, a cool
 * turn count, an m_afterAtbpRatio value, an integer unlock flag and a sort priority.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstOriginalCommandCommonData : ScriptableObject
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

			public int m_costEnergy;

			public int m_coolTurn;

			public int m_afterAtbpRatio;

			public int m_unlockFlag;

			public int m_sortPriority;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
