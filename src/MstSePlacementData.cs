/*
 * ScriptableObject holding named sheets of Param rows. Unlike most rows here, these have no id
 * field; each ties a floor, a time zone, a progress range and flags to a position id, a cue sheet
 * name and an m_seId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstSePlacementData : ScriptableObject
	{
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

			public string m_cueSheetName;

			public string m_seId;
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
