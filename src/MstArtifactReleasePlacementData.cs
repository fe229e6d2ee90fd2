/*
 * Stores rows in a Unity ScriptableObject, where m_sheets holds named Sheet groups and each Sheet
 * holds Param rows of string ids and flags with int time-zone and progress values. The type has no
 * behaviour, so readers use its public fields directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstArtifactReleasePlacementData : ScriptableObject
	{
		public List<MstArtifactReleasePlacementData.Sheet> m_sheets = new List<MstArtifactReleasePlacementData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstArtifactReleasePlacementData.Param> m_list = new List<MstArtifactReleasePlacementData.Param>();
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

			public string m_gimmickId;

			public string m_placementPosId;

			public string m_startupFlag;
		}
	}
}
