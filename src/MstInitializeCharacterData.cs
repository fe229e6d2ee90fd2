/*
 * Holds starting character setups in a Unity asset as named sheets; each row, keyed by character
 * id, gives m_level and m_levelReturn, a weapon id, a guard body id and an array of spritnite ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstInitializeCharacterData : ScriptableObject
	{
		public List<MstInitializeCharacterData.Sheet> m_sheets = new List<MstInitializeCharacterData.Sheet>();

		[Serializable]
		public class Sheet
		{
			public string m_name = string.Empty;

			public List<MstInitializeCharacterData.Param> m_list = new List<MstInitializeCharacterData.Param>();
		}

		[Serializable]
		public class Param
		{
			public string m_characterId;

			public int m_level;

			public int m_levelReturn;

			public string m_weaponId;

			public string m_guardBodyId;

			public string[] m_spritniteId;
		}
	}
}
