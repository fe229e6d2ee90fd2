using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// ScriptableObject holding named sheets of Param rows. Each row pairs an int id and area id
	/// with a floor id, three graphic id strings and an m_isPlacementShip bool.
	/// </summary>
	public class MstTitleTerrainData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public int m_id;

			public int m_areaId;

			public string m_floorId;

			public string m_defaultGraphicId;

			public string m_seaLostGraphicId;

			public string m_riverDirtyGraphicId;

			public bool m_isPlacementShip;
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
