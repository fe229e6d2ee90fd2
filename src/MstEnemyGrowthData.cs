/*
 * Stores per-level stat rows in named sheets of a Unity ScriptableObject. Each row is found by
 * character id and level rather than an m_id, and holds HP, MP, attack, defence, recovery, exp and
 * money ints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstEnemyGrowthData : ScriptableObject
	{
		public List<MstEnemyGrowthData.Sheet> m_sheets = new List<MstEnemyGrowthData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstEnemyGrowthData.Param> m_list = new List<MstEnemyGrowthData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_characterId;

			/// <summary>
			/// The same m_characterId can appear on several rows, one for each level.
			/// </summary>
			public int m_level;

			public int m_maxHP;

			public int m_maxMP;

			public int m_physicalAttack;

			public int m_physicalDefence;

			public int m_magicalAttack;

			public int m_magicalDefence;

			public int m_recovery;

			public int m_exp;

			public int m_money;
		}
	}
}
