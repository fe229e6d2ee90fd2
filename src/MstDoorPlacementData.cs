/*
 * Stores rows in named sheets of a Unity ScriptableObject. Each row has an id, one minimum
 * progress value, key-present, lost-text, lost-flag and startup-flag strings, and a disable-focus
 * bool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstDoorPlacementData : ScriptableObject
	{
		public List<MstDoorPlacementData.Sheet> m_sheets = new List<MstDoorPlacementData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstDoorPlacementData.Param> m_list = new List<MstDoorPlacementData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			/// <summary>
			/// Only a minimum is stored, with no m_maxProgress as in several other placement rows.
			/// </summary>
			public int m_minProgress;

			public string m_keyPresentId;

			public string m_lostTextId;

			public string m_lostFlag;

			public string m_startupFlag;

			public bool m_disableFocus;
		}
	}
}
