/*
 * Holds tuning rows as a Unity asset in named Sheet lists. Each Param has no id and mixes float
 * seconds and rates with integer values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstOriginalCommand0802Data : ScriptableObject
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
			public float m_commandInputSec;

			public float m_inputSecCutRatioAtSkillSelect;

			/// <summary>
			/// This cut ratio is an int, while the other ratio and rate fields in this row are
			/// floats.
			/// </summary>
			public int m_skillEnergyCutRatio;

			public float m_comboBonusRateWithFinish;

			public float m_comboBonusRateNoFinish;

			public int m_skillSelectLimit;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
