/*
 * ScriptableObject holding named sheets of Param rows. Each row has a floor, a time zone, a min
 * and max progress, enable and disable flag strings, and string ids for gimmick, key present, lost
 * text, lost flag and placement position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstSavePointPlacementData : ScriptableObject
	{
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

			public string m_keyPresentId;

			public string m_lostTextId;

			public string m_lostFlag;

			public string m_placementPosId;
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
