/*
 * Holds rows as a Unity asset in named Sheet lists. Each Param pairs an id with a single scenario
 * progress integer and carries nothing else.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstMeshColorPlacementData : ScriptableObject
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

			public int m_scenarioProgress;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
