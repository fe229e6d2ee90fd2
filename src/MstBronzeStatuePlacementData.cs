/*
 * Keeps rows in named sheets of a Unity ScriptableObject. Each row shares the floor, time-zone,
 * progress, enable and disable flag, gimmick and placement-position fields of
 * MstArtifactReleasePlacementData.Param. It adds an int type and string item, text, item-parameter
 * and enemy-placement ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstBronzeStatuePlacementData : ScriptableObject
	{
		public List<MstBronzeStatuePlacementData.Sheet> m_sheets = new List<MstBronzeStatuePlacementData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstBronzeStatuePlacementData.Param> m_list = new List<MstBronzeStatuePlacementData.Param>();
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

			/// <summary>
			/// Stored as an int code; this type gives no meaning to its values.
			/// </summary>
			public int m_bronzeStatueType;

			public string m_itemId;

			public string m_textId;

			public string m_itemParam;

			public string m_enemyPlacementId;
		}
	}
}
