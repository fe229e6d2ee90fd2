/*
 * ScriptableObject holding named sheets of Param rows. Each row gives an id, a destination scene
 * and id, an integer machinery condition, and key present, lost text and lost flag strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstWarpMapJumpPlacementData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_jumpDestinationScene;

			public string m_jumpDestinationId;

			public int m_machineryCondition;

			public string m_keyPresentId;

			public string m_lostTextId;

			public string m_lostFlag;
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
