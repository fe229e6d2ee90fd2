using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// ScriptableObject holding named sheets of Param rows. Each row gives three numbered min and
	/// max position pairs as strings and has no id field to tell rows apart.
	/// </summary>
	public class MstTitleArtifactData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_positionMin1;

			public string m_positionMax1;

			public string m_positionMin2;

			public string m_positionMax2;

			public string m_positionMin3;

			public string m_positionMax3;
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
