/*
 * Holds NPC placement rows as a Unity asset in named Sheet lists under m_sheets. Each Param gates
 * the placement by floor, time zone, a progress range and enable and disable flags, and points at
 * an NPC through m_npcId. It adds lost-state text and flags, a move range floor id, wandering
 * settings, a default state and motion, and free-form param and argument strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstNpcPlacementData : ScriptableObject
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

			public string m_npcId;

			public int m_lostProgress;

			public string m_keyPresentId;

			public string m_lostTextId;

			public string m_lostFlag;

			public string m_moveRangeFloorId;

			public int m_accessType;

			public int m_placementDefaultState;

			public string m_placementMotion;

			public bool m_placementFixedAngle;

			public string m_wanderingParam;

			public string m_bgmId;

			public int m_facial;

			public string m_param1;

			public string m_argument1;

			public bool m_disableEventStartFloorSnap;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
