/*
 * Holds power-up rows as a Unity asset in named Sheet lists. Unlike the other command tables here,
 * Param has no m_id. Its only string is m_powUpSkillId, beside a turn count and four float rates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstOriginalCommand0302Data : ScriptableObject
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
			public string m_powUpSkillId;

			public int m_powUpTurn;

			public float m_powUpPhysicAtkRate;

			public float m_powUpMagicAtkRate;

			public float m_powUpPhysicDefRate;

			public float m_powUpMagicDefRate;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
