/*
 * Stores rows in named sheets of a Unity ScriptableObject. Each Param mirrors MstBuffData.Param
 * with an int type, parameter arrays, removal timing and display values. It adds resist,
 * ignore-turn, field-takeover and texture-change fields, so the two tables cannot share one row
 * type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstDebuffData : ScriptableObject
	{
		public List<MstDebuffData.Sheet> m_sheets = new List<MstDebuffData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstDebuffData.Param> m_list = new List<MstDebuffData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_debuffResist;

			public int m_ignoreTurn;

			public int m_debuffType;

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

			public bool m_fieldTakeover;

			public int m_effectPriority;

			public int m_textureChange;

			public string m_playEffectId;

			public string m_stateEffectId;

			/// <summary>
			/// Held as a string, as in MstBuffData, so any parsing is left to the reader.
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
