/*
 * Holds collision box rows as a Unity asset in named Sheet lists. Its Param has the same fields as
 * the one in MstNpcMoveRangeCollisionData: an id, a position, a Y rotation, a three-axis scale and
 * an integer type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstPlacementCollisionData : ScriptableObject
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

			public float m_posX;

			public float m_posY;

			public float m_posZ;

			public float m_rotY;

			public float m_scaleX;

			public float m_scaleY;

			public float m_scaleZ;

			public int m_type;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
