/*
 * Holds patrol placement rows as a Unity asset in named Sheet lists under m_sheets. Each Param
 * gates a gimmick at a position id by floor, time zone, progress range and flags. It then sets the
 * wandering type and param, move and rotate speeds, view range and angle, sound and attack ranges,
 * a search height threshold and a restart position id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstPatrolPlacementData : ScriptableObject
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

			public int m_wanderingType;

			public string m_wanderingParam;

			public float m_moveSpeed;

			public float m_rotateSpeed;

			public float m_viewRange;

			public float m_viewAngle;

			public float m_soundRange;

			public float m_attackRange;

			public float m_searchHeightThreshold;

			public string m_restartPosId;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
