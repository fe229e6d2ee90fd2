using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// ScriptableObject holding named sheets of Param rows, each listing four graphic ids: a
	/// default, a giant one and two numbered clear graphics.
	/// </summary>
	public class MstTitleMoonData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_defaultGraphicId;

			public string m_giantGraphicId;

			public string m_clearGraphicId1;

			public string m_clearGraphicId2;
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
