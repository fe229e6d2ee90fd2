/*
 * Stores rows in named sheets of a Unity ScriptableObject. Each Param holds an id, int event,
 * event-parameter and command codes, and eleven numbered parameter fields whose types differ by
 * position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstBattleSequenceData : ScriptableObject
	{
		public List<MstBattleSequenceData.Sheet> m_sheets = new List<MstBattleSequenceData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstBattleSequenceData.Param> m_list = new List<MstBattleSequenceData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_event;

			public int m_eventParam;

			public int m_command;

			/// <summary>
			/// m_param1 to m_param3 are strings, m_param4 to m_param8 are floats, and m_param9 to
			/// m_param11 are bools. Any parameter must be stored in a slot of the matching type.
			/// </summary>
			public string m_param1;

			public string m_param2;

			public string m_param3;

			public float m_param4;

			public float m_param5;

			public float m_param6;

			public float m_param7;

			public float m_param8;

			public bool m_param9;

			public bool m_param10;

			public bool m_param11;
		}
	}
}
