/*
 * Holds lot rows as a Unity asset in named Sheet lists. Each Param has a string lot type id, an
 * integer lot type, a lot value kept as a string and an image name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstOriginalCommand0702Data : ScriptableObject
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
			public string m_lotTypeId;

			public int m_lotType;

			public string m_lotValue;

			public string m_imgName;
		}

		public List<Sheet> m_sheets = new List<Sheet>();
	}
}
