/*
 * Holds patrol point rows as a Unity asset in named Sheet lists. Each Param pairs an id and a
 * position id with a rotate angle and a wait time, both stored as floats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstPatrolPointData : ScriptableObject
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

			public string m_posId;

			public float m_rotateAngle;

			public float m_waitTime;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
