/*
 * ScriptableObject holding named sheets of Param rows with an SP cost, four integer term fields, a
 * value type and a voice id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class MstSetsunaSystemData : ScriptableObject
	{
		[Serializable]
		public class Param
		{
			public string m_id;

			public string m_recordId;

			public int m_costSp;

			public int m_spTerms;

			public int m_actionTerms;

			public int m_targetTerms;

			public int m_partyTerms;

			public int m_valueType;

			/// <summary>
			/// m_param has no initializer, so a Param built in code starts with it null, and its
			/// length can differ per row.
			/// </summary>
			public string[] m_param;

			public string m_counterVoiceId;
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
