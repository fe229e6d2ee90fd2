/*
 * Holds growth rows as a Unity asset in named Sheet lists under m_sheets. Each Param carries
 * m_characterId and m_level beside six stat integers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstMachineryGrowthData : ScriptableObject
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
			public string m_characterId;

			public int m_level;

			public int m_maxHP;

			public int m_physicalAttack;

			public int m_physicalDefence;

			public int m_magicalAttack;

			public int m_magicalDefence;

			public int m_recovery;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
