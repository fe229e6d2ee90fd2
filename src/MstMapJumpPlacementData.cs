/*
 * Holds map jump placement rows as a Unity asset, grouped into named Sheet lists under m_sheets.
 * Each Param gates itself by floor, time zone, a progress range and enable and disable flags. It
 * then names a destination scene, a destination id and a text id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstMapJumpPlacementData : ScriptableObject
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

			public string m_placementPosId;

			public int m_accessType;

			public string m_jumpDestinationScene;

			public string m_jumpDestinationId;

			public string m_jumpDestinationTextId;

			public int m_mapJumpExitType;

			public float m_enterDistance;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
