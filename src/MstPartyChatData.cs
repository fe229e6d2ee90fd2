/*
 * Holds chat rows as a Unity asset in one flat m_param list, with no Sheet grouping. Each Param
 * has start and validity flags, floor, time zone and progress gates, and a text id and character
 * id. It also holds four text values whose names end in Ja, En, Fr and Ge.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstPartyChatData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_startFlag;

			public string m_startInvalidFlag;

			public string m_floor;

			public int m_timeZone;

			public int m_minProgress;

			public int m_maxProgress;

			public string m_validFlag;

			public string m_invalidFlag;

			public string m_textId;

			public string m_characterId;

			public string m_valueJa;

			public string m_valueEn;

			public string m_valueFr;

			public string m_valueGe;
		}

		public List<Param> m_param = new List<Param>();
	}
}
