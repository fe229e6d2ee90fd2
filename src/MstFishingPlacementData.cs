/*
 * Stores fishing placement rows in a Unity asset, grouped into named sheets; each Param ties an id
 * to a floor, time zone, progress window, flags, gimmick, position, timing values and a present
 * id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstFishingPlacementData : ScriptableObject
	{
		public List<MstFishingPlacementData.Sheet> m_sheets = new List<MstFishingPlacementData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstFishingPlacementData.Param> m_list = new List<MstFishingPlacementData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_floor;

			public int m_timeZone;

			/// <summary>
			/// Stored as a plain pair; this class does not check that the minimum is at most the
			/// maximum.
			/// </summary>
			public int m_minProgress;

			public int m_maxProgress;

			public string m_enableFlag;

			public string m_disableFlag;

			public string m_gimmickId;

			public string m_placementPosId;

			public float m_floatOffsetY;

			public int m_interval;

			public int m_minHitTime;

			public int m_maxHitTime;

			public string m_presentId;
		}
	}
}
