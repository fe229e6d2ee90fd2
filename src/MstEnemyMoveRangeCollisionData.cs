/*
 * Stores rows in named sheets of a Unity ScriptableObject. Each row has an id, a Y rotation, three
 * scale floats and an int type code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstEnemyMoveRangeCollisionData : ScriptableObject
	{
		public List<MstEnemyMoveRangeCollisionData.Sheet> m_sheets = new List<MstEnemyMoveRangeCollisionData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstEnemyMoveRangeCollisionData.Param> m_list = new List<MstEnemyMoveRangeCollisionData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			/// <summary>
			/// Only the Y rotation is stored, and no position.
			/// </summary>
			public float m_rotY;

			public float m_scaleX;

			public float m_scaleY;

			public float m_scaleZ;

			public int m_type;
		}
	}
}
