/*
 * ScriptableObject holding named sheets of Param rows, each giving an id, a floor, a destination
 * id, a machinery condition, gimmick and position ids, and an m_disableJumpEvent bool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstWarpPlacementData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_floor;

			public string m_jumpDestinationId;

			public int m_machineryCondition;

			public string m_gimmickId;

			public string m_placementPosId;

			public bool m_disableJumpEvent;
		}

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<Param> m_list = new List<Param>();
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
