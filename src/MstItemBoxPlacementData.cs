/*
 * Stores item box placement rows in a Unity asset as named sheets; each row ties an id to a floor,
 * time zone, progress window and flags, plus gimmick, key, lost, position and present fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstItemBoxPlacementData : ScriptableObject
	{
		public List<MstItemBoxPlacementData.Sheet> m_sheets = new List<MstItemBoxPlacementData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstItemBoxPlacementData.Param> m_list = new List<MstItemBoxPlacementData.Param>();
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

			public string m_keyPresentId;

			public string m_lostTextId;

			public string m_lostFlag;

			public string m_keyFlag;

			public string m_placementPosId;

			public string m_presentId;
		}
	}
}
