/*
 * Stores force field placement rows as named sheets in a Unity asset; each row holds only a string
 * id and a bool that is false unless set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstForceFieldPlacementData : ScriptableObject
	{
		public List<MstForceFieldPlacementData.Sheet> m_sheets = new List<MstForceFieldPlacementData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstForceFieldPlacementData.Param> m_list = new List<MstForceFieldPlacementData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public bool m_disableFocus;
		}
	}
}
