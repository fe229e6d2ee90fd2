/*
 * Stores rows in named sheets of a Unity ScriptableObject. Each row gives a destination scene and
 * id, plus a second destination scene and id alongside a time zone and minimum progress. It also
 * holds the key-present, lost-text and lost-flag strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstElevatorMapJumpPlacementData : ScriptableObject
	{
		public List<MstElevatorMapJumpPlacementData.Sheet> m_sheets = new List<MstElevatorMapJumpPlacementData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstElevatorMapJumpPlacementData.Param> m_list = new List<MstElevatorMapJumpPlacementData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_jumpDestinationScene;

			public string m_jumpDestinationId;

			public int m_timeZone;

			public int m_minProgress;

			/// <summary>
			/// A second scene and id pair, separate from m_jumpDestinationScene and
			/// m_jumpDestinationId.
			/// </summary>
			public string m_progressJumpDestinationScene;

			public string m_progressJumpDestinationId;

			public string m_keyPresentId;

			public string m_lostTextId;

			public string m_lostFlag;
		}
	}
}
