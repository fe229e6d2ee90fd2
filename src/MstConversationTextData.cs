/*
 * Stores text rows in named sheets of a Unity ScriptableObject. Each Param is keyed by m_key and a
 * text id, holds condition fields such as an event flag, progress and time zone, and carries one
 * text string per language suffix.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstConversationTextData : ScriptableObject
	{
		public List<MstConversationTextData.Sheet> m_sheets = new List<MstConversationTextData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstConversationTextData.Param> m_list = new List<MstConversationTextData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_key;

			public string m_textId;

			public string m_eventFlag;

			public int m_progress;

			public string m_motionName;

			public int m_timeZone;

			public bool m_disableSpin;

			/// <summary>
			/// m_valueJa, m_valueEn, m_valueFr and m_valueGe each hold a separate copy of the text.
			/// Adding another language needs a new field here.
			/// </summary>
			public string m_valueJa;

			public string m_valueEn;

			public string m_valueFr;

			public string m_valueGe;
		}
	}
}
