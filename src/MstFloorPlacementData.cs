/*
 * Keeps floor placement rows in a Unity asset as named sheets; each Param links an id to a ground
 * id, a key present id and a focus switch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstFloorPlacementData : ScriptableObject
	{
		public List<MstFloorPlacementData.Sheet> m_sheets = new List<MstFloorPlacementData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstFloorPlacementData.Param> m_list = new List<MstFloorPlacementData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_groundId;

			public string m_keyPresentId;

			public bool m_disableFocus;
		}
	}
}
