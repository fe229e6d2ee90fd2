/*
 * Holds placement rows as a Unity asset, with Param rows grouped into named Sheet objects under
 * m_sheets. Each row pairs an id, a floor and a min and max progress with enable, disable and lost
 * flag strings, an artifact id and type, a position id and an area id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstLostPointPlacementData : ScriptableObject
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

			public int m_minProgress;

			public int m_maxProgress;

			public string m_enableFlag;

			public string m_disableFlag;

			public string m_lostFlag;

			public string m_artifactId;

			public string m_placementPosId;

			public int m_artifactType;

			public int m_areaId;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
