/*
 * Holds rows as a Unity asset in named Sheet lists. Each Param has no id of its own and gates a
 * placement position id by floor, time zone, progress range and enable and disable flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstPatrolCollisionPlacementData : ScriptableObject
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
			public string m_floor;

			public int m_timeZone;

			public int m_minProgress;

			public int m_maxProgress;

			public string m_enableFlag;

			public string m_disableFlag;

			public string m_placementPosId;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
