/*
 * Stores rows in named sheets of a Unity ScriptableObject. Each row holds only an id and the
 * key-present, lost-text and lost-flag strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstElevatorPlacementData : ScriptableObject
	{
		public List<MstElevatorPlacementData.Sheet> m_sheets = new List<MstElevatorPlacementData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstElevatorPlacementData.Param> m_list = new List<MstElevatorPlacementData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_keyPresentId;

			public string m_lostTextId;

			public string m_lostFlag;
		}
	}
}
