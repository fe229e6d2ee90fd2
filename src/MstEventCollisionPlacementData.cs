/*
 * Stores rows in named sheets of a Unity ScriptableObject. Each row has the common floor,
 * time-zone, progress and flag fields, a placement-position id, int access and event type codes,
 * and one string parameter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstEventCollisionPlacementData : ScriptableObject
	{
		public List<MstEventCollisionPlacementData.Sheet> m_sheets = new List<MstEventCollisionPlacementData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstEventCollisionPlacementData.Param> m_list = new List<MstEventCollisionPlacementData.Param>();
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

			public string m_placementPosId;

			public int m_accessType;

			public int m_eventType;

			/// <summary>
			/// A single string parameter, not an array as in several other rows.
			/// </summary>
			public string m_param1;
		}
	}
}
