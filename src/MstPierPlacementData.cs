/*
 * Holds rows as a Unity asset in named Sheet lists. Each Param gates an id by a min and max
 * progress and by enable and disable flag names, and holds nothing else.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstPierPlacementData : ScriptableObject
	{
		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<Param> m_list = new List<Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_minProgress;

			public int m_maxProgress;

			public string m_enableFlag;

			public string m_disableFlag;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
