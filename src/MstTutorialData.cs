using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// ScriptableObject holding named sheets of Param rows, each mapping an id to a string array of
	/// graphic ids whose length can differ per row.
	/// </summary>
	public class MstTutorialData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_id;

			public string[] m_graphicId;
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
