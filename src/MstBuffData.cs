/*
 * Stores rows in named sheets of a Unity ScriptableObject. Each Param holds an int type, string
 * arrays of parameters and collision overrides, removal timing, effect and sound ids, and flash
 * and alpha display values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstBuffData : ScriptableObject
	{
		public List<MstBuffData.Sheet> m_sheets = new List<MstBuffData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstBuffData.Param> m_list = new List<MstBuffData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_buffType;

			/// <summary>
			/// This array and m_collisionOverride have no initializer, so both are null on a Param
			/// built in code.
			/// </summary>
			public string[] m_param;

			public string[] m_collisionOverride;

			public string m_overlapJudgeValue;

			public int m_removeTimeType;

			public int m_removeTimeValue;

			public bool m_enableRemoveFlag;

			public int m_effectPriority;

			public string m_playEffectId;

			public string m_stateEffectId;

			/// <summary>
			/// Held as a string, not a Unity Color, so any parsing is left to the reader.
			/// </summary>
			public string m_flashColor;

			public float m_flashTime;

			public float m_charaAlpha;

			public bool m_stopMotion;

			public string m_addSeId;

			public bool m_hideRemoveTime;
		}
	}
}
