using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// ScriptableObject holding named sheets of Param rows, each with a default graphic id and a
	/// position stored as a string.
	/// </summary>
	public class MstTitleShipData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_defaultGraphicId;

			public string m_position;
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
