using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// ScriptableObject holding named sheets of Param rows whose only field is a default graphic id
	/// string.
	/// </summary>
	public class MstTitleSkyData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_defaultGraphicId;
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
