/*
 * ScriptableObject holding named sheets of Param rows, each with an id, an integer m_addLimit, a
 * value type and a single float m_param.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstSublimationData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_id;

			public int m_addLimit;

			public int m_valueType;

			public float m_param;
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
