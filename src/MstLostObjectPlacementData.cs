/*
 * Stores lost object placement rows in a Unity asset as named sheets. Each row ties an id to a
 * floor, a progress window and flags, plus gimmick, position, key, lost text and flag, collider,
 * area, save point and shining point fields and two switches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstLostObjectPlacementData : ScriptableObject
	{
		public List<MstLostObjectPlacementData.Sheet> m_sheets = new List<MstLostObjectPlacementData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstLostObjectPlacementData.Param> m_list = new List<MstLostObjectPlacementData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_floor;

			/// <summary>
			/// This table has no time zone field, unlike the fishing and item box tables.
			/// </summary>
			public int m_minProgress;

			public int m_maxProgress;

			public string m_enableFlag;

			public string m_disableFlag;

			public string m_gimmickId;

			public string m_placementPosId;

			public string m_keyPresentId;

			public string m_lostTextId;

			public string m_lostFlag;

			public string m_disableEventColliderId;

			public bool m_disableFocus;

			public int m_lostObjectArea;

			public string m_savePointPlacementId;

			public string m_shiningPointPlacementId;

			public bool m_playSe2d;
		}
	}
}
