/*
 * Stores rows in named sheets of a Unity ScriptableObject. Each row has the common floor,
 * time-zone, progress and flag fields, plus key-present, lost-text and lost-flag strings and
 * present, explosion-effect and sound ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstDestructionPlacementData : ScriptableObject
	{
		public List<MstDestructionPlacementData.Sheet> m_sheets = new List<MstDestructionPlacementData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstDestructionPlacementData.Param> m_list = new List<MstDestructionPlacementData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_floor;

			public int m_timeZone;

			public int m_minProgress;

			public int m_maxProgress;

			public string m_enableFlag;

			public string m_disableFlag;

			public string m_gimmickId;

			/// <summary>
			/// The key-present, lost-text and lost-flag trio also appears in the bridge, door and
			/// elevator rows.
			/// </summary>
			public string m_keyPresentId;

			public string m_lostTextId;

			public string m_lostFlag;

			public string m_placementPosId;

			public string m_presentId;

			public string m_explosionEffectId;

			public string m_seId;
		}
	}
}
