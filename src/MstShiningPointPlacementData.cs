/*
 * ScriptableObject holding named sheets of Param rows. Each row has a floor, an area id, a time
 * zone and a progress range, enable and disable flag strings, and gimmick, position and present
 * ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstShiningPointPlacementData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_floor;

			public int m_areaId;

			public int m_timeZone;

			public int m_minProgress;

			public int m_maxProgress;

			public string m_enableFlag;

			public string m_disableFlag;

			public string m_gimmickId;

			public string m_placementPosId;

			public string m_presentId;
		}

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<Param> m_list = new List<Param>();
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
