/*
 * Stores rows in named sheets of a Unity ScriptableObject. Each row has string id, key-present,
 * lost-text and lost-flag fields, plus a disable-focus bool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstBridgePlacementData : ScriptableObject
	{
		public List<MstBridgePlacementData.Sheet> m_sheets = new List<MstBridgePlacementData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstBridgePlacementData.Param> m_list = new List<MstBridgePlacementData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_keyPresentId;

			public string m_lostTextId;

			public string m_lostFlag;

			/// <summary>
			/// Defaults to false on a Param built in code.
			/// </summary>
			public bool m_disableFocus;
		}
	}
}
