/*
 * Holds obstacle rows as a Unity asset in named Sheet lists. Each Param ties an id and a character
 * id to a key present id, a lost text id and a lost flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstObstaclePlacementData : ScriptableObject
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

			public string m_keyPresentId;

			public string m_lostTextId;

			public string m_lostFlag;

			public string m_characterId;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
