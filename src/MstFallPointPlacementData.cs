/*
 * Serializes fall point rows for Unity as named sheets, each listing Param pairs of a floor string
 * and a placement position id; unlike the sibling tables, these rows carry no m_id of their own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstFallPointPlacementData : ScriptableObject
	{
		public List<MstFallPointPlacementData.Sheet> m_sheets = new List<MstFallPointPlacementData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstFallPointPlacementData.Param> m_list = new List<MstFallPointPlacementData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_floor;

			public string m_placementPosId;
		}
	}
}
