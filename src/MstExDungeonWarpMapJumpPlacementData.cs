/*
 * Keeps rows of a placement table in a Unity asset, as named sheets of Param rows that tie an id,
 * a gimmick id and a position id to a floor string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstExDungeonWarpMapJumpPlacementData : ScriptableObject
	{
		public List<MstExDungeonWarpMapJumpPlacementData.Sheet> m_sheets = new List<MstExDungeonWarpMapJumpPlacementData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstExDungeonWarpMapJumpPlacementData.Param> m_list = new List<MstExDungeonWarpMapJumpPlacementData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_floor;

			public string m_gimmickId;

			public string m_placementPosId;

			/// <summary>
			/// Held as plain ints; the class applies no range check, and an unassigned value is 0.
			/// </summary>
			public int m_placementDefaultState;

			public int m_exDungeonWarpType;
		}
	}
}
