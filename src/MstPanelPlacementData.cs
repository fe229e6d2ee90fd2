/*
 * Holds panel placement rows as a Unity asset in named Sheet lists under m_sheets. Each Param
 * gates a row by floor, time zone, progress range and enable and disable flags. It then gives a
 * gimmick id, a position id, a panel type with a free-form param string, and panel and group
 * numbers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstPanelPlacementData : ScriptableObject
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
			public string m_id;

			public string m_floor;

			public int m_timeZone;

			public int m_minProgress;

			public int m_maxProgress;

			public string m_enableFlag;

			public string m_disableFlag;

			public string m_gimmickId;

			public string m_placementPosId;

			public int m_panelType;

			public string m_param;

			public int m_panelId;

			public int m_groupId;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
