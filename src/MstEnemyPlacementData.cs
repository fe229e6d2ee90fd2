/*
 * Stores rows in named sheets of a Unity ScriptableObject. Each row has the common floor,
 * time-zone, progress and flag fields, an enemy-set id and the key-present, lost-text and
 * lost-flag strings. It adds position, movement-range ids, default state and motion, wandering
 * data, a music id, and bools that switch off escape, camera move and encounter move.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstEnemyPlacementData : ScriptableObject
	{
		public List<MstEnemyPlacementData.Sheet> m_sheets = new List<MstEnemyPlacementData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstEnemyPlacementData.Param> m_list = new List<MstEnemyPlacementData.Param>();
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

			/// <summary>
			/// Holds a string id, the same kind of value MstEnemySetData.Param stores in m_id.
			/// </summary>
			public string m_enemySetId;

			public string m_keyPresentId;

			public string m_lostTextId;

			public string m_lostFlag;

			public string m_enemyPos;

			/// <summary>
			/// Two movement-range ids are kept separately, one named for the floor and one for
			/// battle.
			/// </summary>
			public string m_moveRangeFloorId;

			public string m_moveRangeBattleId;

			public int m_placementDefaultState;

			public string m_placementMotion;

			public bool m_fixedPlacement;

			public string m_wanderingParam;

			public string m_bgmId;

			public bool m_disableEscape;

			public bool m_disableCameraMove;

			public bool m_disableEncountMove;

			public int m_facial;
		}
	}
}
