/*
 * Stores rows in named sheets of a Unity ScriptableObject. Each row links an id to an
 * enemy-placement id, holds three camera offset floats and a camera speed, and carries the
 * key-present, lost-text and lost-flag strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstEnemyEraserPlacementData : ScriptableObject
	{
		public List<MstEnemyEraserPlacementData.Sheet> m_sheets = new List<MstEnemyEraserPlacementData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstEnemyEraserPlacementData.Param> m_list = new List<MstEnemyEraserPlacementData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_enemyPlacementId;

			/// <summary>
			/// The offsets are separate X, Y and Z floats, not a Vector3.
			/// </summary>
			public float m_cameraOffsetX;

			public float m_cameraOffsetY;

			public float m_cameraOffsetZ;

			public float m_cameraSpeed;

			public string m_keyPresentId;

			public string m_lostTextId;

			public string m_lostFlag;
		}
	}
}
